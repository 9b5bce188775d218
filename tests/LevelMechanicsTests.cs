/*
 * Plays single levels through Program's text commands and Host's frame clock, and checks each
 * mechanic by where the bunny, bosses and props end up: level props, hazards, the tutorial pause,
 * the castle cutscenes and bosses, the older runner and top-down scenes, and the debug panel. The
 * waits are fixed times and positions along each level, so they hold only for its present layout
 * and speeds.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The levels' mechanics, hazards, tutorial, bosses and cutscenes, and the older scripts, as the start builds them.</summary>
public class LevelMechanicsTests : GameTest
{
    static Player player => Player.Instance;
    static SavingScript save => SavingScript.instance;
    static float X => player.transform.position.x;

    /// <summary>
    /// Boots only when no save singleton exists yet, so several levels in one test share one run
    /// and its save.
    /// </summary>
    void Play(int index)
    {
        if (save == null) Boot();
        Program.Run("load " + index);
    }

    static void Until(Func<bool> done)
    {
        // Steps at most 1500 frames, stopping once the condition holds; the closing assert turns a
        // condition never reached into a failure rather than a hang.
        for (int i = 0; i < 1500 && !done(); i++) Host.Step();
        Assert.True(done());
    }

    /// <summary>
    /// GameObject.Find gives null for a missing name, so a missing object fails here with a null
    /// reference rather than an assert.
    /// </summary>
    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    static string Text(string name) => Find<TMP_Text>(name).text;
    /// <summary>
    /// Only an alpha of exactly 1 counts as shown, so a panel still fading in reads as hidden.
    /// </summary>
    static bool Shown(string panel) => Find<CanvasGroup>(panel).alpha == 1f;
    static Collider2D Body => player.GetComponent<BoxCollider2D>();

    [Fact]
    public void BumperPortalLeverBlockAndExitDoorEachDoTheirPart()
    {
        Play(4);
        Host.Tap();
        Until(() => player.moveX == -1);
        Assert.True(X < 36 && player.Speed.y > 0); // launched back up off the bumper, far from the wall

        Play(5);
        Host.Tap();
        Host.Run(0.6f);
        Assert.True(X < -130 && player.moveX == -1); // out of the exit portal, running its way

        Play(6);
        BoxCollider2D door = Find<BoxCollider2D>("Door");
        Host.Tap();
        Until(() => X > 64);
        Assert.False(door.enabled);
        Assert.Equal("door_open", door.GetComponent<SpriteRenderer>().sprite.name);

        Play(7);
        Host.Tap();
        Host.Run(0.2f);
        Host.Tap(); // jump under the block
        Until(() => GameObject.Find("DestructionBlock") == null);

        Play(8);
        Host.Tap();
        Until(() => Host.ActiveScene == 9);
    }

    [Fact]
    public void CannonFireballsAndTheFireWheelKillTheBunnyAndTheWheelTurns()
    {
        Play(9);
        Host.Tap();
        Until(() => player.playerDead);
        // The death must come from a fireball: at least one active one lies within 8 units of the
        // bunny along x.
        Assert.Contains(Level_Manager.Instance.fireballs, f => f.activeSelf && Mathf.Abs(f.transform.position.x - X) < 8);

        Play(10);
        Level_FireWheel wheel = UnityEngine.Object.FindObjectOfType<Level_FireWheel>();
        Transform outer = wheel.fireballs[1].transform;
        Host.Run(0.5f);
        // Still 16 units, within 0.01, from the hub at (48, 8) but now below x 40: it moved along
        // the circle, not away from it.
        Assert.True(outer.position.x < 40 && Mathf.Abs(Vector3.Distance(outer.position, new Vector3(48, 8)) - 16) < 0.01f); // turned round the hub
        Host.Tap();
        Until(() => player.playerDead);
        Assert.Contains(wheel.fireballs, f => Vector3.Distance(f.transform.position, player.transform.position) < 12);
    }

    [Fact]
    public void TheTutorialSignPausesTheGameWithItsWindowUntilATap()
    {
        Play(11);
        Host.Tap();
        Until(() => Time.timeScale == 0f);
        Assert.True(Shown("Panel_Tutorial") && !player.playerStart);
        float x = X;
        Host.Run(1f);
        // With timeScale at 0 a second of frames leaves the bunny exactly where it stood.
        Assert.Equal(x, X);

        Host.Tap();
        Assert.Equal(1f, Time.timeScale);
        Host.Run(0.9f);
        Assert.True(player.playerStart && X > x && !Shown("Panel_Tutorial"));
    }

    [Fact]
    public void Boss1ChasesFromTheFirstTapKillsOnContactAndIsPutBackAtTheRespawn()
    {
        Play(44);
        Boss_1 boss = Boss_1.Instance;
        Host.Run(0.5f);
        Assert.Equal(new Vector3(-200, 8), boss.transform.position);
        Host.Tap();
        Host.Run(0.5f);
        Assert.True(boss.canMove && boss.transform.position.x > -200);
        save.carrots = 20;
        Until(() => player.playerDead);
        Assert.True(Mathf.Abs(boss.transform.position.x - X) < 12);

        Program.Run("press Button_ReviveCarrots");
        Host.Run(0.6f);
        Assert.Equal(new Vector3(-200, 8), boss.transform.position); // the waypoint over 120 behind the bunny
        Assert.False(boss.canMove);
        Host.Tap();
        // The revive leaves the boss still until the next tap, which frees it at once.
        Assert.True(boss.canMove);
    }

    [Fact]
    public void TheCastle1DialogueStopsTheBunnySpawnsTheBossAndATimedRunJumpsItToTheFlag()
    {
        Play(12);
        Host.Tap();
        Host.Run(5f);
        Assert.NotEqual("", Text("text_dialogue"));
        Assert.False(player.playerStart);
        // Timeline from the tap: by 5 s the dialogue shows and the bunny is stopped, by 9.2 s the
        // boss body exists, by 10.6 s the bunny runs right again.
        Host.Run(4.2f);
        Assert.NotNull(GameObject.Find("Boss_1_Body"));
        Assert.Equal(0, player.moveX);
        Host.Run(1.4f);
        Assert.True(player.playerStart);
        Assert.Equal(1, player.moveX);
        Assert.Equal("AAAAAAAAAAAAAA.....", Text("text_dialogue"));

        // The taps that follow are fixed times along the bunny's path, two quick pairs making
        // double jumps, so a change of speed or layout shifts them.
        Host.Run(0.7f); // back from the wall: a double jump just before the boss
        Host.Tap();
        Host.Run(0.15f);
        Host.Tap();
        Host.Run(7.45f); // the spikes
        Host.Tap();
        Host.Run(0.1f);
        Host.Tap();
        Until(() => player.playerVictory); // past the trigger once more without a stop
    }

    [Fact]
    public void TheCastle2CutsceneClosesTheDoorsSetsTheWormChasingItsCatchKillsAndTheWinClearsTheLockTiles()
    {
        Play(23);
        Transform worm = GameObject.Find("Worm").transform;
        Host.Tap();
        Until(() => Find<BoxCollider2D>("Doors").enabled);
        Assert.Equal("door_closed", Find<SpriteRenderer>("Doors").sprite.name);
        Until(() => Text("text_dialogue") == "...............");
        Host.Run(2f);
        Assert.Equal(280f, worm.position.x); // held still through the dialogue
        Until(() => player.playerStart);
        Host.Run(1f);
        // Once the run resumes the worm comes left past x 200, and its negative x scale shows it
        // was flipped.
        Assert.True(worm.position.x < 200 && worm.localScale.x < 0);
        Assert.Equal("BossHudShowLifebar", Find<Animator>("Hud_Fight").CurrentState);
        Until(() => player.playerDead); // caught by the worm
        Host.Run(1f);
        Assert.True(Shown("Panel_Revive"));

        // BossDefeated is sent straight to the cutscene, so its ending, camera stop, lock tiles
        // removed within 2.5 s and lifebar hidden, is checked without fighting the worm.
        Host.Send(Cutscene_lvl_2_castle.Instance, "BossDefeated"); // as the boss's defeat would
        Assert.False(PixelCameraController.instance.canFollow);
        Host.Run(2.5f);
        Assert.Null(GameObject.Find("LockTile"));
        Assert.Equal("BossHudHideLifebar", Find<Animator>("Hud_Fight").CurrentState);
    }

    [Fact]
    public void TheCastle3DialoguePlaysOnEntryAndSpawnsTheBoss()
    {
        Play(33);
        Host.Tap();
        Until(() => Text("text_dialogue") != "");
        Assert.False(player.playerStart);
        Until(() => player.playerStart);
        Assert.NotNull(GameObject.Find("Boss_3"));
        Assert.Equal(1, player.moveX);
    }

    [Fact]
    public void Boss4TheTriggerStartsTheFightTheLavaRisesAndARevivePutsItBack()
    {
        Play(53);
        Transform lava = GameObject.Find("Lava").transform;
        Host.Tap();
        Until(() => Text("text_dialogue") != "" && player.playerStart); // the dialogue, the camera up and back
        Host.Run(1f);
        // After the opening the lava has risen above its start height of -211.
        Assert.True(lava.position.y > -211);

        Until(() => Boss_4.Instance.canMove);
        Assert.Equal("BossHudShowLifebar", Find<Animator>("Hud_Fight").CurrentState);
        save.carrots = 20;
        Until(() => player.playerDead); // running into the boss
        Program.Run("press Button_ReviveCarrots");
        // The revive sets the lava straight back to its start, (715, -211), with no frame run.
        Assert.Equal(new Vector3(715, -211), lava.position);
    }

    [Fact]
    public void AStompFromAboveHurtsBoss4ThroughItsHealthTillItDiesButSideContactKillsTheBunny()
    {
        Play(53);
        Boss_4 boss = Boss_4.Instance;
        Slider bar = Find<Slider>("Slider_BossHealth");
        Host.Tap();
        // Three stomps take the bar from 3 to 0; each puts the bunny 21 above the boss falling at
        // 60 a second, then checks the bar and an upward bounce 0.1 s later.
        for (int hp = 2; hp >= 0; hp--)
        {
            player.transform.position = boss.transform.position + new Vector3(0, 21);
            player.Speed.y = -60;
            Host.Run(0.1f);
            Assert.Equal(hp, bar.value);
            Assert.True(player.Speed.y > 0 && !player.playerDead); // bounced off
        }
        // At 0 health the boss dies, plays its death state and opens the doors by turning their
        // collider off.
        Assert.True(boss.GetComponent<Health>().dead);
        Assert.Equal("Boss4_Die", boss.animator.CurrentState);
        Assert.False(Find<BoxCollider2D>("Doors").enabled);
        player.transform.position = boss.transform.position + new Vector3(14, -4);
        Host.Run(0.1f);
        Assert.False(player.playerDead); // a dead boss is harmless

        // A fresh load for the side hit: touching the living boss from 15 to its left kills the
        // bunny and leaves the bar at 3.
        Play(53);
        Host.Tap();
        player.transform.position = Boss_4.Instance.transform.position + new Vector3(-15, -4);
        Host.Run(0.1f);
        Assert.True(player.playerDead);
        Assert.Equal(3, Find<Slider>("Slider_BossHealth").value);
    }

    [Fact]
    public void TheCannonReusesThePooledFireballsOnceTheyGoOutAtTheFloor()
    {
        Play(9);
        GameObject first = Level_Manager.Instance.fireballs[0];
        Until(() => first.activeSelf);
        Until(() => !first.activeSelf); // 0.6 s after it met the wall of "Floor" at the end
        Assert.True(first.transform.position.x > 80 && !player.playerDead); // it flies away from the bunny waiting for the tap
        Until(() => first.activeSelf);
        // The same object comes back at (22, 11) and the pool still holds two, so fireballs are
        // reused rather than made anew.
        Assert.Equal(new Vector3(22, 11), first.transform.position);
        Assert.Equal(2, Level_Manager.Instance.fireballs.Count);
    }

    [Fact]
    public void ALeverFlipsOnlyAgainstItsSideAndEveryFlipTogglesTheDoor()
    {
        Play(6);
        LeverController lever = Find<LeverController>("Lever");
        BoxCollider2D door = Find<BoxCollider2D>("Door");
        Host.Step();
        // Each row is the bunny's moveX as it touches the lever, the lever state, and the closed
        // flag for both doorsClosed and the door's collider.
        foreach (var (moveX, state, closed) in new[] { (-1, true, true), (1, false, false), (-1, true, true) })
        {
            player.moveX = moveX;
            Host.Send(lever, "OnTriggerEnter2D", Body);
            Assert.Equal((state, closed, closed), (lever.leverState, lever.doorsClosed, door.enabled));
        }
    }

    [Fact]
    public void ABlockBreaksWhenHitFromBelowAnywhereUnderItButNotFromTheSide()
    {
        // Level_DestructionBlock's horizontal test (`||`) lets any hit from below break the block,
        // even at its corner: the runner can't time a centred hit, so that is the result wanted.
        Play(7);
        player.transform.position = new Vector3(24, 32); // flush against its left side
        Host.Step();
        Assert.NotNull(GameObject.Find("DestructionBlock"));
        player.transform.position = new Vector3(0, 8);
        Host.Step();
        player.transform.position = new Vector3(25, 16); // head against its bottom, 11 off its centre
        Host.Step();
        Assert.Null(GameObject.Find("DestructionBlock"));
    }

    [Fact]
    public void TheOlderRunnerRunsJumpsDiesOnAnObstacleShakesAndDropsTheOldCameraAndGoesBackToItsCheckpoint()
    {
        Play(54);
        PlayerController runner = Find<PlayerController>("Runner");
        Transform r = runner.transform, cam = Camera.main.transform;
        Host.Tap(); // starts the runner and the bunny
        Host.Run(0.5f);
        Assert.True(r.position.x > 20 && Mathf.Abs(cam.position.x - X) < 16); // CameraMovement follows the bunny
        Host.Tap();
        Assert.True(runner.rigid.velocity.y > 0);
        Until(() => runner.gameOver); // past the "Portal" (no subscriber) into the "Obstacle"
        Assert.Equal("DeadPlayer", runner.tag);
        Host.Step();
        // One frame after the death the shake has moved the camera off its rest depth of -10.
        Assert.NotEqual(-10f, cam.position.z); // ScreenShake
        ScreenShake.Shake(0.3f, 2f); // again mid-shake: it still ends at rest
        Host.Run(0.6f);
        Assert.Equal(-10f, cam.position.z);
        Assert.True(Find<CameraMovement>("Main Camera").dropCamera);

        Program.Run("press Button_RunnerCheckpoint");
        // The checkpoint button puts the runner back at (40, -392), restores its live tag and
        // shows the tap-to-start text again.
        Assert.Equal(new Vector3(40, -392), r.position);
        Assert.Equal("MPlayer", runner.tag);
        Assert.NotNull(GameObject.Find("Text_RunnerTapToStart"));
    }

    [Fact]
    public void TheOlderRunnerTurnsOnceAtAWallThoughTwoFramesShareOnePhysicsStep()
    {
        Play(54);
        PlayerController runner = Find<PlayerController>("Runner");
        runner.transform.position = new Vector3(280, -392);
        Host.Tap();
        Until(() => !runner.faceRight); // turned at the wall; the next frame has no physics step:
        // Update is invoked directly by reflection to run a frame's logic with no physics step
        // between; faceRight staying false shows the wall turn was not repeated.
        typeof(PlayerController).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(runner, null);
        Assert.False(runner.faceRight);
        Host.Run(0.3f);
        Assert.True(runner.transform.position.x < 285); // running back from the wall
    }

    [Fact]
    public void TheDebugPanelCompletesALevelAndUnlocksAWorld()
    {
        Play(54);
        Assert.Equal("LOCK 1: False", Text("text_unlocked_lock_1"));
        Program.Run("press Button_CompleteLvl");
        Program.Run("press Button_UnlockLock_1");
        // Each button acts on the save at once: one completed level and lock 1 unlocked, and the
        // debug texts update to match.
        Assert.Equal((1, 1), (save.completedLvls, save.unlockedLocks[1]));
        Assert.Equal(("COMPLETED LVLS: 1", "LOCK 1: True"), (Text("text_completed_lvls"), Text("text_unlocked_lock_1")));
    }

    [Fact]
    public void TheTopDownPlayerMovesByTheAxesTheCameraFollowsAndTheDoorTurnsByItsTile()
    {
        Play(56);
        Assert.Equal(90f, GameObject.Find("Door").transform.eulerAngles.z, 3);
        Host.HoldAxis("Horizontal", 1, 0.5f);
        Transform p = GameObject.Find("TopDownPlayer").transform, cam = Camera.main.transform;
        // After 0.5 s of the axis held at 1 the player stands at x 1, and the camera, still at
        // depth -10, trails it at x 0.2 to 0.9.
        Assert.Equal(1f, p.position.x, 3);
        Assert.InRange(cam.position.x, 0.2f, 0.9f);
        Assert.Equal(-10f, cam.position.z);
    }
}
