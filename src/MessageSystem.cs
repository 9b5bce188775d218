/*
 * Shows a single modal message with a header, a body and an optional exit button. ShowMessage
 * fills the texts and fades the panel in. ExitMessage clears messageActive at once and hides the
 * panel 0.8 s later. In build index 2, the level selection's messagePanelOpen flag is cleared at
 * that same moment. Start hides the panel when it loads.
 */
using UnityEngine;
using TMPro;

public class MessageSystem : MonoBehaviour
{
    private static MessageSystem instance;
    [SerializeField] private TextMeshProUGUI text_header, text_message;
    private CanvasGroup canvasGroup;
    private Animator animator;
    [SerializeField] private GameObject exitButton;

    public bool messageActive;

    public static MessageSystem Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
    }
    void Start()
    {
        UnactivePanel();
    }

    void Update()
    {
        // This key check runs every frame, whether or not a message is showing.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            YAdsController.Exit();
        }
    }

    public void ShowMessage(string _text_header, string _text_message, bool _showExitButton)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2)  //如果是主菜单场景
        {
            Menu_LvlSelection.Instance.messagePanelOpen = true;
        }

        // The exit button ends up visible exactly when _showExitButton is true.
        if (_showExitButton)
        {
            exitButton.SetActive(true);
        }
        else
        {
            exitButton.SetActive(false);
        }


        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        messageActive = true;
        text_header.text = _text_header;
        text_message.text = _text_message;
        animator.Play("StoreShow");
        // Cancels a pending UnactivePanel, so a message shown within 0.8 s of ExitMessage is not
        // hidden by the earlier exit.
        CancelInvoke();
    }

    public void ExitMessage()
    {
        messageActive = false;
        animator.Play("StoreHide");
        Invoke("UnactivePanel", 0.8f);
    }

    private void UnactivePanel()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2)  //如果是主菜单场景
        {
            Menu_LvlSelection.Instance.messagePanelOpen = false;
        }

        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }
}
