/*
 * Runs the settings window and its language sub-panel. Start trims the layout by hiding several
 * named objects and centring the music and SFX toggles. It then hides the window and matches the
 * toggle sprites to the saved mute flags. The toggles mute sound through SoundManager and write
 * the flags back on SavingScript. The window and the sub-panel each fade in with StoreShow and are
 * hidden 0.8 s after StoreHide through a delayed Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Menu_Window_Settings : MonoBehaviour
{
    private static Menu_Window_Settings instance;
    private CanvasGroup canvasGroup, canvasGroup_languagePanel;
    private Animator animator, animator_languagePanel;

    [SerializeField] private Image img_button_music, img_button_sfx;
    public Sprite sprite_toggle_on, sprite_toggle_off;

    public TextMeshProUGUI text_version, text_language;
    public GameObject languagePanel;

    public static Menu_Window_Settings Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
        // languagePanel must be assigned in the Inspector and carry a CanvasGroup and an Animator,
        // since Awake reads both from it.
        canvasGroup_languagePanel = languagePanel.GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
        animator_languagePanel = languagePanel.GetComponent<Animator>();
    }

    void Start()
    {
        UpdateVersionTxt();
        UnactivePanel();
        SetVolumeTogglesOnStart();
    }
    private void SetVolumeTogglesOnStart()
    {
        // A value of 1 means muted and shows the off sprite; any other value shows the on sprite.
        if(SavingScript.instance.musicMuted == 1)
        {
            img_button_music.sprite = sprite_toggle_off;
        }
        else
        {
            img_button_music.sprite = sprite_toggle_on;
        }

        if(SavingScript.instance.sfxMuted == 1)
        {
            img_button_sfx.sprite = sprite_toggle_off;
        }
        else
        {
            img_button_sfx.sprite = sprite_toggle_on;
        }
    }

    public void ShowWindow()
    {
        Menu_LvlSelection.Instance.settingsWindowShowed = true;

        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        UpdateLanguageTxt();
        animator.Play("StoreShow");
        // CancelInvoke with no name stops every pending Invoke on this component, including a
        // pending UnactiveLanguagePanel, not only UnactivePanel.
        CancelInvoke();
    }
    public void ExitWindow()
    {
        Menu_LvlSelection.Instance.settingsWindowShowed = false;

        animator.Play("StoreHide");
        Invoke("UnactivePanel", 0.8f);
    }
    private void UnactivePanel()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    private void UpdateVersionTxt()
    {
        text_version.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);

        // GameObject.Find returns only active objects, so each lookup is null-checked. An object
        // that is missing or already inactive is skipped.
        GameObject contact = GameObject.Find("Contact");
        if (contact != null)
        {
            contact.SetActive(false);
        }

        GameObject language = GameObject.Find("Language");
        if (language != null)
        {
            language.SetActive(false);
        }

        GameObject restore = GameObject.Find("Button_RestorePurchases");
        if (restore != null)
        {
            restore.SetActive(false);
        }

        GameObject title = GameObject.Find("Text_title");
        if (title != null)
        {
            title.SetActive(false);
        }

        GameObject music = GameObject.Find("Music");
        if (music != null)
        {
            // Moves Music to x -250 and SFX to x 250, both at y 0 with z kept, so they sit on
            // either side of the centre.
            music.transform.localPosition = new Vector3(-250, 0, music.transform.localPosition.z);
        }

        GameObject sfx = GameObject.Find("SFX");
        if (sfx != null)
        {
            sfx.transform.localPosition = new Vector3(250, 0, sfx.transform.localPosition.z);
        }
    }

    private void UpdateLanguageTxt()
    {
        // Shows the current language name from the I2 localization manager. It is refreshed when
        // the window opens and when the sub-panel closes.
        text_language.text = I2.Loc.LocalizationManager.CurrentLanguage;
    }

    public void RestorePurchases()
    {
        Debug.Log("restore");
        IAPController.Instance.RestorePurchases();
        SavingScript.instance.SaveAllData();
    }
    public void OpenURL(string _url)
    {
        Application.OpenURL(_url);
    }

    public void Mail()
    {
    }

    public void Twitter()
    {
    }

    public void LanguageWindowOpen()
    {
        canvasGroup_languagePanel.alpha = 1;
        canvasGroup_languagePanel.interactable = true;
        canvasGroup_languagePanel.blocksRaycasts = true;
        animator_languagePanel.Play("StoreShow");
        // Like the call in ShowWindow, this cancels all pending Invokes here. Opening the
        // sub-panel within 0.8 s of ExitWindow therefore keeps the main window visible.
        CancelInvoke();
    }

    public void LanguageWindowClose()
    {
        UpdateLanguageTxt();

        animator_languagePanel.Play("StoreHide");
        Invoke("UnactiveLanguagePanel", 0.8f);
    }
    private void UnactiveLanguagePanel()
    {
        canvasGroup_languagePanel.alpha = 0;
        canvasGroup_languagePanel.interactable = false;
        canvasGroup_languagePanel.blocksRaycasts = false;
    }

    public void SetMusicVolume()
    {
        // 0 means unmuted. Any other value counts as muted here and becomes 0 on the next press.
        // Only the SavingScript field changes, and SaveAllData is not called.
        if (SavingScript.instance.musicMuted == 0)
        {
            SoundManager.Instance.MuteMusic(true);
            SavingScript.instance.musicMuted = 1;
            img_button_music.sprite = sprite_toggle_off;
        }
        else
        {
            SoundManager.Instance.MuteMusic(false);
            SavingScript.instance.musicMuted = 0;
            img_button_music.sprite = sprite_toggle_on;
        }
    }

    public void SetSFXVolume()
    {
        // Uses the same toggle rule as SetMusicVolume, applied to SoundManager's SFX and to
        // sfxMuted.
        if (SavingScript.instance.sfxMuted == 0)
        {
            SoundManager.Instance.MuteSFX(true);
            SavingScript.instance.sfxMuted = 1;
            img_button_sfx.sprite = sprite_toggle_off;
        }
        else
        {
            SoundManager.Instance.MuteSFX(false);
            SavingScript.instance.sfxMuted = 0;
            img_button_sfx.sprite = sprite_toggle_on;
        }
    }
}
