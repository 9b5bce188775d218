/*
 * Trigger that calls GameManager's NextLevel when an object tagged Player with a Player component
 * enters or stays inside it.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField] private bool Pickable = true;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && Pickable)
        {
            Player player = other.GetComponent<Player>();
            if (player != null)
            {
                OnPlayerTrigger(player);
            }
        }
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player") && Pickable)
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
        // Cleared before NextLevel so the enter and repeated stay callbacks fire it only once.
        Pickable = false;
        GameManager.instance.NextLevel();
    }
}
