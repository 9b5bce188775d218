/*
 * Runs the third castle boss intro. Each time the player enters this trigger, player control is
 * cleared, the player is stopped 1.5 s later, and DialogueControllerBoss3 starts its dialogue;
 * SpawnBoss and StartMovement are public hooks reached through Instance.
 */
using UnityEngine;

public class CutScene_lvl_3_castle : MonoBehaviour
{
    private static CutScene_lvl_3_castle instance;
    private DialogueControllerBoss3 dialogueController;
    [SerializeField] private GameObject blackBars;
    [SerializeField] private GameObject boss;

    public static CutScene_lvl_3_castle Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        dialogueController = DialogueControllerBoss3.Instance;
    }

    void StopMovement()
    {
        Player.Instance.moveX = 0;
    }

    public void SpawnBoss()
    {
        boss.SetActive(true);
    }

    public void StartMovement()
    {
        Player.Instance.moveX = 1;
        Player.Instance.playerStart = true;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.CompareTag("Player"))
        {
            Player.Instance.playerStart = false;
            // Called by name string, so StopMovement must keep this exact name.
            Invoke("StopMovement", 1.5f);
            dialogueController.StartDialogue();
        }
    }
}
