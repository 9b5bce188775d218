/*
 * Fills one level row in the timers menu. When Menu_UI_Window_TImers raises its open event, the
 * card writes the localized level label, then the saved best time or a dashed placeholder. It also
 * places itself by level index and shows a badge if this level holds the newest best score. At
 * start it hides every active object that shows the text NEW BEST! or is named
 * Button_Leaderboards.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_Timers_Card : MonoBehaviour
{
    SavingScript savingScript;

    /// <summary>
    /// Level index, used to look up the saved best time and to set the row's vertical offset.
    /// </summary>
    public int idx;
    public TextMeshProUGUI text_level, text_time,text_rank;

    //medal
    public Image img_medal;
    public Sprite sprite_medal_gold, sprite_medal_silver, sprite_medal_bronze,sprite_medal_lame;

    RectTransform rect;

    public GameObject badge_best;



    void Awake() {
        rect = GetComponent<RectTransform>();
    }

    void Start() {
        savingScript = SavingScript.instance;
        ShowRank();
        //hide
        var canvasObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        for (int i = 0; i < canvasObjects.Length; i++){
            if (canvasObjects[i].GetComponent<TextMeshProUGUI>() != null && canvasObjects[i].GetComponent<TextMeshProUGUI>().text == "NEW BEST!"){
                canvasObjects[i].gameObject.SetActive(false);
            }
            if (canvasObjects[i].name == "Button_Leaderboards"){
                canvasObjects[i].gameObject.SetActive(false);
            }
        }

    }

    //load time data of level from save file
    private void SetCard() {
        ShowRank();
        //show data
        text_level.text = I2.Loc.LocalizationManager.GetTranslation("level")+idx;
        if (savingScript.best_Times[idx] > 0)
        {
            TimeSpan time = TimeSpan.FromSeconds(savingScript.best_Times[idx]);
            // Uses the same rich-text format as TimeCounter, so 75.25 seconds shows 01:15 followed
            // by a smaller, raised 250.
            string timerFormatted = string.Format("{0:D2}:{1:D2}<voffset=0.5em><size=60%> {2:D3}", time.Minutes, time.Seconds, time.Milliseconds);
            text_time.text = timerFormatted;
        }
        else
        {
            text_time.text = "--:--<voffset=0.5em><size=60%> ---";
            img_medal.gameObject.SetActive(false);
        }

        // Rows step down 180 units per level from -112, so idx 2 sits at y = -472.
        rect.anchoredPosition = new Vector2(0, -112 - idx * 180);

        //Is the best result in the menu
        if (savingScript.newBestScore == idx)
            badge_best.SetActive(true);
        else badge_best.SetActive(false);
    }

    //Medal on card
    public void ShowRank(){
        int myRank = 0;
        if (myRank == 0){
            img_medal.gameObject.SetActive(false);
        }
        if (myRank == 1) {
            img_medal.sprite = sprite_medal_gold;
            img_medal.gameObject.SetActive(true);
        }
        if (myRank == 2)
        {
            img_medal.sprite = sprite_medal_silver;
            img_medal.gameObject.SetActive(true);
        }
        if (myRank == 3)
        {
            img_medal.sprite = sprite_medal_bronze;
            img_medal.gameObject.SetActive(true);
        }
        if (myRank >= 4)
        {
            img_medal.sprite = sprite_medal_lame;
            img_medal.gameObject.SetActive(true);
        }
    }

    //Open Leaderboard window
    public void OpenLeaderBoard() {
        Debug.LogError("展示排行榜");
    }

    //external connection
    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps disabled or destroyed cards
        // from receiving the event.
        Menu_UI_Window_TImers.openWindowEvent += SetCard;
    }

    private void OnDisable()
    {
        Menu_UI_Window_TImers.openWindowEvent -= SetCard;
    }
}
