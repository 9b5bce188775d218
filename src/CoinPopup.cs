/*
 * Animates a coin icon in two phases and credits coins when it lands. On each enable it picks a
 * random point around its spawn position and eases toward it with SmoothDamp. It waits about 0.8
 * seconds there, then flies to the target along a quadratic Bezier arc at a speed that keeps
 * rising. On arrival it moves one popup's worth of coins from the pending total into the saved
 * total, refreshes the UI, plays one sound and deactivates itself. Re-enabling resets the flags
 * and the curve, so the same object can be reused.
 */
using UnityEngine;

public class CoinPopup : MonoBehaviour
{
    /// <summary>
    /// SmoothDamp reads and updates this every phase-one frame; nothing in this class resets it.
    /// </summary>
    private Vector2 velocity = Vector3.zero;
    public Vector3 startPos; // ignore
    public Vector3 middlePos; // ignore
    public Vector3 endPos; // ignore
    public float phase1_speed;
    public float phase2_startSpeed; // pocetna brzina kretanja do player-a
    public float phase2_speed_step; // brzim kako se dostize puna brzina
    public float radiusMin; // min razdaljina od pocetne pozicije do middlePos
    public float radiusMax; // max razdaljina od pocetne pozicije do middlePos
    public float height_min; // min visina luka
    public float height_max; // max visina luka
    private float height; // visina luka izabrana
    private float phase2_speed;
    private float startTime;
    private float cTime;
    private bool target_1_reached;
    private bool invoked;
    public GameObject target; // ignore
    private RectTransform rectTransform;
    [HideInInspector] private Idle_UI idle_UI;
    [HideInInspector] public int amountInOnePopup;
    private bool soundPlayed;
    private SavingScript savingScript;
    private SoundManager soundManager;

    public float smoothTime_1;
    public float maxSpeed_1;
    public float deltaTime_1;

    private Vector3 point_0; // middlePos
    private Vector3 point_1; // visina luka, cp
    private Vector3 point_2; // target.pos
    private Vector3 point_3; // target.pos - middlePos
    private Vector3 point_4; // sredina izmedju p0 i p2
    /// <summary>
    /// Curve parameter from 0 to 1 for phase two; ResetMiddlePos sets it back to 0.
    /// </summary>
    private float count;


    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // MoveToTarget_2 keeps raising this speed, so it is restored to phase2_startSpeed again on
        // arrival.
        phase2_speed = phase2_startSpeed;
    }
    // Start is called before the first frame update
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
    void CalculatePoints() // izracunava p0(middlePos), p1, p2(target position), p3(target position - middlePos), p4(sredina)
    {
        point_0 = middlePos;
        point_2 = target.transform.position;
        point_3 = point_2 - point_0;
        point_4 = point_0 + (point_2 - point_0) / 2;

        // The random 0 or 1 picks which side of the straight line the arc bulges to.
        int number = Random.Range(0, 2);
        height = Random.Range(height_min, height_max);
        if (number == 0)
        {
            // Crossing the travel vector with a z-axis vector of length height gives a
            // perpendicular in the XY plane whose length is distance times height, so longer
            // flights arc further; e.g. p0 (0,0), p2 (4,0), height 0.5 gives offset (0,-2) and p1
            // (2,-2), while the negated axis gives (2,2).
            point_1 = Vector3.Cross(point_3, Vector3.forward * height) + point_4;
        }
        else
        {
            point_1 = Vector3.Cross(point_3, -Vector3.forward * height) + point_4;
        }
    }

    private void OnEnable()
    {
        // Taken before ResetMiddlePos, which builds the new middle point around it.
        startPos = transform.position;
        if (target != null)
        {
            ResetMiddlePos();
            if (soundManager == null)
            {
                soundManager = SoundManager.Instance;
            }
            soundManager.CoinsDropSound();
        }
        soundPlayed = false;
    }

    /// <summary>
    /// Returns a point at a random distance between radiusMin and radiusMax in a random direction
    /// from center, with z of 0; e.g. distance 2 at angle 90 degrees gives center plus (2,0).
    /// </summary>
    private Vector3 RandomCircle(Vector2 center)
    {
        float ang = Random.Range(radiusMin, radiusMax);
        float angle = Random.value * 360;
        Vector2 pos;
        pos.x = center.x + ang * Mathf.Sin(angle * Mathf.Deg2Rad);
        pos.y = center.y + ang * Mathf.Cos(angle * Mathf.Deg2Rad);
        return pos;
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            if (!target_1_reached)
            {
                // Phase one ends within 0.1 units rather than on exact arrival, since SmoothDamp
                // slows as it nears middlePos.
                if (Vector2.Distance(transform.position, middlePos) >= 0.1f)
                {
                    MoveToTarget_1();
                }
                else
                {
                    // The invoked flag keeps the delayed switch to phase two from being scheduled
                    // again while the coin sits near middlePos over many frames.
                    if (!invoked)
                    {
                        Invoke("ChangeBool", Random.Range(0.8f, 0.85f)); // kolicina 0.8-0.85 (simulira malo dadnjim kretanje coina u blizini start-a coina) fino smanjiti/povecati da bude prirodnije
                        invoked = true;
                    }
                    startTime = 0;
                }
            }
            else
            {
                // Arrival is tested against the target's current position, while the curve ends at
                // the position captured in CalculatePoints.
                if (Vector2.Distance(transform.position, target.transform.position) >= 0.1f)
                {
                    MoveToTarget_2();
                }
                else
                {
                    startTime = 0;
                    cTime = 0;
                    if (savingScript.coinsAmountToAdd > 0)
                    {
                        savingScript.coinsAmountToAdd -= amountInOnePopup;
                        savingScript.coins += amountInOnePopup;
                        idle_UI.UpdateTexts();
                    }
                    phase2_speed = phase2_startSpeed;
                    if (!soundPlayed)
                    {
                        soundManager.CoinsAddSound();
                        soundPlayed = true;
                    }
                    // Deactivating stops updates; the next SetActive(true) runs OnEnable, which
                    // picks a fresh path.
                    gameObject.SetActive(false);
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
        // Uses the fixed deltaTime_1 instead of Time.deltaTime, so each frame advances the same
        // simulated time whatever the real frame length.
        transform.position = Vector2.SmoothDamp(transform.position, middlePos, ref velocity, smoothTime_1, maxSpeed_1, deltaTime_1);
        startTime += phase1_speed;

    }
    void MoveToTarget_2()
    {
        // count can step past 1 on the last frame; Vector3.Lerp clamps t, so the coin lands
        // exactly on point_2.
        if (count < 1)
        {
            count += phase2_speed * Time.deltaTime;
            // Speed grows by 1/phase2_speed_step per second; e.g. a step of 2 adds 0.5 per second.
            phase2_speed += Time.deltaTime / phase2_speed_step;
            // Nested Lerps evaluate a quadratic Bezier: with p0 (0,0), p1 (2,2), p2 (4,0) and
            // count 0.5, a is (1,1), b is (3,1) and the position is (2,1).
            Vector3 a = Vector3.Lerp(point_0, point_1, count);
            Vector3 b = Vector3.Lerp(point_1, point_2, count);

            transform.position = Vector3.Lerp(a, b, count);
        }
    }
}
