/*
 * Drives a room-decorating screen where furniture pieces switch between locked and unlocked
 * sprites based on SavingScript.furnituresUnlocked. Start caches each piece's SpriteRenderer in
 * the same order as furnitures, then refreshes the currency texts, the progress slider and every
 * sprite. UnlockFurniture marks a piece as unlocked, refreshes the display and saves. Store's exit
 * event refreshes the currency texts.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class IkeaMode : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach it from their Start onward.
    /// </summary>
    private static IkeaMode instance;
    public static IkeaMode Instance { get { return instance; } }

    SavingScript savingScript;
    LoadingScreenControlller loadingScreenController;

    [SerializeField] private TextMeshProUGUI text_coins;
    [SerializeField] private TextMeshProUGUI text_carrots;
    [SerializeField] private TextMeshProUGUI text_slider_0;

    public List<GameObject> furnitures;
    private List<SpriteRenderer> ren_furnitures;
    public List<Sprite> sprite_furnitures_active;
    public List<Sprite> sprite_furnitures_inactive;

    public Slider slider_room_0;
    public ImageFlasher sprFlasher_slider_0;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// The cached renderers share indices with furnitures and both sprite lists, so all four lists
    /// must stay the same length and order.
    /// </summary>
    private void PopulateList()
    {
        ren_furnitures = new List<SpriteRenderer>();

        for(int i=0; i<furnitures.Count; i++)
        {
            ren_furnitures.Add(furnitures[i].GetComponent<SpriteRenderer>());
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        savingScript = SavingScript.instance;
        loadingScreenController = LoadingScreenControlller.Instance;
        PopulateList();
        UpdateTexts();
        UpdateSliders();
        for (int i = 0; i < furnitures.Count; i++)
        {
            CheckIfFurnitureActive(i);
        }
    }

    private void Update()
    {
        // Escape leaves through YAdsController.Exit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            YAdsController.Exit();
        }
    }
    /// <summary>
    /// A value of 0 means locked; any other value shows the active sprite.
    /// </summary>
    void CheckIfFurnitureActive(int _idx)
    {
        if (savingScript.furnituresUnlocked[_idx] == 0)
        {
            ren_furnitures[_idx].sprite = sprite_furnitures_inactive[_idx];
        }
        else
        {
            ren_furnitures[_idx].sprite = sprite_furnitures_active[_idx];
        }
    }
    /// <summary>
    /// Saves right away, so an unlock survives even if the screen is not left through Exit.
    /// </summary>
    public void UnlockFurniture(int _idx)
    {
        savingScript.furnituresUnlocked[_idx] = 1;
        CheckIfFurnitureActive(_idx);
        UpdateTexts();
        sprFlasher_slider_0.FlashMe();
        UpdateSliders();
        savingScript.SaveAllData();

    }

    /// <summary>
    /// Pads counts to three digits, so 7 becomes "007" and 42 becomes "042". The sprite tags insert
    /// TextMeshPro inline sprites 0 and 2.
    /// </summary>
    public void UpdateTexts()
    {
        if(SavingScript.instance.coins < 10)
        {
            text_coins.text = "00" + SavingScript.instance.coins.ToString() + " <sprite=0>";
        }
        else if(SavingScript.instance.coins < 100 && SavingScript.instance.coins > 9)
        {
            text_coins.text = "0" + SavingScript.instance.coins.ToString() + " <sprite=0>";
        }
        else
        {
            text_coins.text = SavingScript.instance.coins.ToString() + " <sprite=0>";
        }
        if(SavingScript.instance.carrots < 10)
        {
            text_carrots.text = "00" + SavingScript.instance.carrots.ToString() + " <sprite=2>";
        }
        else if(SavingScript.instance.carrots < 100 && SavingScript.instance.carrots > 9)
        {
            text_carrots.text = "0" + SavingScript.instance.carrots.ToString() + " <sprite=2>";
        }
        else
        {
            text_carrots.text = SavingScript.instance.carrots.ToString() + " <sprite=2>";
        }
    }

    /// <summary>
    /// Counts unlocks among the first nine entries only. With 3 unlocked and a maxValue of 9, the
    /// slider reads 3 and the text 33% because of the int cast. The achievement is reported on
    /// every call once the slider is full.
    /// </summary>
    void UpdateSliders()
    {
        int count = 0;
        for(int i =0; i < 9; i++)
        {
            if(savingScript.furnituresUnlocked[i] == 1)
            {
                count++;
            }
        }
        slider_room_0.value = count;
        text_slider_0.text = ((int)((slider_room_0.value / slider_room_0.maxValue) * 100)).ToString() + "%";
        if (slider_room_0.value == slider_room_0.maxValue)
        {
            SystemAchievements.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_HOME_DECORATOR");
        }
    }
    /// <summary>
    /// Saves before looking up the loading controller again and loading scene 1.
    /// </summary>
    public void Exit()
    {
        savingScript.SaveAllData();

        loadingScreenController = FindObjectOfType<LoadingScreenControlller>();
        loadingScreenController.StartLoading(1, false);
    }
    #region OnEnable_OnDisable
    private void OnEnable()
    {
        Store.exitStoreEvent += UpdateTexts;

    }
    private void OnDisable()
    {
        Store.exitStoreEvent -= UpdateTexts;
    }
    #endregion
}
