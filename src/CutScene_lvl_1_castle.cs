/*
 * Acts as a singleton trigger for the castle cutscene. When the player enters, it stops player
 * start, zeroes horizontal movement 1.5 seconds later and opens the boss dialogue. Public methods
 * let other code spawn the boss and restore movement.
 */
using UnityEngine;

public class CutScene_lvl_1_castle : MonoBehaviour
{
    private static CutScene_lvl_1_castle instance;
    private DialogueControllerBoss1 dialogueController;
    [SerializeField] GameObject blackBars;
    [SerializeField] private GameObject boss;

    public static CutScene_lvl_1_castle Instance { get { return instance; } }

    void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }
    void Start()
    {
        dialogueController = DialogueControllerBoss1.Instance;
    }
    private void StopMovement()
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
            Player.Instance.playerStart = false; // zaustavlja se player
            Invoke("StopMovement", 1.5f);
            dialogueController.StartDialogue(); // izbacuje boss-u dijalog
        }
    }
}
