/*
 * Claims diamonds from the parent house controller when this object's collider is clicked or
 * tapped.
 */
using UnityEngine;

public class TouchCheck_building : MonoBehaviour
{

    private Idle_UI idle_ui;
    private Idle_HouseController idle_HouseController;
    private SavingScript savingScript;

    public GameObject foodIcon_target;

    void Start()
    {
        idle_ui = Idle_UI.Instance;
        // Searches this object and its parents, so the building must sit under an
        // Idle_HouseController.
        idle_HouseController = GetComponentInParent<Idle_HouseController>();
        savingScript = SavingScript.instance;
    }

    void OnMouseDown()
    {
        idle_HouseController.ClaimDiamonds();
    }
}
