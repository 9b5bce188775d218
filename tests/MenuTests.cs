/*
 * Covers the title, intro and map scenes and the map's windows by booting the game, setting the
 * progress a finished session would leave, and loading the map. Each test then presses buttons,
 * taps waypoints or sends keys through Program.Run and the host, and checks SavingScript, the
 * persisted SaveSystem keys, UI texts and the sounds and achievements the fake services recorded.
 * Quit followed by NewRun starts a new session from what was saved, which lets tests check what
 * carries over. Progress set inside the Map callback happens before the scene loads, so the map
 * starts from it.
 */
using System.Linq;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Read on every access because NewRun and Boot can give a new SavingScript instance.
    /// </summary>
    SavingScript Save => SavingScript.instance;

    /// <summary>
    /// Asserts the command succeeded; Program.Run returns a message line when a button is missing
    /// or disabled.
    /// </summary>
    static void Do(string command) => Assert.Null(Program.Run(command));
    static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;
    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden object counts as absent.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    /// <summary>Boots to the title, sets the progress a finished session would have left (past the first run: the bunny on level 0), and opens the map.</summary>
    void Map(System.Action<SavingScript> progress = null)
    {
        Boot();
        // The bunny's map position follows the level, (level + 1) / MapLevels, so level 0 gives 1
        // / MapLevels and the locked-world test sets level 2 with 3 / MapLevels.
        Save.targetLvl = 0;
        Save.bezierProgress = 1f / Scenes.MapLevels;
        // Runs after these defaults so that a test can override them.
        progress?.Invoke(Save);
        Host.LoadScene(2);
        Host.Run(0.2f);
    }

    [Fact]
    public void TitleTapsPlayTheAnimationThenTheIntroOnceThenTheMapWhoseFirstRunPointsAtLevel0()
    {
        Boot();
        Host.Tap();
        Host.Run(0.5f);
        // The first tap plays the title animation and the logo is on screen after half a second.
        Assert.True(Active("Logo"));
        Host.Tap();
        Host.Run(6f);
        Assert.Equal("What a lovely morning in the meadow!", Text("Text_dialogue_left"));
        Host.Run(9f);
        Assert.Equal("Hm? What was that noise?", Text("Text_dialogue_left"));
        Assert.Equal("结束", Text("Text_skip"));
        Do("press Button_Skip");
        Host.Run(1f);
        Assert.Equal(2, Host.ActiveScene);
        // On a first run the hand points at level 0, the HUD buttons are hidden, and Play appears
        // only after the waypoint is tapped.
        Assert.True(Active("Hand"));
        Assert.Equal(0f, GameObject.Find("HUD_Buttons").GetComponent<CanvasGroup>().alpha);
        Assert.False(Active("Button_Play"));
        Do("tap Waypoint_0");
        Host.Run(1.5f);
        Assert.False(Active("Hand"));
        Do("press Button_Play");
        Host.Run(1f);
        // Level 0 plays in scene 3.
        Assert.Equal(3, Host.ActiveScene);

        Quit();
        NewRun();
        Host.Tap();
        Host.Run(0.5f);
        Host.Tap();
        Host.Run(1f);
        // In the next session two taps lead straight to the map: the intro plays only once and
        // Play shows without the hand.
        Assert.Equal(2, Host.ActiveScene);
        Assert.True(Active("Button_Play") && !Active("Hand"));
    }

    [Fact]
    public void TappedLevelWalksTheBunnyThereAndPlayStartsIt()
    {
        Map(s => s.completedLvls = 2);
        Assert.Equal(0, Save.activeLvl);
        Do("tap Waypoint_2");
        Host.Run(3f);
        Assert.Equal(2, Save.activeLvl);
        // Three seconds get the bunny to waypoint 2 at x 80.
        Assert.Equal(80f, GameObject.Find("Bunny").transform.position.x, 0.01f);
        Do("press Button_Play");
        Assert.Equal(2, Save.actualPlayingLvl);
        // Play records the level it starts, clears activeLvl to -1, persists the level and plays
        // the transition sound last.
        Assert.Equal(-1, Save.activeLvl);
        Assert.Equal(2, SaveSystem.GetInt("A7"));
        Assert.Equal("event:/SFX/scene_transition_in", RuntimeManager.OneShots.Last());
    }

    [Fact]
    public void AfterAVictoryTheBunnyWalksOnAndRescuedChicksFlyToTheCounter()
    {
        Map(s => { s.completedLvls = 1; s.openMapAfterVictory = true; s.chicksFromLastLvl = 2; });
        Host.Run(4f);
        // After a win with completedLvls 1 the bunny moves on to level 1 and the queued chicks
        // show on the counter, with the carried count cleared.
        Assert.Equal(1, Save.targetLvl);
        Assert.Equal(1, Save.activeLvl);
        Assert.True(Active("Button_Play"));
        Assert.Equal(0, Save.chicksFromLastLvl);
        Assert.Equal("<sprite=1> +2", Text("Text_chicksInQueue"));
    }

    [Fact]
    public void AfterAVictoryTheBunnyStaysWhenTheNextWorldIsLocked()
    {
        Map(s => { s.completedLvls = 3; s.targetLvl = 2; s.bezierProgress = 3f / Scenes.MapLevels; s.openMapAfterVictory = true; });
        Host.Run(1f);
        // Level 3 starts a locked world, as the next test shows, so the bunny stays at level 2.
        Assert.Equal(2, Save.targetLvl);
        Assert.Equal(2, Save.activeLvl);
    }

    [Fact]
    public void LockedLevelOffersThePreviousLevelAndALockedWorldSaysSo()
    {
        Map(s => s.completedLvls = 1);
        Do("tap Waypoint_3");
        // With completedLvls 1, waypoint 3 lies in a locked world.
        Assert.Equal("World locked", Text("Text_header"));
        Do("press Button_MessageExit");
        Host.Run(1f);
        Do("tap Waypoint_2");
        // Level 2 is one past completedLvls, so it offers the previous level instead.
        Assert.True(Menu_LvlSelection.Instance.unlockLvlWindowShowed);
        Assert.Equal("完成关卡1以解锁最新的关卡!", Text("Text_complete"));
        Do("press Button_PlayPrevious");
        // Previous here means level 1.
        Assert.Equal(1, Save.actualPlayingLvl);
        Assert.Equal("event:/SFX/scene_transition_in", RuntimeManager.OneShots.Last());
    }

    [Fact]
    public void PlayPreviousOnAFirstRunPlaysLevel0WhoseVictorySavesItsStarAndSendsTheBunnyOnToLevel1()
    {
        Boot();
        // No Map setup, so this is a first run with the default progress.
        Host.LoadScene(2);
        Host.Run(0.2f);
        Do("tap Waypoint_1");
        Do("press Button_PlayPrevious");
        void Win()
        {
            // One second for the load, a tap to start, 5.3 s of running to the spikes, the two
            // jumps, then 3 s to reach the flag.
            Host.Run(1f);
            Assert.Equal(3, Host.ActiveScene);
            Host.Tap();
            Host.Run(5.3f);
            Host.Tap(); // jump and double jump over the spikes
            Host.Run(0.1f);
            Host.Tap();
            Host.Run(3f);
        }
        Win();
        Do("press Button_VictoryRestart");
        Win();
        Do("press Button_VictoryHome");
        Host.Run(5f);
        Assert.Equal(2, Host.ActiveScene);
        // Two wins of level 0 leave its star saved once, and Home sends the bunny on to level 1.
        Assert.Equal(1, Save.starsCollected[0]);
        Assert.Equal(1, Save.targetLvl);
        Assert.Equal(1, Save.activeLvl);
    }

    [Fact]
    public void TapOnALevelUnderAnOpenWindowSelectsNothing()
    {
        Map(s => s.completedLvls = 2);
        Do("press Button_Settings");
        Do("tap Waypoint_1");
        // The open settings window takes the tap, so the target stays at 0.
        Assert.Equal(0, Save.targetLvl);
    }

    [Fact]
    public void SkinsAreBoughtWithCoinsEquippedAndWornByTheMapBunny()
    {
        Map(s => s.coins = 150);
        Do("press Button_Skins");
        Host.Run(0.5f);
        Do("press Button_SkinLeft");
        Do("press Button_SkinLeft");
        // Two presses to the left reach the skin priced 200, which 150 coins cannot buy.
        Assert.Equal("200 <sprite=0>", Text("Text_skin_price"));
        Do("press Button_SkinBuy");
        Assert.Equal("金币数量不足", YAdsController.Toasts.Last());
        Assert.Equal(0, Save.unlockedSkins[2]);
        Do("press Button_SkinRight");
        Do("press Button_SkinBuy");
        // The skin bought here costs 100: 150 - 100 = 50, and buying also equips it.
        Assert.Equal(50, Save.coins);
        Assert.Equal(1, Save.currentPlayerSkin);
        Assert.True(Active("Icon_checkmark"));
        Do("press Button_SkinRight");
        Do("press Button_SkinBuy");
        // Buy on a skin already owned equips it, so the equipped skin switches back to 0 and then
        // to 1 again.
        Assert.Equal(0, Save.currentPlayerSkin);
        Do("press Button_SkinLeft");
        Do("press Button_SkinBuy");
        Do("press Button_SkinBack");
        Host.Run(0.5f);
        // The map bunny wears the sprite sheet variant of the equipped skin.
        Assert.Same(PlayerSpritesHolder.Instance.SheetVariants[1].Sprites[0], GameObject.Find("Bunny/Sprite").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(1, SaveSystem.GetInt("A32"));
    }

    [Fact]
    public void StoreShowsItsPacksBuysNothingAndTheRewardWindowGrantsItsClaim()
    {
        Map();
        Do("press Button_Store");
        Assert.Equal("<sprite=0> 400", Text("Text_amount_2"));
        Host.Run(0.6f);
        // After the window opens, pack 0 is disabled, and pressing pack 2 grants no coins.
        Assert.Equal("button Button_pack_0 is not interactable\n", Program.Run("press Button_pack_0"));
        Do("press Button_pack_2");
        Assert.Equal(0, Save.coins);
        Do("press Button_StoreExit");
        // As the ad network's reward callback would, had a rewarded ad been watched.
        RewardWindow.Instance.ShowReward("Reward", "Coins for you", "coins_pack");
        // Claiming the coins_pack reward adds 50 coins.
        Do("press Button_Claim");
        Assert.Equal(50, Save.coins);
    }

    [Fact]
    public void GiftCountsDownThenClaimGrantsItAndRestartsSixHours()
    {
        Map(s => { s.timerGift = 3; s.giftValue = 25; });
        Do("press Button_Gift");
        // The gift timer counts seconds and is shown as hours, minutes and seconds.
        Assert.Equal("00:00:03", Text("Text_timer_window"));
        Assert.StartsWith("button Button_GiftClaim is not", Program.Run("press Button_GiftClaim"));
        Host.Run(4f);
        // After it runs out the window shows the gift value instead, and the claim button works.
        Assert.Equal("+25", Text("Text_timer_window"));
        Do("press Button_GiftClaim");
        Assert.Equal(25, Save.coins);
        // The claim restarts the timer at 21600 s, which is 6 × 3600, shown as 06:00:00.
        Assert.Equal(21600, Save.timerGift);
        Assert.Equal("06:00:00", Text("Text_timer_hud"));
    }

    [Fact]
    public void CrownsShowTheirStateAndCollectedOnesAreReportedAsAchievements()
    {
        Map(s => { s.crownsUnlocked[1] = 1; s.crownsUnlocked[0] = 1; s.crownsCollected[0] = 1; });
        Host.Run(1f);
        Assert.True(Social.localUser.authenticated);
        // Crown 1 is unlocked but not yet collected, so the dot shows.
        Assert.True(Menu_LvlSelection.Instance.dot_achivements.activeSelf);
        // The map hides this button at Start (Menu_BunnyController); it is pressed here as it would be.
        Button open = Object.FindObjectsOfType<Button>(true).First(b => b.name == "Button_AchivementsPanel");
        Assert.False(open.gameObject.activeSelf);
        open.onClick.Invoke();
        // Opening the panel reports the crown already collected.
        Assert.Equal(100.0, Social.ReportedAchievements["YOUR_ACHIEVEMENT_ID_00"]);
        // A collected crown cannot be pressed again; crown 1 can, and pressing it collects and
        // reports it.
        Assert.StartsWith("button Crown_0 is not", Program.Run("press Crown_0"));
        Do("press Crown_1");
        Assert.Equal(1, Save.crownsCollected[1]);
        Assert.Equal(100.0, Social.ReportedAchievements["YOUR_ACHIEVEMENT_ID_01"]);
        Do("press Button_AchievementsExit");
        // With nothing left to collect the dot is gone.
        Assert.False(Menu_LvlSelection.Instance.dot_achivements.activeSelf);
    }

    [Fact]
    public void TimersListEachLevelsBestTimeAndMarkTheNewOne()
    {
        Map(s => { s.best_Times[1] = 83.5f; s.newBestScore = 1; });
        Assert.True(Active("Dot_timers"));
        Do("press Button_Timers");
        Assert.Equal("Level 1", Text("Text_card_level_1"));
        // 83.5 s is 1 min 23.5 s, shown as 01:23 with the 500 ms smaller after it; a level with no
        // time shows dashes.
        Assert.Equal("01:23<voffset=0.5em><size=60%> 500", Text("Text_card_time_1"));
        Assert.Equal("--:--<voffset=0.5em><size=60%> ---", Text("Text_card_time_0"));
        Assert.True(Active("Badge_best_1"));
        Assert.False(Active("Badge_best_0"));
        // Opening the list leaves the persisted key at -1.
        Assert.Equal(-1, SaveSystem.GetInt("A29"));
    }

    [Fact]
    public void SettingsMuteMusicAndSoundsForThisAndTheNextRun()
    {
        Map();
        Do("press Button_Settings");
        Do("press Music");
        Do("press SFX");
        Assert.True(RuntimeManager.IsMuted("bus:/MUSIC"));
        Assert.True(RuntimeManager.IsMuted("bus:/SFX"));
        // The toggle shows the off sprite after the press.
        Assert.Same(GameObject.Find("Window_Settings").GetComponent<Menu_Window_Settings>().sprite_toggle_off, GameObject.Find("Music").GetComponent<Image>().sprite);
        Quit();
        NewRun();
        // Both buses are still muted in the next session.
        Assert.True(RuntimeManager.IsMuted("bus:/MUSIC"));
        Assert.True(RuntimeManager.IsMuted("bus:/SFX"));
    }

    [Fact]
    public void HomeNeedsFiveLevelsThenOpensTheVillage()
    {
        Map();
        // With fewer than five levels done the info dot shows and Home answers with a message.
        Assert.True(Active("Dot_info"));
        Do("press Button_Home");
        Assert.Equal("Chick village", Text("Text_header"));
        Do("press Button_MessageExit");
        Host.Run(1f);
        Save.completedLvls = 5;
        Do("press Button_Home");
        Host.Run(1f);
        // At five levels Home opens the village scene 1, with the title faded out to alpha 0.
        Assert.Equal(1, Host.ActiveScene);
        Assert.Equal(0f, GameObject.Find("Title").GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void EscapeClosesTheOpenWindowElseOpensTheExitWindowWhoseYesQuitsWithTheSave()
    {
        Map();
        Do("press Button_Settings");
        Host.Key(KeyCode.Escape);
        // Escape closes the open window instead of opening the exit window.
        Assert.False(Menu_LvlSelection.Instance.settingsWindowShowed);
        Host.Run(1f);
        Host.Key(KeyCode.Escape);
        Assert.True(Menu_LvlSelection.Instance.exitPanelOpen);
        Do("press Button_ExitNo");
        Assert.False(Menu_LvlSelection.Instance.exitPanelOpen);
        Host.Run(1f);
        // No is disabled once the exit window is closed.
        Assert.Equal("button Button_ExitNo is not interactable\n", Program.Run("press Button_ExitNo"));

        Host.Key(KeyCode.Escape);
        Save.coins = 7;
        // Yes quits through the host's QuitException, and the save written on the way out holds 7
        // coins in the next session.
        Assert.Throws<Host.QuitException>(() => Program.Run("press Button_ExitYes"));
        NewRun();
        Assert.Equal(7, SaveSystem.GetInt("A3"));
    }
}
