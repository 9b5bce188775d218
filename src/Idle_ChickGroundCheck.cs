/*
 * Sits on a child trigger collider. When that trigger touches something tagged Floor, it tells the
 * parent chick it is grounded, which allows its next hop and turns on walking.
 */
using UnityEngine;

public class Idle_ChickGroundCheck : MonoBehaviour
{
    Idle_ChickController idle_ChickController;

    private void Awake()
    {
        idle_ChickController = GetComponentInParent<Idle_ChickController>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Floor"))
        {
            idle_ChickController.touchGround = true;
            idle_ChickController.firstGroundTouch = true;
            idle_ChickController.animator.SetBool("fly", true);
        }
    }
}
