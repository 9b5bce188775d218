/*
 * Drives the idle screen's shared UI: resource counters, pooled fly-in popups for food, coins and
 * carrots, scene changes and the rewarded-ad food button. Awake registers the singleton and builds
 * the popup pools. Start calls SavingScript.LoadAllData, refreshes the counters and decides
 * whether to show the first-visit hand pointer. Popup requests from other components run as
 * coroutines that activate free pooled objects one every 0.1 seconds. UpdateTexts is called after
 * resource changes and on the store's exit event.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public class Idle_UI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other components can read Instance from their own Start.
    /// </summary>
    private static Idle_UI instance;

    public static Idle_UI Instance
    {
        get
        {
            return instance;
        }
    }

    private SavingScript savingScript;

    private LoadingScreenControlller loadingScreenController;

    private CameraMovementMenu cameraMovementMenu;

    private ADSController adsController;

    public delegate void Delegate();

    [SerializeField]
    private TextMeshProUGUI text_coins,
     text_chicks,
     text_carrots;

    private string chicks,
     chicksMax;

    public GameObject panel_uiTop,
     panel_newBuilding,
     panel_Idle,
     prefab_food_popup,
     prefab_coin_popup,
     prefab_carrot_popup,
     popupTarget_buyFood,
     popupTarget_claimDiamonds,
     panel_smallMessage_idleTutorial,
     hand_buyBuilding;

    public Idle_PanelNewBuilding idle_PanelNewBuilding;

    private CanvasGroup cg_panelIdle;

    public int foodPrice,
     foodAmount_coins,
     foodAmount_ad;

    private List<GameObject> food_popups,
     coin_popups,
     carrots_popups;

    [SerializeField]
    private Button button_buyfoodAD;

    public bool storeWindowShowed;

    public static event Delegate exitFoodModeEvent;

    private void Awake()
    {
        instance = this;

        PopulateLists();

        cg_panelIdle = panel_Idle.GetComponent<CanvasGroup>();
    }

    private void Start()
    {
        if (idle_PanelNewBuilding == null)
        {
            idle_PanelNewBuilding = panel_newBuilding.GetComponent<Idle_PanelNewBuilding>();
        }

        adsController = ADSController.Instance;

        savingScript = SavingScript.instance;

        cameraMovementMenu = CameraMovementMenu.Instance;

        // Data is loaded before UpdateTexts so the counters show the saved values.
        savingScript.LoadAllData();

        UpdateTexts();

        StartCoroutine(FoodForADButtonVisibility());

        // The open counter only rises once five levels are completed, so the hand pointer and the
        // camera move to point 1 happen on exactly the first visit after that.
        if (savingScript.completedLvls >= 5)
        {
            savingScript.idlePanelOpenedCount++;
        }

        if (savingScript.completedLvls >= 5 && savingScript.idlePanelOpenedCount == 1)
        {
            hand_buyBuilding.SetActive(true);

            cameraMovementMenu.StartMoveToExactPoint(1);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            YAdsController.Exit();
        }
    }

    public void ArrowLeft()
    {
        cameraMovementMenu.StartMoveToPoint(true);
    }

    public void ArrowRight()
    {
        cameraMovementMenu.StartMoveToPoint(false);
    }

    private void PopulateLists()
    {
        // Pools are filled once: 20 food, 20 coin and 50 carrot popups, all inactive under
        // panel_uiTop.
        food_popups = new List<GameObject>();

        for (int i = 0; i < 20; i++)
        {
            GameObject tempPopup = Instantiate(prefab_food_popup, Vector3.zero, Quaternion.identity);

            food_popups.Add(tempPopup);

            tempPopup.transform.SetParent(panel_uiTop.transform);

            // Sibling index 3 fixes where each popup sits in draw order among panel_uiTop's
            // children.
            tempPopup.transform.SetSiblingIndex(3);

            // SetParent keeps world scale by default, so local scale is reset to 1 afterwards.
            tempPopup.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            tempPopup.SetActive(false);
        }

        coin_popups = new List<GameObject>();

        for (int i = 0; i < 20; i++)
        {
            GameObject tempPopup = Instantiate(prefab_coin_popup, Vector3.zero, Quaternion.identity);

            coin_popups.Add(tempPopup);

            tempPopup.transform.SetParent(panel_uiTop.transform);

            tempPopup.transform.SetSiblingIndex(3);

            tempPopup.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            tempPopup.SetActive(false);
        }

        carrots_popups = new List<GameObject>();

        for (int i = 0; i < 50; i++)
        {
            GameObject tempPopup = Instantiate(prefab_carrot_popup, Vector3.zero, Quaternion.identity);

            carrots_popups.Add(tempPopup);

            tempPopup.transform.SetParent(panel_uiTop.transform);

            tempPopup.transform.SetSiblingIndex(3);

            tempPopup.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            tempPopup.SetActive(false);
        }
    }

    public void InstantiateFoodPopup(GameObject _target, int _amount, Idle_HouseController _houseController, int _amountInOnePopup, bool _world)
    {
        StartCoroutine(InstantiateFoodPopupCoroutine(_target, _amount, _houseController, _amountInOnePopup, _world));
    }

    IEnumerator InstantiateFoodPopupCoroutine(GameObject _target, int _amount, Idle_HouseController _houseController, int _amountInOnePopup, bool _world)
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);

        int amount = _amount;

        // Popups start at the pointer position, with z set to 10.
        Vector3 screenPoint = Input.mousePosition;

        screenPoint.z = 10.0f;

        int spawnedPopUps = 0;

        // Walks the pool once and uses each inactive popup it finds. The index keeps moving during
        // the 0.1 second waits, so a popup freed behind it is not reused in this run.
        for (int i = 0; i < food_popups.Count; i++)
        {
            if (!food_popups[i].activeInHierarchy)
            {
                FoodPopup tempFoodPopup = food_popups[i].GetComponent<FoodPopup>();

                tempFoodPopup.worldTarget = _world;

                tempFoodPopup.target = _target;

                tempFoodPopup.idle_HouseController = _houseController;

                tempFoodPopup.amountInOnePopup = _amountInOnePopup;

                food_popups[i].transform.position = screenPoint;

                food_popups[i].SetActive(true);

                spawnedPopUps++;

                yield return wait;

                // amount falls after each wait, and the loop stops when it reaches 0.
                amount--;

                if (amount == 0)
                {
                    break;
                }
            }
        }

        // If the pool runs out first, the remainder is credited directly: amount 25 with 20 free
        // popups adds 5 × _amountInOnePopup to food.
        if (amount > 0)
        {
            savingScript.food += amount * _amountInOnePopup;
        }
    }

    public void InstantiateCoinsPopup(GameObject _target, int _amount, int _amountInOnePopup)
    {
        StartCoroutine(InstantiateCoinsPopupCoroutine(_target, _amount, _amountInOnePopup));
    }

    IEnumerator InstantiateCoinsPopupCoroutine(GameObject _target, int _amount, int _amountInOnePopup)
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);

        int amount = _amount;

        Vector3 screenPoint = Input.mousePosition;

        screenPoint.z = 10.0f;

        int spawnedPopUps = 0;

        // Same pooling as the food version, but any amount left after the pool runs out is not
        // credited here.
        for (int i = 0; i < coin_popups.Count; i++)
        {
            if (!coin_popups[i].activeInHierarchy)
            {
                coin_popups[i].GetComponent<CoinPopup>().target = _target;

                coin_popups[i].GetComponent<CoinPopup>().amountInOnePopup = _amountInOnePopup;

                coin_popups[i].transform.position = screenPoint;

                coin_popups[i].SetActive(true);

                spawnedPopUps++;

                yield return wait;

                amount--;

                if (amount == 0)
                {
                    break;
                }
            }
        }
    }

    public void InstantiateCarrotsPopup(GameObject _target, int _amount, int _amountInOnePopup)
    {
        StartCoroutine(InstantiateCarrotsPopupCoroutine(_target, _amount, _amountInOnePopup));
    }

    IEnumerator InstantiateCarrotsPopupCoroutine(GameObject _target, int _amount, int _amountInOnePopup)
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);

        int amount = _amount;

        Vector3 screenPoint = Input.mousePosition;

        screenPoint.z = 10.0f;

        int spawnedPopUps = 0;

        // Same walk over the 50-entry carrot pool; leftover amount is likewise not credited.
        for (int i = 0; i < carrots_popups.Count; i++)
        {
            if (!carrots_popups[i].activeInHierarchy)
            {
                carrots_popups[i].GetComponent<CarrotPopup>().target = _target;

                carrots_popups[i].GetComponent<CarrotPopup>().amountInOnePopup = _amountInOnePopup;

                carrots_popups[i].transform.position = screenPoint;

                carrots_popups[i].SetActive(true);

                spawnedPopUps++;

                yield return wait;

                amount--;

                if (amount == 0)
                {
                    break;
                }
            }
        }
    }

    public void Button_Play()
    {
        savingScript.openMapFromIdle = true;

        // Data is saved before StartLoading so this screen's state is written before the scene
        // changes.
        savingScript.SaveAllData();

        loadingScreenController = FindObjectOfType<LoadingScreenControlller>();

        loadingScreenController.StartLoading(2, false);
    }

    public void Button_Ikea()
    {
        savingScript.SaveAllData();

        loadingScreenController = FindObjectOfType<LoadingScreenControlller>();

        loadingScreenController.StartLoading(55, false);
    }

    IEnumerator FoodForADButtonVisibility()
    {
        WaitForSeconds wait = new WaitForSeconds(0.5f);

        if (adsController == null)
        {
            adsController = ADSController.Instance;
        }

        // Polls every 0.5 seconds until a rewarded ad is loaded. The coroutine then enables the
        // button and ends, so it never disables the button again.
        while (!adsController.IsAnyRewardedLoaded())
        {
            button_buyfoodAD.interactable = false;

            yield return wait;
        }

        button_buyfoodAD.interactable = true;
    }
    
    public void UpdateTexts()
    {
        // Each counter is padded to three digits: 7 shows 007, 42 shows 042, and 123 or more shows
        // as is.
        if (SavingScript.instance.coins < 10)
        {
            text_coins.text = "00" + SavingScript.instance.coins.ToString() + " <sprite=0>";
        }
        else if (SavingScript.instance.coins < 100 && SavingScript.instance.coins > 9)
        {
            text_coins.text = "0" + SavingScript.instance.coins.ToString() + " <sprite=0>";
        }
        else
        {
            text_coins.text = SavingScript.instance.coins.ToString() + " <sprite=0>";
        }

        if (SavingScript.instance.carrots < 10)
        {
            text_carrots.text = "00" + SavingScript.instance.carrots.ToString() + " <sprite=2>";
        }
        else if (SavingScript.instance.carrots < 100 && SavingScript.instance.carrots > 9)
        {
            text_carrots.text = "0" + SavingScript.instance.carrots.ToString() + " <sprite=2>";
        }
        else
        {
            text_carrots.text = SavingScript.instance.carrots.ToString() + " <sprite=2>";
        }

        if (SavingScript.instance.chicks < 10)
        {
            chicks = "00" + SavingScript.instance.chicks.ToString();
        }
        else if (SavingScript.instance.chicks < 100 && SavingScript.instance.chicks > 9)
        {
            chicks = "0" + SavingScript.instance.chicks.ToString();
        }
        else
        {
            chicks = SavingScript.instance.chicks.ToString();
        }

        if (SavingScript.instance.chicksMax < 10)
        {
            chicksMax = "00" + SavingScript.instance.chicksMax.ToString();
        }
        else if (SavingScript.instance.chicksMax < 100 && SavingScript.instance.chicksMax > 9)
        {
            chicksMax = "0" + SavingScript.instance.chicksMax.ToString();
        }
        else
        {
            chicksMax = SavingScript.instance.chicksMax.ToString();
        }

        // Example: 5 chicks out of 10 shows 005/010.
        text_chicks.text = chicks + "/" + chicksMax + " <sprite=1>";
    }

    private void OnEnable()
    {
        // Counters refresh when the store closes. The handler is removed in OnDisable so the
        // static event drops this instance.
        Store.exitStoreEvent += UpdateTexts;
    }

    private void OnDisable()
    {
        Store.exitStoreEvent -= UpdateTexts;
    }
}
