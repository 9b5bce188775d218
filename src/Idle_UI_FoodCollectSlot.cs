/*
 * A food slot that pays out once. Collect plays a sound and animation, lowers the parent panel's
 * activeFoods count and adds 2 food, and the collected flag blocks repeat taps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Idle_UI_FoodCollectSlot : MonoBehaviour
{
    private SavingScript savingScript;

    private Idle_UIFoodPanel idle_UIFoodPanel;

    private Idle_UI idle_UI;

    [HideInInspector]
    public Animator animator;

    private bool canCollect,
     pointerDown;

    public bool collected;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        savingScript = SavingScript.instance;

        idle_UIFoodPanel = GetComponentInParent<Idle_UIFoodPanel>();

        idle_UI = Idle_UI.Instance;
    }

    public void Collect()
    {
        // Nothing in this class sets collected back to false.
        if (!collected)
        {
            SoundManager.Instance.OtherIconDropSound();

            collected = true;

            animator.Play("foodslot_collect");

            idle_UIFoodPanel.activeFoods--;

            savingScript.food += 2;
        }
    }
}
