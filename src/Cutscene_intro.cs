/*
 * Plays the intro cutscene as a timed coroutine. The coroutine switches scene objects on and off,
 * shows speaker portraits and types out localized dialogue, then hands over to the loading screen.
 * Awake caches components from the serialized objects, and Start finds the loading controller, the
 * camera singleton and the background renderer, so StartIntro must run after both. Intro launches
 * AnimateText and FadeToAlpha as separate coroutines that run alongside it rather than being
 * awaited. The end of Intro and SkipCutScene both make the same loading call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class Cutscene_intro : MonoBehaviour
{
    private LoadingScreenControlller loadingScreenController;
    private CameraMovementMenu cameraMovementMenu;

    private Animator anim_blackBars;
    private Animator anim_scene_8_bunny;
    private Animator anim_scene_8_chick_mom;

    [SerializeField]
    private GameObject canvas;
    [SerializeField]
    private GameObject blackBars;
    [SerializeField]
    private GameObject go_image_speaker_left;
    [SerializeField]
    private GameObject go_image_speaker_right;
    [SerializeField]
    private GameObject scene_8_bunny;
    [SerializeField]
    private GameObject scene_8_bunnyParticle;
    [SerializeField]
    private GameObject scene_7_background;
    [SerializeField]
    private GameObject scene_8_chick_mom;

    private Image image_speaker_left;
    private Image image_speaker_right;

    private SpriteRenderer scene7BackgroundRenderer;

    [SerializeField]
    private TextMeshProUGUI text_dialogue_left;
    [SerializeField]
    private TextMeshProUGUI text_dialogue_right;

    [SerializeField]
    private List<string> texts;
    /// <summary>
    /// Intro reads indices 0 to 2 of the left list and only index 1 of the right list.
    /// </summary>
    [SerializeField]
    private List<Sprite> sprites_speaker_left;
    [SerializeField]
    private List<Sprite> sprites_speaker_right;
    /// <summary>
    /// Intro indexes entries 0 through 8, so at least nine are needed; entry 8 is switched on late
    /// and never switched off.
    /// </summary>
    public List<GameObject> scenes;
    /// <summary>
    /// Seconds between revealed characters; a WaitForSeconds shorter than one frame still resumes
    /// only on a later frame, so small values reveal about one character per frame.
    /// </summary>
    [SerializeField]
    private float textSpeed = 0.001f;

    /// <summary>
    /// Duration in seconds of the scene 7 background fade started in scene 5.
    /// </summary>
    [SerializeField]
    private float b7Backgroundtime = 2.0f;

    private ParticleSystem bunny_dust;
    private bool animatingText;
    private float elapsedTime;
    private Color bColor;

    private void Awake()
    {
        anim_blackBars = blackBars.GetComponent<Animator>();
        anim_scene_8_bunny = scene_8_bunny.GetComponent<Animator>();
        anim_scene_8_chick_mom = scene_8_chick_mom.GetComponent<Animator>();
        image_speaker_left = go_image_speaker_left.GetComponent<Image>();
        image_speaker_right = go_image_speaker_right.GetComponent<Image>();
        this.bunny_dust = scene_8_bunnyParticle.GetComponent<ParticleSystem>();
    }

    // Use this for initialization
    void Start()
    {
        loadingScreenController = FindObjectOfType<LoadingScreenControlller>();
        cameraMovementMenu = CameraMovementMenu.Instance;
        scene7BackgroundRenderer = scene_7_background.GetComponent<SpriteRenderer>();
    }

    public void StartIntro()
    {
        canvas.SetActive(true);
        StartCoroutine(Intro());
        // FindObjectsOfType returns only active objects, so a matching label on an inactive object
        // keeps its text.
        GameObject[] allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        // Rename the skip button label to "end"
        for (int i = 0; i < allObjects.Length; i++)
        {
            if (allObjects[i].GetComponent<TextMeshProUGUI>() != null)
            {
                if (allObjects[i].GetComponent<TextMeshProUGUI>().text == "跳跃")
                {
                    allObjects[i].GetComponent<TextMeshProUGUI>().text = "结束";
                }
            }
        }
    }

    /// <summary>
    /// The waits add up to about 48.3 seconds of scaled game time before loading starts, so slowing
    /// or pausing time stretches the whole sequence.
    /// </summary>
    IEnumerator Intro()
    {
        go_image_speaker_left.SetActive(false);
        go_image_speaker_right.SetActive(false);

        anim_blackBars.Play("intro_blackbars_show");
        // Short pause so the black bars begin animating before the first scene appears.
        yield return new WaitForSeconds(0.1f);

        // ------ Scene 1 ------
        scenes[0].SetActive(true);
        yield return new WaitForSeconds(4.0f);

        // ------ Scene 2 ------
        scenes[0].SetActive(false);
        scenes[1].SetActive(true);
        yield return new WaitForSeconds(1.6f);
        go_image_speaker_left.SetActive(true);
        image_speaker_left.sprite = sprites_speaker_left[0];
        // The typing coroutine runs on its own; the fixed wait after it, not the text length,
        // decides how long the portrait and line stay visible.
        StartCoroutine(AnimateText("cutscene_intro_0", true, text_dialogue_left));
        yield return new WaitForSeconds(3.5f);
        go_image_speaker_left.SetActive(false);
        yield return new WaitForSeconds(1.4f);

        // ------ Scene 3 ------
        scenes[1].SetActive(false);
        scenes[2].SetActive(true);
        yield return new WaitForSeconds(2.5f);
        scenes[2].SetActive(false);
        scenes[3].SetActive(true);
        yield return new WaitForSeconds(1.4f);
        scenes[3].SetActive(false);
        scenes[4].SetActive(true);
        go_image_speaker_left.SetActive(true);
        image_speaker_left.sprite = sprites_speaker_left[1];
        StartCoroutine(AnimateText("cutscene_intro_1", true, text_dialogue_left));
        yield return new WaitForSeconds(2.5f);
        go_image_speaker_left.SetActive(false);
        yield return new WaitForSeconds(0.4f);

        // ------ Scene 4 ------
        scenes[4].SetActive(false);
        scenes[5].SetActive(true);
        yield return new WaitForSeconds(0.8f);
        scenes[5].SetActive(false);
        scenes[6].SetActive(true);
        yield return new WaitForSeconds(0.2f);
        go_image_speaker_left.SetActive(true);
        image_speaker_left.sprite = sprites_speaker_left[2];
        StartCoroutine(AnimateText("cutscene_intro_2", true, text_dialogue_left));
        yield return new WaitForSeconds(0.4f);
        // introActive is cleared for the 2-second span after the shake starts and set back before
        // the scene changes.
        cameraMovementMenu.introActive = false;
        cameraMovementMenu.Shake(4.0f);
        yield return new WaitForSeconds(2.0f);
        cameraMovementMenu.introActive = true;
        go_image_speaker_left.SetActive(false);

        // ------ Scene 5 ------
        scenes[6].SetActive(false);
        scenes[7].SetActive(true);
        yield return new WaitForSeconds(4.5f);
        // The fade runs in parallel: scene 8 is enabled at once beneath the fading background, and
        // scene 7 is disabled 3 seconds later, after the fade's default 2 seconds.
        StartCoroutine(FadeToAlpha(0, b7Backgroundtime));
        scenes[8].SetActive(true);
        yield return new WaitForSeconds(3.0f);
        scenes[7].SetActive(false);
        go_image_speaker_left.SetActive(true);
        image_speaker_left.sprite = sprites_speaker_left[1];
        StartCoroutine(AnimateText("cutscene_intro_3", true, text_dialogue_left));
        yield return new WaitForSeconds(2.0f);

        // ------ Scene 6 ------
        go_image_speaker_left.SetActive(false);
        go_image_speaker_right.SetActive(true);
        anim_scene_8_chick_mom.Play("chick_mom_sad_idle");
        image_speaker_right.sprite = sprites_speaker_right[1];
        StartCoroutine(AnimateText("cutscene_intro_4", false, text_dialogue_right));
        yield return new WaitForSeconds(3.5f);
        go_image_speaker_right.SetActive(false);
        go_image_speaker_left.SetActive(true);
        image_speaker_left.sprite = sprites_speaker_left[1];
        StartCoroutine(AnimateText("cutscene_intro_5", true, text_dialogue_left));
        yield return new WaitForSeconds(3.5f);
        go_image_speaker_left.SetActive(false);
        go_image_speaker_right.SetActive(true);
        image_speaker_right.sprite = sprites_speaker_right[1];
        StartCoroutine(AnimateText("cutscene_intro_6", false, text_dialogue_right));
        yield return new WaitForSeconds(4.0f);
        go_image_speaker_right.SetActive(false);
        go_image_speaker_left.SetActive(true);
        image_speaker_left.sprite = sprites_speaker_left[1];
        StartCoroutine(AnimateText("cutscene_intro_7", true, text_dialogue_left));
        yield return new WaitForSeconds(3.0f);
        go_image_speaker_left.SetActive(false);
        go_image_speaker_right.SetActive(true);
        image_speaker_right.sprite = sprites_speaker_right[1];
        StartCoroutine(AnimateText("cutscene_intro_8", false, text_dialogue_right));
        anim_scene_8_bunny.Play("cutscene_0_bunny_run");
        // The emission module is a struct, but its setters write through to the particle system,
        // so enabling it on this local copy starts the dust.
        var emission = bunny_dust.emission;
        emission.enabled = true;
        yield return new WaitForSeconds(4.0f);
        go_image_speaker_right.SetActive(false);

        // Reached only after the full timeline; SkipCutScene makes the same call early.
        loadingScreenController.StartLoading(2, false);
        yield break;
    }

    IEnumerator FadeToAlpha(float aValue, float aTime)
    {
        float alpha = scene7BackgroundRenderer.color.a;
        // t grows by the frame's share of aTime; with aTime 2 and 60 fps each step is about
        // 0.0083, giving roughly 120 frames. An aTime of 0 makes the step infinite, so only the t
        // = 0 frame is drawn.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            // RGB is forced to white, so any tint on the renderer is replaced and only alpha
            // follows the lerp from the starting alpha.
            Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
            scene7BackgroundRenderer.color = newColor;
            yield return null;
        }
    }

    public void SkipCutScene()
    {
        // Loads the next level without waiting for the remaining timeline.
        loadingScreenController.StartLoading(2, false);
    }

    IEnumerator AnimateText(string _text_id, bool _left, TextMeshProUGUI _text)
    {
        animatingText = true;

        _text.SetText(LocalizationManager.GetTranslation(_text_id));
        // Forces a layout pass so textInfo.characterCount reflects the newly set string in this
        // frame.
        _text.ForceMeshUpdate();
        int totalVisibleCharacters = _text.textInfo.characterCount;
        int counter = 0;

        while (true)
        {
            // The modulo never wraps here because the loop breaks first: with 5 characters,
            // counter 0 to 5 gives visible counts 0 to 5 and stops at 5 after five waits. Empty
            // text gives total 0, so the count 0 meets the limit and the loop exits immediately.
            int visibleCount = counter % (totalVisibleCharacters + 1);
            _text.maxVisibleCharacters = visibleCount;
            if (visibleCount >= totalVisibleCharacters)
                break;
            counter += 1;
            yield return new WaitForSeconds(textSpeed);
        }

        animatingText = false;
    }
}
