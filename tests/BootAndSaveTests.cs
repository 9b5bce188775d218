/*
 * Checks start-up and persistence end to end: booting into the title scene, the loading screen's
 * scene change and music, save data read back by a later run on the same folder, saving on pause,
 * the gift countdown with the time spent closed, music handles and muting, and reminder
 * scheduling. NewRun starts a fresh run that must read what the previous one wrote.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using FMODUnity;
using UnityEngine;
using Xunit;

public class BootAndSaveTests : GameTest
{
    [Fact]
    public void PreloadOpensTitleAndLoaderReachesRequestedScene()
    {
        Host.LoadScene(0);
        // Still the preload scene after 0.05 s; by 0.15 s in all it has moved on to scene 1.
        Host.Run(0.05f);
        Assert.Equal(0, Host.ActiveScene);
        Host.Run(0.1f);
        Assert.Equal(1, Host.ActiveScene);

        GameObject oldCamera = GameObject.Find("Main Camera");
        SoundManager.Instance.musicToPlay = 1;
        LoadingScreenControlller.Instance.StartLoading(1, true);
        Host.Run(0.5f);
        // A Unity object tests false once destroyed: the old camera lives 0.5 s into the load and
        // is gone by 0.8 s, so the scene was really reloaded.
        Assert.True(oldCamera);
        Host.Run(0.3f);
        Assert.False(oldCamera);
        Assert.Equal(1, Host.ActiveScene);
        Assert.Contains("event:/MUSIC/music_maps", RuntimeManager.Playing());
    }

    [Fact]
    public void SavedProgressComesBackInANewRun()
    {
        Boot();
        SavingScript s = SavingScript.instance;
        s.LoadAllData();
        Assert.Equal(0, s.carrots);
        Assert.Equal(-1, s.activeLvl);
        // A fresh save folder gives the defaults: no carrots, no active level, and 21600 s, six
        // hours, on the gift timer.
        Assert.Equal(21600, s.timerGift);

        s.carrots = 12; s.coins = 5; s.completedLvls = 2; s.starsCollected[4] = 3;
        s.best_Times[4] = 31.5f; s.unlockedSkins[2] = 1; s.currentPlayerSkin = 2; s.activeLvl = 4;
        s.crownsUnlocked[1] = 1; s.unlockedLocks[1] = 1; s.bezierProgress = 0.25f;
        s.SaveAllData();

        NewRun(); // the village's Start loads the save
        s = SavingScript.instance;
        Assert.Equal(12, s.carrots);
        Assert.Equal(5, s.coins);
        Assert.Equal(2, s.completedLvls);
        Assert.Equal(3, s.starsCollected[4]);
        // Only level 4 holds stars, so the total is its 3.
        Assert.Equal(3, s.CountingStars());
        Assert.Equal(31.5f, s.best_Times[4]);
        Assert.Equal(1, s.unlockedSkins[2]);
        Assert.Equal(2, s.currentPlayerSkin);
        Assert.Equal(4, s.activeLvl);
        Assert.Equal(1, s.crownsUnlocked[1]);
        Assert.Equal(1, s.unlockedLocks[1]);
        Assert.Equal(0.25f, s.bezierProgress);
    }

    [Fact]
    public void PauseSavesAndAMissingKeyGivesTheDefault()
    {
        Boot();
        SavingScript.instance.coins = 9;
        Host.Pause(true);
        Assert.Equal(7, SaveSystem.GetInt("missing", 7));
        Assert.Equal("", SaveSystem.GetString("missing"));

        NewRun();
        // The coins saved by the pause are read back under the key A3.
        Assert.Equal(9, SaveSystem.GetInt("A3"));
    }

    [Fact]
    public void GiftCountdownRunsAndTimeAwayIsTakenOff()
    {
        Boot();
        SavingScript.instance.timerGift = 5000;
        Host.Run(30f);
        // 30 s of play take 30 off the timer, 5000 to 4970, so it counts in seconds.
        Assert.Equal(4970, SavingScript.instance.timerGift);
        SavingScript.instance.SaveAllData();
        // The game was closed an hour ago.
        SaveSystem.SetString("DateString", DateTime.Now.AddHours(-1).ToBinary().ToString());
        SaveSystem.SaveToDisk();

        NewRun();
        // The new run takes off the hour away: 4970 - 3600 = 1370, less up to 2 s more for the
        // real time the test itself takes.
        Assert.InRange(SavingScript.instance.timerGift, 4970 - 3600 - 2, 4970 - 3600);
    }

    [Fact]
    public void MusicStartsAndStopsAndMutedSoundsAreNotPlayed()
    {
        Boot();
        SoundManager sound = SoundManager.Instance;
        sound.StartMapMusic();
        Assert.Contains("event:/MUSIC/music_maps", RuntimeManager.Playing());
        sound.StopMusic();
        Assert.Empty(RuntimeManager.Playing());
        sound.StartBunnySlideSound();
        sound.StopMusic(); // no music handle left: the fallback stops the music, not the slide loop
        Assert.Equal(new[] { "event:/SFX/player_slide" }, RuntimeManager.Playing());

        sound.CollectCoinSound();
        Assert.Equal("event:/SFX/collect_coin", RuntimeManager.OneShots.Last());
        sound.MuteSFX(true);
        sound.CollectCarrotSound();
        Assert.DoesNotContain("event:/SFX/collect_carrot", RuntimeManager.OneShots);
    }

    [Fact]
    public void RemindersAreScheduledOnlyAfterTwoLevels()
    {
        Boot();
        SavingScript.instance.completedLvls = 3;
        Host.Pause(true);
        Host.Pause(true);
        // Two pauses in a row end with four reminders, not eight, at 45 minutes, 6 hours, 1 day
        // and 3 days.
        Assert.Equal(4, NotificationManager.Scheduled.Count);
        Assert.Equal(new[] { 45.0, 360, 1440, 4320 }, NotificationManager.Scheduled.Select(n => n.delay.TotalMinutes));

        NewRun();
        SavingScript.instance.completedLvls = 2;
        Quit();
        // With two completed levels quitting schedules nothing, so reminders need more than two.
        Assert.Empty(NotificationManager.Scheduled);
    }
}
