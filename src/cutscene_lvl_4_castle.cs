/*
 * Runs the fourth castle boss intro and exit. The first player entry into this trigger stops the
 * player and starts DialogueControllerBoss4, and any later entry sets that controller's lavaMoving
 * flag instead. Public hooks reached through Instance show the fight life bar and give control
 * back. BossDefeated hides the life bar and opens the doors by swapping the sprite and disabling
 * their collider.
 */
using UnityEngine;

public class CutScene_lvl_4_castle : MonoBehaviour
{
    private static CutScene_lvl_4_castle instance;
    private DialogueControllerBoss4 dialogueController;
    [SerializeField] private GameObject blackBars;
    [SerializeField] private GameObject hud_fight;
    [SerializeField] private GameObject doors;
    private Animator hud_fight_anim;
    private SpriteRenderer doorsRen;
    public Sprite sprite_door_open;
    /// <summary>
    /// Only zero versus nonzero matters here, since it is incremented just once, on the first
    /// player entry.
    /// </summary>
    private int dialoguePlayed;

    public static CutScene_lvl_4_castle Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
        hud_fight_anim = hud_fight.GetComponent<Animator>();
        doorsRen = doors.GetComponent<SpriteRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        dialogueController = DialogueControllerBoss4.Instance;
    }

    void StopMovement()
    {
        Player.Instance.moveX = 0;
    }

    public void StartMovement()
    {
        Player.Instance.moveX = 1;
        Player.Instance.playerStart = true;
    }

    public void ShowLifeBar()
    {
        hud_fight_anim.Play("BossHudShowLifebar");
    }

    public void BossDefeated()
    {
        hud_fight_anim.Play("BossHudHideLifebar");
        doorsRen.sprite = sprite_door_open;
        doors.GetComponent<BoxCollider2D>().enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.CompareTag("Player"))
        {
            if(dialoguePlayed == 0)
            {
                dialoguePlayed++;
                Player.Instance.playerStart = false;
                // The 0.6 s delay lets the player keep moving briefly before the name-based Invoke
                // sets moveX to 0.
                Invoke("StopMovement", 0.6f);
                dialogueController.StartDialogue();
            }
            else
            {
                dialogueController.lavaMoving = true;
            }
        }
    }
}
