/*
 * Runs a second boss-introduction cutscene in the same black-bar and typewriter style.
 * DialogueProcess first snaps the main camera to a fixed wide view, then shows the speaker and two
 * typed lines. It then starts both the player and boss movement through Cutscene_lvl_2_castle and
 * hides the bars. Finally it puts the camera back on the player at a closer zoom. Instance is
 * assigned in Awake, so StartDialogue must come after it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueControllerBoss2 : MonoBehaviour
{
    private static DialogueControllerBoss2 instance;
    private Animator animator;

    private bool animatingText;
    [SerializeField] private GameObject go_image_speaker;
    private Image image_speaker;
    [SerializeField] private TextMeshProUGUI text_dialogue;
    [SerializeField] private List<string> texts;
    [SerializeField] private List<Sprite> sprites_speaker;
    [SerializeField] private float textSpeed = 0.001f;

    public static DialogueControllerBoss2 Instance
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

    }

    private IEnumerator DialogueProcess(float _startDelay)
    {
        // Set before the start delay, so the wide view is already in place while the bars slide
        // in.
        Camera.main.orthographicSize = 180;
        Camera.main.transform.position = new Vector3(531f, -56f, -35f);
        yield return new WaitForSeconds(_startDelay);

        // Only index 0 of sprites_speaker is used here, so one sprite is enough.
        image_speaker.sprite = sprites_speaker[0];
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(AnimateText("..............."));
        yield return new WaitForSeconds(1.2f);
        StartCoroutine(AnimateText("AAAAAAAAAAAAAAAAAAA............"));
        yield return new WaitForSeconds(2.2f);
        // Player and boss movement start together, 4.7 s after StartDialogue (1.2 + 0.1 + 1.2 +
        // 2.2).
        Cutscene_lvl_2_castle.Instance.StartMovement();
        Cutscene_lvl_2_castle.Instance.BossStartMovement();
        yield return new WaitForSeconds(0.4f);
        EndDialogue();
        yield return new WaitForSeconds(0.4f);
        // Restored 0.4 s after the bars begin hiding, 5.5 s after StartDialogue. It keeps z at
        // -35, which is the same depth as the wide shot.
        Camera.main.orthographicSize = 75;
        Camera.main.transform.position = new Vector3(Player.Instance.transform.position.x, Player.Instance.transform.position.y, -35f);
    }

    public void StartDialogue()
    {
        animator.Play("BlackBars_show");
        StartCoroutine(DialogueProcess(1.2f));
    }

    private void EndDialogue()
    {
        animator.Play("BlackBars_hide");
    }

    private IEnumerator AnimateText(string _text_id)
    {
        animatingText = true;

        string text = _text_id;

        // Runs Length + 1 times, so the first frame clears the field and the last shows the whole
        // string.
        for (int i = 0; i < text.Length + 1; i++)
        {

            text_dialogue.text = text.Substring(0, i);
            yield return new WaitForSeconds(textSpeed);
        }

        animatingText = false;
    }
}
