/*
 * Holds level-wide settings that other scripts read through the static Instance, and in Awake
 * fills a pool of fireballs from a prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level_Manager : MonoBehaviour
{
    private static Level_Manager instance;
    public static Level_Manager Instance
    {
        get { return instance; }
    }

    public int levelNumber;

    public int reviveTime;

    public int numberOfFireballsToSpawn;
    public GameObject prefab_fireball;
    public List<GameObject> fireballs;

    private void Awake()
    {
        instance = this;

        InstantiateFireballs();
    }

    private void InstantiateFireballs()
    {
        fireballs = new List<GameObject>();

        // Each copy is created at the manager's position and deactivated at once; a count of zero
        // or less leaves the list empty.
        for(int i = 0; i < numberOfFireballsToSpawn; i ++)
        {
            GameObject current = Instantiate(prefab_fireball, transform.position, Quaternion.identity);
            fireballs.Add(current);
            current.SetActive(false);
        }
    }
}
