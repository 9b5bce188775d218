/*
 * Runs a third boss-introduction cutscene. StartDialogue shows the black bars and starts
 * DialogueProcess. After its delay, that coroutine sets the first portrait and spawns the boss
 * through CutScene_lvl_3_castle with a camera shake. It then types two lines, swapping to the
 * second portrait between them, starts movement and hides the bars. Instance is set in Awake and
 * used by other code to reach this component.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueControllerBoss3 : MonoBehaviour
{
    private static DialogueControllerBoss3 instance;
    private Animator animator;

    private bool animatingText;
    [SerializeField] private GameObject go_image_speaker;
    private Image image_speaker;
    [SerializeField] private TextMeshProUGUI text_dialogue;
    [SerializeField] private List<string> texts;
    [SerializeField] private List<Sprite> sprites_speaker;
    [SerializeField] private float textSpeed = 0.001f;

    public static DialogueControllerBoss3 Instance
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
        // With the 1.2 s passed in by StartDialogue, the boss spawns at 1.3 s, movement begins at
        // 2.7 s and the bars hide at 3.5 s.
        yield return new WaitForSeconds(_startDelay);

        image_speaker.sprite = sprites_speaker[0];
        yield return new WaitForSeconds(0.1f);
        CutScene_lvl_3_castle.Instance.SpawnBoss();
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.Shake(2.4f, new Vector2(8, 8), 25, 0.8f);
        StartCoroutine(AnimateText("................."));
        yield return new WaitForSeconds(1f);

        // Needs a second entry in sprites_speaker; with fewer than two, this index throws.
        image_speaker.sprite = sprites_speaker[1];
        StartCoroutine(AnimateText("AAAAAAAAAAAAAAAAAAAA.........."));
        yield return new WaitForSeconds(0.4f);
        CutScene_lvl_3_castle.Instance.StartMovement();
        yield return new WaitForSeconds(0.8f);
        EndDialogue();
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

        // Shows prefixes from length 0 to full length, waiting textSpeed between each.
        for (int i = 0; i < text.Length + 1; i++)
        {
            text_dialogue.text = text.Substring(0, i);
            yield return new WaitForSeconds(textSpeed);
        }

        animatingText = false;
    }
}
