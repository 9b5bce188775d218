/*
 * Slides a UI image toward endPos while canMove is set. ResetPosition stops the motion and snaps
 * the image back to origPos.
 */
using UnityEngine;

public class BunnyMenuController : MonoBehaviour
{
    private RectTransform rectTransform;
    [SerializeField] private float speed = 0.5f;
    [SerializeField] private GameObject image;
    [SerializeField] private Vector2 endPos;
    [SerializeField] private Vector2 origPos;
    private bool fallen = false;
    private Animator anim;
    public bool canMove;

    private void Start()
    {        
        anim = image.GetComponent<Animator>();
        rectTransform = image.GetComponent<RectTransform>();
    }
    
    public void ResetPosition()
    {
        canMove = false;
        rectTransform.localPosition = origPos;
    }

    void Update() 
    {
        if(canMove)
        {
            // Stepping stops once the image is within 0.2 units of endPos.
            if(Vector3.Distance(rectTransform.localPosition, new Vector3 (endPos.x, endPos.y, 0)) > 0.2f)
            {
                // The step is speed × 100 units per second, so the default 0.5 moves 50 units per
                // second.
                rectTransform.localPosition = Vector3.MoveTowards(rectTransform.localPosition, endPos, speed * Time.deltaTime * 100);
            }
        }    
    }
}
