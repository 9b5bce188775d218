/*
 * Animates a UI food icon in two phases and credits food when it arrives. Phase one eases the icon
 * from its spawn position to a random point on a ring around it. Once it settles there, a one-off
 * delayed call switches it to phase two, which flies it along a quadratic Bezier curve to the
 * target, speeding up as it goes. Arrival, or the food-mode exit event, adds amountInOnePopup to
 * the saved food total, refreshes the UI texts and deactivates the object. Each re-enable
 * re-randomizes the path, so the same object can be reused.
 */
using System;
using UnityEngine;

public class FoodPopup : MonoBehaviour
{

    // PHASE 1 VAR
    public Vector3 startPos;
    public Vector3 middlePos;
    public Vector3 endPos;

    public float phase1_speed;
    public float phase2_startSpeed;
    public float phase2_speed_step;

    public float radiusMin;
    public float radiusMax;

    public float height_min;
    public float height_max;
    private float height;
    private float phase2_speed;

    private float startTime;
    private float cTime;

    /// <summary>
    /// Carries SmoothDamp's current velocity from one frame to the next, which the easing of phase
    /// one relies on.
    /// </summary>
    private Vector2 velocity = Vector2.zero;
    private bool target_1_reached;
    private bool invoked;

    public GameObject target;
    private RectTransform rectTransform;

    [HideInInspector] public Idle_HouseController idle_HouseController;
    private Idle_UI idle_UI;
    [HideInInspector] public int amountInOnePopup;
    SoundManager soundManager;
    SavingScript savingScript;

    public float smoothTime_1;
    public float maxSpeed_1;
    public float deltaTime_1;
    private bool soundPlayed;
    public bool worldTarget;

    // PHASE 2 VAR
    Vector3 point_0;
    Vector3 point_1;
    Vector3 point_2;
    Vector3 point_3;
    Vector3 point_4;

    /// <summary>
    /// Curve parameter for phase two, rising from 0 at point_0 toward 1 at point_2; ResetMiddlePos
    /// sets it back to 0.
    /// </summary>
    private float count;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        phase2_speed = phase2_startSpeed;
    }

    private void Start()
    {
        savingScript = SavingScript.instance;
        soundManager = SoundManager.Instance;
        idle_UI = Idle_UI.Instance;

        startPos = transform.position;
        middlePos = RandomCircle(startPos);
        startTime = 0;

        // PHASE 2
        if (target != null)
        {
            CalculatePoints();
        }
    }

    void CalculatePoints()
    {
        // Point 0
        point_0 = middlePos;

        // Point 2
        if (worldTarget)
        {
            point_2 = Camera.main.WorldToScreenPoint(target.transform.position);
        }
        else
        {
            point_2 = target.transform.position;
        }

        // point_3 is the start-to-target vector and point_4 is the midpoint of that line.
        point_3 = point_2 - point_0;
        point_4 = point_0 + (point_2 - point_0) / 2;

        // Point 1
        int rndDir = UnityEngine.Random.Range(0, 2);
        height = UnityEngine.Random.Range(height_min, height_max);
        // The offset's length is the length of point_3 times height, so it grows with distance:
        // point_3 (100,0,0) with height 0.5 gives a cross product of (0,-50,0), putting point_1 50
        // units below the midpoint, and the other sign gives (0,50,0).
        if (rndDir == 0)
        {
            // The perpendicular to start-to-target, scaled by height, moves the control point off
            // the midpoint, and the random sign picks which side the curve bulges to.
            point_1 = Vector3.Cross(point_3, Vector3.forward * height) + point_4;
        }
        else
        {
            point_1 = Vector3.Cross(point_3, -Vector3.forward * height) + point_4;
        }
    }

    private void OnEnable()
    {
        startPos = transform.position;

        if (target != null)
        {
            ResetMiddlePos();

            // On the first activation OnEnable runs before Start, so soundManager may not be
            // assigned yet.
            if (soundManager == null)
            {
                soundManager = SoundManager.Instance;
            }
            soundManager.OtherIconDropSound();
        }

        soundPlayed = false;
        // Subscribing here and unsubscribing in OnDisable means only active popups react to the
        // static exit event.
        Idle_UI.exitFoodModeEvent += DeactivatePopupOnExit;
    }

    private void OnDisable()
    {
        Idle_UI.exitFoodModeEvent -= DeactivatePopupOnExit;
    }

    Vector3 RandomCircle(Vector2 center)
    {
        float randomRadius = UnityEngine.Random.Range(radiusMin, radiusMax);

        // The angle is measured from +y, with sine giving x: at 90 degrees the point is (center.x
        // + r, center.y), and the returned Vector2 becomes a Vector3 with z of 0.
        float ang = UnityEngine.Random.value * 360;
        Vector2 pos;
        pos.x = center.x + randomRadius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y + randomRadius * Mathf.Cos(ang * Mathf.Deg2Rad);

        return pos;
    }

    private void Update()
    {
        if (target != null)
        {
            if (target_1_reached)
            {
                // PHASE 2
                float dist;
                if (worldTarget)
                {
                    dist = Vector2.Distance(transform.position, Camera.main.WorldToScreenPoint(target.transform.position));
                }
                else
                {
                    dist = Vector2.Distance(transform.position, target.transform.position);
                }

                // A world target's screen point can move after the curve was built, so reaching the
                // curve's end counts as arrival too.
                if (dist >= 0.2f && count < 1f)
                {
                    MoveToTarget_2();
                }
                else
                {
                    DeactivatePopup();
                }
            }
            else
            {
                // PHASE 1
                if (Vector2.Distance(transform.position, middlePos) >= 0.1f)
                {
                    MoveToTarget_1();
                }
                else
                {
                    // The invoked flag keeps the switch to phase two from being queued again on
                    // every frame while the icon waits 0.8 to 0.85 seconds.
                    if (!invoked)
                    {
                        Invoke("ChangeBool", UnityEngine.Random.Range(0.8f, 0.85f));
                        invoked = true;
                    }

                    startTime = 0;
                }
            }
        }
    }

    void DeactivatePopup()
    {
        // The active check stops a popup that is already hidden from crediting its amount a second
        // time.
        if (gameObject.activeInHierarchy)
        {
            startTime = 0;
            cTime = 0;

            if (savingScript.foodAmountToAdd > 0)
            {
                savingScript.foodAmountToAdd -= amountInOnePopup;
                savingScript.food += amountInOnePopup;
                idle_UI.UpdateTexts();
            }

            // Restores the starting speed so a reused popup does not begin its next flight at this
            // flight's end speed.
            phase2_speed = phase2_startSpeed;

            if (soundPlayed == false)
            {
                soundManager.OtherIconAddSound();
                soundPlayed = true;
            }

            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Credits food the same way DeactivatePopup does but plays no sound; it runs when food mode is
    /// exited while the icon is still in flight.
    /// </summary>
    void DeactivatePopupOnExit()
    {
        if (gameObject.activeInHierarchy)
        {
            startTime = 0;
            cTime = 0;

            if (savingScript.foodAmountToAdd > 0)
            {
                savingScript.foodAmountToAdd -= amountInOnePopup;
                savingScript.food += amountInOnePopup;
                idle_UI.UpdateTexts();
            }

            phase2_speed = phase2_startSpeed;
            gameObject.SetActive(false);
        }
    }

    void ChangeBool()
    {
        target_1_reached = true;
    }

    public void ResetMiddlePos()
    {
        middlePos = RandomCircle(startPos);
        // Clearing these flags returns the object to phase one; target must be set, because
        // CalculatePoints reads it.
        target_1_reached = false;
        invoked = false;
        count = 0;

        CalculatePoints();
    }

    void MoveToTarget_1()
    {
        // Uses the fixed deltaTime_1 rather than the frame time, so each frame moves by the same
        // step at any frame rate; the Vector2 overload drops z.
        transform.position = Vector2.SmoothDamp(transform.position, middlePos, ref velocity, smoothTime_1, maxSpeed_1, deltaTime_1);

        startTime += phase1_speed;
    }

    void MoveToTarget_2()
    {
        if (count < 1f)
        {
            count += phase2_speed * Time.deltaTime;
            // Speed grows by deltaTime divided by phase2_speed_step, so a step of 0.5 adds 2 per
            // second and count accelerates toward 1.
            phase2_speed += Time.deltaTime / phase2_speed_step;

            // The nested lerps are the de Casteljau form of a quadratic Bezier; Vector3.Lerp
            // clamps t, so a count past 1 still lands on point_2.
            Vector3 p0p1 = Vector3.Lerp(point_0, point_1, count);
            Vector3 p1p2 = Vector3.Lerp(point_1, point_2, count);
            transform.position = Vector3.Lerp(p0p1, p1p2, count);
        }
    }
}
