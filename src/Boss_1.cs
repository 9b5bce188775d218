/*
 * Moves a boss along a list of waypoints and speeds it up sharply when the player gets far away.
 * Update calls Move only while canMove is set. Respawn jumps the boss back to a waypoint well
 * behind the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss_1 : MonoBehaviour
{
    static Boss_1 instance;
    public static Boss_1 Instance {
        get {return instance;}
    }
    public List<GameObject> waypoints;
    int actualPoint;
    float boostToSpeed;
    public float maxDistanceDelta = .3f;
    public bool canMove = true;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if(canMove)
        {
            Move();
        }
    }

    void Move()
    {
        // The step per second is maxDistanceDelta plus the boost, for example 0.3 + 20 = 20.3
        // units per second when the player is over 100 units away.
        transform.position = Vector3.MoveTowards(transform.position, waypoints[actualPoint].transform.position, (maxDistanceDelta + boostToSpeed) * Time.deltaTime);   
        // The index stops at the last waypoint, so the boss halts there instead of wrapping
        // around.
        if(Vector3.Distance(transform.position, waypoints[actualPoint].transform.position) < 0.1f && actualPoint < waypoints.Count - 1)
        {
            actualPoint++;
        }

        if(Vector3.Distance(transform.position, Player.Instance.transform.position) > 100f)
        {
            boostToSpeed = 20;
        }
        else
        {
            boostToSpeed = 0;
        }
    }

    public void Respawn()
    {
        // Scanning from the end picks the furthest waypoint that lies more than 120 units left of
        // the player; if none qualifies, the index and position stay unchanged.
        for (int i = waypoints.Count - 1; i >= 0; i--)
        {
            Vector3 waypointPos = waypoints[i].transform.position;
            if(waypointPos.x < Player.Instance.transform.position.x - 120)
            {
                actualPoint = i;                
                transform.position = waypoints[actualPoint].transform.position;  
                Debug.Log("change transform position boss");
                break;
            }
        }
    }
}
