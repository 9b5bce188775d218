/*
 * Runs the main menu's switch between level selection and skin selection, and the skin shop inside
 * it. OpenSkinsPanel and OpenLvlSelectionPanel set direction flags that Update reads each frame to
 * slide the camera, zoom it and blend the sky color, while delayed Invoke calls stagger the panel
 * animations and CanvasGroup visibility. NextLeft and NextRight step currentSkinIdx through
 * sprites_logo, moving the skins strip and swapping the logo. SetBuyButton and Buy read and write
 * unlock state, prices, coins and the chosen skin in the shared SavingScript instance, and the
 * static events tell other listeners when the skins or the selection change.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Menu_Skin_Selection : MonoBehaviour
{
    SavingScript savingScript;
    CameraMovementMenu cameraMovementMenu;
    public GameObject cam_go;
    Camera cam;
    public GameObject menu_lvlSelection, menu_skinSelection, menu_Store, skinsContainer;
    /// <summary>
    /// Signature shared by the two static events below; both are raised only after a null check,
    /// since an event with no subscribers is null.
    /// </summary>
    public delegate void Delegate();
    public static event Delegate reloadSkinsEvent;
    CanvasGroup cg_menu_lvlSelection, cg_menu_skinSelection, cg_menu_Store;
    Animator anim_menu_lvlSelection, anim_menu_skinSelection, anim_menu_Store, anim_logo,anim_WorldCanvas;
    public Vector3 pos_cam_lvlSel, pos_cam_skinSel;
    public float size_cam_lvlSel, size_cam_skinSel;
    public Color color_sky_lvlSelect, color_sky_skinSelect;
    /// <summary>
    /// Direction flags read by Update; each opening method sets one direction and clears the
    /// opposite one so the two never pull against each other.
    /// </summary>
    bool cameraMovingUp, cameraMovingDown, cameraZoomingUp, cameraZoomingDown;
    public float camSpeed, camZoomSpeed, colorChangeSpeed;

    /// <summary>
    /// Index into sprites_logo, savingScript.unlockedSkins and savingScript.skinsPrices for the
    /// skin shown in the carousel, which may differ from the skin actually selected.
    /// </summary>
    public int currentSkinIdx;
    public List<Sprite> sprites_logo;
    public GameObject logo;
    Image img_logo;
    public TextMeshProUGUI text_button_buy,text_price,text_coins;
    public GameObject icon_checkmark;
    
    Menu_BunnyController menu_BunnyController;

    void Awake()
    {
        cameraMovementMenu = Camera.main.GetComponent<CameraMovementMenu>();
        cam = cam_go.GetComponent<Camera>();
        cg_menu_lvlSelection = menu_lvlSelection.GetComponent<CanvasGroup>();
        cg_menu_skinSelection = menu_skinSelection.GetComponent<CanvasGroup>();
        cg_menu_Store = menu_Store.GetComponent<CanvasGroup>();
        anim_menu_lvlSelection = menu_lvlSelection.GetComponent<Animator>();
        anim_menu_skinSelection = menu_skinSelection.GetComponent<Animator>();
        anim_menu_Store = menu_Store.GetComponent<Animator>();
        anim_logo = logo.GetComponent<Animator>();
        img_logo = logo.GetComponent<Image>();
        menu_BunnyController = FindObjectOfType<Menu_BunnyController>();
    }

    /// <summary>
    /// savingScript is assigned here, so SetBuyButton and Buy work only once Start has run.
    /// </summary>
    void Start()
    {
        savingScript = SavingScript.instance;
        // Screens at least 1.77 wide, such as 16:9 (about 1.778), get the smaller orthographic
        // sizes; narrower screens get sizes 30 units larger for both views.
        if (Camera.main.aspect >= 1.77f)
        {
            size_cam_lvlSel = 126f;
            size_cam_skinSel = 75f;
        }
        else
        {
            size_cam_lvlSel = 156f;
            size_cam_skinSel = 105f;
        }

    }

    void Update()
    {
        // MoveTowards steps at most camSpeed * deltaTime and lands exactly on the target, so the
        // exact equality check below clears the flag once arrived.
        if (cameraMovingDown && cam_go.transform.position.y != pos_cam_skinSel.y)
        {
            Vector3 targetPos = new Vector3(cam_go.transform.position.x, pos_cam_skinSel.y, cam_go.transform.position.z);
            cam_go.transform.position = Vector3.MoveTowards(cam_go.transform.position, targetPos, camSpeed * Time.deltaTime);
        }
        if (cameraMovingDown && cam_go.transform.position.y == pos_cam_skinSel.y)
        {
            cameraMovingDown = false;
        }
        if (cameraMovingUp && cam_go.transform.position.y != pos_cam_lvlSel.y)
        {
            Vector3 targetPos = new Vector3(cam_go.transform.position.x, pos_cam_lvlSel.y, cam_go.transform.position.z);
            cam_go.transform.position = Vector3.MoveTowards(cam_go.transform.position, targetPos, camSpeed * Time.deltaTime);
        }
        if (cameraMovingUp && cam_go.transform.position.y == pos_cam_lvlSel.y)
        {
            cameraMovingUp = false;
        }
        // SmoothStep with a small per-frame t eases the size a fraction of the remaining gap each
        // frame, and the sky color blends toward the skins-view color during the same frames.
        if (cameraZoomingDown && cam.orthographicSize != size_cam_skinSel)
        {
            cam.orthographicSize = Mathf.SmoothStep(cam.orthographicSize, size_cam_skinSel, camZoomSpeed * Time.deltaTime);
            cam.backgroundColor = Color.Lerp(cam.backgroundColor, color_sky_skinSelect, colorChangeSpeed * Time.deltaTime);
        }
        // Stops when the size reaches or drops below the skins-view size.
        if (cameraZoomingDown && cam.orthographicSize <= size_cam_skinSel)
        {
            cameraZoomingDown = false;
        }
        if (cameraZoomingUp && cam.orthographicSize != size_cam_lvlSel)
        {
            cam.orthographicSize = Mathf.SmoothStep(cam.orthographicSize, size_cam_lvlSel, camZoomSpeed * Time.deltaTime);
            cam.backgroundColor = Color.Lerp(cam.backgroundColor, color_sky_lvlSelect, colorChangeSpeed * Time.deltaTime);
        }
        if (cameraZoomingUp && cam.orthographicSize >= size_cam_lvlSel)
        {
            cameraZoomingUp = false;
        }
        // Keeps this object's x locked to the camera's x while leaving its own y and z unchanged.
        transform.position = new Vector3(cam_go.transform.position.x, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Tells the level menu and camera controller that the skins panel is open, then staggers the
    /// transition: the move begins now, and the zoom, skins panel and logo follow 0.2 s later. The
    /// level UI is hidden at 0.25 s, after its hide animation has begun.
    /// </summary>
    public void OpenSkinsPanel()
    {
        FindObjectOfType<Menu_LvlSelection>().skinsPanelOpen = true;
        cameraMovingUp = false;
        cameraZoomingUp = false;
        cameraMovingDown = true;
        Invoke("StartZoomingDown", 0.2f);
        cameraMovementMenu.skinPanelOpened = true;
        StartLvlAnimationDown();
        Invoke("StartHideLvlUIDown", 0.25f);
        Invoke("StartShowSkinsUIDown", 0.2f);
        Invoke("StartSkinsAnimationDown", 0.2f);      
        Invoke("ShowLogoAnim",0.2f);
        // The carousel opens on the skin currently in use, with the strip offset by 30 units per
        // index; for example, index 2 gives x = 52.2 - 60 = -7.8.
        currentSkinIdx = SavingScript.instance.currentPlayerSkin;
        skinsContainer.transform.localPosition = new Vector3(52.2f-30*currentSkinIdx,-32.02f,0);
        img_logo.sprite = sprites_logo[currentSkinIdx];
        img_logo.SetNativeSize();
        if (reloadSkinsEvent != null)
        {
            reloadSkinsEvent();
        }
        // Refreshes the button and coin text for the opening index, since the shown skin or the
        // balance may have changed while the panel was closed.
        SetBuyButton();
        UpdateCoinsText();
    }

    void HideLogoAnim()
    {
        anim_logo.Play("skin_logo_hide");
    }

    void ShowLogoAnim()
    {
        anim_logo.Play("skin_logo_show");
    }

    void StartLvlAnimationDown()
    {
        anim_menu_lvlSelection.Play("lvlSelPanel_Hide");
    }

    void StartSkinsAnimationDown()
    {
        anim_menu_skinSelection.Play("skinSelPanel_Show");
    }

    void StartHideLvlUIDown()
    {
        cg_menu_lvlSelection.alpha = 0;
        cg_menu_lvlSelection.interactable = false;
        cg_menu_lvlSelection.blocksRaycasts = false;
    }

    void StartShowSkinsUIDown()
    {
        cg_menu_skinSelection.alpha = 1;
        cg_menu_skinSelection.interactable = true;
        cg_menu_skinSelection.blocksRaycasts = true;
    }

    void StartZoomingDown()
    {
        cameraZoomingDown = true;
    }

    /// <summary>
    /// Mirror of OpenSkinsPanel. The skins UI stays interactive until 0.3 s, and the level UI
    /// returns at 0.2 s. It then asks the bunny controller to recheck its skin, since a new one may
    /// have been selected.
    /// </summary>
    public void OpenLvlSelectionPanel()
    {
        FindObjectOfType<Menu_LvlSelection>().skinsPanelOpen = false;
        cameraMovingDown = false;
        cameraZoomingDown = false;
        cameraMovingUp = true;
        Invoke("StartZoomingUp",0.2f);
        cameraMovementMenu.skinPanelOpened = false;
        StartSkinsAnimationUp();
        Invoke("StartHideSkinsUIUp", 0.3f);
        Invoke("StartShowLvlUIUp", 0.2f);
        Invoke("StartLvlAnimationUp", 0.2f);
        HideLogoAnim();
        menu_BunnyController.CheckActiveSkin();
    }

    void StartLvlAnimationUp()
    {
        anim_menu_lvlSelection.Play("lvlSelPanel_Show");
        anim_logo.Play("skin_logo_hide");
    }

    void StartSkinsAnimationUp()
    {
        anim_menu_skinSelection.Play("skinSelPanel_Hide");
    }

    void StartShowLvlUIUp()
    {
        cg_menu_lvlSelection.alpha = 1;
        cg_menu_lvlSelection.interactable = true;
        cg_menu_lvlSelection.blocksRaycasts = true;
    }

    void StartHideSkinsUIUp()
    {
        cg_menu_skinSelection.alpha = 0;
        cg_menu_skinSelection.interactable = false;
        cg_menu_skinSelection.blocksRaycasts = false;
    }

    void StartZoomingUp()
    {
        cameraZoomingUp = true;
    }

    public static event Delegate nextButtonEvent;

    /// <summary>
    /// Steps back one skin and moves the strip +30 in x. The index changes at once, but the new
    /// logo sprite is set 0.3 s later, matching when the show animation restarts after the hide.
    /// </summary>
    public void NextRight()
    {
        if (currentSkinIdx > 0)
        {
            skinsContainer.transform.position += new Vector3(30, 0, 0);
            currentSkinIdx--;
            Invoke("SetLogoSprite", 0.3f);
            anim_logo.Play("skin_logo_hide");
            Invoke("ShowLogoAnim", 0.3f);
            if (nextButtonEvent != null)
            {
                nextButtonEvent();
            }
            SetBuyButton();
        }
    }

    void SetLogoSprite()
    {
        img_logo.sprite = sprites_logo[currentSkinIdx];
        img_logo.SetNativeSize();
    }

    /// <summary>
    /// Steps forward one skin and moves the strip 30 units left, stopping at the last entry of
    /// sprites_logo.
    /// </summary>
    public void NextLeft()
    {
        if (currentSkinIdx < sprites_logo.Count-1)
        {
            skinsContainer.transform.position += new Vector3(-30, 0, 0);
            currentSkinIdx++;
            anim_logo.Play("skin_logo_hide");
            Invoke("ShowLogoAnim", 0.3f);
            Invoke("SetLogoSprite", 0.3f);
            if (nextButtonEvent != null)
            {
                nextButtonEvent();
            }
            SetBuyButton();
        }
    }

    /// <summary>
    /// Three states: a locked skin shows the unlock label with its price, the in-use skin shows
    /// only the checkmark, and any other unlocked skin shows the select label. The label moves
    /// lower when no price line sits under it.
    /// </summary>
    void SetBuyButton()
    {
        // Any value other than 1 counts as locked here.
        if (savingScript.unlockedSkins[currentSkinIdx] != 1)
        {
            text_button_buy.text = "开锁";
            text_button_buy.rectTransform.anchoredPosition = new Vector2(0,38.6f);
            text_price.text = savingScript.skinsPrices[currentSkinIdx].ToString()+" <sprite=0>";
            icon_checkmark.SetActive(false);
            return;
        }
        if (savingScript.currentPlayerSkin == currentSkinIdx)
        {
            text_button_buy.text = string.Empty;
            text_price.text = string.Empty;
            icon_checkmark.SetActive(true);
        }
        else
        {
            text_button_buy.text = "选择";
            text_button_buy.rectTransform.anchoredPosition = new Vector2(0,10f);
            text_price.text = string.Empty;
            icon_checkmark.SetActive(false);
        }
    }

    /// <summary>
    /// For a locked skin with enough coins, unlocks it, deducts the price, makes it the current
    /// skin, notifies listeners and saves. A locked skin the player cannot afford only shows a
    /// toast. An already unlocked skin is simply selected and saved. The button is refreshed in
    /// every case.
    /// </summary>
    public void Buy()
    {
        if (savingScript.unlockedSkins[currentSkinIdx] == 0)
        {
            // Equal coins are enough; for example, 100 coins buys a skin priced at 100 and leaves
            // 0.
            if (savingScript.coins >= savingScript.skinsPrices[currentSkinIdx])
            {
                savingScript.unlockedSkins[currentSkinIdx] = 1;
                savingScript.coins -= savingScript.skinsPrices[currentSkinIdx];
                UpdateCoinsText();
                savingScript.currentPlayerSkin = currentSkinIdx;
                if (reloadSkinsEvent != null)
                {
                    reloadSkinsEvent();
                }
                if (nextButtonEvent != null)
                {
                    nextButtonEvent();
                }
                savingScript.SaveAllData();
            }
            else
            {
                YAdsController.ShowToast("金币数量不足");
            }
        }
        else
        {
            savingScript.currentPlayerSkin = currentSkinIdx;
            savingScript.SaveAllData();
        }
        SetBuyButton();
    }

    void UpdateCoinsText()
    {
        text_coins.text = savingScript.coins.ToString()+"<sprite=0>";
    }

    /// <summary>
    /// Re-reads the coin balance whenever the store is exited. Unsubscribing in OnDisable keeps the
    /// static event from calling back into a disabled or destroyed instance.
    /// </summary>
    void OnEnable()
    {
        Store.exitStoreEvent += UpdateCoinsText;
    }

    void OnDisable()
    {
        Store.exitStoreEvent -= UpdateCoinsText;
    }
} 
