/*
 * Singleton that owns the chick population. In Start it recreates the saved chicks, then drops the
 * queued chicks one every 1.2 seconds, moving each from the queue count to the population count.
 * One second after the last drop it gives each unassigned chick a building with room. A chick's
 * position in the chicks list equals its idx, which is also its save key suffix and its sprite
 * sorting order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Idle_Controller : MonoBehaviour
{
    private static Idle_Controller instance;   
    public List<Idle_HouseController> buildings;
    public List<Idle_ChickController> chicks;
    Idle_UI idle_UI;
    [SerializeField] private GameObject prefab_chick;
    [SerializeField] private GameObject prefab_heart;
    int chicksPopulationOnStart;

    public static Idle_Controller Instance { get { return instance; } }
    private void Awake()
    {
        // The last Awake to run wins. Instance stays null until then, so other scripts should read
        // it in Start or later.
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        idle_UI = Idle_UI.Instance;
        // Create chick array from Saving file
        PopulateChicksArray();
        // Starting chicks queue
        StartCoroutine(AddChicksFromQueue());
    }
    void PopulateChicksArray()
    {
        for (int i = 0; i < SavingScript.instance.chicks; i++)
        {
            GameObject chick = Instantiate(prefab_chick, Vector2.zero, Quaternion.identity);
            chicks.Add(chick.GetComponent<Idle_ChickController>());
            chicks[i].idx = i;
            chicks[i].GetComponent<SpriteRenderer>().sortingOrder = chicks[i].idx;
            chicks[i].Load();
        }
        // Recorded before the queue loop starts incrementing the saved count, so queued chick i
        // goes to list position i plus this value.
        chicksPopulationOnStart = SavingScript.instance.chicks;
    }
    // Spawning chicks one by one every 1.2 seconds
    IEnumerator AddChicksFromQueue()
    {
        yield return new WaitForSeconds(0.2f);
        // queued is read once, so the decrements inside the loop do not end it early. Example:
        // with 3 saved chicks and 2 queued, the new chicks get idx 3 and 4.
        for (int i = 0, queued = SavingScript.instance.chicksInQueue; i < queued; i++)
        {
            GameObject chick = Instantiate(prefab_chick, new Vector2(UnityEngine.Random.Range(-25, 25), UnityEngine.Random.Range(-25, 25)), Quaternion.identity);
            chicks.Add(chick.GetComponent<Idle_ChickController>());
            chicks[i + chicksPopulationOnStart].idx = i + chicksPopulationOnStart;
            chicks[i + chicksPopulationOnStart].GetComponent<SpriteRenderer>().sortingOrder = chicks[i + chicksPopulationOnStart].idx;
            chicks[i + chicksPopulationOnStart].spawnedFromSky = true;
            // Each spawn is counted immediately and leaves the queue, so the UI shows the population
            // growing one chick at a time and a save made mid-drop counts every chick once.
            SavingScript.instance.chicks++;
            SavingScript.instance.chicksInQueue--;
            idle_UI.UpdateTexts();
            yield return new WaitForSeconds(1.2f);
        }
        SavingScript.instance.chicksInQueue = 0;
        // Assignment also covers saved chicks whose Load left them without a building.
        Invoke("AssignChicksToBuildings", 1f);
    }
    // Searching building with free capacity
    public void AssignChicksToBuildings()
    {
        for (int i = 0; i < chicks.Count; i++)
        {
            if (!chicks[i].assigned)
            {
                for (int j = 0; j < buildings.Count; j++)
                {
                    // The first building in list order that has room and lvl above 0 wins. If no
                    // building has room, the chick stays unassigned and keeps wandering around x =
                    // 0.
                    if (buildings[j].chicks < buildings[j].chicks_capacity && buildings[j].lvl > 0)
                    {
                        buildings[j].chicks += 1;
                        chicks[i].actual_target = buildings[j].gameObject;
                        Instantiate(prefab_heart, chicks[i].transform.position, Quaternion.identity);
                        chicks[i].buildingIdx = j;
                        chicks[i].assigned = true;
                        chicks[i].HeartAnim();
                        break;
                    }
                }
            }            
        }
    }
    public void CountMaxChicks()
    {
        // Resetting to 0 before summing keeps repeated calls from adding up. Example: capacities 4
        // and 6 at lvl 1, plus one building at lvl 0, give 10.
        SavingScript.instance.chicksMax = 0;
        for (int i = 0; i < buildings.Count; i++)
        {
            if(buildings[i].lvl > 0) SavingScript.instance.chicksMax += buildings[i].chicks_capacity;
        }
        Idle_UI.Instance.UpdateTexts();
    }
}
