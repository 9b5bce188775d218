/*
 * Declares a rating window with a static Instance getter and show, exit, hide and rate methods
 * whose bodies are empty, so calling them has no effect.
 */
using UnityEngine;

public class Menu_UI_Window_Rate : MonoBehaviour
{
    private static Menu_UI_Window_Rate instance;
    private CanvasGroup canvasGroup;
    private Animator animator;
    private SavingScript savingScript;

    public static Menu_UI_Window_Rate Instance
    {
        get { return instance; }
    }

    private void Awake()
    {

    }

    void Start()
    {

    }

    public void ShowWindow()
    {

    }
    public void ExitWindow()
    {

    }
    private void UnactivePanel()
    {

    }

    public void RateGame()
    {

    }

}
