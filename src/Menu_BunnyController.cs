/*
 * Drives the bunny on the level map. After a victory it advances the target level when allowed.
 * Each frame it faces and animates the sprite from its horizontal movement. It stops on the target
 * level's waypoint, where the play button appears. Arrival is detected through 2D trigger contacts
 * with waypoint colliders, which set the active level.
 */
using UnityEngine;

public class Menu_BunnyController : MonoBehaviour
{
    private SavingScript savingScript;
    private Menu_LvlSelection menu_LvlSelection;

    private ParticleSystem part_system;

    [SerializeField]
    private GameObject particle_object;

    /// <summary>
    /// The x position this frame and last frame; comparing them in Update gives the direction of
    /// travel.
    /// </summary>
    private float pos1, pos2;

    public float bunnyYPosOnWaypoint;
    public float bunnyYPosOnCurve;

    [HideInInspector]
    private Animator anim_sprite;
    private PlayerSpriteAnimationHelper playerSpriteAnimationHelper;

    public bool moving = true;

    private void Awake()
    {
        part_system = particle_object.GetComponent<ParticleSystem>();
        // Child index 1 must hold both the sprite Animator and the skin helper.
        anim_sprite = gameObject.transform.GetChild(1).GetComponent<Animator>();
        playerSpriteAnimationHelper = gameObject.transform.GetChild(1).GetComponent<PlayerSpriteAnimationHelper>();
    }

    void Start()
    {
        savingScript = SavingScript.instance;
        menu_LvlSelection = Menu_LvlSelection.Instance;

        MoveBunnyToNextLevel();
        CheckActiveSkin();

        // GameObject.Find returns null when no active object has the name, hence each null check.
        GameObject rendoveAds = GameObject.Find("Button_RemoveADS");
        if(rendoveAds != null){
            rendoveAds.SetActive(false);
        }
        GameObject ad = GameObject.Find("Buton_ad");
        if(ad != null){
            ad.SetActive(false);
        }
        GameObject achievementsPanel = GameObject.Find("Button_AchivementsPanel");
        if(achievementsPanel != null){
            achievementsPanel.SetActive(false);
        }
        GameObject shopTimer = GameObject.Find("Button_Timers");
        if (shopTimer != null){
            shopTimer.transform.localPosition = new Vector3(shopTimer.transform.localPosition.x, -50f, 0f);
        }
        Debug.Log("boss语录=" + I2.Loc.LocalizationManager.GetTranslation("cutscene_boss_2_0") + "   =" 
            + I2.Loc.LocalizationManager.GetTranslation("cutscene_boss_2_1"));
    }
    void Update()
    {
        pos1 = transform.position.x;

        ParticleSystem.EmissionModule part_system_emitter = part_system.emission;

        // A decreasing x means moving left: flipped scale, dust particles and the run animation.
        // No change in x stops both. pos2 starts at 0, so the first frame compares against x = 0.
        if (pos1 < pos2)
        {
            BunnyRotation(false);
            part_system_emitter.enabled = true;
            anim_sprite.SetBool("Run", true);
        }
        else if (pos1 > pos2)
        {
            BunnyRotation(true);
            part_system_emitter.enabled = true;
            anim_sprite.SetBool("Run", true);
        }
        else if (pos1 == pos2)
        {
            part_system_emitter.enabled = false;
            anim_sprite.SetBool("Run", false);
        }

        pos2 = transform.position.x;
    }

    public void CheckActiveSkin()
    {
        playerSpriteAnimationHelper.CurrentSheetIndex = savingScript.currentPlayerSkin;
    }

    private void BunnyRotation(bool faceRight)
    {
        if (faceRight)
        {
            transform.localScale = new Vector2(1f, 1f);
        }
        else
        {
            transform.localScale = new Vector2(-1f, 1f);
        }
    }

    /// <summary>
    /// Only after a victory: targetLvl goes up by one when CheckIfCanGoToNextLevel allows it, so
    /// the bunny walks to the next waypoint.
    /// </summary>
    private void MoveBunnyToNextLevel()
    {
        if (savingScript.openMapAfterVictory)
        {
            if(CheckIfCanGoToNextLevel())
            {
                savingScript.targetLvl += 1;
            }
        }
    }

    private bool CheckIfCanGoToNextLevel()
    {
        // Example: completedLvls 3 with targetLvl 4 stops here. With completedLvls 4, the world of
        // waypoint targetLvl + 1 is looked up, and a 0 in unlockedLocks for that world blocks the
        // move. The waypoints list needs an entry at targetLvl + 1.
        if(savingScript.completedLvls < savingScript.targetLvl)
        {
            Debug.Log("CAN'T MOVE BUNNY: level locked");
            return false;
        }
        else
        {
            Debug.Log("CAN MOVE BUNNY: level unlocked");
            if(savingScript.unlockedLocks[Menu_WaypointStorage.Instance.waypoints[savingScript.targetLvl + 1].GetComponent<Menu_WaypointController>().worldNumber] == 0)
            {
                Debug.Log("CAN'T MOVE BUNNY: world locked");
                return false;
            }
            else
            {
                Debug.Log("CAN MOVE BUNNY: world unlocked");
                return true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("menu_waypoint"))
        {
            savingScript.activeLvl = collision.GetComponentInParent<Menu_WaypointController>().lvlNumber;
        }

        // This runs on every trigger contact, not only waypoints. Reaching targetLvl stops the
        // bunny and its walking sound and shows the play button.
        if(savingScript.activeLvl == savingScript.targetLvl)
        {
            moving = false;
            SoundManager.Instance.StopBunnyMovementSound_Map();
            menu_LvlSelection.button_play.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Any trigger exit restarts the walking sound.
        SoundManager.Instance.StartBunnyMovementSound_Map();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // While stopped, the bunny is held on the waypoint, bunnyYPosOnWaypoint below its centre.
        if(moving == false)
        {
            if (collision.CompareTag("menu_waypoint"))
            {
                transform.position = new Vector2(collision.transform.position.x, collision.transform.position.y - bunnyYPosOnWaypoint);
            }
        }
    }
}
