/*
 * Runs one marker on the level-selection map, driven by the shared save data. Awake caches the
 * animator and the three star renderers. Start then shows the level number and stars and picks the
 * flag animation for a locked level. A click either makes this level the save data's target, opens
 * the unlock window for the next playable level, or shows a message when this world is still
 * locked. When an object tagged menu_bunny reaches the target marker, the flag hides. It shows
 * again when that object leaves.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Menu_WaypointController : MonoBehaviour
{
    Menu_LvlSelection menu_LvlSelection;
    SavingScript savingScript;
    Animator animator;

    [SerializeField]
    TMPro.TextMeshProUGUI text_lvlNumber;
    public int lvlNumber;
    public int worldNumber;
    public GameObject star_l, star_m, star_r;
    SpriteRenderer star_l_ren, star_m_ren, star_r_ren;
    [SerializeField]
    Sprite star_empty, starfull;
    /// <summary>
    /// Chooses which animation clips CheckState, UnlockFlag and the trigger handlers play; any
    /// value other than 0 or 1 plays no clip.
    /// </summary>
    [SerializeField]
    int flagType; //0-nothing,1-boss
    /// <summary>
    /// Set false when the bunny arrives so that OnTriggerExit2D only replays the show clip after a
    /// hide.
    /// </summary>
    bool flagVisible = true;
    bool unlocked, canUnlock, uiTouched;

    void Awake()
    {
        animator = GetComponent<Animator>();
        star_l_ren = star_l.GetComponent<SpriteRenderer>();
        star_m_ren = star_m.GetComponent<SpriteRenderer>();
        star_r_ren = star_r.GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        savingScript = SavingScript.instance;
        menu_LvlSelection = Menu_LvlSelection.Instance;
        text_lvlNumber.text = lvlNumber.ToString();
        // starsCollected is indexed by lvlNumber alone, not by world, so level numbers must be
        // unique across worlds.
        SetStars(savingScript.starsCollected[lvlNumber]);

        CheckState();
    }

    /// <summary>
    /// Sets unlocked and canUnlock from completedLvls. With completedLvls = 3, level 3 is unlocked
    /// (3 &gt; 2), level 4 can be unlocked (3 &gt; 2), and level 5 is neither (3 &gt; 3 fails, 3
    /// &gt; 4 fails). Unlocked levels get no clip here and keep the animator's default state.
    /// </summary>
    void CheckState()
    {
        if (savingScript.completedLvls > lvlNumber - 1)
        {
            unlocked = true;
        }
        // Any unlocked level also meets this test, so canUnlock can be true alongside unlocked;
        // the click handler checks unlocked first.
        if (savingScript.completedLvls > lvlNumber - 2)
        {
            canUnlock = true;
        }


        if (!unlocked)
        {
            if (!canUnlock)
            {
                //pokazuje ze jest pozniej odblokowane
                switch (flagType)
                {
                    case 0:
                        animator.Play("menu_flag_disabled");
                        break;
                    case 1:
                        animator.Play("menu_flag_boss_disabled");
                        break;
                }
            }
            else
            {
                switch (flagType)
                {
                    case 0:
                        animator.Play("menu_flag_unlock");
                        break;
                    case 1:
                        animator.Play("menu_flag_boss_unlock");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Only 1, 2 or 3 fill stars from the left; 0 or any other value leaves the sprites as set in
    /// the scene.
    /// </summary>
    void SetStars(int _starsAmount)
    {
        if (_starsAmount == 1)
        {
            star_l_ren.sprite = starfull;

        }
        if (_starsAmount == 2)
        {
            star_l_ren.sprite = starfull;
            star_m_ren.sprite = starfull;
        }
        if (_starsAmount == 3)
        {
            star_l_ren.sprite = starfull;
            star_m_ren.sprite = starfull;
            star_r_ren.sprite = starfull;
        }
    }

    /// <summary>
    /// OnMouseDown needs a collider on this object; the extra button-0 check limits it to the
    /// primary button.
    /// </summary>
    void OnMouseDown() // kliknięcie na waypoint
    {
        if (Input.GetMouseButtonDown(0)) // kliknięcie
        {
            {
                // Keeps a click that also lands on a UI element from reaching the map marker.
                if (IsPointerOverUIObject())
                {
                    uiTouched = true;
                }
                else
                {
                    uiTouched = false;
                }


                if (!uiTouched)
                {
                    // The whole world must be open (value 1) before any of its levels respond;
                    // otherwise a localized message is shown.
                    if (savingScript.unlockedLocks[worldNumber] == 1)
                    {
                        if (unlocked)
                        {
                            // Only records the target level; leaves this marker's animation alone.
                            savingScript.targetLvl = lvlNumber;
                        }
                        else if (canUnlock)
                        {
                            // Passes this controller so the unlock window can call UnlockFlag once
                            // the level is unlocked.
                            menu_LvlSelection.ShowUnlockLvlWindow(lvlNumber, this);
                        }
                    }
                    else
                    {
                        MessageSystem.Instance.ShowMessage(
                            LocalizationManager.GetTranslation("cant_sel_lvl"),
                            LocalizationManager.GetTranslation("cant_sel_lvl_desc"),
                            true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the exit clip for the unlockable flag and marks the level as unlocked, so later clicks
    /// select it directly.
    /// </summary>
    public void UnlockFlag()
    {
        switch (flagType)
        {
            case 0:
                animator.Play("menu_flag_unlock_exit");
                break;
            case 1:
                animator.Play("menu_flag_boss_unlock_exit");
                break;
        }
        canUnlock = false;
        unlocked = true;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("menu_bunny"))
        {
            // Reacts only when the bunny reaches the level that was clicked, not when it passes
            // other markers.
            if (savingScript.targetLvl == lvlNumber && unlocked)
            {
                if (lvlNumber == 0)
                {
                    // Level 0 also hides the level-selection hand object.
                    menu_LvlSelection.hand.SetActive(false);
                }
                switch (flagType)
                {
                    case 0:
                        animator.Play("menu_flag_hide");
                        break;
                    case 1:
                        animator.Play("menu_flag_boss_hide");
                        break;
                }

                SoundManager.Instance.PickLevel();
                flagVisible = false;
            }
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("menu_bunny"))
        {
            if (!flagVisible && unlocked)
            {
                switch (flagType)
                {
                    case 0:
                        animator.Play("menu_flag_show");
                        break;
                    case 1:
                        animator.Play("menu_flag_boss_show");
                        break;
                }
                flagVisible = true;
            }
        }
    }

    /// <summary>
    /// Casts at the current mouse position against every raycaster of the current EventSystem; any
    /// hit counts as pointing at UI.
    /// </summary>
    bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        var results = new System.Collections.Generic.List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
