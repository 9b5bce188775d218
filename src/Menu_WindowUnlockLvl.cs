/*
 * Drives the window shown for a locked level. SetWindow must run before PlayPreviousLevel, because
 * it stores the waypoint controller that method reads. SetWindow also looks up the unlock price
 * and rewrites the window's texts. ShowWindow and Exit fade the panel in and out, with the hide
 * applied 0.8 s after the animation starts, and Exit also clears Menu_LvlSelection's
 * unlockLvlWindowShowed flag. The two ad methods only write an error log entry.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Menu_WindowUnlockLvl : MonoBehaviour
{
    private static Menu_WindowUnlockLvl instance;
    private SavingScript savingScript;
    private Menu_WaypointController waypointController;
    private Menu_LvlSelection menu_LvlSelection;
    private ADSController aDSController;
    private LoadingScreenControlller loadingScreenController;

    [SerializeField] private TextMeshProUGUI text_level;
    private CanvasGroup canvasGroup;
    private Animator animator;

    public Button adButton;
    public GameObject img_ad, img_dots;

    private int price;

    public static Menu_WindowUnlockLvl Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
    }
    private void Start()
    {
        savingScript = SavingScript.instance;
        menu_LvlSelection = Menu_LvlSelection.Instance;
        aDSController = ADSController.Instance;
        loadingScreenController = FindObjectOfType<LoadingScreenControlller>();
    }

    public void SetWindow(int _lvlNumber, Menu_WaypointController _waypointController)
    {
        waypointController = _waypointController;
        price = savingScript.unlockPrice[_lvlNumber];

        // FindObjectsOfType scans only active loaded objects, so named texts that are inactive
        // when this runs are left untouched. Matching uses the exact object name among objects
        // that carry a TextMeshProUGUI.
        GameObject[] txtObj = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        for (int i=0; i<txtObj.Length;i++)
        {
            if (txtObj[i].GetComponent<TextMeshProUGUI>() != null)
            {
                if (txtObj[i].name == "text_or")
                {
                    txtObj[i].SetActive(false);
                }
                else if (txtObj[i].name == "text_unlock_now")
                {
                    txtObj[i].SetActive(false);
                }
                else if (txtObj[i].name == "Text_complete")
                {
                    // For _lvlNumber 5, the number inserted into this text is 4.
                    txtObj[i].GetComponent<TextMeshProUGUI>().text = "完成关卡" + (_lvlNumber - 1)  + "以解锁最新的关卡!";
                }
            }
        }

        text_level.text = "关卡" + _lvlNumber.ToString();
    }

    public void PlayPreviousLevel()
    {
        //进入游戏场景 需要保存一下金币数量

        savingScript.SaveAllData();

        // The scene build index is the waypoint's level number plus 2. A lvlNumber of 5 loads
        // index 7, and both the playing level and the target level become 4.
        loadingScreenController.StartLoading(waypointController.lvlNumber + 2, true);
        savingScript.actualPlayingLvl = waypointController.lvlNumber - 1;
        savingScript.targetLvl = waypointController.lvlNumber - 1;
        savingScript.activeLvl = -1;
    }
    public void WatchAD()
    {
        Debug.LogError("点击WatchAD");
    }
    public void WatchADReward()
    {
        Debug.LogError("点击WatchADReward");
    }
    public void ShowWindow()
    {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        animator.Play("StoreShow");
        // Cancels a pending UnactivePanel from a recent Exit, so reopening within 0.8 s keeps the
        // panel visible.
        CancelInvoke();
    }
    public void Exit()
    {
        menu_LvlSelection.unlockLvlWindowShowed = false;
        animator.Play("StoreHide");
        Invoke("UnactivePanel", 0.8f);
    }
    private void UnactivePanel()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }
}
