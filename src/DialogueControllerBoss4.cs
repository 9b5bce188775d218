/*
 * Runs a fourth boss cutscene that pans the camera and then sets lava rising. DialogueProcess
 * detaches the player from ProCamera2D and raises flags that Update polls every frame:
 * MoveCameraUp pans to cameraTarget, and MoveCameraDown returns to the player and re-attaches it
 * as a camera target. Later it sets lavaMoving, which makes MoveLava push lavaObject toward
 * lavaTarget until it arrives or the player dies. Text and portraits go through two speaker images
 * and AnimateText, as in the other boss dialogues.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class DialogueControllerBoss4 : MonoBehaviour
{
    private static DialogueControllerBoss4 instance;
    private Animator animator;

    private bool animatingText;
    [SerializeField] private GameObject go_image_speaker;
    [SerializeField] private GameObject go_image_speaker_2;
    private Image image_speaker;
    private Image image_speaker_2;
    [SerializeField] private TextMeshProUGUI text_dialogue;
    [SerializeField] private TextMeshProUGUI text_dialogue_2;
    [SerializeField] private List<string> texts;
    [SerializeField] private List<Sprite> sprites_speaker;

    /// <summary>
    /// Public, so outside code can stop or restart the lava, for example after ResetLava.
    /// </summary>
    public bool lavaMoving;
    private bool cameraMoving_up;
    private bool cameraMoving_down;
    [SerializeField] private float lavaSpeed;
    /// <summary>
    /// Overwritten every frame in MoveLava with 50 or 0, so any value set in the inspector is
    /// replaced once the lava moves.
    /// </summary>
    [SerializeField] private float lavaSpeedBoost;
    [SerializeField] private float cameraSpeed;
    [SerializeField] private GameObject lavaTarget;
    [SerializeField] private GameObject lavaObject;
    [SerializeField] private GameObject cameraObject;
    [SerializeField] private GameObject cameraTarget;
    [SerializeField] private GameObject player;
    [SerializeField] private float textSpeed = 0.001f;

    public static DialogueControllerBoss4 Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        animator = GetComponent<Animator>();
        image_speaker = go_image_speaker.GetComponent<Image>();
        image_speaker_2 = go_image_speaker_2.GetComponent<Image>();
    }

    /// <summary>
    /// Each flag drives its own movement per frame. The up and down flags are cleared only by their
    /// own methods.
    /// </summary>
    private void Update()
    {
        if (lavaMoving)
            MoveLava();
        if (cameraMoving_up)
            MoveCameraUp();
        if (cameraMoving_down)
            MoveCameraDown();
    }

    private IEnumerator DialogueProcess(float _startDelay)
    {
        go_image_speaker.SetActive(false);
        go_image_speaker_2.SetActive(false);
        yield return new WaitForSeconds(_startDelay);
        go_image_speaker.SetActive(true);
        image_speaker.sprite = sprites_speaker[0];
        yield return new WaitForSeconds(1f);
        // Zeroing the offsets and removing the player hands the camera over to the manual pans
        // below. MoveCameraDown adds the player back when the pan ends.
        ProCamera2D.Instance.OffsetX = 0f;
        ProCamera2D.Instance.OffsetY = 0f;
        ProCamera2D.Instance.RemoveCameraTarget(player.transform);
        cameraMoving_up = true;
        yield return new WaitForSeconds(5.2f);
        go_image_speaker.SetActive(false);
        go_image_speaker_2.SetActive(true);
        // Set 5.2 s after the upward pan began, whether or not MoveCameraUp has cleared its flag
        // yet.
        cameraMoving_down = true;
        yield return new WaitForSeconds(5f);
        go_image_speaker.SetActive(true);
        go_image_speaker_2.SetActive(false);
        StartCoroutine(AnimateText("..................")); 
        yield return new WaitForSeconds(2f);
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.Shake(2.4f, new Vector2(8, 8), 25, 0.8f);
        image_speaker.sprite = sprites_speaker[1];
        StartCoroutine(AnimateText("AAAAAAAAAAAAAAAAA........"));
        yield return new WaitForSeconds(0.9f);
        // Lava and movement start 14.7 s after StartDialogue (0.6 + 1 + 5.2 + 5 + 2 + 0.9).
        lavaMoving = true;
        CutScene_lvl_4_castle.Instance.StartMovement();
        EndDialogue();
    }

    public void StartDialogue()
    {
        animator.Play("BlackBars_show");
        StartCoroutine(DialogueProcess(0.6f));
    }

    private void EndDialogue()
    {
        animator.Play("BlackBars_hide");
    }

    private IEnumerator AnimateText(string _text_id)
    {
        animatingText = true;

        string text = _text_id;

        for (int i = 0; i < text.Length + 1; i++)
        {
            text_dialogue.text = text.Substring(0, i);
            yield return new WaitForSeconds(textSpeed);
        }

        animatingText = false;
    }

    private void MoveLava()
    {
        if (Vector3.Distance(player.transform.position, lavaObject.transform.position) > 120f)
        {
            // Example: with lavaSpeed 30, lava more than 120 units from the player rises at 80
            // units/s; within 120 units it rises at 30.
            lavaSpeedBoost = 50f;
        }
        else
        {
            lavaSpeedBoost = 0f;
        }
        float step = (lavaSpeed + lavaSpeedBoost) * Time.deltaTime;
        lavaObject.transform.position = Vector3.MoveTowards(lavaObject.transform.position, lavaTarget.transform.position, step);
        // Stops on reaching the target height or when Player.Instance reports death, which leaves
        // lavaObject where it is.
        if (lavaObject.transform.position.y >= lavaTarget.transform.position.y || Player.Instance.playerDead == true)
            lavaMoving = false;
    }

    private void MoveCameraUp()
    {
        float step = cameraSpeed * Time.deltaTime;
        cameraObject.transform.position = Vector3.MoveTowards(cameraObject.transform.position, cameraTarget.transform.position, step);
        if (cameraObject.transform.localPosition.y >= cameraTarget.transform.position.y)
            cameraMoving_up = false;
    }

    public void ResetLava()
    {
        // Assigning a Vector2 to position sets z to 0. This only moves the lava; lavaMoving is not
        // changed here.
        lavaObject.transform.position = new Vector2(715f, -211f);
    }

    private void MoveCameraDown()
    {
        float step = cameraSpeed * Time.deltaTime;
        // The target keeps z at -35 while following the player's current x and y, so the goal
        // shifts if the player moves.
        cameraObject.transform.position = Vector3.MoveTowards(cameraObject.transform.position, new Vector3(player.transform.position.x, player.transform.position.y, -35f), step);
        if (cameraObject.transform.position.y <= player.transform.position.y)
        {
            cameraMoving_down = false;
            // Fires once the camera is level with or below the player, and the flag is cleared
            // first, so AddCameraTarget runs once per downward pan.
            ProCamera2D.Instance.AddCameraTarget(player.transform, 1f, 1f);
        }
    }
}
