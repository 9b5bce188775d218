/*
 * Runs the game-over window. SetWindow hides its purchase buttons each time the window is shown.
 * The other methods serve its buttons: they either save and leave through the loading screen, or
 * pass a purchase request by product index to the in-app purchase controller.
 */
using UnityEngine;
using TMPro;
using Michsky.LSS;

public class Level_UI_Window_GameOver : MonoBehaviour
{
    private SavingScript savingScript;
    private LoadingScreenControlller loadingScreenControlller;

    [SerializeField] private GameObject noAdsButton;
    [SerializeField] private GameObject carrotsDoublerButton;
    [SerializeField] private GameObject otheriAPButton;

    [SerializeField] private TextMeshProUGUI text_carrotsDoublerPrice;
    [SerializeField] private TextMeshProUGUI text_otheriAPPrice;

    [SerializeField]
    void Start()
    {
        savingScript = SavingScript.instance;

        loadingScreenControlller = FindObjectOfType<LoadingScreenControlller>();
    }

    public void SetWindow()
    {
        carrotsDoublerButton.SetActive(false);
        otheriAPButton.SetActive(false);
        text_carrotsDoublerPrice.gameObject.SetActive(false);
        noAdsButton.SetActive(false);
    }

    /// <summary>
    /// Each exit saves first and sets interstitialRequested. Restart loads index targetLvl + 3, so
    /// targetLvl 5 loads 8, while Home loads 2 and Idle loads 1.
    /// </summary>
    public void Restart()
    {
        savingScript.SaveAllData();
        Debug.Log("GameAnalytics.Restart");

        savingScript.interstitialRequested = true;

        loadingScreenControlller.StartLoading(savingScript.targetLvl + 3, true);

    }

    public void Home()
    {
        savingScript.SaveAllData();

        savingScript.interstitialRequested = true;

        savingScript.openMapFromIdle = false;

        loadingScreenControlller.StartLoading(2, true);
    }

    public void Idle()
    {
        savingScript.SaveAllData();

        // Idle clears openMenuFromAnim, just as Home clears openMapFromIdle.
        savingScript.openMenuFromAnim = false;

        savingScript.interstitialRequested = true;

        loadingScreenControlller.StartLoading(1, true);
    }

    public void CarrotsDoubler()
    {
        IAPController.Instance.BuySomeNonConsumableProduct(1);
    }

    public void OtherIAP()
    {
        IAPController.Instance.BuySomeConsumableProduct(0);
    }

    public void NoADS()
    {
        IAPController.Instance.BuySomeNonConsumableProduct(0);
    }
}
