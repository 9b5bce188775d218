/*
 * Shows a popup for a reward, keyed by a reward type string. ShowReward makes the CanvasGroup
 * visible and clickable, switches on the matching animation object and amount texts, and plays the
 * show animation. Button_Claim then applies the reward for the types it handles and plays the hide
 * animation. After 0.8 seconds it hides the panel, and after 1.6 seconds it switches the animation
 * objects off. Button_Claim acts on the type stored by ShowReward, so ShowReward must run first. A
 * static property exposes the last window to wake.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RewardWindow : MonoBehaviour
{
    private static RewardWindow instance;
    public static RewardWindow Instance => instance;

    [SerializeField]
    TextMeshProUGUI text_header;
    [SerializeField]
    TextMeshProUGUI text_message;
    [SerializeField]
    TextMeshProUGUI text_Amount_1;
    [SerializeField]
    TextMeshProUGUI text_Amount_2;

    CanvasGroup canvasGroup;
    Animator animator;

    // Animation Objects
    [SerializeField]
    GameObject carrotDoublerAnim;
    [SerializeField]
    GameObject carrotAnim;
    [SerializeField]
    GameObject coinAnim;
    [SerializeField]
    GameObject coin1Anim;
    [SerializeField]
    GameObject coin2Anim;
    [SerializeField]
    GameObject removeadsAnim;
    [SerializeField]
    GameObject specialOfferCoinsAnim;
    [SerializeField]
    GameObject unlockLvlAnim;

    /// <summary>
    /// Set by ShowReward and read by Button_Claim. It keeps its value after the window closes.
    /// </summary>
    private string actualRewardType;

    void Awake()
    {
        instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        // The window starts invisible and does not block raycasts until ShowReward is called.
        UnactivePanel();
    }

    public void ShowReward(string _text_header, string _text_message, string _rewardType)
    {
        canvasGroup.alpha = 1f;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        actualRewardType = _rewardType;
        // Switches off any animation object left on by an earlier reward before this reward turns
        // its own on.
        ResetContent();

        // Both amount texts are re-enabled here, and each case hides the ones it does not use. An
        // unknown type shows both texts with whatever they held last and no animation object.
        text_Amount_1.gameObject.SetActive(true);
        text_Amount_2.gameObject.SetActive(true);
        switch (actualRewardType)
        {
            case "carrots_doubler":
                text_Amount_1.gameObject.SetActive(false);
                text_Amount_2.gameObject.SetActive(false);
                carrotDoublerAnim.SetActive(true);
                break;
            case "iap_carrots_doubler":
                Debug.Log("test");
                text_Amount_1.gameObject.SetActive(false);
                text_Amount_2.gameObject.SetActive(false);
                carrotDoublerAnim.SetActive(true);
                break;
            case "carrots_pack":
                Debug.Log("test");
                text_Amount_1.gameObject.SetActive(false);
                carrotAnim.SetActive(true);
                // Amounts use TextMeshPro rich-text color tags. text_Amount_2 carries carrot
                // amounts and text_Amount_1 carries coin amounts, as in the special offer case
                // below.
                text_Amount_2.text = "<color=#FFAB67>+50</color>";
                break;
            case "coins_pack":
                Debug.Log("test");
                text_Amount_2.gameObject.SetActive(false);
                coinAnim.SetActive(true);
                text_Amount_1.text = "<color=#FFCE3B>+50</color>";
                break;
            case "unlock_lvl":
                Debug.Log("test");
                text_Amount_1.gameObject.SetActive(false);
                text_Amount_2.gameObject.SetActive(false);
                unlockLvlAnim.SetActive(true);
                break;
            case "iap_coin_pack_1":
                Debug.Log("test");
                text_Amount_2.gameObject.SetActive(false);
                coin1Anim.SetActive(true);
                text_Amount_1.text = "<color=#FFCE3B>+400</color>";
                break;
            case "iap_coin_pack_2":
                Debug.Log("test");
                text_Amount_2.gameObject.SetActive(false);
                coin2Anim.SetActive(true);
                text_Amount_1.text = "<color=#FFCE3B>+600</color>";
                break;
            case "iap_remove_ads":
                Debug.Log("test");
                text_Amount_1.gameObject.SetActive(false);
                text_Amount_2.gameObject.SetActive(false);
                removeadsAnim.SetActive(true);
                break;
            case "iap_special_offer_coins_1": // 800 coins + 400 carrots
                Debug.Log("test");
                specialOfferCoinsAnim.SetActive(true);
                text_Amount_1.text = "<color=#FFCE3B>+800</color>";
                text_Amount_2.text = "<color=#FFAB67>+400</color>";
                break;
        }

        text_header.text = _text_header;
        text_message.text = _text_message;

        animator.Play("StoreShow");
        // Cancels a pending hide and reset from an earlier claim, so a window reopened within 1.6
        // seconds is not closed; the earlier reward's animation object was switched off above.
        CancelInvoke();
    }

    public void Button_Claim()
    {
        Debug.Log("RewardWindow: Claim");

        // Only carrots_doubler, coins_pack, carrots_pack and unlock_lvl change game state here.
        // Every other type just closes the window.
        switch (actualRewardType)
        {
            case "carrots_doubler":
                FindObjectOfType<Level_UI_Window_Victory>().UpdateWindowX2Carrots();
                Debug.Log("RewardWindow: Claim carrotsDoubler");
                break;
            case "coins_pack":
                // The amount added comes from Store's pack_amount_0 here, and from pack_amount_1
                // for carrots. It is independent of the text that ShowReward displayed.
                FindObjectOfType<SavingScript>().coins += FindObjectOfType<Store>().pack_amount_0;
                Debug.Log("RewardWindow: Claim coins pack");
                break;
            case "carrots_pack":
                FindObjectOfType<SavingScript>().carrots += FindObjectOfType<Store>().pack_amount_1;
                Debug.Log("RewardWindow: Claim carrots pack");
                break;
            case "unlock_lvl":
                Menu_WindowUnlockLvl.Instance.WatchADReward();
                Debug.Log("RewardWindow: Unlock lvl");
                break;
        }

        animator.Play("StoreHide");

        // For 0.8 seconds the panel stays visible and blocks input while StoreHide plays. The
        // animation objects are cleared at 1.6 seconds. Both methods are found by name.
        Invoke("UnactivePanel", 0.8f);
        Invoke("ResetContent", 1.6f);
    }

    void UnactivePanel()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    void ResetContent()
    {
        // Each object is null-checked, so an unassigned field is skipped rather than throwing.
        if(carrotAnim!=null)
            carrotAnim.SetActive(false);
        if (coinAnim != null)
            coinAnim.SetActive(false);
        if (coin1Anim != null)
            coin1Anim.SetActive(false);
        if (coin2Anim != null)
            coin2Anim.SetActive(false);
        if (removeadsAnim != null)
            removeadsAnim.SetActive(false);
        if (carrotDoublerAnim != null)
            carrotDoublerAnim.SetActive(false);
        if (specialOfferCoinsAnim != null)
            specialOfferCoinsAnim.SetActive(false);
        if (unlockLvlAnim != null)
            unlockLvlAnim.SetActive(false);
    }
}
