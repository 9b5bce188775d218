/*
 * Lets a click on this collider claim the linked house's diamonds and play the claim animation.
 * The parent object is hidden 0.8 seconds later.
 */
using UnityEngine;

public class Idle_DiamondController : MonoBehaviour
{
    [SerializeField] private GameObject controller;
    Idle_HouseController idle_HouseController;
    Animator animator;

    private void Awake()
    {
        idle_HouseController = controller.GetComponent<Idle_HouseController>();
        animator = GetComponent<Animator>();
    }
    private void OnMouseDown()
    {
        GetDiamonds();
    }
    void GetDiamonds()
    {
        idle_HouseController.ClaimDiamonds();
        animator.SetTrigger("claim");
        Invoke("SetUnactive", 0.8f);
    }
    void SetUnactive()
    {
        // Deactivates the parent rather than this object, so the whole diamond display disappears
        // together.
        gameObject.transform.parent.gameObject.SetActive(false);
    }
}
