/*
 * Animates a reusable carrot icon in two phases: it eases to a random point on a ring around where
 * it was enabled, pauses briefly, then follows an accelerating quadratic Bezier curve to the
 * target. On arrival it moves up to amountInOnePopup carrots from SavingScript's pending total
 * into the carrot count, refreshes the UI text, plays the add sound and deactivates itself.
 * OnEnable resets the path and flags, so the same object can be re-enabled for another flight.
 */
using UnityEngine;

public class CarrotPopup : MonoBehaviour
{
    public Vector3 startPos;
    /// <summary>
    /// Ring point that ends phase one and starts the curve.
    /// </summary>
    public Vector3 middlePos;
    public Vector3 endPos;
    public float phase1_speed;
    public float phase2_startSpeed;
    /// <summary>
    /// Divides the per-frame speed gain on the curve; a larger value accelerates more gently.
    /// </summary>
    public float phase2_speed_step;
    public float radiusMin;
    public float radiusMax;
    /// <summary>
    /// height_min and height_max bound height, which scales the curve's sideways bulge relative to
    /// the start-to-target distance.
    /// </summary>
    public float height_min;
    public float height_max;
    private float height;
    private float phase2_speed;
    private float startTime;
    private float cTime;
    private bool target_1_reached;
    private bool invoked;
    private RectTransform rectTransform;
    public GameObject target;

    [HideInInspector]
    private Idle_UI idle_UI;
    [HideInInspector]
    public int amountInOnePopup;

    private bool soundPlayed;
    private SavingScript savingScript;
    private SoundManager soundManager;

    private Vector2 velocity = Vector3.zero;
    public float smoothTime_1;
    public float maxSpeed_1;
    public float deltaTime_1;

    /// <summary>
    /// point_0 is the start, point_2 the end and point_1 the control point of the phase-two curve;
    /// point_3 and point_4 are the span and midpoint used to build point_1.
    /// </summary>
    Vector3 point_0, point_1, point_2, point_3, point_4;

    /// <summary>
    /// Curve parameter from 0 to 1 for phase two.
    /// </summary>
    float count;

    // Start is called before the first frame update
    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        phase2_speed = phase2_startSpeed;
    }
    void Start()
    {
        savingScript = SavingScript.instance;
        idle_UI = Idle_UI.Instance;

        startPos = transform.position;
        middlePos = RandomCircle(startPos);
        startTime = 0;

        if (target != null)
        {
            CalculatePoints();
        }

    }

    /// <summary>
    /// Puts the control point beside the midpoint of the start-to-target line. For a span in the XY
    /// plane, crossing it with forward * height turns it 90 degrees and scales it by height.
    /// Example: span (100, 0, 0) and height 0.5 give an offset of (0, -50, 0), or (0, 50, 0) for
    /// the other side.
    /// </summary>
    private void CalculatePoints()
    {
        point_0 = middlePos;
        // The target position is captured here, so the curve ends where the target was at reset
        // time.
        point_2 = target.transform.position;
        point_3 = point_2 - point_0;
        point_4 = point_0 + ((point_2 - point_0) / 2);
        // The int overload excludes the maximum, so this picks 0 or 1, choosing which side the
        // curve bulges to.
        int curbaLati = Random.Range(0, 2);
        height = Random.Range(height_min, height_max);

        if (curbaLati == 0)
        {

            point_1 = (Vector3.Cross(point_3, Vector3.forward * height) + point_4);
        }
        else
        {
            point_1 = (Vector3.Cross(point_3, -Vector3.forward * height) + point_4);
        }


    }

    /// <summary>
    /// Runs on each enable, before Start on the first one; with a target it rerolls the ring point
    /// and curve from the current position and plays the drop sound.
    /// </summary>
    void OnEnable()
    {
        startPos = transform.position;
        if (target != null)
        {
            ResetMiddlePos();
            if (soundManager == null)
            {
                soundManager = SoundManager.Instance;
            }
            soundManager.OtherIconDropSound();
        }
        soundPlayed = false;
    }


    Vector3 RandomCircle(Vector2 center)
    {
        // A random radius in radiusMin..radiusMax; x uses sine and y cosine, so the angle runs
        // clockwise from up. Example: angle 90 and radius 40 give (center.x + 40, center.y), with
        // z 0.
        float radius = Random.Range(radiusMin, radiusMax);
        float ang = Random.value * 360;
        Vector2 pos;
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
        return pos;
    }
    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            if (target_1_reached)
            {

                if (Vector2.Distance(transform.position, target.transform.position) >= 0.1f)
                {
                    MoveToTarget_2();
                }
                else
                {
                    startTime = 0;
                    cTime = 0;
                    // Takes at most amountInOnePopup from the pending pool, so several popups
                    // split it. Example: pending 25 and 10 per popup give 10, 10, then 5.
                    if (savingScript.carrotsAmountToAdd > 0)
                    {
                        int amount = Mathf.Min(amountInOnePopup, savingScript.carrotsAmountToAdd);
                        savingScript.carrotsAmountToAdd -= amount;
                        savingScript.carrots += amount;
                        idle_UI.UpdateTexts();
                    }
                    // Restores the start speed for the next flight.
                    phase2_speed = phase2_startSpeed;
                    if (!soundPlayed)
                    {
                        soundManager.OtherIconAddSound();

                        soundPlayed = true;
                    }
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (Vector2.Distance(transform.position, middlePos) >= 0.1f)
                {
                    MoveToTarget_1();
                }
                else
                {
                    // invoked ensures only one delayed switch to phase two is scheduled while the
                    // icon rests at the ring point.
                    if (invoked == false)
                    {
                        Invoke("ChangeBool", Random.Range(0.8f, 0.85f));
                        invoked = true;
                    }
                    startTime = 0;
                }
            }
        }

    }

    void ChangeBool()
    {
        target_1_reached = true;
    }

    public void ResetMiddlePos()
    {
        middlePos = RandomCircle(startPos);
        target_1_reached = false;
        invoked = false;
        count = 0;
        CalculatePoints();
    }

    void MoveToTarget_1()
    {
        // Uses the fixed deltaTime_1 instead of frame time, so phase one advances by the same
        // amount each frame whatever the frame rate.
        transform.position = Vector2.SmoothDamp(transform.position, middlePos, ref velocity, smoothTime_1, maxSpeed_1, deltaTime_1);
        startTime += phase1_speed;
    }

    void MoveToTarget_2()
    {
        // count rises at the current speed while the speed itself grows each frame, so the icon
        // accelerates; the nested Lerps give the quadratic Bezier point (1-t)^2 P0 + 2t(1-t) P1 +
        // t^2 P2.
        if (count < 1.0f)
        {
            count += phase2_speed * Time.deltaTime;
            phase2_speed += Time.deltaTime / phase2_speed_step;

            Vector3 AB = Vector3.Lerp(point_0, point_1, count);
            Vector3 BC = Vector3.Lerp(point_1, point_2, count);

            transform.position = Vector3.Lerp(AB, BC, count);

        }
        
    }
}
