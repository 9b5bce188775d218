/*
 * Shows a timed gift window that alternates between coin and carrot rewards, with its values kept
 * on SavingScript. UpdateTimerTxt reads timerGift as seconds. It either prints a countdown and
 * locks the claim button, or shows the prize and unlocks the button. It runs when the window
 * opens, after Claim, and whenever SavingScript raises giftTimerEvent while this component is
 * enabled. Claim credits the prize, flips giftIdx, restarts the six-hour timer with a new value
 * and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Menu_UI_Window_Gift : MonoBehaviour
{
    private CanvasGroup canvasGroup;
    private Animator animator;

    private SavingScript savingScript;
    public TextMeshProUGUI text_timer_window, text_timer_hud;
    public Button button_claim;

    public GameObject img_gift, img_coins, img_carrots;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Start()
    {
        savingScript = SavingScript.instance;
    }

    public void ShowWindow()
    {
        FindObjectOfType<Menu_LvlSelection>().giftPanelOpen = true;
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        animator.Play("StoreShow");
        // Cancels a pending UnactivePanel from a recent ExitWindow, so reopening within 0.8 s does
        // not leave the window hidden.
        CancelInvoke();

        UpdateTimerTxt();
    }
    public void ExitWindow()
    {
        FindObjectOfType<Menu_LvlSelection>().giftPanelOpen = false;
        animator.Play("StoreHide");
        Invoke("UnactivePanel", 0.8f);

        Menu_LvlSelection.Instance.UpdateCoinsText();
    }
    private void UnactivePanel()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    private void UpdateTimerTxt()
    {
        // For example, timerGift 3725 gives 01:02:05, and 21600 gives 06:00:00.
        int _hh = savingScript.timerGift / 3600;
        int _mm = (savingScript.timerGift % 3600) / 60;
        int _ss = (savingScript.timerGift % 3600) % 60;

        if (savingScript.timerGift > 0)
        {
            text_timer_window.text = _hh.ToString("D2") + ":" + _mm.ToString("D2") + ":" + _ss.ToString("D2");
            text_timer_hud.text = _hh.ToString("D2") + ":" + _mm.ToString("D2") + ":" + _ss.ToString("D2");
            button_claim.interactable = false;
            img_gift.SetActive(true);
            img_coins.SetActive(false);
            img_carrots.SetActive(false);
        }
        else
        {
            text_timer_window.text = "+" + savingScript.giftValue.ToString();
            text_timer_hud.text = "奖品!";
            button_claim.interactable = true;
            img_gift.SetActive(false);
            // giftIdx 0 means coins and any other value means carrots, the same rule Claim uses.
            if (savingScript.giftIdx == 0)
            {
                img_coins.SetActive(true);
                img_carrots.SetActive(false);
            }
            else
            {
                img_coins.SetActive(false);
                img_carrots.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Claim does not check timerGift itself. The claim button's interactable state, set by
    /// UpdateTimerTxt, is what gates it.
    /// </summary>
    public void Claim()
    {
        if (savingScript.giftIdx == 0)
        {
            savingScript.coins += savingScript.giftValue;
            savingScript.giftIdx = 1;
        }
        else
        {
            savingScript.carrots += savingScript.giftValue;
            savingScript.giftIdx = 0;
        }


        // 6 * 3600 is 21600 seconds. The integer Random.Range excludes its upper bound, so the
        // next value is 10 to 39.
        savingScript.timerGift = 6 * 3600;
        savingScript.giftValue = Random.Range(10, 40);

        UpdateTimerTxt();

        savingScript.SaveAllData();
    }


    private void OnEnable()
    {
        SavingScript.giftTimerEvent += UpdateTimerTxt;
    }
    private void OnDisable()
    {
        SavingScript.giftTimerEvent -= UpdateTimerTxt;
    }
}
