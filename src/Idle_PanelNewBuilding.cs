/*
 * Shows the purchase window for a house that is not built yet, filled from the
 * Idle_HouseController passed to SetWindow, and carries out the purchase. Visibility is handled
 * through the CanvasGroup plus show and hide animations. The panel is hidden on Start and 0.8
 * seconds after Exit.
 */
using TMPro;
using UnityEngine;

public class Idle_PanelNewBuilding : MonoBehaviour
{
    private Idle_Controller idle_Controller;

    private Idle_UI idle_UI;

    private int idx;

    private CanvasGroup canvasGroup;

    private Animator animator;

    [SerializeField]
    private TextMeshProUGUI text_button_buy,
     text_upgrade_chicks,
     text_upgrade_diamonds;

    private Idle_HouseController controller;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        idle_Controller = Idle_Controller.Instance;

        idle_UI = Idle_UI.Instance;

        UnactivePanel();
    }

    public void SetWindow(Idle_HouseController houseController)
    {
        controller = houseController;

        // The house with idx 0 can be bought with fewer coins than its price; the button then
        // shows the current coins, e.g. a price of 10 with 4 coins shows 4.
        if (controller.idx == 0)
        {
            if (SavingScript.instance.coins >= controller.upgrade_price)
            {
                text_button_buy.text = houseController.upgrade_price.ToString() + " <sprite=0>";
            }
            else
            {
                text_button_buy.text = SavingScript.instance.coins.ToString() + " <sprite=0>";
            }
        }
        else
        {
            text_button_buy.text = houseController.upgrade_price.ToString() + " <sprite=0>";
        }

        // lvl is 0 for an unbuilt house, so both previews read +1.
        text_upgrade_chicks.text = "+" + (houseController.lvl + 1).ToString() + " <sprite=1>";

        text_upgrade_diamonds.text = "+" + (houseController.lvl + 1).ToString() + " <sprite=2>";
    }

    public void Button_BuyBuilding()
    {
        // controller is null until SetWindow runs, so the window must be set before this button
        // works. For idx 0, a shortfall empties the coin balance instead of refusing the purchase.
        if (controller.idx == 0)
        {
            if (SavingScript.instance.coins >= controller.upgrade_price)
            {
                SavingScript.instance.coins -= controller.upgrade_price;

                controller.BuyBuilding();

                idle_Controller.CountMaxChicks();

                Exit();

                controller.button_plus.SetActive(false);
            }
            else
            {
                SavingScript.instance.coins = 0;

                controller.BuyBuilding();

                idle_Controller.CountMaxChicks();

                Exit();

                controller.button_plus.SetActive(false);
            }
        }
        else
        {
            if (SavingScript.instance.coins >= controller.upgrade_price)
            {
                // Coins are taken before BuyBuilding raises lvl, so the price charged is the one
                // displayed.
                SavingScript.instance.coins -= controller.upgrade_price;

                controller.BuyBuilding();

                idle_Controller.CountMaxChicks();

                Exit();

                controller.button_plus.SetActive(false);
            }
            else
            {
                YAdsController.ShowToast("金币数量不足");
            }
        }
    }

    public void ShowWindow()
    {
        canvasGroup.alpha = 1.0f;

        canvasGroup.interactable = true;

        canvasGroup.blocksRaycasts = true;

        animator.Play("StoreShow");

        // Cancels a pending UnactivePanel from a recent Exit so the reopened window is not hidden
        // while it shows.
        CancelInvoke();
    }

    public void Exit()
    {
        animator.Play("StoreHide");

        Invoke("UnactivePanel", 0.8f);
    }

    private void UnactivePanel()
    {
        canvasGroup.alpha = 0;

        canvasGroup.interactable = false;

        canvasGroup.blocksRaycasts = false;
    }
}
