using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// An UI screen when player is died
/// </summary>
public class Level_UI_Window_Revive : MonoBehaviour
{
    //The instance of the Level_UI_Window_Revive outer class
    private static Level_UI_Window_Revive instance;
    /// <summary>
    /// These references are filled in Start, so SetUpWindow and the revive methods must not run
    /// before this object's Start has run.
    /// </summary>
    private SavingScript savingScript;
    private Level_Manager level_Manager;
    private Level_UI level_UI;
    private Player player;

    //UI Properties
    [SerializeField] private TextMeshProUGUI text_continuePrice;
    [SerializeField] private TextMeshProUGUI text_carrots;
    [SerializeField] private Slider slider_time;
    [SerializeField] private Button button_reviveCarrots;
    [SerializeField] private Button button_reviveADS;

    //Other values
    private bool timerActive;
    /// <summary>
    /// Multiplier on the level's revive price; it starts at 1 and each carrot revive adds 2, so the
    /// cost runs 1x, 3x, 5x the base price.
    /// </summary>
    private int reviveTries = 1;//How many times can we revive

    //Properties
    public static Level_UI_Window_Revive Instance
    {
        get
        {
            return instance;
        }
    }

    //Awake is called when the script instance is being loaded
    void Awake()
    {
        // The last instance to wake replaces any earlier one; with two windows in a scene,
        // Instance points to the later one.
        instance = this;
    }

    void Start()
    {
        savingScript = SavingScript.instance;
        level_Manager = Level_Manager.Instance;
        level_UI = Level_UI.Instance;
        player = Player.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if(timerActive)
        {
            ReviveTimer();
        }
    }

    /// <summary>
    /// Prepares the window with values
    /// </summary>
    public void SetUpWindow()
    {
        //Display price of revive and the amount of carrots the player has at the moment
        text_continuePrice.text = (savingScript.revivePrice[level_Manager.levelNumber] * reviveTries) + "<sprite=2>";
        text_carrots.text = savingScript.carrots + "<sprite=2>";

        // The countdown begins 0.8 seconds after the window is prepared, and SetUpWindow does not
        // itself stop a countdown that is already running.
        Invoke("StartTimer", 0.8f);

        //If player has enough carrots to continue, set the button as interactable
        if(savingScript.carrots >= savingScript.revivePrice[level_Manager.levelNumber] * reviveTries)
        {
            button_reviveCarrots.interactable = true;
        }
        else //Otherwise don't allow the player to press it
        {
            button_reviveCarrots.interactable = false;
        }
    }

    /// <summary>
    /// Starts the timer f or revive
    /// </summary>
    void StartTimer()
    {
        timerActive = true;
        // The slider stands in for the clock: its value runs from reviveTime down to 0, measured
        // in seconds of scaled game time.
        slider_time.maxValue = level_Manager.reviveTime;
        slider_time.value = slider_time.maxValue;
        slider_time.minValue = 0;
    }

    /// <summary>
    /// The timer
    /// </summary>
    public void ReviveTimer()
    {
        // MoveTowards never overshoots minValue, so the value lands exactly on 0 and the check
        // below fires once.
        slider_time.value = Mathf.MoveTowards(slider_time.value, slider_time.minValue, Time.deltaTime);

        //If reviveTime expires
        if(slider_time.value <= 0)
        {
            timerActive = false;
            level_UI.RevivePanelStatus(false);//Hide RevivePanel
            level_UI.GameOverPanelStatus(true);//Display GameOverPanel
        }
    }

    /// <summary>
    /// Revives the player by changed carrots
    /// </summary>
    public void ReviveByCarrots()
    {
        //Remove carrots to revive
        savingScript.carrots -= savingScript.revivePrice[level_Manager.levelNumber] * reviveTries;

        //Set true, because we will definitely revive player in a checkpoint
        level_UI.spawnFromCheckpoint = true;

        // The price rises only for carrot revives; ReviveByAD leaves the multiplier unchanged.
        reviveTries += 2;//Every time increase the price

        player.Respawn();
        level_UI.RevivePanelStatus(false);
        // Clearing the flag stops ReviveTimer, so an expiring countdown cannot show the game-over
        // panel after the player has respawned.
        timerActive = false;
        CancelInvoke("StartTimer");//Nor may a countdown that has not begun yet start after the revive

        //Turn a following sprite to the correct side - to the side we are looking when we continue
        if (GameManager.instance.LevelSpawnPoint.GetComponent<Checkpoint>() != null)
        {
            player.TurnSprite(GameManager.instance.LevelSpawnPoint.GetComponent<Checkpoint>().spawnDirection);
        }
        else
        {
            // With no Checkpoint on the spawn point the sprite turns to direction 1.
            player.TurnSprite(1);
        }

        #region BossFight
        if (savingScript.actualPlayingLvl == 50)//Fourth boss - add lava and sounds
        {
            DialogueControllerBoss4.Instance.ResetLava();
        }
        #endregion
    }

    /// <summary>
    /// Button will show advertisement to revive
    /// </summary>
    public void ButtonReviveAD()
    {
        // Only requests the ad; the revive itself happens in ReviveByAD.
        ADSController.Instance.ShowRewardedVideo("rewarded_revive");
    }

    /// <summary>
    /// Player watched the ad - revive him
    /// </summary>
    public void ReviveByAD()
    {
        //Set true, because we will definitely revive player in a checkpoint
        level_UI.spawnFromCheckpoint = true;

        // Same steps as ReviveByCarrots, but no carrots are taken and the price multiplier stays
        // as it is.
        player.Respawn();
        level_UI.RevivePanelStatus(false);
        timerActive = false;

        //Turn a following sprite to the correct side - to the side we are looking when we continue
        if (GameManager.instance.LevelSpawnPoint.GetComponent<Checkpoint>() != null)
        {
            player.TurnSprite(GameManager.instance.LevelSpawnPoint.GetComponent<Checkpoint>().spawnDirection);
        }
        else
        {
            player.TurnSprite(1);
        }

        #region BossFight
        if (savingScript.actualPlayingLvl == 50)//Fourth boss - add lava and sounds
        {
            DialogueControllerBoss4.Instance.ResetLava();
        }
        #endregion
    }
}
