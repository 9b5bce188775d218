using UnityEngine;

/// <summary>
/// Pickup star: the first player contact adds a star to the HUD, plays its animation and sound, and
/// hides the star one second later.
/// </summary>
public class Level_Collectibles_Star : MonoBehaviour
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
        level_HUD = Level_HUD.Instance;
        soundManager = SoundManager.Instance;
        anim = GetComponent<Animator>();
        // A moving star takes its CollectibleMovement from a parent object.
        if (moving)
        {
            collectibleMovement = GetComponentInParent<CollectibleMovement>();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Player and PlayerColl could each trigger this, so collected limits it to one star.
        if (!collected)
        {
            if (collision.CompareTag("Player") || collision.CompareTag("PlayerColl"))
            {
                collected = true;
                level_HUD.AddStar();
                anim.Play("coll_star_collect");
                // Waits one second before deactivating so the star's collect animation is seen.
                Invoke("DestroyStar", 1f);
                soundManager.CollectStarSound();
                if (moving)
                {
                    // Stops the moving carrier so the star stays still while it fades out.
                    collectibleMovement.moving = false;
                }
            }
        }


    }
    private void DestroyStar()
    {
        gameObject.SetActive(false);
    }
}
