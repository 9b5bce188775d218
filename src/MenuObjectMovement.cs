/*
 * Slides a UI element to a target position and then bobs it between two idle points. Start
 * schedules CanMoveInvoke after delayTime. Update then eases localPosition toward endPos with
 * SmoothDamp until it is within 0.1 units, leaves the approach state and enters the idle state.
 * From then on it moves back and forth between idlePos1 and idlePos2. ResetPosition clears both
 * states and snaps the element back to origPos.
 */
using UnityEngine;

public class MenuObjectMovement : MonoBehaviour
{
    private RectTransform rectTransform;

    [SerializeField] private Vector2 endPos;
    [SerializeField] private Vector2 origPos;
    [SerializeField] private Vector2 idlePos1, idlePos2;

    /// <summary>
    /// p picks the idle target: false heads for idlePos1 and true for idlePos2. It flips only on
    /// arrival within 0.1 units of a point, so the first idle leg always goes to idlePos1.
    /// </summary>
    public bool canMove, idle, p;
    /// <summary>
    /// SmoothDamp's running velocity carries over between frames, and ResetPosition does not reset
    /// it.
    /// </summary>
    private Vector3 buttonVelocity = Vector3.zero;
    [SerializeField] private float smoothTime = 0.5f;
    [SerializeField] private float delayTime = 0.5f;
    [SerializeField] private float idleTime = 0.5f;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }
    void Start()
    {
        Invoke("CanMoveInvoke", delayTime);
    }

    /// <summary>
    /// CanMoveInvoke is not scheduled again here, so the element stays still until canMove is set
    /// true from outside.
    /// </summary>
    public void ResetPosition()
    {
        canMove = false;
        idle = false;
        rectTransform.localPosition = origPos;
    }

    void CanMoveInvoke()
    {
        canMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(!idle || canMove)
        {
            if(canMove)
            {
                // Vector2.Distance drops z, so only x and y decide arrival.
                if (Vector2.Distance(rectTransform.localPosition, new Vector3(endPos.x, endPos.y, 0)) > 0.1f)
                {
                    rectTransform.localPosition = Vector3.SmoothDamp(rectTransform.localPosition, endPos, ref buttonVelocity, smoothTime);
                }
                else
                {
                    canMove = false;
                    idle = true;
                }
            }
        }
        else if (idle)
        {
            if(Vector2.Distance(rectTransform.localPosition, new Vector3(idlePos1.x, idlePos1.y, 0)) < 0.1f)
            {
                if(p == false)
                p = true;
            }
            if (Vector2.Distance(rectTransform.localPosition, new Vector3(idlePos2.x, idlePos2.y, 0)) < 0.1f)
            {
                if (p == true)
                    p = false;
            }

            if(p)
            {
                // idleTime is the largest step per frame, not a duration. At 0.5 and 60 frames per
                // second the element covers up to 30 units a second.
                rectTransform.localPosition = Vector3.MoveTowards(rectTransform.localPosition, idlePos2, idleTime);
            }
            else
            {
                rectTransform.localPosition = Vector3.MoveTowards(rectTransform.localPosition, idlePos1, idleTime);
            }
        }
    }
}
