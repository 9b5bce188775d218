/*
 * Drives the level scene through the test host by loading a level with the same console command
 * the start uses, then advancing frames with Host.Step or Host.Run and feeding taps, keys and
 * button presses. Each test then asserts on the player, the HUD, the save and the UI panels. Small
 * helpers keep these steps short: Until steps until a condition holds, Shown reads a panel's fade,
 * and AssertLoads presses a button and checks the scene that follows. State carries over between
 * steps through the Player, SavingScript and Level_UI singletons, and a reload replaces the
 * scene's objects.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level scene as the start builds it (scenes 3 to 54), played with taps.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Read through Instance on every access, so after a restart reloads the scene the new player
    /// is used; the restart test checks that the GameObject really changes.
    /// </summary>
    static Player player => Player.Instance;
    static SavingScript save => SavingScript.instance;
    static Level_UI ui => Level_UI.Instance;

    // Opens the level as the start's `load INDEX` does; the bunny waits for the first tap.
    void Play(int index = 3)
    {
        // Boots only when no save exists yet, so a test that plays twice, like the game-over
        // buttons test, just loads the level again.
        if (save == null) Boot();
        // Program.Run returns null when a command succeeds and an error line otherwise, as the
        // press asserts show; the result of load is not checked here.
        Program.Run("load " + index);
    }

    static void Until(Func<bool> done)
    {
        // Checks before every step and gives up after 1200 steps; the final assert then fails the
        // test instead of looping forever.
        for (int i = 0; i < 1200 && !done(); i++) Host.Step();
        Assert.True(done());
    }

    static string Press(string button) => Program.Run("press " + button);
    /// <summary>
    /// Exact equality means a panel that is still fading in counts as hidden, which is why tests
    /// run the host a while after opening or closing one.
    /// </summary>
    static bool Shown(GameObject panel) => panel.GetComponent<CanvasGroup>().alpha == 1f;
    /// <summary>
    /// The path is relative to the panel; transform.Find returns null for a wrong path, so the
    /// GetComponent call throws.
    /// </summary>
    static string Text(GameObject panel, string path) => panel.transform.Find(path).GetComponent<TMP_Text>().text;
    static float X => player.transform.position.x;
    /// <summary>
    /// Only the base animator layer, index 0, is checked.
    /// </summary>
    static bool Playing(string state) => player.animator.GetCurrentAnimatorStateInfo(0).IsName(state);

    static void AssertLoads(int scene, string button)
    {
        // The press must succeed; the 0.7 s that follow cover the scene transition before the
        // active index is compared.
        Assert.Null(Press(button));
        Host.Run(0.7f);
        Assert.Equal(scene, Host.ActiveScene);
    }

    [Fact]
    public void TapStartsTheRunTapsJumpAndDoubleJumpAndTheBunnyTurnsAtTheWall()
    {
        Play();
        Host.Run(0.5f);
        // Before the first tap the bunny stays at x 0 even after half a second.
        Assert.Equal(0f, X);
        Host.Tap();
        Host.Run(0.3f);
        Assert.True(X > 20);
        Assert.True(TimeCounter.Instance.timer > 0.3f);
        // The HUD shows exactly the formatted string that TimeCounter keeps.
        Assert.Equal(TimeCounter.Instance.timerFormatted, Text(ui.panel_hud, "text_timer"));

        Host.Tap();
        // A tap acts in the same frame, so the jump shows without a step.
        Assert.True(player.Speed.y > 0 && Playing("Chicken_Jump"));
        Host.Run(0.1f);
        Host.Tap();
        Assert.True(Playing("Chicken_DoubleJump"));

        // At the wall moveX flips to -1; by then x must be past 70, and the collision test shows
        // the wall stops it flush at 76.
        Until(() => player.moveX == -1);
        Assert.True(X > 70);
    }

    [Fact]
    public void PickupsRaiseTheCountsAndTotalsAndTheStompedCageFreesAChick()
    {
        Play();
        Host.Tap();
        // Running left past x -100 passes the pickups: two carrots, one coin and one star.
        Until(() => X < -100);
        Level_HUD hud = Level_HUD.Instance;
        Assert.Equal((2, 1, 1), (hud.carrots, hud.coins, hud.stars));
        Assert.Equal((2, 1), (save.carrots, save.coins));
        Assert.Equal("2<sprite=2>", Text(ui.panel_hud, "Panel_Texts/text_carrots"));
        // Picking up the star also sets crownsUnlocked[0] in the save.
        Assert.Equal(1, save.crownsUnlocked[0]);

        Until(() => hud.chicks == 1);
        Assert.True(player.Speed.y > 0); // bounced off the cage
    }

    [Fact]
    public void WithTheCarrotDoublerEachCarrotCountsTwice()
    {
        Play();
        // Set after the level has loaded, and the doubled count shows the doubler is read when a
        // carrot is picked up.
        save.carrotDoubler_iap = 1;
        Host.Tap();
        Until(() => X > 30);
        Assert.Equal((2, 2), (Level_HUD.Instance.carrots, save.carrots));
    }

    [Fact]
    public void DeathOpensReviveCarrotsPayTheGrowingPriceAndTheCountdownEndsInGameOver()
    {
        Play();
        save.carrots = 18;
        Host.Tap();
        Until(() => player.playerDead); // the spikes
        Assert.True(Shown(ui.panel_revive));
        // The first revive costs 20 carrots.
        Assert.Equal("20<sprite=2>", Text(ui.panel_revive, "text_continuePrice"));
        Host.Run(1f);
        Assert.InRange(ui.panel_revive.GetComponentInChildren<Slider>().value, 4.7f, 4.9f);

        // 18 + the level's 2 carrots: exactly the price is enough.
        Assert.Null(Press("Button_ReviveCarrots"));
        // The revive takes the whole price, so 20 - 20 leaves 0.
        Assert.Equal(0, save.carrots);
        Host.Run(0.6f);
        Assert.Equal(new Vector3(-120, 8), player.transform.position); // the checkpoint
        // After a revive the bunny waits for a tap, as it does at the level start.
        Assert.True(ui.panel_tapToStart.activeSelf);
        Host.Tap();
        Host.Run(0.2f);
        Assert.Equal(-1, player.moveX); // the checkpoint's direction

        Until(() => player.playerDead);
        // The second price is 60, and with 0 carrots left the button is disabled, so Press returns
        // the not-interactable line instead of null.
        Assert.Equal("60<sprite=2>", Text(ui.panel_revive, "text_continuePrice"));
        Assert.Equal("button Button_ReviveCarrots is not interactable\n", Press("Button_ReviveCarrots"));
        // Without a revive the countdown runs out into game over, and 1.1 s later the revive panel
        // has faded out.
        Until(() => Shown(ui.panel_gameOver));
        Host.Run(1.1f);
        Assert.False(Shown(ui.panel_revive));

        GameObject before = player.gameObject;
        AssertLoads(3, "Button_Restart");
        Assert.NotEqual(before, player.gameObject);
    }

    [Fact]
    public void BeforeTheCheckpointTheBunnyComesBackAtTheSpawnPointRunningRightAndAQuickReviveLeavesNoCountdown()
    {
        Play();
        // 80 carrots cover both the first price of 20 and the second of 60.
        save.carrots = 80;
        Host.Tap();
        Host.Run(0.5f);
        player.Die(); // as a hazard does
        Press("Button_ReviveCarrots"); // within the 0.8 s before the countdown begins
        Host.Run(0.6f);
        // Before the checkpoint the bunny returns to the spawn point (0, 8) and runs right again.
        Assert.Equal(new Vector3(0, 8), player.transform.position);
        Host.Tap();
        Host.Run(0.2f);
        Assert.Equal(1, player.moveX);

        player.Die(); // again within 1 s of the revive, while the window's hide is pending
        Host.Run(0.5f);
        Assert.True(Shown(ui.panel_revive));
        // Even a quick second death raises the price to 60.
        Assert.Equal("60<sprite=2>", Text(ui.panel_revive, "text_continuePrice"));
        Assert.Null(Press("Button_ReviveCarrots"));
        // Six seconds on there is neither game over nor death, so no countdown from the first
        // death ends the game.
        Host.Run(6f);
        Assert.False(Shown(ui.panel_gameOver));
        Assert.False(player.playerDead);
    }

    [Fact]
    public void GameOverButtonsOpenTheVillageAndTheMap()
    {
        Play();
        // Opens the game-over panel directly, without dying.
        ui.GameOverPanelStatus(true);
        AssertLoads(1, "Button_Village");
        // The second Play skips Boot because the save already exists.
        Play();
        ui.GameOverPanelStatus(true);
        AssertLoads(2, "Button_Home");
    }

    [Fact]
    public void TheFlagEndsTheLevelWithFireworksAndTheVictoryWindowThatSavesTheResults()
    {
        // The scene index is the level plus 3, so scene 13 is level 10 and its results are saved
        // at index 10.
        Play(13); // level 10
        Host.Tap();
        // From x -230 leftward comes the jump sequence the next comment describes.
        Until(() => X <= -230);
        Host.Tap(); // jump and double jump over the spikes
        Host.Run(0.1f);
        Host.Tap();
        Until(() => player.playerVictory);
        // The timer stops once the flag is reached.
        Assert.False(TimeCounter.Instance.timerStarted);
        Transform flag = GameObject.Find("FinishFlag").transform;
        Host.Run(0.7f);
        // 0.7 s after the finish the first firework is lit but the victory window is not yet fully
        // shown.
        Assert.True(flag.GetChild(0).gameObject.activeSelf && !Shown(ui.panel_victory)); // the first firework
        Until(() => Shown(ui.panel_victory));
        Assert.True(flag.GetChild(2).gameObject.activeSelf);

        GameObject v = ui.panel_victory;
        // Results of this run: 2 carrots, 1 coin and 1 chick.
        Assert.Equal(("+2<sprite=2>", "+1<sprite=0>", "+1<sprite=1>"), (Text(v, "text_carrots"), Text(v, "text_coins"), Text(v, "text_chicks")));
        string time = TimeCounter.Instance.timerFormatted;
        // On a first finish the run's time is also the best time, and the raw timer value is
        // stored at best_Times[10].
        Assert.Equal((time, time), (Text(v, "text_timer"), Text(v, "text_timer_best")));
        Assert.Equal(TimeCounter.Instance.timer, save.best_Times[10]);
        Host.Run(0.7f);
        Assert.Equal("ui_star_int_small_fill", v.transform.Find("Star_L").GetComponent<Animator>().CurrentState);

        // Scene 14 is level 11; completedLvls becomes 11, one past the finished level 10.
        AssertLoads(14, "Button_NextLevel");
        Assert.Equal((11, 1, 1), (save.completedLvls, save.starsCollected[10], save.chicksFromLastLvl));
        Assert.Equal((11, 11), (save.actualPlayingLvl, save.targetLvl));
        // The persisted key must hold the same 11.
        Assert.Equal(11, SaveSystem.GetInt("A9"));
    }

    [Fact]
    public void VictoryButtonsRestartGoHomeAndStopAtTheMapBeforeALock()
    {
        // Level 2; the lock after it is still closed.
        foreach (var (button, scene) in new[] { ("Button_VictoryRestart", 5), ("Button_NextLevel", 2), ("Button_VictoryHome", 2) })
        {
            // Scene 5 is level 2, so Next and Home both lead to the map (scene 2) while the lock
            // after it is closed.
            Play(5);
            ui.VictoryPanelStatus(true);
            AssertLoads(scene, button);
        }
        Assert.True(save.openMapAfterVictory);
        // Winning level 2 sets completedLvls to 3 and asks the map to open after the victory.
        Assert.Equal(3, save.completedLvls);
    }

    [Fact]
    public void PauseStopsTheGameResumeWaitsForATapHomeOpensTheMapAndBackLeavesItRunning()
    {
        Play();
        Host.Tap();
        Host.Run(0.5f);
        Assert.Null(Press("Button_Pause"));
        Assert.True(Shown(ui.panel_pause));
        // While paused the position does not change even over a second of host time.
        float x = X;
        Host.Run(1f);
        Assert.Equal(x, X);

        Assert.Null(Press("Button_Resume"));
        // Resume restores the time scale but leaves moveX at 0 until a tap starts the run again.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, player.moveX);
        Host.Tap();
        Host.Run(0.2f);
        Assert.True(X > x);

        Press("Button_Pause");
        // Leaving for the map from pause must not leave the time scale at 0.
        AssertLoads(2, "Button_PauseHome");
        Assert.Equal(1f, Time.timeScale);

        Play();
        Host.Key(KeyCode.Escape); // the ads SDK's exit call; the game goes on
        Assert.False(Host.HasQuit);
    }

    [Fact]
    public void ActorMovesPixelByPixelAndCollides()
    {
        Play();
        // Against the wall it stops flush.
        player.transform.position = new Vector3(70, 8);
        Assert.True(player.MoveHExact(10));
        Assert.Equal(76f, X);
        // At the drop, one pixel below the upper ground, it steps up that pixel.
        player.transform.position = new Vector3(-166, 7);
        // At y 7 a move of 4 from -166 ends at (-162, 8) with no hit reported.
        Assert.False(player.MoveHExact(4));
        Assert.Equal(new Vector3(-162, 8), player.transform.position);
        // It rises through the one-way platform and lands on it.
        player.transform.position = new Vector3(-56, 8);
        // Rising 30 from y 8 passes through and returns false; falling 30 hits the platform and
        // stops at y 32.
        Assert.False(player.MoveVExact(30));
        Assert.True(player.MoveVExact(-30));
        Assert.Equal(32f, player.transform.position.y);
        Assert.True(player.OnGround());
    }

    [Fact]
    public void ATapJustBeforeLandingOrJustAfterLeavingAnEdgeStillJumps()
    {
        Play();
        Host.Tap();
        // Run to the wall first, then jump twice so that no jump is left in the air.
        Until(() => player.moveX == -1);
        Host.Run(0.2f);
        Host.Tap();
        Host.Run(0.1f);
        Host.Tap(); // both jumps used
        // The tap comes while falling at y 11 or lower, before landing.
        Until(() => player.Speed.y < 0 && player.transform.position.y <= 11);
        Host.Tap();
        Until(() => player.onGround);
        // One step after landing the buffered tap has become a jump.
        Host.Step();
        Assert.True(player.Speed.y > 0); // the buffered jump

        Until(() => X < -164 && !player.onGround); // off the drop's edge
        // The tap comes just after leaving the edge and acts in the same frame, so the dust can be
        // checked at once.
        Host.Tap();
        Assert.NotNull(GameObject.Find("dust_jumpR(Clone)")); // a jump from the ground, not only a double jump
    }
}
