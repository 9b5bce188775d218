/*
 * Runs the in-level heads-up display: it counts collected stars, coins, carrots and chicks, writes
 * the totals into text fields, and slides two panels in when something is picked up. Each pickup
 * method raises a panel's countdown and shows the panel if it is hidden. Update decrements both
 * countdowns and hides a panel once its countdown runs out, using the Hided flags so each hide
 * clip plays only once. The timer text is copied from the shared time counter every frame, and
 * other scripts reach this component through the static Instance set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Level_HUD : MonoBehaviour
{
    private static Level_HUD instance;
    public static Level_HUD Instance
    {
        get { return instance; }
    }

    private SavingScript savingScript;
    private TimeCounter timeCounter;

    [SerializeField] private GameObject panel_stars;
    [SerializeField] private GameObject panel_texts;

    [SerializeField] private GameObject star_l;
    [SerializeField] private GameObject star_m;
    [SerializeField] private GameObject star_r;

    private Animator panel_stars_anim;
    private Animator panel_texts_anim;

    private Animator star_l_anim;
    private Animator star_m_anim;
    private Animator star_r_anim;

    private Animator text_timer_anim;

    [Header("Texts")]
    [SerializeField] private TextMeshProUGUI text_carrots;
    [SerializeField] private TextMeshProUGUI text_coins;
    [SerializeField] private TextMeshProUGUI text_chicks;
    [SerializeField] private TextMeshProUGUI text_timer;

    [Header("Collectibles")]
    public int stars;
    public int coins;
    public int carrots;
    public int chicks;

    /// <summary>
    /// Seconds left before the matching panel hides; Update hides it once the value reaches zero or
    /// below.
    /// </summary>
    private float starsPanelTimer;
    private float textsPanelTimer;

    private bool starsPanelHided = true;
    private bool textsPanelHided = true;

    private void Awake()
    {
        instance = this;

        panel_stars_anim = panel_stars.GetComponent<Animator>();
        panel_texts_anim = panel_texts.GetComponent<Animator>();

        star_l_anim = star_l.GetComponent<Animator>();
        star_r_anim = star_r.GetComponent<Animator>();
        star_m_anim = star_m.GetComponent<Animator>();

        text_timer_anim = text_timer.GetComponent<Animator>();
    }
    // Start is called before the first frame update
    void Start()
    {
        savingScript = SavingScript.instance;
        timeCounter = TimeCounter.Instance;

        UpdateAllTexts();
    }

    // Update is called once per frame
    void Update()
    {
		if (starsPanelTimer > 0)
        {
            starsPanelTimer -= Time.deltaTime;
        }
        else
		{
            if (!starsPanelHided)
            {
				HideStarsPanel();
            }
        }

		if (textsPanelTimer > 0)
        {
            textsPanelTimer -= Time.deltaTime;
        }
        else
        {
            if (!textsPanelHided)
            {
                HideTextsPanel(); 
            }
        }

        // TimeCounter.Instance is read every frame, so it must have been cached in Start.
        text_timer.text = timeCounter.timerFormatted;
    }

    public void ShowTimer()
    {
        text_timer_anim.Play("ui_text_timer_show");
    }

    public void HideTimer()
    {
        text_timer_anim.Play("ui_text_timer_hide");
    }

    /// <summary>
    /// Zeroing the countdown makes the next Update hide the texts panel if it is showing.
    /// </summary>
    public void ResetTextsTimer()
    {
        textsPanelTimer = 0f;
    }

    public void AddStar()
    {
        stars += 1;

        if (starsPanelHided)
        {
            ShowStarsPanel();
        }

        // The running count chooses the star slot: the first star fills index 0, the second 1 and
        // the third 2. A fourth or later star shows the panel but fills nothing.
        if (stars == 1)
        {
            StartCoroutine(FillStar(0));
        }

        if (stars == 2)
        {
            StartCoroutine(FillStar(1));
        }

        if (stars == 3)
        {
            StartCoroutine(FillStar(2));
        }
    }

    private void ShowStarsPanel()
    {
        starsPanelHided = false;
        panel_stars_anim.Play("ui_starsPanel_Show");
    }

    IEnumerator FillStar(int number)
    {
        // The countdown is set before the one-second wait, so the panel stays about two seconds
        // and the star animates halfway through. A new star restarts the two seconds.
        starsPanelTimer = 2f;

        yield return new WaitForSeconds(1f);

        // Slot 0 is the left star, 1 the right star and 2 the big middle star, so the middle star
        // fills last.
        switch (number)
        {
            case (0):
                star_l_anim.Play("ui_star_small_fill");
                break;
            case (1):
                star_r_anim.Play("ui_star_small_fill");
                break;
            case (2):
                star_m_anim.Play("ui_star_big_fill");
                break;
        }

    }

    public void HideStarsPanel()
    {
        starsPanelHided = true;
        panel_stars_anim.Play("ui_starsPanel_Hide");
    }

    public void AddCarrot()
    {
        // With the doubler flag at 1, each carrot counts twice, in both the saved total and this
        // level's count.
        if (savingScript.carrotDoubler_iap == 1)
        {
            savingScript.carrots += 2;
            carrots += 2;
        }
        else
        {
            savingScript.carrots += 1;
            carrots += 1;
        }

        UpdateCarrotsText();

        textsPanelTimer = 2f;

        if (textsPanelHided)
        {
            ShowTextsPanel();
        }
    }

    public void AddCoin()
    {
        savingScript.coins += 1; coins += 1;
        
        UpdateCoinsText();

        textsPanelTimer = 2f;

        if (textsPanelHided)
        {
            ShowTextsPanel();
        }
    }

    public void AddChick()
    {
        chicks += 1;
        UpdateChicksText();
    }

    public void ShowTextsPanel()
    {
        textsPanelHided = false;
        panel_texts_anim.Play("ui_panelTexts_Show");
    }

    public void HideTextsPanel()
    {
        textsPanelHided = true;
        panel_texts_anim.Play("ui_panelTexts_Hide");
    }

    private void UpdateCarrotsText()
    {
        // The carrots and coins texts show the saved totals, while the chicks text shows only this
        // level's count.
        text_carrots.text = savingScript.carrots.ToString() + "<sprite=2>";
    }

    private void UpdateCoinsText()
    {
        text_coins.text = savingScript.coins.ToString() + "<sprite=0>";
    }

    private void UpdateChicksText()
    {
        text_chicks.text = chicks.ToString() + "<sprite=1>";
    }

    private void UpdateAllTexts()
    {
        // Start assigns savingScript first, so this fallback fetches it only when the method runs
        // before Start.
        if (savingScript == null)
        {
            savingScript = SavingScript.instance;
        }

        text_carrots.text = savingScript.carrots.ToString() + "<sprite=2>";

        text_coins.text = savingScript.coins.ToString() + "<sprite=0>";
    }
}
