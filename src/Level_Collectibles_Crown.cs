/*
 * Pickup crown that spins its sun-ray child all the time. The first player contact writes a 1 into
 * SavingScript.crownsUnlocked at idx, plays the collect animation with the coin sound, and hides
 * the crown after one second.
 */
using UnityEngine;

public class Level_Collectibles_Crown : MonoBehaviour
{
    SavingScript savingScript;
    SoundManager soundManager;
    Level_HUD level_HUD;
    Animator anim;

    CollectibleMovement collectibleMovement;
    public bool moving;
    public GameObject sunRay;
    bool collected;
    public int idx;
    public float rotationSpeed = 5f;
    // Start is called before the first frame update
    void Start()
    {
        savingScript = SavingScript.instance;
        soundManager = SoundManager.Instance;
        level_HUD = Level_HUD.Instance;
        anim = GetComponent<Animator>();

        if (moving)
        {
            collectibleMovement = GetComponentInParent<CollectibleMovement>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Turns about the z axis at rotationSpeed degrees per second, scaled by frame time; the
        // default 5 gives 5° per second.
        sunRay.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * rotationSpeed);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Prevents a second unlock and sound when another player collider enters.
        if (!collected)
        {
            if (collision.CompareTag("Player") || collision.CompareTag("PlayerColl"))
            {
                collected = true;
                // The crown is recorded straight into the save data by index, not through the HUD.
                // idx must be a valid index into crownsUnlocked.
                savingScript.crownsUnlocked[idx] = 1;

                anim.Play("coll_crown_collect");
                // Hiding is delayed one second so coll_crown_collect can play.
                Invoke("DestroyCrown", 1f);
                soundManager.CollectCoinSound();
                if (moving)
                {
                    collectibleMovement.moving = false;
                }
            }
        }


    }
    private void DestroyCrown()
    {
        gameObject.SetActive(false);
    }

}
