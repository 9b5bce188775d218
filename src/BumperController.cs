/*
 * Bounces the player away from the bumper's centre on contact, plays the hit animation and sound,
 * and sets the player's horizontal input to the side they are thrown toward.
 */
using UnityEngine;

public class BumperController : MonoBehaviour
{
    Animator animator;
    CircleCollider2D collider2D;

    void Awake()
    {
        animator = GetComponent<Animator>();        
    }

    void OnTriggerEnter2D(Collider2D other) 
    {
        if(other.CompareTag("Player"))
        {
            Player player = other.GetComponent<Player>();
            if(player != null)
            {
                Vector2 _dir = other.transform.position - transform.position;
                // The offset is turned into the player's local space before it becomes the new
                // velocity.
                _dir = other.transform.InverseTransformDirection(_dir);
                float _angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg;
                OnPlayerTrigger(player, _dir);
            }
        }
    }

    void OnPlayerTrigger(Player player, Vector2 _dir)
    {
        animator.Play("Bumper_hit");
        SoundManager.Instance.BumperSound();
        // The speed grows with the distance from the centre; for an unrotated player an offset of
        // (3, 4) gives a velocity of (60, 80).
        player.Speed = _dir * 20;

        // An offset with x exactly 0 counts as leftward.
        if(_dir.x > 0)
        {
            player.moveX = 1;
        }
        else 
        {
            player.moveX = -1;
        }
    }
}
