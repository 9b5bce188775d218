/*
 * Caches its Image in Awake and the SavingScript singleton in Start, and has no other behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class Idle_HandGetFood : MonoBehaviour
{
    private SavingScript savingScript;
    Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }
    void Start()
    {
        savingScript = SavingScript.instance;
    }
}
