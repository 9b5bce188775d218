/*
 * Shows a furniture purchase button priced in carrots and hides it once the furniture at idx is
 * unlocked. Buy spends carrots through SavingScript and unlocks the furniture via IkeaMode.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ButtonIkeaUnlock : MonoBehaviour
{
    SavingScript savingScript;
    IkeaMode ikeaMode;
    public int price;
    public int idx;
    Button button;
    public TextMeshProUGUI text_price;
    private void Awake()
    {
        button = GetComponent<Button>();
    }
    private void Start()
    {
        savingScript = SavingScript.instance;
        ikeaMode = IkeaMode.Instance;
        text_price.text = price.ToString()+" <sprite=2>";
        if(savingScript.furnituresUnlocked[idx] == 1)
        {
            gameObject.SetActive(false);
        }

    }
    public void Buy()
    {
        // An equal balance is enough: with 50 carrots and a price of 50, the purchase succeeds and
        // leaves 0.
        if (savingScript.carrots >= price)
        {
            savingScript.carrots -= price;
            ikeaMode.UnlockFurniture(idx);
            gameObject.SetActive(false);
        }
        else
        {
            YAdsController.ShowToast("金币数量不足");
        }
    }
}
