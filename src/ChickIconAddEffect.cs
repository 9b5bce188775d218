/*
 * Flies a chick icon from its spawn point to a random point on a fixed-radius ring, waits a random
 * delay, then eases it onto the level-selection home button. On arrival it flashes the button,
 * moves one chick from chicksFromLastLvl to chicksInQueue in SavingScript, refreshes the chick
 * text and deactivates itself.
 */
using UnityEngine;

public class ChickIconAddEffect : MonoBehaviour
{
    private SavingScript savingScript;
    private Menu_LvlSelection menu_LvlSelection;

    private Vector3 startPos;
    private Vector3 middlePos;
    public float phase1_speed;
    public float phase2_speed;
    public float radius;
    private float startTime;
    private bool target_1_reached;
    private bool target_2_reached;
    private RectTransform rectTransform;
    GameObject target;

    /// <summary>
    /// Shared by both phases, so phase two starts with the velocity phase one ended with.
    /// </summary>
    private Vector2 velocity = Vector3.zero;
    public float smoothTime_1;
    public float maxSpeed_1;
    public float deltaTime_1;
    public float smoothTime_2;
    public float maxSpeed_2;
    public float deltaTime_2;

    // Start is called before the first frame update
    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }
    void Start()
    {
        menu_LvlSelection = Menu_LvlSelection.Instance;
        // The target is the home button, read once here.
        target = menu_LvlSelection.button_home;
        savingScript = SavingScript.instance;
        startPos = transform.position;
        middlePos = RandomCircle(startPos, radius);
        startTime = 0;
        // Moves it to the second sibling slot, which sets its UI draw order among its siblings.
        transform.SetSiblingIndex(1);
    }  

    Vector3 RandomCircle(Vector2 center, float radius)
    {
        float ang = Random.value * 360;
        Vector2 pos;
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
        return pos;
    }
    // Update is called once per frame
    void Update()
    {
        if (target_1_reached)
        {
            // The arrival threshold is 1 unit, coarser than the 0.1 used for the ring point.
            if (Vector2.Distance(transform.position, target.transform.position) >= 1)
            {
                MoveToTarget_2();
            }
            else
            {
                // target_2_reached lets the chick counts change only once per icon.
                if (!target_2_reached)
                {
                    menu_LvlSelection.imageFlasher_homeButton.FlashMe();
                    startTime = 0;
                    savingScript.chicksInQueue += 1;
                    savingScript.chicksFromLastLvl -= 1;
                    menu_LvlSelection.UpdateChicksText();
                    target_2_reached = true;
                    gameObject.SetActive(false);
                }
                
            }
        }
        else
        {
            if (Vector2.Distance(transform.position, middlePos) >= 0.1f)
            {
                MoveToTarget_1();
            }
            else
            {
                // Schedules the switch to phase two after 0–1.2 s; this runs on every frame the
                // icon sits at the ring point until the switch happens.
                Invoke("ChangeBool", Random.Range(0f, 1.2f));
                startTime = 0;
            }
        }
    }

    void ChangeBool()
    {
        target_1_reached = true;
    }

    public void ResetMiddlePos()
    {
        // Picks a new ring point and returns to phase one; target_2_reached is left as it is.
        middlePos = RandomCircle(startPos, radius);
        target_1_reached = false;
    }

    void MoveToTarget_1()
    {
        transform.position = Vector2.SmoothDamp(transform.position, middlePos, ref velocity, smoothTime_1, maxSpeed_1, deltaTime_1);
        startTime += phase1_speed;
    }

    void MoveToTarget_2()
    {
        // Follows the button's current position each frame.
        transform.position = Vector2.SmoothDamp(transform.position, target.transform.position, ref velocity, smoothTime_2, maxSpeed_2, deltaTime_2);
        startTime += phase2_speed;
    }
}
