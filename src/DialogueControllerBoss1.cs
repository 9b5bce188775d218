/*
 * Runs a timed boss-introduction cutscene. StartDialogue plays the "BlackBars_show" animation and
 * starts DialogueProcess, which sets the speaker portrait, types lines into one text field through
 * AnimateText, and calls CutScene_lvl_1_castle to spawn the boss and start movement, with a camera
 * shake between. Its last step plays "BlackBars_hide". All timing comes from fixed WaitForSeconds
 * gaps, so a typed line that outlasts its gap would race the next AnimateText for the same field.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueControllerBoss1 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several of these exist, the last one to wake is what Instance returns.
    /// </summary>
    private static DialogueControllerBoss1 instance;
    private Animator animator;

    private bool animatingText;
    [SerializeField] private GameObject go_image_speaker;
    private Image image_speaker;
    [SerializeField] private TextMeshProUGUI text_dialogue;
    [SerializeField] private List<string> texts;
    [SerializeField] private List<Sprite> sprites_speaker;
    [SerializeField] private float textSpeed = 0.001f;

    public static DialogueControllerBoss1 Instance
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
        yield return new WaitForSeconds(_startDelay);

        // sprites_speaker needs at least two entries, because index 1 is used further down.
        image_speaker.sprite = sprites_speaker[0];
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(AnimateText("哦,努力工作后放松一下真好!"));
        yield return new WaitForSeconds(2.2f);
        StartCoroutine(AnimateText("嗯,我们为什么不停下来?"));
        yield return new WaitForSeconds(2.2f);
        // Counting the 1.2 s start delay from StartDialogue, the boss spawns at about 5.7 s,
        // movement starts at 7.1 s and the bars hide at 7.9 s.
        CutScene_lvl_1_castle.Instance.SpawnBoss();
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.Shake(2.4f, new Vector2(8, 8), 25, 0.8f);

        StartCoroutine(AnimateText("小白兔快跑，跑跑跑......"));
        yield return new WaitForSeconds(1f);

        image_speaker.sprite = sprites_speaker[1];
        StartCoroutine(AnimateText("AAAAAAAAAAAAAA....."));
        yield return new WaitForSeconds(0.4f);
        CutScene_lvl_1_castle.Instance.StartMovement();
        yield return new WaitForSeconds(0.8f);
        EndDialogue();
    }

    public void StartDialogue()
    {
        animator.Play("BlackBars_show");
        // The bars begin showing at once, and the first line appears 1.3 s later (1.2 s delay plus
        // 0.1 s).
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

        // The bound is Length + 1, so i runs from 0 (empty) to Length (full text); for "AB" the
        // field shows "", "A", then "AB". WaitForSeconds resumes no sooner than the next frame, so
        // at 0.001 s this is about one character per frame.
        for (int i = 0; i < text.Length + 1; i++)
        {
            text_dialogue.text = text.Substring(0, i);
            yield return new WaitForSeconds(textSpeed);
        }

        animatingText = false;
    }
}
