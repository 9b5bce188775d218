/*
 * Registers itself as the static Instance in Awake and gathers its child objects as the waypoint
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Menu_WaypointStorage : MonoBehaviour
{
    static Menu_WaypointStorage instance;
    public static Menu_WaypointStorage Instance { get { return instance; } }

    public List<GameObject> waypoints;

    void Awake()
    {
        instance = this;
        // Appends to the list, so entries set in the inspector stay ahead of the children;
        // children follow in hierarchy order.
        FindWaypoints();
    }

    void FindWaypoints()
    {
        for (var i = 0; i < transform.childCount; i++)
        {
            waypoints.Add(transform.GetChild(i).gameObject);
        }
    }
}
