/*
 * Drives one chick. A spawn animation plays, and one second later the body is unfrozen. While
 * grounded, the chick hops up at random intervals. After its first floor contact, it walks back
 * and forth to random x targets within 40 units of its building's x position, or of x = 0 if it
 * has no building. Idle_ChickGroundCheck sets the touchGround and firstGroundTouch flags that gate
 * these moves. Idle_Controller sets idx, calls Load right after Instantiate and before Start runs,
 * and later sets actual_target. The building index is saved whenever SavingScript raises its
 * save-all event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Idle_ChickController : MonoBehaviour
{
    private Rigidbody2D rigidbody;
    private SpriteRenderer renderer;
    [SerializeField] private bool faceRight = true;
    [HideInInspector] public Animator animator;
    [SerializeField] public GameObject actual_target;
    [SerializeField] private GameObject heart;
    private Animator anim_heart;
    [SerializeField] Vector2 temp_target;
    [SerializeField] private bool flyingActive;
    public bool targetSet;
    public bool firstGroundTouch;
    public bool assigned;
    public bool spawnedFromSky;
    [SerializeField] private float move_speed;
    [SerializeField] private float fly_height;
    public bool touchGround = true;
    public int buildingIdx = -1;
    public int idx;

    /// <summary>
    /// x_2 holds the x position from the previous FlipSprite call and x_1 the current one.
    /// Comparing the two shows which way the chick moved this frame.
    /// </summary>
    float x_1, x_2;

    private void Awake()
    {
        renderer = GetComponent<SpriteRenderer>();
        rigidbody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        anim_heart = heart.GetComponent<Animator>();
    }
    void Start()
    {
        // Get a target
        SetNewTarget();
        // Set animation
        animator.Play("ChickSpawn");
        // Activating chick
        Invoke("ActivateChick", 1f);
        // Control idle flying
        if (!flyingActive)
        {
            StartCoroutine(Fly());
        }        
    }
    void ActivateChick()
    {
        rigidbody.constraints = RigidbodyConstraints2D.None;
        // This assignment replaces the previous one, so the body ends up with only its rotation
        // frozen and is free to move and fall.
        rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }
    private void Update()
    {
        // If chick is idle before getting a building
        if (firstGroundTouch)
        {
            MoveToTarget();
            FlipSprite();
        }
    }
    void FlipSprite()
    {
        x_1 = transform.position.x;
        // Example: if x went from 3 to 5 since the last frame, flipX and faceRight are cleared. If
        // x stayed the same or decreased, both are set, so a chick that stands still ends up
        // flipped.
        if (x_1 > x_2)
        {
            renderer.flipX = false;
            faceRight = false;
        }
        else
        {
            renderer.flipX = true;
            faceRight = true;
        }
        x_2 = transform.position.x;
    }
    void MoveToTarget()
    {
        if (targetSet)
        {
            // Only x moves toward the target. y is kept as it is, so hops and gravity still
            // control the vertical motion. Once the x gap falls below 0.2, a new target is picked.
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(temp_target.x, transform.position.y), move_speed * Time.deltaTime);
            if (Vector2.Distance(new Vector2(transform.position.x, 0), new Vector2(temp_target.x, 0)) < 0.2f) SetNewTarget();
        }        
    }
    void SetNewTarget()
    {
        targetSet = false;
        // This is the int overload of Range, whose upper bound is exclusive, so the offset is a
        // whole number from -40 to 39.
        float temp_x = UnityEngine.Random.Range(-40, 40);
        if (actual_target != null)
        {
            // Calling this from Start works with a loaded building, because Load has already set
            // actual_target. MoveToTarget ignores the y stored here.
            temp_target = new Vector2(actual_target.transform.position.x + temp_x, transform.position.y);
             targetSet = true;
        } else
        {
            temp_target = new Vector2(temp_x, transform.position.y);
            targetSet = true;
        }
    }
    IEnumerator Fly()
    {
        flyingActive = true;

        float temp_delay = UnityEngine.Random.Range(0.5f, 2f);
        if (touchGround)
        {
            // The impulse is fly_height scaled by a random factor from 0.5 to 1.5. Clearing
            // touchGround blocks the next hop until the ground check sets it again.
            rigidbody.AddForce(transform.up * fly_height * UnityEngine.Random.Range(0.5f, 1.5f), ForceMode2D.Impulse);
            animator.SetBool("fly", false);
            touchGround = false;
        }    
        yield return new WaitForSeconds(temp_delay);
        // Each pass starts a fresh coroutine and then ends, so hop checks repeat every 0.5 to 2
        // seconds for the object's whole life. If flyingActive is ticked in the Inspector, Start
        // never starts this loop.
        StartCoroutine(Fly());
    }
    public void HeartAnim()
    {
        heart.SetActive(true);
        anim_heart.Play("HeartSpawn");
        Invoke("HideHeart", 1f);
    }
    void HideHeart()
    {
        heart.SetActive(false);
    }
    void Save()
    {
        // The key is "C2" followed by idx, so idx 3 is saved under "C23". A chick with no building
        // saves -1.
        SavingScript.instance.SaveInt(buildingIdx, "C2" + idx);
    }
    public void Load()
    {
        // When the key is missing, the default of -1 means the chick is unassigned. Restoring a
        // chick increments its building's count, so capacity checks in Idle_Controller see the
        // chick, and places it 5 units above the building.
        buildingIdx = SavingScript.instance.LoadInt("C2" + idx, -1);
        if (buildingIdx != -1)
        {
            assigned = true;
            actual_target = Idle_Controller.Instance.buildings[buildingIdx].gameObject;
            Idle_Controller.Instance.buildings[buildingIdx].chicks++;
            transform.position = new Vector2(actual_target.transform.position.x, actual_target.transform.position.y + 5f);
        } 
        else
        {
            // A chick flagged spawnedFromSky keeps the position it was spawned at.
            if (!spawnedFromSky) transform.position = new Vector2(UnityEngine.Random.Range(-10f, 10f), -114.5f);
        }
    }
    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means only enabled chicks take part in a
        // save.
        SavingScript.saveAllDataEvent += Save;
    }
    private void OnDisable()
    {
        SavingScript.saveAllDataEvent -= Save;
    }
}
