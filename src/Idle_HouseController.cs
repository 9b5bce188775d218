/*
 * Runs one house on the idle screen: buying it, upgrading it with coins, counting down a carrot
 * cycle and paying out carrots when the player claims them. State arrives through the static
 * SavingScript load event. Load reads the level and countdown, catches up offline time, and calls
 * ActivateBuildingOnStart for houses already built. Save writes both values back under keys made
 * from idx. After each level change, masterLvl, price, chick capacity, carrots per cycle, slider
 * ranges and sprite are all recomputed from lvl. The IncomeCounter coroutine exits when a cycle
 * finishes, and ClaimDiamonds restarts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Idle_HouseController : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Load, so ButtonNewBuilding, BuyBuilding, Button_Upgrade and Save depend on
    /// the load event having fired first.
    /// </summary>
    private SavingScript savingScript;

    private SoundManager soundManager;

    private Idle_UI idle_UI;

    private Idle_Controller idle_Controller;

    private CameraMovementMenu cameraMovementMenu;

    private Animator anim_panel_info_more;

    private SpriteFlasher spriteFlasher;

    [HideInInspector]
    public ImageFlasher imageFlasher_slider;

    public string building_name;

    /// <summary>
    /// idx also forms the save keys, so each house needs its own value. lastMasterLvl holds the
    /// masterLvl the current sprite was picked for.
    /// </summary>
    public int idx,
     cameraPosIDX,
     lvl,
     masterLvl,
     lastMasterLvl,
     stagesToUnlock,
     chicks,
     upgrade_price,
     chicks_capacity;

    /// <summary>
    /// Carrot countdown starting at 60; 0 means a cycle is ready to claim.
    /// </summary>
    private int counter_carrots = 60;

    public int carrots_per_cycle;

    [SerializeField]
    private TextMeshProUGUI text_lvl,
     text_button_upgrade,
     text_upgrade_chicks,
     text_upgrade_carrots,
     text_carrots_per_cycle,
     text_chicks_amount,
     text_sign;

    [SerializeField]
    private Slider slider_lvl,
     slider_carrots;

    [SerializeField]
    private GameObject building_sprite,
     panel_info,
     panel_info_more,
     slot,
     claim_carrot;

    public GameObject button_plus;

    private SpriteRenderer renderer;

    private Image image_icon_more;

    [SerializeField]
    private Image image_icon_sign;

    [SerializeField]
    private Sprite sprite_icon_down,
     sprite_icon_up,
     sprite_icon_lock,
     sprite_icon_add;

    [SerializeField]
    private List<Sprite> sprites_house;

    /// <summary>
    /// coroutineCarrotsStarted stops a second IncomeCounter from starting while one runs, which
    /// would make the countdown fall twice as fast.
    /// </summary>
    private bool panelExtended,
     builded,
     coroutineCarrotsStarted,
     canCollect;

    private void Awake()
    {
        anim_panel_info_more = panel_info_more.GetComponentInChildren<Animator>();

        renderer = building_sprite.GetComponent<SpriteRenderer>();

        spriteFlasher = building_sprite.GetComponent<SpriteFlasher>();
    }

    private void Start()
    {
        soundManager = SoundManager.Instance;

        idle_UI = Idle_UI.Instance;

        cameraMovementMenu = CameraMovementMenu.Instance;

        if (idle_Controller == null)
        {
            idle_Controller = Idle_Controller.Instance;
        }
    }

    public void ButtonNewBuilding()
    {
        // A locked house shows a message with the required stage count instead of the buy window.
        if (savingScript.completedLvls >= stagesToUnlock)
        {
            idle_UI.idle_PanelNewBuilding.ShowWindow();

            idle_UI.idle_PanelNewBuilding.SetWindow(this);

            // Opening the window for the house with idx 0 hides the hand pointer that Idle_UI
            // shows on the first visit.
            if (idx == 0)
            {
                idle_UI.hand_buyBuilding.SetActive(false);
            }
        }
        else
        {
            MessageSystem.Instance.ShowMessage(
                I2.Loc.LocalizationManager.GetTranslation("house_not_available"),
                I2.Loc.LocalizationManager.GetTranslation("house_not_available_desc") +
                    " " +
                    stagesToUnlock.ToString() +
                    "!", true
            );
        }

        cameraMovementMenu.StartMoveToExactPoint(cameraPosIDX);
    }

    public void BuyBuilding()
    {
        building_sprite.SetActive(true);

        panel_info.SetActive(true);

        lvl++;

        savingScript.housesLvl++;

        // Integer division: lvl 1 to 4 gives masterLvl 1, lvl 5 gives 2, lvl 12 gives 3.
        masterLvl = (lvl / 5) + 1;

        ChangeSprite();

        builded = true;

        if (!coroutineCarrotsStarted)
        {
            StartCoroutine(IncomeCounter());
        }

        UpdateTexts();

        UpdateSlider();

        idle_Controller.AssignChicksToBuildings();

        lastMasterLvl = masterLvl;

        savingScript.buildedHouses++;
    }

    /// <summary>
    /// Called from Load for houses saved with lvl &gt; 0. It also counts toward buildedHouses, which
    /// SavingScript.LoadAllData resets before the houses load.
    /// </summary>
    public void ActivateBuildingOnStart()
    {
        masterLvl = (lvl / 5) + 1;

        building_sprite.SetActive(true);

        button_plus.SetActive(false);

        panel_info.SetActive(true);

        builded = true;

        if (!coroutineCarrotsStarted)
        {
            StartCoroutine(IncomeCounter());
        }

        UpdateTexts();

        UpdateSlider();

        // If Start has not run yet when Load calls this, idle_Controller is still null, so the
        // singleton is fetched here.
        if (idle_Controller == null)
        {
            idle_Controller = Idle_Controller.Instance;
        }

        idle_Controller.CountMaxChicks();

        ChangeSprite();

        lastMasterLvl = masterLvl;

        savingScript.buildedHouses++;
    }

    public void Button_ExtendPanel()
    {
        cameraMovementMenu.StartMoveToExactPoint(cameraPosIDX);

        if (!panelExtended)
        {
            // Cancels a deactivation still pending from a recent close; otherwise the panel would
            // switch off 0.8 seconds after reopening.
            CancelInvoke("SetInfoPanelMoreInactive");

            panel_info_more.SetActive(true);

            panelExtended = true;

            anim_panel_info_more.SetTrigger("show");

            UpdateTexts();

            cameraMovementMenu.instantPos =
                new Vector2(transform.position.x - 96.0f,
                Camera.main.transform.position.y);

            cameraMovementMenu.instantMove = true;
        }
        else
        {
            // Deactivation waits 0.8 seconds so the hide animation can play first.
            Invoke("SetInfoPanelMoreInactive", 0.8f);

            panelExtended = false;

            anim_panel_info_more.SetTrigger("hide");
        }
    }

    private void SetInfoPanelMoreInactive()
    {
        panel_info_more.SetActive(false);
    }

    public void UpdateTexts()
    {
        // All stats scale linearly with lvl. Example: lvl 3 gives price 12, capacity 6 and 3
        // carrots per cycle, and the upgrade preview shows +8 chicks and +4 carrots, the values
        // for lvl 4.
        upgrade_price = lvl * 4;

        chicks_capacity = lvl * 2;

        carrots_per_cycle = lvl;

        text_lvl.text = "-" + I2.Loc.LocalizationManager.GetTranslation("Level") + ": " + lvl.ToString() + "-";

        text_button_upgrade.text = upgrade_price.ToString() + " <sprite=0>";

        text_upgrade_chicks.text = "+" + ((lvl + 1) * 2).ToString() + " <sprite=1>";

        text_upgrade_carrots.text = "+" + (carrots_per_cycle + 1).ToString() + " <sprite=2>";

        text_carrots_per_cycle.text = "+" + carrots_per_cycle.ToString() + " <sprite=2>";
    }

    public void UpdateSlider()
    {
        // The level bar spans the current band of five: masterLvl 3 gives 10 to 15, so lvl 12
        // fills two fifths of it.
        slider_lvl.minValue = 5 * (masterLvl - 1);
        slider_lvl.maxValue = 5 * masterLvl;
        slider_lvl.value = lvl;

        slider_carrots.minValue = 0;
        slider_carrots.maxValue = 60.0f;
        // Fills as the countdown drops: a counter of 20 shows 40 of 60.
        slider_carrots.value = 60.0f - counter_carrots;

        // Replaces the per-cycle text while the house has no chicks, because the countdown only
        // advances when chicks > 0.
        if (chicks <= 0)
        {
            text_carrots_per_cycle.text = I2.Loc.LocalizationManager.GetTranslation("no_chicks");
        }
        else
        {
            text_carrots_per_cycle.text = "+" + carrots_per_cycle.ToString() + " <sprite=2>";
        }
    }

    public void Button_Upgrade()
    {
        // upgrade_price was set by the last UpdateTexts call, so it is lvl * 4 for the current
        // level.
        if (savingScript.coins >= upgrade_price)
        {
            lvl++;

            savingScript.housesLvl++;

            masterLvl = (lvl / 5) + 1;

            savingScript.coins -= upgrade_price;

            UpdateTexts();

            UpdateSlider();

            idle_Controller.CountMaxChicks();

            idle_Controller.AssignChicksToBuildings();

            // The sprite only changes when an upgrade crosses a band of five, e.g. lvl 4 to 5
            // moves masterLvl from 1 to 2.
            if (lastMasterLvl != masterLvl)
            {
                lastMasterLvl = masterLvl;

                ChangeSprite();
            }
        }
        else
        {
            YAdsController.ShowToast("金币数量不足");
        }
    }

    public void ClaimDiamonds()
    {
        // canCollect is only set by IncomeCounter at the end of a cycle, so each cycle pays out
        // once.
        if (canCollect)
        {
            canCollect = false;

            claim_carrot.SetActive(false);

            idle_UI.UpdateTexts();

            // Resets the countdown and restarts the coroutine, which exited when the cycle
            // finished.
            counter_carrots = 60;

            if (!coroutineCarrotsStarted)
            {
                StartCoroutine(IncomeCounter());
            }

            // Carrots go into carrotsAmountToAdd rather than the carrot total, with one popup per
            // carrot.
            savingScript.carrotsAmountToAdd += carrots_per_cycle;

            idle_UI.InstantiateCarrotsPopup(idle_UI.popupTarget_claimDiamonds, carrots_per_cycle, 1);

            idle_UI.UpdateTexts();
        }
    }

    IEnumerator IncomeCounter()
    {
        coroutineCarrotsStarted = true;

        // Each 0.5 second tick removes 2, so a full cycle from 60 takes 30 ticks, about 15
        // seconds. With no chicks the counter holds, but the slider keeps refreshing.
        WaitForSeconds wait = new WaitForSeconds(0.5f);

        if (idle_UI == null)
        {
            idle_UI = Idle_UI.Instance;
        }

        while (true)
        {
            if (chicks > 0)
            {
                if (counter_carrots > 0)
                {
                    counter_carrots -= 2;
                }

                if (counter_carrots <= 0)
                {
                    counter_carrots = 0;

                    UpdateSlider();

                    UpdateTexts();

                    canCollect = true;

                    // The flag is cleared before exiting so ClaimDiamonds can start a fresh
                    // coroutine.
                    coroutineCarrotsStarted = false;

                    claim_carrot.SetActive(true);

                    yield break;
                }
            }

            UpdateSlider();

            yield return wait;
        }
    }

    private void CheckIfCanBuild()
    {
        if (savingScript.completedLvls >= stagesToUnlock)
        {
            image_icon_sign.sprite = sprite_icon_add;

            text_sign.text = I2.Loc.LocalizationManager.GetTranslation("Buy now");
        }
        else
        {
            image_icon_sign.sprite = sprite_icon_lock;

            text_sign.text = "LVL " + stagesToUnlock.ToString();
        }
    }

    private void ChangeSprite()
    {
        // masterLvl 1 to 5 picks sprites 0 to 4, and higher levels keep sprite 4, so the list
        // needs at least five entries.
        if (masterLvl < 6)
        {
            renderer.sprite = sprites_house[masterLvl - 1];
        }
        else
        {
            renderer.sprite = sprites_house[4];
        }

        spriteFlasher.FlashMe();
    }

    private void Save()
    {
        // Keys are the prefix plus idx, e.g. idx 2 gives B12 and B42.
        savingScript.SaveInt(lvl, "B1" + idx);

        savingScript.SaveInt(counter_carrots, "B4" + idx);
    }

    private void Load()
    {
        savingScript = SavingScript.instance;

        lvl = savingScript.LoadInt("B1" + idx, 0);

        // Missing keys default to level 0 (not built) and a full countdown of 60.
        counter_carrots = savingScript.LoadInt("B4" + idx, 60);

        // Offline catch-up only applies if chicks is already above 0 here. Example: a counter of
        // 50 with secondsDifference 20 becomes 30, and with 70 it becomes 0, so the claim is
        // ready.
        if (chicks > 0)
        {
            if (counter_carrots >= savingScript.secondsDifference)
            {
                counter_carrots -= savingScript.secondsDifference;
            }
            else if (counter_carrots <= savingScript.secondsDifference && counter_carrots > 0)
            {
                counter_carrots = 0;
            }
        }

        if (lvl > 0)
        {
            ActivateBuildingOnStart();
        }

        // ActivateBuildingOnStart has usually started the coroutine already; the flag check keeps
        // a second one from starting.
        if (builded)
        {
            if (!coroutineCarrotsStarted)
            {
                StartCoroutine(IncomeCounter());
            }

            UpdateTexts();
        }
        else
        {
            // An unbuilt house shows either the add icon with a buy label or the lock icon with
            // the required stage count.
            CheckIfCanBuild();
        }
    }

    private void OnEnable()
    {
        // Subscribing here and removing in OnDisable keeps the static events from calling a
        // disabled or destroyed house.
        SavingScript.saveAllDataEvent += Save;

        SavingScript.loadAllDataEvent += Load;
    }

    private void OnDisable()
    {
        SavingScript.saveAllDataEvent -= Save;

        SavingScript.loadAllDataEvent -= Load;
    }
}
