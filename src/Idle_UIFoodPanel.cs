/*
 * Lets the player collect food slots by touching them, and runs a timed refill once every slot is
 * used up. Each frame, Raycast sends a single touch into the UI event system and calls Collect on
 * every food_slot it hits. When activeFoods reaches zero, ShowRefillPanel adds food, opens the
 * refill panel and starts a one-second countdown coroutine that calls Refill at zero. Refill
 * resets all slots and the timer. Save and Load run through SavingScript's static events. They
 * store the slot count, the remaining time and a timestamp, so time spent away shortens the
 * countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Idle_UIFoodPanel : MonoBehaviour
{
    SavingScript savingScript;
    ADSController adsController;

    Animator animator;
    bool panelShowed;

    bool refillPanelShowed;
    public GameObject refillPanel;
    private int refillTime;
    public int refillTimeStart;

    bool coroutineStarted;
    IEnumerator refillCounter;
    public Slider slider_refillTime;
    public TextMeshProUGUI text_refillTime;

    public Button button_refill_ad;

    /// <summary>
    /// Starts the countdown at its full length; Load can later replace it with a saved value.
    /// </summary>
    void Awake()
    {
        animator = GetComponent<Animator>();
        refillTime = refillTimeStart;
    }
    /// <summary>
    /// Takes the singletons in Start rather than Awake so their own Awake has already set them.
    /// </summary>
    void Start()
    {
        savingScript = SavingScript.instance;
        adsController = ADSController.Instance;
        StartCoroutine(ADButtonVisibility());
    }
    private void Update()
    {
        Raycast();
    }
    public List<GameObject> foodSlots;
    public int activeFoods = 16;
    /// <summary>
    /// Works only when exactly one finger is down. It runs every frame the touch lasts, so the slot
    /// under the finger gets Collect on each of those frames.
    /// </summary>
    private void Raycast()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            PointerEventData pe = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            pe.position = touch.position;
            List<UnityEngine.EventSystems.RaycastResult> hits = new List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(pe, hits);

            if (hits.Count > 0)
            {
                foreach (var hit in hits)
                {
                    if (hit.gameObject.CompareTag("food_slot"))
                    {
                        hit.gameObject.GetComponent<Idle_UI_FoodCollectSlot>().Collect();

                    }
                }
                hits.Clear();
            }
            // The empty-slot check sits inside the touch branch, so the refill panel can only open
            // while the screen is being touched.
            if (activeFoods == 0)
            {
                ShowRefillPanel();
            }
        }
    }

    /// <summary>
    /// Raycast keeps calling this every frame while activeFoods is zero, so refillPanelShowed makes
    /// only the first call do anything. addFood is false when a load reopens the panel.
    /// </summary>
    void ShowRefillPanel(bool addFood = true)
    {
        if (!refillPanelShowed)
        {
            // Each built house adds 2 food, so 3 houses give 6 when the slots run out; a load that
            // shows the panel again adds none.
            if (addFood) savingScript.food += 2 * savingScript.buildedHouses;
            UpdateSlider();
            refillPanelShowed = true;
            refillPanel.SetActive(true);
            // Guards against a second countdown running alongside one already started, for example
            // by Load.
            if (!coroutineStarted)
            {
                refillCounter = RefillCounter();
                StartCoroutine(refillCounter);
            }
        }
    }
    /// <summary>
    /// Counts down one second per step and refreshes the slider each time. With refillTimeStart 90
    /// it waits 90 times and then calls Refill. The loop also ends early if Refill clears
    /// coroutineStarted. If refillTime is already zero or below on entry, it refills at once.
    /// </summary>
    IEnumerator RefillCounter()
    {
        coroutineStarted = true;
        // One WaitForSeconds instance is reused for every tick.
        var _ = new WaitForSeconds(1f);
        while (refillTime > 0 && coroutineStarted)
        {
            yield return _;
            refillTime -= 1;
            UpdateSlider();


        }
        if (refillTime <= 0)
        {
            Refill();
        }
        coroutineStarted = false;
        
    }
    /// <summary>
    /// Stops any running countdown first so it cannot call Refill a second time. It then hides the
    /// panel and returns all 16 slots to idle and uncollected.
    /// </summary>
    public void Refill()
    {         
        if (refillCounter != null) StopCoroutine(refillCounter);
        coroutineStarted = false;
        refillPanel.SetActive(false);
        refillPanelShowed = false;
        activeFoods = 16;
        refillTime = refillTimeStart;
        slider_refillTime.value = refillTimeStart;
        // The integer division and remainder happen before conversion to float, so 125 seconds
        // shows as "02:05".
        float __ = refillTime / 60;
        float _ = refillTime % 60;
        text_refillTime.text = __.ToString("00") + ":" + _.ToString("00");
        foreach(GameObject g in foodSlots)
        {

            Idle_UI_FoodCollectSlot _temp = g.GetComponent<Idle_UI_FoodCollectSlot>();
            _temp.animator.Play("foodslot_idle");
            _temp.collected = false;
        }
        
    }
    /// <summary>
    /// Only asks for the rewarded video. Nothing here refills the slots.
    /// </summary>
    public void RefillByAD()
    {
        ADSController.Instance.ShowRewardedVideo("rewarded_food");
    }
    /// <summary>
    /// The slider runs from 0 to refillTimeStart and fills with the remaining seconds. The text
    /// shows the same value as mm:ss.
    /// </summary>
    void UpdateSlider()
    {
        slider_refillTime.minValue = 0;
        slider_refillTime.maxValue = refillTimeStart;
        slider_refillTime.value = refillTime;
        float _ = refillTime / 60;
        float __ = refillTime % 60;
        text_refillTime.text = _.ToString("00") + ":" + __.ToString("00");
    }



    /// <summary>
    /// panelShowed keeps repeated calls from restarting the show or hide animation.
    /// </summary>
    public void ShowPanel()
    {
        if (!panelShowed)
        {
            panelShowed = true;
            animator.Play("StoreShow");
        }
    }
    public void HidePanel()
    {
        if (panelShowed)
        {
            panelShowed = false;
            animator.Play("StoreHide");
        }
    }

    /// <summary>
    /// Checks every half second whether a rewarded ad is loaded. Once one is, it enables the button
    /// and stops, and it never disables the button again.
    /// </summary>
    IEnumerator ADButtonVisibility()
    {
        WaitForSeconds _ = new WaitForSeconds(0.5f);
        while (true)
        {
            if (adsController.IsAnyRewardedLoaded())
            {
                button_refill_ad.interactable = true;
                break;
            }
            else
            {
                button_refill_ad.interactable = false;
            }
            yield return _;
        }
    }
    #region Save_Load
    /// <summary>
    /// Stores the current time as DateTime binary text, which CheckTimeOnIdle reads back.
    /// </summary>
    private void Save()
    {
        savingScript.SaveInt(activeFoods, "activeFoods");
        savingScript.SaveInt(refillTime, "refillTime");

        SaveSystem.SetString("DateString_Idle", System.DateTime.Now.ToBinary().ToString());
    }
    /// <summary>
    /// Rebuilds the slots from saved data. The first 16 − activeFoods slots are shown as collected,
    /// so activeFoods 10 marks slots 0 through 5.
    /// </summary>
    private void Load()
    {
        activeFoods = savingScript.LoadInt("activeFoods", 16);
        refillTime = savingScript.LoadInt("refillTime", refillTimeStart);

        for (int i = 0; i < 16 - activeFoods; i++)
        {
            Idle_UI_FoodCollectSlot _temp = foodSlots[i].GetComponent<Idle_UI_FoodCollectSlot>();
            _temp.animator.Play("foodslot_collect");
            _temp.collected = true;
        }
        // The time spent away is taken off the countdown. If it has run out, the refill happens
        // one second later; otherwise the panel reopens without adding food again.
        if (activeFoods <= 0)
        {
            refillTime -= CheckTimeOnIdle();
            if (refillTime <= 0)
            {
                refillTime = 0;
                Invoke("Refill", 1f);
            }
            else
            {
                ShowRefillPanel(false);
            }

        }
    }



    public System.TimeSpan normalTimeDifference;
    public int secondsDifference;
    System.DateTime currentDate;
    System.DateTime oldDate;

    public System.DateTime giftDate;

    /// <summary>
    /// Adds up the elapsed days, hours, minutes and seconds into total seconds: 1 day 2 h 3 min 4 s
    /// gives 86400 + 7200 + 180 + 4 = 93784. It returns 0 when no timestamp has been saved.
    /// </summary>
    private int CheckTimeOnIdle()
    {
        currentDate = System.DateTime.Now;

        if (SaveSystem.HasKey("DateString_Idle"))
        {
            long temp = System.Convert.ToInt64(SaveSystem.GetString("DateString_Idle"));
            oldDate = System.DateTime.FromBinary(temp);

            System.TimeSpan difference = currentDate.Subtract(oldDate);

            normalTimeDifference = difference;

            secondsDifference = difference.Seconds + difference.Minutes * 60 + difference.Hours * 60 * 60 + difference.Days * 24 * 60 * 60;



        }
        else
        {
            secondsDifference = 0;
        }

        return secondsDifference;
    }
    #endregion
    #region OnEnable_OnDisable
    /// <summary>
    /// Subscribes only while enabled, so a disabled panel neither saves nor loads.
    /// </summary>
    private void OnEnable()
    {
        SavingScript.saveAllDataEvent += Save;
        SavingScript.loadAllDataEvent += Load;
    }
    private void OnDisable()
    {
        SavingScript.saveAllDataEvent -= Save;
        SavingScript.loadAllDataEvent -= Load;
    }
    #endregion
}
