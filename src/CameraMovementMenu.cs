/*
 * Moves the menu camera horizontally in one of two modes chosen by moveSmoothly: free dragging
 * within clamped bounds with a decaying inertia glide, or swipes that step the camera between
 * fixed snap points. Update runs each frame and sends input to the handler for the current mode,
 * unless a skin panel is open, a shake is running or the intro is active. LateUpdate then adds any
 * shake offset on top of the position Update settled on. The drag, inertia and swipe handlers
 * share cam_startPos, cam_endPos, cam_velocity and the uitouched flag, which blocks camera input
 * for a gesture that began over UI. A static Instance, set in Awake, lets other scripts start
 * shakes or snap moves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraMovementMenu : MonoBehaviour
{
	public delegate void ClickDetection(Collider2D hit, bool canTouch);
	public static event ClickDetection OnClick;

	public delegate void TouchDetection(Touch touch, Collider2D hit, bool touchMoved, bool canTouch);
	public static event TouchDetection OnTouch;

	private static CameraMovementMenu instance;
	public static CameraMovementMenu Instance
	{
		get { return instance; }
	}

	private Idle_UI idle_UI;

    Vector3 cameraStartPoint;
    Vector3 cameraEndPoint;
    /// <summary>
    /// cameraOffsetLEFT and cameraOffsetRIGHT are the minimum and maximum world x that every drag,
    /// inertia step and bunny-centering clamps to.
    /// </summary>
    public float cameraOffsetLEFT;
    public float cameraOffsetRIGHT;
    private float cameraDistance;
    private bool cameraMoving;
    bool touchMoved;
    bool canTouch;
    bool uitouched;
    Vector2 lastWorldPosition;
    Vector2 lastCameraPosition;
    Vector2 lastTouchPosition;
    Vector3 worldPoint;
    Vector2 touchPosition;
    Vector2 newTouchPosition;
    Collider2D hit;

    public bool moveSmoothly = true;
    float minMoveDistance = Screen.width / 50;

    // partea de animat camera
    public bool instantMove;
    /// <summary>
    /// While true, Update moves nothing and LateUpdate skips the shake step.
    /// </summary>
    public bool introActive;
    public bool skinPanelOpened;
    public Vector2 instantPos;
    [SerializeField] private float instantSpeed;
    /// <summary>
    /// Fixed y written by the drag, inertia and bunny-centering code; snap moves and instantMove
    /// use their own y.
    /// </summary>
    public float camYPos;

    // control de backkey in aplicatie
    private float lastBackButton;

    //moving camera inertia var
    private bool _underInertia;
    /// <summary>
    /// World point where the current drag began; cam_endPos is the latest point, and cam_velocity
    /// is their difference, reused as the per-frame inertia step after release.
    /// </summary>
    Vector3 cam_startPos;
    Vector3 cam_endPos;
    Vector3 cam_offset;
    Vector3 cam_velocity;
    /// <summary>
    /// Length in seconds of the inertia glide, measured by _time.
    /// </summary>
    public float SmoothTime;

    // moving camera - swipe move
    private bool moveByButton = false;
    /// <summary>
    /// Snap target set by StartMoveToPoint or StartMoveToExactPoint; CameraMoveToPoint eases toward
    /// it while moveByButton is true.
    /// </summary>
    private Vector2 endPos_button;
    public float swipeSpeed;
    private float _time;
    public GameObject bunny;
    /// <summary>
    /// Index of the current snap point; its x is camPosPoint * cameraStep, kept within -3..3 by
    /// StartMoveToPoint.
    /// </summary>
    public int camPosPoint = 0;

    // 2 pozitii camera pt mini joc
    public float cameraMinSize = 274f;
    public float cameraMaxSize = 640.16f;

    public float cameraStep = 150f;

    public float orthoZoomSpeed = 1f;

    // camera shake
    Vector2 cameraPreShake;
    Vector2 shakeDirection;
    Vector2 shakeVector;
    int lastDirectionalShake;
    /// <summary>
    /// Seconds of shake left; while it is above zero, Update handles no camera input.
    /// </summary>
    float shakeTimer;
    /// <summary>
    /// Camera position that LateUpdate writes back during a shake; rebuilt in Update each frame.
    /// </summary>
    Vector2 Position;
    System.Random shakeRandom = new System.Random();

    int temp_M_XOffset;
    Vector3 touchOnePrev;
    Vector3 touchOne;
    Vector3 touchTwoPrev;
    Vector3 touchTwo;
    bool zooming;
    int touches;

    private void Awake()
	{
		instance = this;
	}

	void Start()
	{
		idle_UI = Idle_UI.Instance;

		// Records the resting position that shake offsets are added to.
		cameraPreShake = transform.position;

		if (bunny != null)
		{
			// Centers the camera on the bunny at start, clamped to the horizontal bounds.
			CameraMovementInstant();
		}

	}

	/// <summary>
	/// Quits on a second Escape press within 2 seconds of the first; a press after a longer gap
	/// only restarts the window. Example: presses at 10.0 s and 11.5 s quit, presses at 10.0 s and
	/// 12.5 s don't.
	/// </summary>
	private void CheckBackExit()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Time.time - lastBackButton < 2f)
			{
				Application.Quit();
			}
			else
			{
				lastBackButton = Time.time;
			}
		}
	}
	// Update is called once per frame
	void Update()
	{
		// An open skin panel freezes the camera and cancels any running inertia glide.
		if (!skinPanelOpened)
        {
            #region Shake
            // Position follows the camera until a shake starts, then is rebuilt from the pre-shake
            // point every frame, so shake offsets never accumulate.
            Position = shakeTimer > 0 ? cameraPreShake : (Vector2)transform.position;
            if (shakeTimer > 0)
            {
                // New offsets are chosen only on frames where OnInterval reports that a 0.01 s
                // boundary was crossed.
                if (OnInterval(.01f))
                {
                    // Mathf.Ceil(2f) is 2, so each axis gets a whole offset in -2..2: Next(5)
                    // returns 0..4, minus 2.
                    int shakePower = (int)Mathf.Ceil(2f);
                    if (shakeDirection == Vector2.zero)
                    {
                        shakeVector.x = (-shakePower + shakeRandom.Next(shakePower * 2 + 1));
                        shakeVector.y = (-shakePower + shakeRandom.Next(shakePower * 2 + 1));
                    }
                    else
                    {
                        // lastDirectionalShake starts at 1 and then flips sign each interval.
                        if (lastDirectionalShake == 0)
                        {
                            lastDirectionalShake = 1;
                        }
                        else
                        {
                            lastDirectionalShake *= -1;
                        }
                    }
                }
                // Counts the shake down; input handling resumes on the first frame it reaches zero
                // or below.
                shakeTimer -= Time.deltaTime;
            }
            else
            {
                // Clears the offset so LateUpdate adds nothing once shaking ends.
                shakeVector = Vector2.zero;
            }
            #endregion
            if (shakeTimer <= 0 && introActive == false)
            {
                // moveSmoothly selects free dragging with inertia; otherwise swipes step between
                // snap points.
                if (moveSmoothly)
                {
                    CameraMovementTouch();

                    // Runs after the drag handler in the same frame, so the glide continues from
                    // wherever the drag left the camera.
                    if (instantMove)
                    {
                        MoveCameraInstantlyToPoint();
                        // MoveTowards lands exactly on the target, so this equality test clears
                        // the flag on arrival.
                        if ((Vector2)transform.position == instantPos)
                        {
                            instantMove = false;
                        }
                    }

                }
                else
                {
                    if (moveByButton)
                    {
                        CameraMoveToPoint();
                        // Lerp never quite reaches the target, so the move counts as done within
                        // 0.1 units.
                        if (Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(endPos_button.x, endPos_button.y)) < 0.1f)
                        {
                            moveByButton = false;
                        }
                    }
                    // Swipe detection runs even during a snap move, so a new swipe can retarget
                    // it.
                    CameraMovementTouchWithStick();
                }
            }
        }
        else
        {
            _underInertia = false;
            _time = 0;
        }
    }

	/// <summary>
	/// Runs after every Update, adding the shake offset to Position and flooring both axes to whole
	/// units; the transform is written only while shakeTimer is above zero, with z fixed at -10.
	/// </summary>
	void LateUpdate()
	{
		if (!introActive)
		{
			// Stores the unshaken base, which Update reuses as Position on the next shaking frame.
			cameraPreShake = Position;
			//Shake
			Position += shakeVector;
			Position = new Vector2(Mathf.Floor(Position.x), Mathf.Floor(Position.y));
			if (shakeTimer > 0)
				transform.position = new Vector3(Position.x, Position.y, -10);
		}
	}


    void CameraMovementInstant()
    {
        transform.position = new Vector3(Mathf.Clamp(bunny.transform.position.x, cameraOffsetLEFT, cameraOffsetRIGHT),camYPos, -10);
    }

    private void CameraMoveToPoint()
    {
        // Covers the fraction Time.deltaTime * swipeSpeed of the remaining distance each frame;
        // for example, swipeSpeed 5 at 60 fps covers about 8% per frame.
        transform.position = Vector3.Lerp(transform.position, new Vector3(endPos_button.x, endPos_button.y, -10f), Time.deltaTime * swipeSpeed);
    }

    /* --------------------------------------   START CAMERA MOVE TO POINT STICK   -------------------------------------- */

    public void StartMoveToPoint(bool _left)
    {
        // true steps one snap point toward negative x, stopping at -3, and false steps toward
        // positive x, stopping at 3; at a limit the call does nothing. Example: cameraStep 150,
        // camPosPoint 2, _left true gives camPosPoint 1 and a target x of 150.
        if (_left && camPosPoint>-3)
        {
            camPosPoint--;
            // Keeps the main camera's current y, so the snap move is horizontal only.
            endPos_button = new Vector2(camPosPoint * cameraStep, Camera.main.transform.position.y);
			moveByButton = true;
		}

        if (!_left && camPosPoint < 3)
        {
            camPosPoint++;
            endPos_button = new Vector2(camPosPoint * cameraStep, Camera.main.transform.position.y);
			moveByButton = true;
		}
    }

	/// <summary>
	/// Sets the snap index to point without the -3..3 limit that StartMoveToPoint applies, then
	/// starts the same eased move.
	/// </summary>
	public void StartMoveToExactPoint(int point)
	{
		camPosPoint = point;
		endPos_button = new Vector2(camPosPoint * cameraStep, Camera.main.transform.position.y);
		moveByButton = true;
	}
	/* --------------------------------   SWIPE MOVE CAMERA   -------------------------------- */
	void CameraMovementTouch()
	{
		// After a drag ends, the last drag delta keeps moving the camera until _time exceeds
		// SmoothTime; Lerp with t = _time scales the step by 1 - _time, so at _time 0.5 the step
		// halves that frame.
		if (_underInertia && _time <= SmoothTime)
		{
			transform.position += new Vector3(cam_velocity.x, 0, 0);
			transform.position = new Vector3(Mathf.Clamp(transform.position.x, cameraOffsetLEFT, cameraOffsetRIGHT), camYPos, -10);
			cam_velocity = Vector3.Lerp(cam_velocity, Vector3.zero, _time);
			_time += Time.smoothDeltaTime;
		}
		else
		{
			_underInertia = false;
			_time = 0;
		}

		// Any finger over a UI element marks the gesture as UI, so the camera ignores it until the
		// single tracked touch ends.
		foreach (Touch touch in Input.touches)
		{
			int id = touch.fingerId;
			if (EventSystem.current.IsPointerOverGameObject(id))
			{
				uitouched = true;
			}
		}
		// Only single-finger input drags; with two or more touches nothing below runs, including
		// the uitouched reset.
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);

			if (!uitouched)
			{
				if (touch.phase == TouchPhase.Began)
				{
					// Drag points come from Input.mousePosition converted to world space;
					// cam_startPos stays fixed for the whole drag, and a new touch cancels
					// inertia.
					cam_startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					_underInertia = false;
				}

				if (touch.phase == TouchPhase.Moved)
				{
					cam_endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					// Start minus current, so a pointer moving right gives a negative x and moves
					// the camera left.
					cam_velocity = cam_startPos - cam_endPos;
					// Drags shorter than 1 world unit from the start point neither move the camera
					// nor start inertia on release.
					if (Vector2.Distance(cam_startPos, cam_endPos) >= 1)
					{

						transform.position += new Vector3(cam_velocity.x, 0, 0);

						transform.position = new Vector3(Mathf.Clamp(transform.position.x, cameraOffsetLEFT, cameraOffsetRIGHT), camYPos, -10);
					}
				}
				if (touch.phase == TouchPhase.Ended && Vector2.Distance(cam_startPos, cam_endPos) >= 1)
				{
					_underInertia = true;
				}
			}
			// Sits outside the UI check, so a gesture that began over UI still clears the flag
			// when it ends.
			if (touch.phase == TouchPhase.Ended)
			{
				uitouched = false;
			}
		}
	}


	/// <summary>
	/// Mouse counterpart of CameraMovementTouch, with the same inertia, 1-unit dead zone and
	/// clamping, using button down, held and up in place of touch phases.
	/// </summary>
	void CameraMovementMouse()
    {
        if (_underInertia && _time <= SmoothTime)
        {
            transform.position += new Vector3(cam_velocity.x, 0, 0);
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, cameraOffsetLEFT, cameraOffsetRIGHT), camYPos, -10);
            cam_velocity = Vector3.Lerp(cam_velocity, Vector3.zero, _time);
            _time += Time.smoothDeltaTime;
        }
        else
        {
            _underInertia = false;
            _time = 0;
        }
        // A press over UI blocks the camera until the button is released.
        if (Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject())
        {
            uitouched = true;

        }
        if (!uitouched)
        {
            if (Input.GetMouseButtonDown(0))
            {
                cam_startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                _underInertia = false;
            }

            if (Input.GetMouseButton(0))
            {
                cam_endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                cam_velocity = cam_startPos - cam_endPos;

                if (Vector2.Distance(cam_startPos, cam_endPos) >= 1)
                {

                    transform.position += new Vector3(cam_velocity.x, 0, 0);

                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, cameraOffsetLEFT, cameraOffsetRIGHT), camYPos, -10);
                }
            }
            if (Input.GetMouseButtonUp(0) && Vector2.Distance(cam_startPos, cam_endPos) >= 1)
            {
                _underInertia = true;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            uitouched = false;
        }
    }

    void MoveCameraInstantlyToPoint()
    {
        // Moves at most instantSpeed * Time.deltaTime units per frame toward instantPos, keeping
        // the current z.
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(instantPos.x, instantPos.y, transform.position.z), instantSpeed * Time.deltaTime);
    }


    /* --------------------------------   STICK MOVE CAMERA   -------------------------------- */

    void CameraMovementTouchWithStick()
    {
        // On release, compares the world x where a single touch began and ended; a horizontal span
        // over 15 units steps one snap point.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                // The UI test runs only when a touch begins, so a gesture that started over UI is
                // ignored until it ends.
                if (IsPointerOverUIObject())
                {
                    uitouched = true;
                }

                if (!uitouched)
                {
                    cam_startPos = Camera.main.ScreenToWorldPoint(touch.position);
                }
            }

            if (touch.phase == TouchPhase.Ended)
            {
                if (!uitouched)
                {
                    cam_endPos = Camera.main.ScreenToWorldPoint(touch.position);
                    if (Vector2.Distance(new Vector2(cam_startPos.x, 0), new Vector2(cam_endPos.x, 0)) > 15)
                    {
                        // Swiping right (start x below end x) calls StartMoveToPoint(true),
                        // stepping toward negative x.
                        if (cam_startPos.x < cam_endPos.x)
                        {
                            StartMoveToPoint(true);
                        }
                        else
	                    {
                            StartMoveToPoint(false);
                        }
                        
                    }
                }
                // Cleared on every touch end, whether or not the gesture began over UI.
                uitouched = false;
            }
        }
    }

    /// <summary>
    /// Mouse version of the swipe handler, with a 5-unit threshold instead of 15 and the UI test
    /// made on button down.
    /// </summary>
    void CameraMovementMouseWithStick()
    {
        if (Input.GetMouseButtonDown(0) && IsPointerOverUIObject())
        {
            uitouched = true;

        }
        if (!uitouched)
        {
            if (Input.GetMouseButtonDown(0))
            {
                cam_startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }

            if (Input.GetMouseButtonUp(0))
            {
                cam_endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (Vector2.Distance(new Vector2(cam_startPos.x, 0), new Vector2(cam_endPos.x, 0)) > 5)
                {
                    if (cam_startPos.x < cam_endPos.x)
                    {
                        StartMoveToPoint(true);
                    }
                    else
                    {
                        StartMoveToPoint(false);
                    }

                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            uitouched = false;
        }
    }


    // camera shake
    public void Shake(float time)
    {
        // Starts or extends a random shake; Mathf.Max keeps the longer of the remaining and
        // requested time. Example: with 0.3 s left, Shake(0.2) leaves 0.3 s.
        shakeDirection = Vector2.zero;
        shakeTimer = Mathf.Max(shakeTimer, time);
    }

    public void StopShake()
    {
        // Update resumes camera input on the next frame, and LateUpdate stops writing the
        // transform.
        shakeTimer = 0;
    }

    public bool OnInterval(float interval)
    {
        // True when a multiple of interval falls between the previous and current frame times.
        // Example: interval 0.01, Time.time 1.234 and deltaTime 0.016 give 121 < 123, so true; if
        // both sides give the same whole number, it is false.
        return (int)((Time.time - Time.deltaTime) / interval) < (int)(Time.time / interval);
    }

	private bool IsPointerOverUIObject()
	{
		// Raycasts all UI raycasters of the current EventSystem at Input.mousePosition and reports
		// whether at least one element is under the pointer.
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
	}
}
