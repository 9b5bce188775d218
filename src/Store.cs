/*
 * Runs the in-game store panel. It shows and hides by toggling a CanvasGroup and playing animator
 * states, fills price labels from IAPController on each opening, and routes each pack button to a
 * rewarded ad or an in-app purchase. Start hides the panel, writes the fixed amount labels, and
 * starts two coroutines: one blinks the special-offer title and one polls until a rewarded ad is
 * loaded. The ad buttons are set both by that poll and by every ShowStore. HideStore tells
 * Menu_LvlSelection or Idle_UI that the window is closed and raises exitStoreEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Store : MonoBehaviour
{
    /// <summary>
    /// Overwritten in each Awake, so the most recently woken Store is the one Instance returns.
    /// </summary>
    private static Store instance;

    private ADSController adsController;

    [SerializeField] private TextMeshProUGUI
        text_amount_0,
        text_amount_1,
        text_amount_2,
        text_amount_3,
        text_amount_4_0,
        text_amount_4_1,
        text_price_pack_2,
        text_price_pack_3,
        text_price_noADS,
        text_price_special,
        text_percentOff,
        text_specialOfferTitle;

    private CanvasGroup canvasGroup;
    private Animator animator;
    
    /// <summary>
    /// Read only by SetTextsOnStart, so a change after Start does not update the labels.
    /// </summary>
    public int pack_amount_0;
    public int pack_amount_1;
    public int pack_amount_2;
    public int pack_amount_3;
    public int pack_amount_4_coins;
    public int pack_amount_4_carrots;

    public delegate void Delegate();
    /// <summary>
    /// Static, so handlers stay subscribed whichever Store instance raises it; it is raised on
    /// every HideStore.
    /// </summary>
    public static event Delegate exitStoreEvent;


    [SerializeField] private Button adButton;
    [SerializeField] private Button adButton2;
    [SerializeField] private GameObject img_ad;
    [SerializeField] private GameObject img_dots;

    [SerializeField] private GameObject img_ad_2;
    [SerializeField] private GameObject img_dots_2;

    [SerializeField] private GameObject pack_remove_ads;

    public static Store Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        // Read in Start rather than Awake, so ADSController.Instance must already be set by then.
        adsController = ADSController.Instance;
        UnactivePanel();
        SetTextsOnStart();
        StartCoroutine(BlinkTitle());

        StartCoroutine(ADButtonVisibility());
    }

    public void ShowStore()
    {
        print("展示商店");

        // Only one screen is told. Menu_LvlSelection takes precedence when both instances exist.
        if (Menu_LvlSelection.Instance != null)
            Menu_LvlSelection.Instance.storeWindowShowed = true;

        else if (Idle_UI.Instance != null)
            Idle_UI.Instance.storeWindowShowed = true;

        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        // Each flag and index pair matches BuyPack: (true,0) and (true,1) are packs 2 and 3,
        // (false,0) is pack 4, and (true,2) is pack 5.
        text_price_pack_2.text = IAPController.Instance.LocalizedPrice(true,0);
        text_price_pack_3.text = IAPController.Instance.LocalizedPrice(true,1);
        text_price_noADS.text = IAPController.Instance.LocalizedPrice(false,0);
        text_price_special.text = IAPController.Instance.LocalizedPrice(true,2);

        animator.Play("StoreShow");
        // Cancels a pending UnactivePanel from a recent HideStore, so reopening within 0.8 s is
        // not hidden a moment later.
        CancelInvoke();


        // Every opening sets the ad buttons from whether a rewarded ad is loaded now, also after
        // ADButtonVisibility has finished.
        bool adLoaded = adsController.IsAnyRewardedLoaded();
        adButton.interactable = adLoaded;
        adButton2.interactable = adLoaded;
        img_ad.SetActive(adLoaded);
        img_dots.SetActive(!adLoaded);
        img_ad_2.SetActive(adLoaded);
        img_dots_2.SetActive(!adLoaded);



        // Once removedADS is 1 the remove-ads pack is hidden; nothing here shows it again.
        if (SavingScript.instance.removedADS == 1)
        {
            pack_remove_ads.SetActive(false);
        }
    }

    public void HideStore()
    {
        if (Menu_LvlSelection.Instance != null)
            Menu_LvlSelection.Instance.storeWindowShowed = false;

        else if (Idle_UI.Instance != null)
            Idle_UI.Instance.storeWindowShowed = false;

        animator.Play("StoreHide");
        // Alpha and input blocking stay on for 0.8 s while StoreHide plays.
        Invoke("UnactivePanel", 0.8f);

        if (exitStoreEvent != null)
            exitStoreEvent();
    }

    void UnactivePanel()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    void SetTextsOnStart()
    {
        text_specialOfferTitle.text = I2.Loc.LocalizationManager.GetTranslation("Special offer");
        text_percentOff.text = "-60%";
        // Each label is a TextMeshPro sprite tag followed by the pack count.
        text_amount_0.text = "<sprite=0> " + pack_amount_0.ToString();
        text_amount_1.text = "<sprite=2> " + pack_amount_1.ToString();
        text_amount_2.text = "<sprite=0> " + pack_amount_2.ToString();
        text_amount_3.text = "<sprite=0> " + pack_amount_3.ToString();
        text_amount_4_0.text = "<sprite=0> " + pack_amount_4_coins.ToString();
        text_amount_4_1.text = "<sprite=2> " + pack_amount_4_carrots.ToString();
    }

    /// <summary>
    /// Packs 0 and 1 request rewarded videos by placement name, packs 2 to 5 start store purchases,
    /// and any other number does nothing.
    /// </summary>
    public void BuyPack(int _packNumber)
    {
        switch (_packNumber)
        {
            case 0:
                adsController.ShowRewardedVideo("rewarded_coins_pack");
                break;
            case 1:
                adsController.ShowRewardedVideo("rewarded_carrots_pack");
                break;
            case 2:
                IAPController.Instance.BuySomeConsumableProduct(0);
                break;
            case 3:
                IAPController.Instance.BuySomeConsumableProduct(1);
                break;
            case 4:
                IAPController.Instance.BuySomeNonConsumableProduct(0);
                break;
            case 5:
                IAPController.Instance.BuySomeConsumableProduct(2);
                break;
            default:
                break;
        }
    }

    IEnumerator ADButtonVisibility()
    {
        // Polls every 0.5 s.
        var waitFor3sec = new WaitForSeconds(0.5f);
        while (true)
        {
            // Stops at the first moment an ad is loaded. An ad becoming unavailable later is shown
            // only by the next ShowStore.
            if (adsController.IsAnyRewardedLoaded())
            {
                adButton.interactable = true;
                adButton2.interactable = true;
                img_ad.SetActive(true);
                img_dots.SetActive(false);
                img_ad_2.SetActive(true);
                img_dots_2.SetActive(false);
                yield break;
            }
            else
            {
                adButton.interactable = false;
                adButton2.interactable = false;
                img_ad.SetActive(false);
                img_dots.SetActive(true);
                img_ad_2.SetActive(false);
                img_dots_2.SetActive(true);
                yield return waitFor3sec;
            }
        }
    }

    /// <summary>
    /// Hides the title for 0.6 s, then shows it for 0.6 s, repeating while the GameObject stays
    /// active.
    /// </summary>
    IEnumerator BlinkTitle()
    {        
        var waitForSec = new WaitForSeconds(0.6f);
        while (true)
        {
            text_specialOfferTitle.gameObject.SetActive(false);
            yield return waitForSec;
            text_specialOfferTitle.gameObject.SetActive(true);
            yield return waitForSec;
        }
    }
}
