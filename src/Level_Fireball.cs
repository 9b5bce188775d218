/*
 * Moves a fireball in a straight line, kills a living player on contact, and switches itself off
 * 0.6 s after it reaches a floor-tagged collider.
 */
using UnityEngine;

public class Level_Fireball : MonoBehaviour
{
    public Vector2 direction;
    public float speed;

    private bool activeCollider = true;

    void Update()
    {
        // direction is not normalised, so its length multiplies speed: (1, 0) at speed 40 moves 40
        // units a second, and (2, 0) moves 80.
        transform.position += new Vector3(direction.x * speed * Time.deltaTime, direction.y * speed * Time.deltaTime, 0f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Floor") && activeCollider)
        {
            Invoke("SetActiveFalse", 0.6f);
        }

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
        if (!player.playerDead)
        {
            player.Die();
        }
    }

    private void OnEnable()
    {
        // Floor hits in the first 0.2 s after each enable are ignored, so touching a floor at
        // spawn does not start the 0.6 s shutdown. Player hits are not delayed.
        activeCollider = false;

        Invoke("SetColliderActive", 0.2f);
    }

    private void SetColliderActive()
    {
        activeCollider = true;
    }

    private void SetActiveFalse()
    {
        gameObject.SetActive(false);
    }
}
