/*
 * Orthographic camera that follows a target and can switch to a scripted zoom and move. Start
 * fixes the visible width for any aspect ratio. While following is not dropped and the player has
 * not won, Update smooth-damps toward the position that puts the target at viewport point (deltaX,
 * deltaY). ChangePositionBoss3 stops following and starts the zoom and move coroutines together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public Transform target;
    public bool dropCamera = false;
    Vector3 velocity = Vector3.zero;
    private Vector3 delta;
    public float dampTime = 0.15f;
    public float deltaX = 0.5f,deltaY = 0.5f;
    public bool moveYAxis = true;
    public float zoom1;
    public float zoom2;
    private float elapsed = 0;
    private float movElapsed = 0;
    public float duration = 1;
    public float movDuration = 1;
    private bool transition = false;
    private bool movTransition = false;
    
    private Player player;


	void Start()
	{
        // orthographicSize is half the view height, so the half-width, size × aspect, is always
        // 133.33 units; at 16:9 the size becomes 75.
        Camera.main.orthographicSize = (133.33333f / Camera.main.aspect);
        Debug.Log("ASPECT: " + Camera.main.aspect);
        // Update reads player whenever target is set, so the target needs a Player component.
        if (target) player = target.GetComponent<Player>();
	}

	// Update is called once per frame
	void Update ()
	{
        if (target)
        {
            if(!dropCamera && !player.playerVictory)
            {
                Vector3 point = Camera.main.WorldToViewportPoint(target.position);
                if(moveYAxis)
                {
                    // delta is the world offset from the point at viewport (deltaX, deltaY) to the
                    // target; moving by it would place the target exactly there.
                    delta = target.position - Camera.main.ViewportToWorldPoint(new Vector3(deltaX, deltaY , point.z));
                }
                else
                {
                    // With vertical following off, the camera aims at y = -10 on screens wider
                    // than 2:1 and at y = 0 otherwise.
                    if(Camera.main.aspect > 2f)
                    {
                        delta = new Vector3(target.position.x, -10, 0) - Camera.main.ViewportToWorldPoint(new Vector3(deltaX, deltaY , point.z));
                    }
                    else
                    {
                        delta = new Vector3(target.position.x, 0, 0) - Camera.main.ViewportToWorldPoint(new Vector3(deltaX, deltaY , point.z));
                    }
                    
                }
                Vector3 destination = transform.position + delta;
                transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime); 
            }
        }
	}

	public IEnumerator ChangeCameraPosition(Vector3 newPos)
	{
		movTransition = true;
		movElapsed = 0;

		while(movTransition)
		{
			// Each frame lerps from the current position with t rising from 0 toward 1 over
			// movDuration, so the motion eases in as it nears newPos.
			transform.position = Vector3.Lerp(transform.position, newPos, movElapsed / movDuration);
			movElapsed += Time.deltaTime;
			 if (movElapsed > movDuration)
			 {
				 movTransition = false;
			 }
			 yield return new WaitForEndOfFrame(); 
		}
	}

	public IEnumerator ChangeOrthoSize()
	{
		transition = true;
		elapsed = 0;

		while(transition)
		{
			// Zoom values are scaled by (16/9) / aspect, so at 16:9 the size equals zoom1 or zoom2
			// directly, and at an aspect of 2 it is 0.889 times that.
			Camera.main.orthographicSize = Mathf.Lerp(zoom1 * (16f/9f) / Camera.main.aspect, zoom2 * (16f/9f) / Camera.main.aspect, elapsed / duration);
			elapsed += Time.deltaTime;
			 if (elapsed > duration)
			 {
				 transition = false;
			 }
			 yield return new WaitForEndOfFrame(); 
		}
	}

    public void DropCamera()
    {
        dropCamera = true;
    }

    public void ChangePositionBoss3()
    {
        // The check makes sure only the first call starts the transition coroutines.
        if(!dropCamera)
        {
            dropCamera = true;
            StartCoroutine(ChangeOrthoSize());
            StartCoroutine(ChangeCameraPosition(new Vector3(277, -58, -35.9f)));
        }
    }
}
