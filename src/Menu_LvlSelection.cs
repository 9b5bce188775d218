/*
 * Runs the level-selection map. It moves the bunny along a Bezier curve between level waypoints,
 * keeps the coin, star and queued-chick counters in step with the saved data, and sends Escape
 * presses to whichever menu window is open. Awake caches components and pools chick icons. Start
 * loads saved data, then sets up the HUD, tutorial hands and camera, and Update advances the bunny
 * each frame. Curve progress is kept on the shared saving object, so Start can place the bunny at
 * the stored point straight away. Windows report their open state through the public flags here,
 * which Update reads to decide what Escape closes.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu_LvlSelection : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and exposed through Instance; if more than one copy exists, the most recently
    /// awakened one wins.
    /// </summary>
    private static Menu_LvlSelection instance;

    [SerializeField]
    private GameObject curveObject;
    [SerializeField]
    private GameObject bunny;
    [SerializeField]
    private GameObject window_unlock;
    [SerializeField]
    private GameObject prefab_chick_icon;
    [SerializeField]
    private GameObject panel_levelSelect;

    public ImageFlasher imageFlasher_homeButton;

    private CanvasGroup cg_hud_buttons;
    public GameObject button_home;
    public GameObject button_play;
    public GameObject button_noads;
    public GameObject dot_info;
    public GameObject hand;
    public GameObject hand2;
    public GameObject message_small_village;
    public GameObject dot_achivements;
    public GameObject dot_timers;
    public GameObject hud_buttons;

    /// <summary>
    /// Pool of 20 icons created inactive in Awake and switched on by AddChicksToCounter.
    /// </summary>
    private List<GameObject> chicks_icons;

    public Sprite sprite_homeButton_d;
    public Sprite sprite_homeButton_n;

    SavingScript savingScript;
    SoundManager soundManager;
    BezierCurve bezierCurve;
    Menu_BunnyController menu_BunnyController;
    Menu_WaypointStorage menu_WaypointStorage;
    LoadingScreenControlller loadingScreenController;
    Menu_WindowUnlockLvl menu_WindowUnlockLvl;
    Menu_UI_Window_Exit menu_ui_exit;

    public static Menu_LvlSelection Instance
    {
        get
        {
            return instance;
        }
    }
    private float speedMultiplier = 1f;

    public GameObject exitWindow;
    public float duration;
    /// <summary>
    /// Cleared by the play buttons so the bunny stops moving while the next scene loads.
    /// </summary>
    private bool canMove = true;
    private bool fastMoving = true;

    /// <summary>
    /// Open-state flags set by the menu windows; Update checks them in a fixed order to pick what
    /// Escape closes.
    /// </summary>
    public bool unlockLvlWindowShowed;
    public bool settingsWindowShowed;
    public bool storeWindowShowed;
    public bool achievementWindowShowed;
    public bool timersWindowShowed;
    public bool skinsPanelOpen;
    public bool giftPanelOpen;
    public bool exitPanelOpen;
    public bool messagePanelOpen;

    //Stats
    [SerializeField]
    TextMeshProUGUI text_coins;
    [SerializeField]
    TextMeshProUGUI text_stars;
    [SerializeField]
    TextMeshProUGUI text_chicksInQueue;

    private void Awake()
    {
        // Assigned in Awake so other objects that read Instance during their own Start already
        // find it.
        instance = this;
        bezierCurve = curveObject.GetComponent<BezierCurve>();
        menu_BunnyController = bunny.GetComponent<Menu_BunnyController>();
        menu_WindowUnlockLvl = window_unlock.GetComponent<Menu_WindowUnlockLvl>();
        menu_ui_exit = exitWindow.GetComponent<Menu_UI_Window_Exit>();
        imageFlasher_homeButton = button_home.GetComponent<ImageFlasher>();
        chicks_icons = new List<GameObject>();

        cg_hud_buttons = hud_buttons.GetComponent<CanvasGroup>();
        // The icons are pooled here, well before the delayed AddChicksToCounter call in Start
        // needs them.
        AddChicksIcons();
    }
    void Start()
    {

        savingScript = SavingScript.instance;
        soundManager = SoundManager.Instance;
        menu_WaypointStorage = Menu_WaypointStorage.Instance;
        loadingScreenController = FindObjectOfType<LoadingScreenControlller>();
        // Saved data has to be loaded before any line below reads it, including the bunny
        // position, counters and tutorial checks.
        savingScript.LoadAllData();

        BunnyInstantMovement();
        UpdateCoinsText();
        UpdateChicksText();
        UpdateStarsText();
        // Delayed by one second, so the chick icons appear only after the scene has been running
        // briefly.
        Invoke("AddChicksToCounter", 1f);
        CheckAchievementsDot();
        CheckTimersDot();

        if (savingScript.completedLvls > 2)
        {
            Notifications.Instance.NotificationFirstRequest();
        }

        // A fresh save, with no completed levels and no target waypoint, shows the tutorial hand
        // and hides the HUD buttons.
        if (savingScript.completedLvls == 0 && savingScript.targetLvl == -1)
        {
            hand.SetActive(true);
            HideUI();
        }
        if (savingScript.completedLvls == 2 && savingScript.unlockedLocks[1] == 0)
        {
            hand2.SetActive(true);
        }
        if (savingScript.removedADS == 1)
        {
            button_noads.SetActive(false);
        }
        if (savingScript.openMapFromIdle)
        {
            soundManager.musicToPlay = 1;
        }
        else
        {
            soundManager.musicToPlay = 1;
        }

        // An activeLvl of -1 means no level is selected, so the play button is hidden.
        if(savingScript.activeLvl == -1)
        {
            button_play.SetActive(false);
        }

        //Scaling camera
        if (Camera.main.aspect >= 1.77f)
        {
            // Aspect 1.77 or more, such as 1920x1080 at about 1.778, uses size 126; narrower
            // screens such as 4:3 at 1.333 get the larger 156, so the orthographic view shows more
            // height to keep enough width.
            Camera.main.orthographicSize = 126f;
        }
        else
        {
            Camera.main.orthographicSize = 156f;
        }

        // The same five-level threshold gates Button_Back: below it the home button uses
        // sprite_homeButton_d with an info dot, and pressing it only shows a message.
        if (savingScript.completedLvls < 5)
        {
            button_home.GetComponent<Image>().sprite = sprite_homeButton_d;
            dot_info.SetActive(true);
        }
        else
        {
            button_home.GetComponent<Image>().sprite = sprite_homeButton_n;
            dot_info.SetActive(false);
        }
            
    }

    void Update()
    {
        // Runs every frame; BunnyMovement does nothing while activeLvl equals targetLvl.
        if (canMove)
        {
            BunnyMovement();
        }

        //Exit button
        if(Input.GetKeyDown(KeyCode.Escape) && !MessageSystem.Instance.messageActive)
        {
            // Only the first open window in this order is closed per press, because each branch
            // returns. Presses are ignored while MessageSystem reports an active message.
            if (storeWindowShowed)
            {
                Store.Instance.HideStore();
                return;
            }
            if (messagePanelOpen)
            {
                MessageSystem.Instance.ExitMessage();
                return;
            }
            if (unlockLvlWindowShowed)
            {
                menu_WindowUnlockLvl.Exit();
                return;
            }
            if (settingsWindowShowed)
            {
                Menu_Window_Settings.Instance.ExitWindow();
                return;
            }
            if (achievementWindowShowed)
            {
                AchievementPanel.Instance.ExitWindow();
                return;
            }
            if (skinsPanelOpen)
            {
                FindObjectOfType<Menu_Skin_Selection>().OpenLvlSelectionPanel();
                return;
            }
            if (giftPanelOpen)
            {
                FindObjectOfType<Menu_UI_Window_Gift>().ExitWindow();
                return;
            }
            if(timersWindowShowed)
            {
                Menu_UI_Window_TImers.Instance.ExitWindow();
                return;
            }

            // When no other window is open, Escape toggles the exit-confirmation window.
            if (exitPanelOpen)
            {
                menu_ui_exit.ExitWindow();
                return;
            }
            else
            {
                menu_ui_exit.ShowWindow();
            }
        }
    }

    private void AddChicksIcons()
    {
        // All twenty icons are made up front, parented to the level panel, scaled to 0.8 and left
        // inactive.
        for(int i = 0; i < 20; i++)
        {
           GameObject icon = Instantiate(prefab_chick_icon, Vector3.zero, Quaternion.identity);
           chicks_icons.Add(icon);

           icon.transform.SetParent(panel_levelSelect.transform);
            icon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            icon.SetActive(false);
        }
    }

    private void AddChicksToCounter()
    {
        // Precondition: chicksFromLastLvl must not exceed the 20 pooled icons, and targetLvl must
        // index a waypoint. Each icon not already shown is switched on at the target waypoint's
        // position, converted from world to screen space by the main camera.
        for (int i = 0; i < savingScript.chicksFromLastLvl; i++)
        {
            if (!chicks_icons[i].activeInHierarchy)
            {
                chicks_icons[i].SetActive(true);
                chicks_icons[i].transform.position = Camera.main.WorldToScreenPoint(menu_WaypointStorage.waypoints[savingScript.targetLvl].transform.position);
            }
        }
    }

    private void BunnyInstantMovement()
    {
        // Places the bunny without animation at the stored curve progress, lowered by
        // bunnyYPosOnCurve.
        bunny.transform.position = new Vector2(bezierCurve.GetPointAt(savingScript.bezierProgress).x, (bezierCurve.GetPointAt(savingScript.bezierProgress).y - menu_BunnyController.bunnyYPosOnCurve));
    }

    private void BunnyMovement()
    {
        #region
        // The direction comes from comparing activeLvl with targetLvl. Progress changes by
        // Time.deltaTime / duration each frame, so with a duration of 2 the whole curve takes two
        // seconds, and at 60 fps each frame adds about 0.0083.
        if (savingScript.activeLvl < savingScript.targetLvl)//Right movement
        {
            savingScript.bezierProgress += Time.deltaTime / duration;
            // Clamped so the value passed to GetPointAt stays within 0 to 1.
            if (savingScript.bezierProgress > 1)
            {
                savingScript.bezierProgress = 1;
            }
            bunny.transform.position = new Vector2(bezierCurve.GetPointAt(savingScript.bezierProgress).x, (bezierCurve.GetPointAt(savingScript.bezierProgress).y - menu_BunnyController.bunnyYPosOnCurve));
        }
        else if (savingScript.activeLvl > savingScript.targetLvl)//Left movement
        {
            savingScript.bezierProgress -= Time.deltaTime / duration;
            if (savingScript.bezierProgress < 0)
            {
                savingScript.bezierProgress = 0;
            }
            bunny.transform.position = new Vector2(bezierCurve.GetPointAt(savingScript.bezierProgress).x, (bezierCurve.GetPointAt(savingScript.bezierProgress).y - menu_BunnyController.bunnyYPosOnCurve));
        }
        speedMultiplier = 1;
        #endregion
    }

    public void Button_Play()
    {
        // Data is saved before activeLvl is reset, so the stored data still holds the selected
        // level. The scene index is the level plus three: an activeLvl of 0 loads scene 3.
        savingScript.SaveAllData();
        canMove = false;
        loadingScreenController.StartLoading(savingScript.activeLvl + 3, true);
        savingScript.actualPlayingLvl = savingScript.activeLvl;
        savingScript.activeLvl = -1;
    }

    /// <summary>
    /// Loads scene 28 directly and, unlike Button_Play, leaves actualPlayingLvl unchanged.
    /// </summary>
    public void Button_Play_TestLvl()
    {
        savingScript.SaveAllData();
        canMove = false;
        loadingScreenController.StartLoading(28, true);
        savingScript.activeLvl = -1;
    }

    public void Button_Back()
    {
        // Below five completed levels, the scene is not left and a localized info message is shown
        // instead.
        if(savingScript.completedLvls < 5)
        {
            MessageSystem.Instance.ShowMessage(I2.Loc.LocalizationManager.GetTranslation("chicks_village_info"), I2.Loc.LocalizationManager.GetTranslation("chicks_village_info_desc"), true);
        }
        else
        {
            savingScript.SaveAllData();
            savingScript.openMenuFromAnim = false;
            loadingScreenController.StartLoading(1, false);
        }
        
    }

    public void ShowUnlockLvlWindow(int _lvlNumber, Menu_WaypointController _waypointController)
    {
        // The flag is set before the window is shown, so Escape closes this window next after the
        // store and messages.
        unlockLvlWindowShowed = true;
        menu_WindowUnlockLvl.SetWindow(_lvlNumber, _waypointController);
        menu_WindowUnlockLvl.ShowWindow();
    }

    public void UpdateChicksText()
    {
        // The sprite tags are TextMeshPro inline sprites taken from the text's sprite asset.
        text_chicksInQueue.text = "<sprite=1> +" + savingScript.chicksInQueue.ToString();
    }

    public void UpdateStarsText()
    {
        // Stars are recounted from saved data on every call and written back to savingScript.stars
        // before they are shown.
        savingScript.stars = savingScript.CountingStars();
        text_stars.text = savingScript.stars.ToString() + " <sprite=5>";
    }

    public void UpdateCoinsText()
    {
        text_coins.text = savingScript.coins.ToString() + " <sprite=0>";
    }

    public void CheckAchievementsDot()
    {
        // The dot is cleared first, then turned on if any crown is unlocked (1) but not yet
        // collected (0). crownsCollected must be at least as long as crownsUnlocked.
        dot_achivements.SetActive(false);
        for(int i = 0; i < savingScript.crownsUnlocked.Count; i++)
        {
            if(savingScript.crownsUnlocked[i] == 1 && savingScript.crownsCollected[i] == 0)
            {
                dot_achivements.SetActive(true);
            }
        }
    }

    public void CheckTimersDot()
    {
        dot_timers.SetActive(false);
        // A newBestScore of -1 means there is nothing new to flag.
        if(savingScript.newBestScore > -1)
        {
            dot_timers.SetActive(true);
        }
    }

    private void HideUI()
    {
        // Zero alpha alone would leave the buttons clickable, so interaction and raycasts are
        // turned off as well.
        cg_hud_buttons.alpha = 0;
        cg_hud_buttons.interactable = false;
        cg_hud_buttons.blocksRaycasts = false;
    }

    public void Button_NOADS_iAP()
    {
        IAPController.Instance.BuySomeNonConsumableProduct(0);
    }

    public void GooglePlayLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.EvlaTo.YeahBunny2");
    }

    public void Mail()
    {
        Application.OpenURL("mailto: contact@ralranix.example");
    }

    void OnEnable()
    {
        // Store raises this static event on exit, so the coin text is refreshed when the store
        // closes. OnDisable removes the handler, so a disabled menu is no longer called.
        Store.exitStoreEvent += UpdateCoinsText;
    }

    void OnDisable()
    {
        Store.exitStoreEvent -= UpdateCoinsText;
    }
}
