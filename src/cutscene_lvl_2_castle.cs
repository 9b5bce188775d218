/*
 * Runs the second castle boss intro and outro. The doors start open and the boss starts still. The
 * player's first entry into this trigger halts the player, closes the doors and starts
 * DialogueControllerBoss2. StartMovement, BossStartMovement and BossDefeated are public entry
 * points reached through the static Instance. BossDefeated hides the fight life bar, and a
 * coroutine then zooms the camera out, hides the lock tiles one by one and brings the camera back
 * to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cutscene_lvl_2_castle : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, where the last instance to wake overwrites it; it is null before any Awake
    /// runs.
    /// </summary>
    private static Cutscene_lvl_2_castle instance;
    private DialogueControllerBoss2 dialogueController;
    [SerializeField] private GameObject boss;
    private bool triggered;
    public GameObject doors;
    public GameObject hud_fight;
    [HideInInspector] public SpriteRenderer doorsRen;
    public Sprite sprite_door_open;
    public Sprite sprite_door_closed;

    public List<GameObject> lockTiles;
    /// <summary>
    /// Filled in Awake in the same order as lockTiles, so index i in both lists refers to the same
    /// tile.
    /// </summary>
    private List<Animator> anim_lockTiles;
    private Animator hud_fight_anim;

    public static Cutscene_lvl_2_castle Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
        doorsRen = doors.GetComponent<SpriteRenderer>();
        hud_fight_anim = hud_fight.GetComponent<Animator>();
        AssignAnims();
    }

    private void AssignAnims()
    {
        anim_lockTiles = new List<Animator>();
        for (int i = 0; i < lockTiles.Count; i++)
        {
            anim_lockTiles.Add(lockTiles[i].GetComponent<Animator>());
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        dialogueController = DialogueControllerBoss2.Instance;
        // MaxRun and moveX set to 0 keep the boss still until BossStartMovement gives them values.
        boss.GetComponent<WormEnemy>().MaxRun = 0;
        boss.GetComponent<WormEnemy>().moveX = 0;
        doorsRen.sprite = sprite_door_open;
        doors.GetComponent<BoxCollider2D>().enabled = false;
    }

    void StopMovement()
    {
        Player.Instance.moveX = 0;
        doorsRen.sprite = sprite_door_closed;
        doors.GetComponent<BoxCollider2D>().enabled = true;
    }

    public void BossStartMovement()
    {
        boss.GetComponent<WormEnemy>().moveX = -1;
        boss.GetComponent<WormEnemy>().Facing = Facings.Left;
        boss.GetComponent<WormEnemy>().MaxRun = 140;
    }

    public void StartMovement()
    {
        Player.Instance.moveX = 1;
        Player.Instance.playerStart = true;
        // Invoke looks methods up by name string, so renaming ShowLifeBar or StopMovement would
        // silently stop these delayed calls.
        Invoke("ShowLifeBar", 0.6f);
    }
    public void BossDefeated()
    {
        hud_fight_anim.Play("BossHudHideLifebar");
        StartCoroutine(HideLockTiles());
    }

    void ShowLifeBar()
    {
        hud_fight_anim.Play("BossHudShowLifebar");
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player") && triggered == false)
        {
            // The flag makes the stop-and-dialogue sequence run only on the first player entry.
            triggered = true;
            Player.Instance.playerStart = false;
            Invoke("StopMovement", 0.5f);
            dialogueController.StartDialogue();
        }
    }

    IEnumerator HideLockTiles()
    {
        WaitForSeconds _waitSeconds = new WaitForSeconds(0.4f);

        Camera.main.orthographicSize = 160;
        PixelCameraController.instance.canFollow = false;
        // Fixed framing over the lock tile area at y = -67 + 11 = -56; following was turned off
        // just above so the camera stays here.
        Camera.main.transform.position = new Vector3(531, -67f + 11, -35f);

        for (int i = 0; i < lockTiles.Count; i++)
        {
            anim_lockTiles[i].Play("TileLock_Hide");
            // Each tile gets its own coroutine, so its hide animation has 1 s to play before the
            // object is deactivated, while the loop moves to the next tile after 0.4 s. With 3
            // tiles, hides start at 0, 0.4 and 0.8 s, and deactivations happen at 1.0, 1.4 and 1.8
            // s.
            StartCoroutine(SetLockTileUnActive(i));

            yield return _waitSeconds;
        }

        // Three more 0.4 s waits mean the camera resets only after the last tile is deactivated;
        // with 3 tiles that is at 2.4 s.
        yield return _waitSeconds;
        yield return _waitSeconds;
        yield return _waitSeconds;

        Camera.main.orthographicSize = 75f;
        // Keeps the camera's z so only its x and y move back onto the player.
        Camera.main.transform.position = new Vector3(Player.Instance.transform.position.x, Player.Instance.transform.position.y, Camera.main.transform.position.z);
    }

    IEnumerator SetLockTileUnActive(int _i)
    {
        yield return new WaitForSeconds(1f);
        lockTiles[_i].SetActive(false);
    }
}
