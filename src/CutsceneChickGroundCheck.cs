/*
 * Sits on a child collider of a cutscene chick: when its trigger meets the assigned floor object,
 * it marks the parent controller as grounded and sets the "fly" animator flag.
 */
using UnityEngine;

public class CutsceneChickGroundCheck : MonoBehaviour
{
    CutsceneChickController cutscene_ChickController;
    public GameObject floor;

    void Awake()
    {
        cutscene_ChickController = this.GetComponentInParent<CutsceneChickController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject == floor)
        {
            cutscene_ChickController.touchGround = true;
            cutscene_ChickController.firstGroundTouch = true;
            cutscene_ChickController.animator.SetBool("fly", true);
        }
    }
}
