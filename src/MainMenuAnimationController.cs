/*
 * Runs the main menu's title screen. A first tap plays a flash-in animation of the logo, bunny,
 * chicks and carrots. A second tap either starts the first-session intro cutscene or loads the map
 * scene. Three flags, animStarted, animFinished and deactivated, decide what a tap does: Update
 * reads them and the coroutines set them. Screen changes happen behind a mosaic overlay, which is
 * shown, held while objects are swapped, then hidden. When the menu is not opened from the
 * animation, the title canvas starts hidden and ignores input until BackButtonInIdle brings it
 * back through ActivateCanvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuAnimationController : MonoBehaviour
{
    private SavingScript savingScript;
    private SoundManager soundManager;
    private Cutscene_intro cutscene_Intro;
    private LoadingScreenControlller loadingScreenControlller;

    [SerializeField]
    private GameObject idleScreen;
    [SerializeField]
    private GameObject animationParent;

    [SerializeField]
    private GameObject logo;
    [SerializeField]
    private GameObject tapToStart;
    [SerializeField]
    private GameObject background;
    [SerializeField]
    private GameObject background_rotating;
    [SerializeField]
    private GameObject border_top;
    [SerializeField]
    private GameObject border_bottom;

    [SerializeField]
    private GameObject bunny;
    [SerializeField]
    private GameObject chick_fly_l;
    [SerializeField]
    private GameObject chick_fly_m;
    [SerializeField]
    private GameObject chick_fly_r;
    [SerializeField]
    private GameObject chick_shadow;
    [SerializeField]
    private GameObject flash;

    [SerializeField]
    private GameObject mosaic;

    /// <summary>
    /// Each entry must carry a MenuObjectMovement. Awake builds carrotObjectsControllers in the
    /// same order, so the two lists share one index.
    /// </summary>
    [SerializeField]
    private List<GameObject> carrotsObjects;
    private List<MenuObjectMovement> carrotObjectsControllers;

    private ChickMenuController chickMenuController_l;
    private ChickMenuController chickMenuController_m;
    private ChickMenuController chickMenuController_r;

    private BunnyMenuController bunnyMenuController;

    private CanvasGroup flashCG;
    private CanvasGroup animationParentCG;

    /// <summary>
    /// With all three flags false, the next tap plays the title animation. With animFinished true
    /// and deactivated false, the next tap leaves the title. With deactivated true or animStarted
    /// true, taps do nothing.
    /// </summary>
    private bool animStarted;
    private bool animFinished;
    private bool deactivated;

    private Animator anim_mosaic;

    private void Awake()
    {
        chickMenuController_l = chick_fly_l.GetComponent<ChickMenuController>();
        chickMenuController_m = chick_fly_m.GetComponent<ChickMenuController>();
        chickMenuController_r = chick_fly_r.GetComponent<ChickMenuController>();

        bunnyMenuController = bunny.GetComponent<BunnyMenuController>();

        flashCG = flash.GetComponent<CanvasGroup>();
        animationParentCG = animationParent.GetComponent<CanvasGroup>();

        anim_mosaic = mosaic.GetComponent<Animator>();

        carrotObjectsControllers = new List<MenuObjectMovement>();

        cutscene_Intro = FindObjectOfType<Cutscene_intro>();

        for (int i = 0; i < carrotsObjects.Count; ++i)
        {
            carrotObjectsControllers.Add(carrotsObjects[i].GetComponent<MenuObjectMovement>());
        }
    }

    private void Start()
    {
        // A 1.77 aspect is about 16:9. A 1920x1080 screen (1.78) gets size 104, and a 4:3 screen
        // (1.33) gets the larger 144, so narrower screens get a taller view.
        if (Camera.main.aspect >= 1.77f) { Camera.main.orthographicSize = 104; }
        else { Camera.main.orthographicSize = 144; }

        savingScript = SavingScript.instance;
        soundManager = SoundManager.Instance;
        loadingScreenControlller = LoadingScreenControlller.Instance;

        // When opened from the animation, this shows the static idle layout and leaves all three
        // flags false, so the first tap plays the animation. Otherwise the title canvas is made
        // invisible and input-blind, and the flags make taps do nothing until ActivateCanvas
        // clears them.
        if (savingScript.openMenuFromAnim)
        {
            AnimationActiveFalse();
        }
        else
        {
            animationParentCG.alpha = 0f; animationParentCG.blocksRaycasts = false; animationParentCG.interactable = false;
            deactivated = true;

            mosaic.SetActive(false);

            animStarted = false; animFinished = true;
            for (int i = 0; i < carrotsObjects.Count; ++i)
            {
                carrotObjectsControllers[i].ResetPosition();
            }
        }
        // Zero is the default when the key is absent and means the intro cutscene has not been
        // played. Update reads this value on the tap that leaves the title.
        savingScript.firstSession = SaveSystem.GetInt("A13", 0);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // StartAnimation sets animStarted before its first yield. The second check below
            // therefore fails in this same frame, so one tap cannot both start and leave the
            // animation.
            if (!animStarted && !animFinished)
            {
                StartCoroutine("StartAnimation");
                if (Camera.main.aspect >= 1.77f) { Camera.main.orthographicSize = 104; }
                else { Camera.main.orthographicSize = 144; }
            }

            if (!animStarted && animFinished && !deactivated)
            {
                // First session: the title is hidden behind the mosaic, the camera zooms in to 75
                // or 105, and the intro starts. firstSession becomes 1 here, so a later tap takes
                // the other branch.
                if (savingScript.firstSession == 0)
                {
                    StartCoroutine("DeactivateCanvasToIntro");

                    if (Camera.main.aspect >= 1.77f) { Camera.main.orthographicSize = 75; }
                    else { Camera.main.orthographicSize = 105; }

                    cutscene_Intro.StartIntro();
                    savingScript.firstSession = 1;
                }
                else
                {
                    // Later sessions: data is saved with openMapFromIdle set, then scene index 2
                    // is loaded through the loading screen found in the scene.
                    CameraMovementMenu.Instance.introActive = false;
                    savingScript.openMapFromIdle = true;
                    savingScript.SaveAllData();

                    loadingScreenControlller = FindObjectOfType<LoadingScreenControlller>();
                    loadingScreenControlller.StartLoading(2, true);
                }
            }
        }
    }

    public void BackButtonInIdle()
    {
        StartCoroutine("ActivateCanvas");
    }

    /// <summary>
    /// Puts the title screen in its static pre-tap look: animated parts hidden, plain background
    /// and chick shadow shown. StartAnimation reverses each of these toggles.
    /// </summary>
    private void AnimationActiveFalse()
    {
        CameraMovementMenu.Instance.introActive = true;

        tapToStart.SetActive(false);

        flash.SetActive(false);

        border_top.SetActive(false);
        border_bottom.SetActive(false);

        logo.SetActive(false);
        background_rotating.SetActive(false);
        background.SetActive(true);
        chick_shadow.SetActive(true);
        bunny.SetActive(false);
    }

    private IEnumerator StartAnimation()
    {
        animStarted = true;

        // This one object is reused for every fade step, and each wait ends on a later frame.
        WaitForSeconds waitOneFrame = new WaitForSeconds(0.001f);

        flash.SetActive(true);
        flashCG.alpha = 1f;

        soundManager.CollectCoinSound();

        logo.SetActive(true);

        border_top.SetActive(true);
        border_bottom.SetActive(true);

        background.SetActive(false);
        background_rotating.SetActive(true);

        chick_shadow.SetActive(false);

        tapToStart.SetActive(true);

        bunny.SetActive(true);

        chickMenuController_l.ActivateChick();
        chickMenuController_l.canMove = true;
        chickMenuController_m.ActivateChick();
        chickMenuController_m.canMove = true;
        chickMenuController_r.ActivateChick();
        chickMenuController_r.canMove = true;

        bunnyMenuController.canMove = true;

        for (int i = 0; i < carrotsObjects.Count; ++i)
        {
            carrotObjectsControllers[i].canMove = true;
        }

        yield return new WaitForSeconds(0.2f);
        soundManager.StartIntroMusic();

        // The fade starts at 1 and drops by 0.12 per step. After eight steps alpha is 0.04, and
        // the ninth takes it below zero and ends the loop, so the fade lasts about nine frames.
        while (flashCG.alpha > 0)
        {
            flashCG.alpha -= 0.12f;
            yield return waitOneFrame;
        }

        flash.SetActive(false);

        // From here on, a tap leaves the title screen.
        animStarted = false;
        animFinished = true;

        yield break;
    }

    /// <summary>
    /// Mosaic transition into the intro: cover the screen for 0.5 s, hide the title canvas and
    /// switch to map music underneath, wait 0.3 s, uncover, and disable the mosaic 0.8 s later.
    /// deactivated is set first, so further taps do nothing.
    /// </summary>
    private IEnumerator DeactivateCanvasToIntro()
    {
        idleScreen.SetActive(false);
        deactivated = true;

        WaitForSeconds waitOneFrame = new WaitForSeconds(0.001f);

        mosaic.SetActive(true);
        anim_mosaic.SetTrigger("show");
        SoundManager.Instance.SceneTransition2InSound();

        yield return new WaitForSeconds(0.5f);

        animationParentCG.alpha = 0f;
        animationParentCG.blocksRaycasts = false;
        animationParentCG.interactable = false;

        soundManager.StopMusic();
        soundManager.StartMapMusic();

        yield return new WaitForSeconds(0.3f);
        anim_mosaic.SetTrigger("hide");
        SoundManager.Instance.SceneTransition2OutSound();
        yield return new WaitForSeconds(0.8f);
        mosaic.SetActive(false);

        yield break;
    }

    /// <summary>
    /// Same transition as DeactivateCanvasToIntro, but it keeps the idle screen. While the screen
    /// is covered, it returns the chicks, bunny and carrots to their start positions.
    /// </summary>
    private IEnumerator DeactivateCanvas()
    {
        deactivated = true;

        WaitForSeconds waitOneFrame = new WaitForSeconds(0.001f);

        mosaic.SetActive(true);
        anim_mosaic.SetTrigger("show");
        SoundManager.Instance.SceneTransition2InSound();

        yield return new WaitForSeconds(0.5f);

        animationParentCG.alpha = 0f;
        animationParentCG.blocksRaycasts = false;
        animationParentCG.interactable = false;

        soundManager.StopMusic();
        soundManager.StartMapMusic();

        chickMenuController_l.ResetPosition();
        chickMenuController_m.ResetPosition();
        chickMenuController_r.ResetPosition();

        bunnyMenuController.ResetPosition();

        for (int i = 0; i < carrotsObjects.Count; ++i)
        {
            carrotObjectsControllers[i].ResetPosition();
        }

        yield return new WaitForSeconds(0.3f);
        anim_mosaic.SetTrigger("hide");
        SoundManager.Instance.SceneTransition2OutSound();
        yield return new WaitForSeconds(0.8f);
        mosaic.SetActive(false);

        yield break;
    }

    /// <summary>
    /// Reverse transition: while the mosaic covers the screen, this makes the title canvas visible
    /// and clickable again and restores the static pre-tap layout.
    /// </summary>
    private IEnumerator ActivateCanvas()
    {
        WaitForSeconds waitOneFrame = new WaitForSeconds(0.001f);

        mosaic.SetActive(true);
        anim_mosaic.SetTrigger("show");
        SoundManager.Instance.SceneTransition2InSound();

        yield return new WaitForSeconds(0.5f);

        soundManager.StopMusic();

        animationParentCG.alpha = 1;
        animationParentCG.blocksRaycasts = true;
        animationParentCG.interactable = true;

        AnimationActiveFalse();

        yield return new WaitForSeconds(0.3f);
        anim_mosaic.SetTrigger("hide");
        SoundManager.Instance.SceneTransition2OutSound();

        // Both clear before the mosaic finishes hiding, so a tap from here on replays the title
        // animation.
        animFinished = false;
        deactivated = false;

        yield return new WaitForSeconds(0.8f);
        mosaic.SetActive(false);


        yield break;
    }
}
