/*
 * Pickup coin: the first player contact adds a coin through Level_HUD, plays its animation and
 * sound, and hides the coin after one second.
 */
using UnityEngine;

public class Level_Collectibles_Coin : MonoBehaviour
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
        // The parent CollectibleMovement is fetched only when moving is set, since only then is it
        // used.
        if (moving)
        {
            collectibleMovement = GetComponentInParent<CollectibleMovement>();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Player and PlayerColl can both touch the coin, so this flag ensures only one coin is
        // counted.
        if (!collected)
        {
            if (collision.CompareTag("Player") || collision.CompareTag("PlayerColl"))
            {
                collected = true;
                level_HUD.AddCoin();
                anim.Play("coll_coin_collect");
                // Deactivation waits one second so coll_coin_collect can finish.
                Invoke("DestroyCoin", 1f);
                soundManager.CollectCoinSound();
                if (moving)
                {
                    // Stops the carrier from moving so the coin does not drift while disappearing.
                    collectibleMovement.moving = false;
                }
            }
        }


    }
    private void DestroyCoin()
    {
        gameObject.SetActive(false);
    }
}
