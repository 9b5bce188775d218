/*
 * Fires fireballs from a cannon in a fixed loop, taking them from a shared pool held by
 * Level_Manager. Each cycle plays the shoot animation, activates a free fireball beside the cannon
 * with a horizontal direction, and then waits the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level_Canon : MonoBehaviour
{
    Level_Manager level_Manager;
    Animator animator;
    /// <summary>
    /// A value of 1 sends fireballs toward +x; any other value sends them toward −x.
    /// </summary>
    [SerializeField] private int direction;
    [SerializeField] private float coolDown;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }
    private void Start()
    {
        level_Manager = Level_Manager.Instance;
        StartCoroutine(ShotCoroutine());
    }
    /// <summary>
    /// One cycle is 0.16 s, then the animation, then 0.16 s, the shot and coolDown. With coolDown 2
    /// that is one shot every 2.32 s.
    /// </summary>
    IEnumerator ShotCoroutine()
    {
        WaitForSeconds _ = new WaitForSeconds(coolDown);
        WaitForSeconds __ = new WaitForSeconds(0.16f);
        while (true)
        {
            yield return __;
            if(direction == 1)
            {
                animator.Play("cannon_left_shoot");
            }
            else
            {
                animator.Play("cannon_right_shoot");
            }
            yield return __;
            SpawnFireball();
            yield return _;
        }
    }
    /// <summary>
    /// Uses the first inactive pooled fireball. If all are active, this cycle fires nothing.
    /// </summary>
    void SpawnFireball()
    {
        for (int i = 0; i < level_Manager.fireballs.Count; i++)
        {
            if (!level_Manager.fireballs[i].activeInHierarchy)
            {
                if(direction == 1)
                {
                    // Places the fireball 6 units to the side and 11 units up from the cannon's
                    // position.
                    level_Manager.fireballs[i].transform.position  = new Vector2 (transform.position.x+6f, transform.position.y+11f);
                }
                else
                {
                    level_Manager.fireballs[i].transform.position = new Vector2(transform.position.x - 6f, transform.position.y + 11f);
                }
                // The position is set before activation, so the fireball never appears at its old
                // spot.
                level_Manager.fireballs[i].SetActive(true);
                if (direction == 1)
                {
                    level_Manager.fireballs[i].GetComponent<Level_Fireball>().direction = new Vector3(1f, 0, 0);
                }
                else
                {
                    level_Manager.fireballs[i].GetComponent<Level_Fireball>().direction = new Vector3(-1f, 0, 0);
                }
                break;
            }
        }
    }
}
