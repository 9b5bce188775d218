/*
 * Moves a cutscene chick back and forth along x around a target object while it hops. Start picks
 * the first destination, unlocks physics after one second and starts the hop loop. Update walks
 * only once firstGroundTouch is true, keeping the current y and picking a new destination within
 * 0.2 units of the goal x. Fly hops only while touchGround is true and then clears it, so
 * touchGround must be set true again before the next hop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutsceneChickController : MonoBehaviour {
    Rigidbody2D rigidbody;
    SpriteRenderer renderer;
    [HideInInspector]
    public Animator animator;

    [SerializeField]
    public GameObject actual_target;
    [SerializeField]
    private Vector2 temp_target;
    [SerializeField]
    private bool faceRight = true;
    [SerializeField]
    private bool flyingActive;
    public bool targetSet;


    [SerializeField]
    private float move_speed;
    [SerializeField]
    private float fly_height;
    public bool firstGroundTouch;
    public bool touchGround = true;

    public int idx;
    public int buildingIdx = -1;

    float x_1, x_2;

    void Awake() {
        renderer = GetComponent<SpriteRenderer>();
        rigidbody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }
    void Start()
    {
        SetNewTarget();
        Invoke("ActivateChick", 1f);
        if (!flyingActive) {
            StartCoroutine(Fly());
        }
    }

    private void ActivateChick() {
        rigidbody.constraints = RigidbodyConstraints2D.None;
        // This second assignment replaces the first, so the result is only rotation frozen and any
        // position locks released.
        rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (firstGroundTouch) {
            MoveToTarget();
            FlipSprite();
        }
    }

    private void FlipSprite() {
        x_1 = transform.position.x;
        // x_2 holds the previous frame's x, so this checks movement since the last frame; an
        // unchanged x falls to the else branch and sets flipX true.
        if (x_1 > x_2) {
            renderer.flipX = false;
            faceRight = false;
        }
        else {
            renderer.flipX = true;
            faceRight = true;
        }
        x_2 = transform.position.x;
    }

    private void MoveToTarget() {
        if (targetSet) {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(temp_target.x, transform.position.y), move_speed * Time.deltaTime);
            // Only x is compared, so differences in height never block arrival.
            if (Vector2.Distance(new Vector2(transform.position.x,0), new Vector2(temp_target.x,0)) < 0.2f) {
                SetNewTarget();
            }
        }
    }

    void SetNewTarget() {
        targetSet = false;
        // With int arguments this yields a whole number from -40 to 39; with a target at x 10 the
        // goal lands between -30 and 49.
        float range = Random.Range(-40, 40);
        if (actual_target != null) {
           temp_target = new Vector2(actual_target.transform.position.x + range, transform.position.y);
           targetSet = true;
        }
        else {
           temp_target = new Vector2(range, transform.position.y);
           targetSet = true;
        }
    }

    IEnumerator Fly() {
        flyingActive = true;
        while (true)
        {
            // Checks happen every 0.5 to 2 seconds, and each impulse is fly_height scaled by 0.5
            // to 1.5.
            float randTimeFly = Random.Range(0.5f, 2f);
            if (touchGround) {
                rigidbody.AddForce(transform.up * fly_height * Random.Range(0.5f, 1.5f), ForceMode2D.Impulse);
                animator.SetBool("fly", false);
                touchGround = false;
            }
            yield return new WaitForSeconds(randTimeFly);
        }
    }


}
