/*
 * Shows one skin in the skin carousel. The slot plays the sprite sheet at its idx, is drawn only
 * when within one place of the selected skin, and is tinted and given a lock icon when the saved
 * data marks the skin as locked. It reacts only to static events raised by Menu_Skin_Selection.
 */
using UnityEngine;

public class Menu_SkinSlotController : MonoBehaviour
{
    SavingScript savingScript;
    Menu_Skin_Selection menu_Skin_Selection;

    public Color color_unlocked;
    public Color color_locked;
    public GameObject img_lock;

    public int idx;
    SpriteRenderer spriteRen;

    PlayerSpriteAnimationHelper playerSpriteAnimationHelper;

    private void Awake()
    {
        spriteRen = GetComponent<SpriteRenderer>();
       
        playerSpriteAnimationHelper = GetComponent<PlayerSpriteAnimationHelper>();
    }

    private void Start()
    {
        savingScript = SavingScript.instance;
        menu_Skin_Selection = FindObjectOfType<Menu_Skin_Selection>();

        playerSpriteAnimationHelper.CurrentSheetIndex = idx;
    }

    private void CheckIfLocked()
    {
        if(savingScript.unlockedSkins[idx] == 0)//Lock
        {
            img_lock.SetActive(true);
            spriteRen.color = color_locked;
        }
        else//Unlocked
        {
            img_lock.SetActive(false);
            spriteRen.color = color_unlocked;
        }
    }

    private void CheckIfVisible()
    {
        // With currentSkinIdx at 3, slots 2, 3 and 4 stay visible; every other slot is hidden
        // along with its lock icon.
        if (idx > menu_Skin_Selection.currentSkinIdx + 1)
        {
            spriteRen.enabled = false;
            img_lock.SetActive(false);
            return;
        }
        else if (idx < menu_Skin_Selection.currentSkinIdx - 1)
        {
            spriteRen.enabled = false;
            img_lock.SetActive(false);
            return;
        }
        else
        {
            spriteRen.enabled = true;
            CheckIfLocked();
        }
    }

    void OnEnable()
    {
        // CheckIfLocked is added before CheckIfVisible, so on a reload a hidden slot's lock image
        // is switched off again after the lock check.
        Menu_Skin_Selection.reloadSkinsEvent += CheckIfLocked;
        Menu_Skin_Selection.reloadSkinsEvent += CheckIfVisible;
        Menu_Skin_Selection.nextButtonEvent += CheckIfVisible;
    }

    void OnDisable()
    {
        Menu_Skin_Selection.reloadSkinsEvent -= CheckIfLocked;
        Menu_Skin_Selection.reloadSkinsEvent -= CheckIfVisible;
        Menu_Skin_Selection.nextButtonEvent -= CheckIfVisible;
    }
}
