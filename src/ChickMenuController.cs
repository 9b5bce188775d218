/*
 * Slides a chick image in local space from origPos to endPos with SmoothDamp once canMove is set;
 * ActivateChick shows the image after a random 0–0.2 s delay.
 */
using UnityEngine;

public class ChickMenuController : MonoBehaviour
{
    private RectTransform rectTransform;
    [SerializeField] private GameObject image;
    [SerializeField] private Vector2 endPos;
    [SerializeField] Vector2 origPos;

    [SerializeField] private float smoothTime = 0.5f;
    public bool canMove;

    private Vector3 buttonVelocity = Vector3.zero;

    private void Awake()
    {
        // Enabled briefly so its RectTransform can be cached, then hidden until ActivateChick.
        image.SetActive(true);
        rectTransform = image.GetComponent<RectTransform>();
        image.SetActive(false);
    }

    public void ResetPosition()
    {
        // The image returns to origPos and stays there until canMove is set again.
        canMove = false;
        rectTransform.localPosition = origPos;
    }
    
    public void ActivateChick()
    {
        Invoke("SetActiveAnim", Random.Range(0f, 0.2f));
    }

    private void SetActiveAnim()
    {
        image.SetActive(true);
        rectTransform = image.GetComponent<RectTransform>();

    }

    // Update is called once per frame
    void Update()
    {
        // Stops moving once the image reaches endPos at z 0, or when canMove is cleared.
        if(rectTransform.localPosition != new Vector3(endPos.x, endPos.y, 0) && canMove)
            rectTransform.localPosition = Vector3.SmoothDamp(rectTransform.localPosition, endPos, ref buttonVelocity, smoothTime);
    }
}
