/*
 * Hides this window until at least five levels are completed, and logs the unlock price at index
 * completedLvls + 1 either way.
 */
using UnityEngine.UI;
using UnityEngine;

public class Menu_GetDiamondsWindow : MonoBehaviour
{
    private SavingScript savingScript;

    // Start is called before the first frame update
    void Start()
    {
        savingScript = SavingScript.instance;

        if (savingScript.completedLvls < 5)
        {
            gameObject.SetActive(false);
        }

        Debug.Log("UNLOCK: " + savingScript.unlockPrice[savingScript.completedLvls + 1]);

    }
}
