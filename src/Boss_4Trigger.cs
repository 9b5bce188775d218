/*
 * Used once: the first time the player enters, Boss_4 may start moving and its life bar appears,
 * and the flag blocks any repeat.
 */
using UnityEngine;

public class Boss_4Trigger : MonoBehaviour
{
    bool triggered = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player") && !triggered)
        {
            triggered = true;
            Boss_4.Instance.canMove = true;
            CutScene_lvl_4_castle.Instance.ShowLifeBar();
        }
    }
}
