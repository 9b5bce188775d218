/*
 * Pickup carrot: the first time a player collider enters its trigger, it adds a carrot to the HUD
 * and plays its collect animation and sound. It deactivates itself one second later.
 */
using UnityEngine;

public class Level_Collectibles_Carrot : MonoBehaviour
{
    SavingScript savingScript;
    SoundManager soundManager;
    Level_HUD level_HUD;
    Animator anim;

    CollectibleMovement collectibleMovement;
    public bool moving;
    bool collected;
    // Start is called before the first frame update
    void Start()
    {
        soundManager = SoundManager.Instance;
        level_HUD = Level_HUD.Instance;
        anim = GetComponent<Animator>();
        // Only moving carrots look up the CollectibleMovement on a parent.
        if (moving)
        {
            collectibleMovement = GetComponentInParent<CollectibleMovement>();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        // collected stops a second count when both the Player and PlayerColl colliders enter the
        // trigger.
        if (!collected)
        {
            if (collision.CompareTag("Player") || collision.CompareTag("PlayerColl"))
            {
                collected = true;
                level_HUD.AddCarrot();
                anim.Play("coll_carrot_collect");
                // The one-second delay lets the collect animation play before the object is
                // hidden.
                Invoke("DestroyCarrot", 1f);
                soundManager.CollectCarrotSound();
                if (moving)
                {
                    // Halts the parent's movement so the carrot stays in place while it animates
                    // out.
                    collectibleMovement.moving = false;
                }
            }
        }


    }
    private void DestroyCarrot()
    {
        gameObject.SetActive(false);
    }
}
