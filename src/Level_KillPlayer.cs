/*
 * Kills any player-tagged collider that has a Player component. It calls Die even if the player is
 * already dead, unlike the fireball's check.
 */
using UnityEngine;

public class Level_KillPlayer : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Player player = other.GetComponent<Player>();

            if (player != null)
            {
                OnPlayerTrigger(player);
            }
        }
    }

    private void OnPlayerTrigger(Player player)
    {
        player.Die();
    }
}
