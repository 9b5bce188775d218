/*
 * Runs the level's window flow: a tap-to-start screen, pause, game over, revive and victory
 * panels, plus the HUD. Each panel has a visibility flag and a Status method that does nothing if
 * the panel is already in the requested state. Showing makes a CanvasGroup visible and plays a
 * Show clip; hiding plays a Hide clip and clears the CanvasGroup by Invoke one second later so the
 * animation can finish. Update turns the first tap on the start screen into a player run and
 * starts the level timer, and resuming from pause sends the game back through that screen.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Com.WyrmTale.AdManagerPack;
using GameAnalyticsSDK;

public class Level_UI : MonoBehaviour
{
    private static Level_UI instance;
    public static Level_UI Instance
    {
        get { return instance; }
    }

    private SavingScript savingScript;
    private SoundManager soundManager;
    private Player player;

    [Header("Panels")]
    public GameObject panel_hud;
    public GameObject panel_gameOver;
    public GameObject panel_pause;
    public GameObject panel_revive;
    public GameObject panel_victory;
    public GameObject panel_tapToStart;

    private CanvasGroup canvasGroup_hud;
    private CanvasGroup canvasGroup_gameOver;
    private CanvasGroup canvasGroup_pause;
    private CanvasGroup canvasGroup_revive;
    private CanvasGroup canvasGroup_victory;

    private Animator animator_hud;
    private Animator animator_gameOver;
    private Animator animator_pause;
    private Animator animator_revive;
    private Animator animator_victory;
    private Animator animator_tapToStart;

    private Level_UI_Window_Victory level_UI_Window_Victory;
    private Level_UI_Window_Revive level_UI_Window_Revive;
    private Level_UI_Window_GameOver level_UI_Window_GameOver;
    private Level_HUD level_HUD;

    private LoadingScreenControlller loadingScreenController;

    private bool visible_hud;
    private bool visible_gameOverPanel;
    private bool visible_pausePanel;
    private bool visible_revivePanel;
    private bool visible_victoryPanel;
    private bool visible_tapTostartPanel;

    public bool gamePaused;

    public bool spawnFromCheckpoint;

    int oldDir;
    private CanvasScaler canvasScaler;

    /// <summary>
    /// Awake only collects components from the panel objects, so each panel must carry the
    /// CanvasGroup, Animator or window script read here. Singletons on other objects are fetched in
    /// Start.
    /// </summary>
    void Awake()
    {
        instance = this;

        canvasGroup_hud = panel_hud.GetComponent<CanvasGroup>();
        canvasGroup_gameOver = panel_gameOver.GetComponent<CanvasGroup>();
        canvasGroup_pause = panel_pause.GetComponent<CanvasGroup>();
        canvasGroup_revive = panel_revive.GetComponent<CanvasGroup>();
        canvasGroup_victory = panel_victory.GetComponent<CanvasGroup>();

        animator_hud = panel_hud.GetComponent<Animator>();
        animator_gameOver = panel_gameOver.GetComponent<Animator>();
        animator_pause = panel_pause.GetComponent<Animator>();
        animator_revive = panel_revive.GetComponent<Animator>();
        animator_victory = panel_victory.GetComponent<Animator>();
        animator_tapToStart = panel_tapToStart.GetComponent<Animator>();

        level_UI_Window_Revive = panel_revive.GetComponent<Level_UI_Window_Revive>();
        level_UI_Window_Victory = panel_victory.GetComponent<Level_UI_Window_Victory>();
        level_UI_Window_GameOver = panel_gameOver.GetComponent<Level_UI_Window_GameOver>();

        level_HUD = panel_hud.GetComponent<Level_HUD>();
    }

    void Start()
    {
        Debug.Log("GameAnalytics.Start");
        savingScript = SavingScript.instance;

        soundManager = SoundManager.Instance;

        player = Player.Instance;

        animator_revive.Rebind();

        // player must already be assigned here, because showing the start screen clears
        // player.playerStart.
        TapToStartStatus(true);

        loadingScreenController = FindObjectOfType<LoadingScreenControlller>();

        soundManager.musicToPlay = 2; //2-lvl

        canvasScaler = GetComponent<CanvasScaler>();
        ScaleUI();
    }

    void ScaleUI()
	{
        // A 16:9 screen (aspect 1.777) or wider matches the canvas to height. A 4:3 screen (1.333)
        // matches to width and also sets the camera's orthographic size to 102.
        if (Camera.main.aspect >= 1.77f)
        {
            canvasScaler.matchWidthOrHeight = 1f;
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 0f;
            Camera.main.orthographicSize = 102;
        }
    }

    void Update()
    {
        // Only a press while the start screen is visible starts play. The tap also hides that
        // screen, so later presses fall through.
        if (Input.GetMouseButtonDown(0) && visible_tapTostartPanel)
        {
            // A checkpoint spawn runs in the spawn point's spawnDirection, or in direction 1 if
            // there is no Checkpoint. The flag is then cleared so later taps take the normal path.
            if (spawnFromCheckpoint)
            {
                if (GameManager.instance.LevelSpawnPoint.GetComponent<Checkpoint>() != null)
                {
                    player.StartPlayerRun(GameManager.instance.LevelSpawnPoint.GetComponent<Checkpoint>().spawnDirection);
                }
                else
                {
                    player.StartPlayerRun(1);
                }
                spawnFromCheckpoint = false;
            }
            else
            {
                // oldDir is the player's moveX saved at pause; 0 means it was never set or the
                // player stood still, and then the run falls back to 1.
                if (oldDir == 0)
                {
                    player.StartPlayerRun(1);
                }
                else
                {
                    player.StartPlayerRun(oldDir);
                }
            }

            level_HUD.ShowTimer();
            TimeCounter.Instance.StartTimer();

            TapToStartStatus(false);

            // On levels 9 and 41, the boss, if one exists, is released and respawned when play
            // starts.
            if (Level_Manager.Instance.levelNumber == 9 && Boss_1.Instance != null)
            {
                Boss_1.Instance.canMove = true;
                Boss_1.Instance.Respawn();
            }
            if (Level_Manager.Instance.levelNumber == 41 && Boss_1.Instance != null)
            {
                Boss_1.Instance.canMove = true;
                Boss_1.Instance.Respawn();
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            YAdsController.Exit();
        }
    }

    public void TapToStartStatus(bool _make_visible)
    {
        if (_make_visible)
        {
            if (!visible_tapTostartPanel)
            {
                panel_tapToStart.SetActive(true);
                animator_tapToStart.Play("Level_Window_TapToStart_Show");
                player.playerStart = false;
            }
        }
        else
        {
            if (visible_tapTostartPanel)
            {
                animator_tapToStart.Play("Level_Window_TapToStart_Hide");
                // Control returns to the player 0.1 s into the hide clip, and the panel object is
                // switched off at 0.6 s.
                Invoke("PlayerStart", 0.1f);
                Invoke("HideTapToStartPanel", 0.6f);
            }
        }

        // The flag is written even when nothing changed, so calling with the current state only
        // reasserts it.
        visible_tapTostartPanel = _make_visible;

    }

    void PlayerStart()
    {
        player.playerStart = true;
    }

    void HideTapToStartPanel()
    {
        panel_tapToStart.SetActive(false);
    }

    public void GameOverPanelStatus(bool _make_visible)
    {
        // Rebind resets the animator before either clip plays, so each Show or Hide starts from
        // the default state.
        animator_gameOver.Rebind();

        if (_make_visible)
        {
            if (!visible_gameOverPanel)
            {
                level_UI_Window_GameOver.SetWindow();

                visible_gameOverPanel = true;

                canvasGroup_gameOver.alpha = 1f;
                canvasGroup_gameOver.interactable = true;
                canvasGroup_gameOver.blocksRaycasts = true;

                animator_gameOver.Play("Level_Window_GameOver_Show");

                level_HUD.HideTimer();
                TimeCounter.Instance.StopTimer();

            }
        }
        else
        {
            if (visible_gameOverPanel)
            {
                visible_gameOverPanel = false;

                animator_gameOver.Play("Level_Window_GameOver_Hide");

                // The CanvasGroup stays visible and clickable for one second while the hide clip
                // plays.
                Invoke("HideGameOverPanel", 1f);
            }
        }
    }

    void HideGameOverPanel()
    {
        canvasGroup_gameOver.alpha = 0f;
        canvasGroup_gameOver.interactable = false;
        canvasGroup_gameOver.blocksRaycasts = false;
    }

    public void PausePanelStatus(bool _make_visible)
    {
        // gamePaused follows the request even when the panel is already in that state.
        gamePaused = _make_visible;

        if (_make_visible)
        {
            if (!visible_pausePanel)
            {
                visible_pausePanel = true;

                canvasGroup_pause.alpha = 1f;
                canvasGroup_pause.interactable = true;
                canvasGroup_pause.blocksRaycasts = true;

                animator_pause.Play("Level_Window_Pause_Show");

                level_HUD.HideTimer();
                TimeCounter.Instance.StopTimer();
            }
        }
        else
        {
            if (visible_pausePanel)
            {
                level_HUD.ShowTimer();

                visible_pausePanel = false;

                animator_pause.Play("Level_Window_Pause_Hide");

                Invoke("HidePausePanel", 1f);
            }
        }
    }
    
    void HidePausePanel()
    {
        canvasGroup_pause.alpha = 0f;
        canvasGroup_pause.interactable = false;
        canvasGroup_pause.blocksRaycasts = false;
    }
    
    public void PauseButton()
    {
        // Pausing is refused while any other window is up, including the start screen. The moveX
        // saved here is the direction the next tap resumes in.
        if (!visible_gameOverPanel && !visible_revivePanel && !visible_pausePanel && !visible_tapTostartPanel)
        {
            Time.timeScale = 0f;

            PausePanelStatus(true);

            oldDir = player.moveX;

        }
    }

    /// <summary>
    /// Resuming stops the run, restores the time scale and routes through the start screen, so the
    /// player moves again only after another tap, in oldDir. Time.timeScale returns to 1 before the
    /// pause panel hides, because Invoke counts scaled time and would not fire at scale 0.
    /// </summary>
    public void ResumeButton()
    {
        player.StartPlayerRun(0);
        Time.timeScale = 1f;

        PausePanelStatus(false);
        TapToStartStatus(true);

        visible_tapTostartPanel = true;

        // On levels 9 and 41 the boss is frozen and respawned until the next tap releases it.
        if (Level_Manager.Instance.levelNumber == 9)
        {
            Boss_1.Instance.canMove = false;
            Boss_1.Instance.Respawn();
        }
        if (Level_Manager.Instance.levelNumber == 41) 
        {
            Boss_1.Instance.canMove = false;
            Boss_1.Instance.Respawn();
        }
    
    }

    /// <summary>
    /// Saves, and resets the time scale because this can be pressed from the pause window where
    /// time is stopped, then loads index 2 through the loading screen.
    /// </summary>
    public void HomeButton()
    {
        savingScript.SaveAllData();
        Debug.Log("GameAnalytics.Exit");
        savingScript.openMapFromIdle = false;

        player.StartPlayerRun(0);
        Time.timeScale = 1f;

        loadingScreenController.StartLoading(2, true);
    }

    public void RevivePanelStatus(bool _make_visible)
    {

        if (_make_visible)
        {
            if (!visible_revivePanel)
            {
                visible_revivePanel = true;
                // Cancelling a pending HideRevivePanel stops a hide started shortly before from
                // blanking the panel after it is shown again.
                CancelInvoke("HideRevivePanel");

                canvasGroup_revive.alpha = 1f;
                canvasGroup_revive.interactable = true;
                canvasGroup_revive.blocksRaycasts = true;

                animator_revive.Play("Level_Window_Revive_Show");

                // The window is set up and the level timer stopped each time the panel opens.
                level_UI_Window_Revive.SetUpWindow();

                level_HUD.HideTimer();
                TimeCounter.Instance.StopTimer();

            }
        }
        else
        {
            if (visible_revivePanel)
            {
                visible_revivePanel = false;

                animator_revive.Play("Level_Window_Revive_Hide");

                Invoke("HideRevivePanel", 1f);
            }
        }
    }

    void HideRevivePanel()
    {
        canvasGroup_revive.alpha = 0f;
        canvasGroup_revive.interactable = false;
        canvasGroup_revive.blocksRaycasts = false;
    }

    public void VictoryPanelStatus(bool _make_visible)
    {
        animator_victory.Rebind();

        if (_make_visible)
        {
            if (!visible_victoryPanel)
            {
                Debug.Log("GameAnalytics.Complete");

                // The victory window receives this level's star, carrot, chick and coin counts
                // from the HUD.
                level_UI_Window_Victory.SetWindow(level_HUD.stars, level_HUD.carrots, level_HUD.chicks, level_HUD.coins);

                visible_victoryPanel = true;

                canvasGroup_victory.alpha = 1f;
                canvasGroup_victory.interactable = true;
                canvasGroup_victory.blocksRaycasts = true;

                animator_victory.Play("Level_Window_Victory_Show");

            }
        }
        else
        {
            if (visible_victoryPanel)
            {
                visible_victoryPanel = false;

                animator_victory.Play("Level_Window_Victory_Hide");

                Invoke("HideVictoryPanel", 1f);
            }
        }
    }

    void HideVictoryPanel()
    {
        canvasGroup_victory.alpha = 0f;
        canvasGroup_victory.interactable = false;
        canvasGroup_victory.blocksRaycasts = false;
    }
}
