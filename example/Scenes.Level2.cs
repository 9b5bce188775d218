using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // ---- what single levels add to the common stretch (level = build index - 3) ----
    // 1 bumper, 2 portal and its exit, 3 lever and its door, 4 block to break from below, 5 exit door,
    // 6 cannon, 7 fire wheel, 8 tutorial sign, 9 Boss_1 with the castle-1 cutscene, 20 castle 2 (the
    // worm), 30 castle 3, 41 Boss_1, 50 Boss_4 with the castle-4 cutscene, lava and life bar,
    // 51 the older scripts (PlayerController's runner, CameraMovement, ScreenShake, the debug panel).
    // Each sits in the bunny's way to the right of the spawn point; the castles lengthen that way.
    static void LevelExtras(int level, Player player, Camera camera, Level_Manager manager)
    {
        int solid = LayerMask.NameToLayer("Solid");
        Transform canvas = GameObject.Find("Level_UI").transform;
        switch (level)
        {
            case 1:
                CircleCollider2D bumper = Add<CircleCollider2D>("Bumper", null, new Vector3(40, 4));
                bumper.radius = 4;
                bumper.isTrigger = true;
                bumper.gameObject.AddComponent<Animator>();
                bumper.gameObject.AddComponent<BumperController>();
                break;
            case 2:
                // Both portals face left (scale x 1): the bunny comes out of the exit running left.
                GameObject entry = Trigger("Portal", new Vector2(40, 8), new Vector2(8, 16)), exit = Trigger("Portal_Exit", new Vector2(-140, 8), new Vector2(8, 16));
                Set(entry.AddComponent<PortalController>(), ("secondPortal", exit));
                Set(exit.AddComponent<PortalController>(), ("secondPortal", entry));
                break;
            case 3:
                // The lever points left; the bunny running right flips it and the door ahead opens.
                GameObject doors = Make("Doors");
                BoxCollider2D door = Box("Door", new Vector2(60, 16), new Vector2(8, 32), solid);
                door.transform.SetParent(doors.transform, true);
                door.gameObject.AddComponent<SpriteRenderer>();
                LeverController lever = Trigger("Lever", new Vector2(24, 8), new Vector2(8, 16)).AddComponent<LeverController>();
                lever.leverState = true;
                lever.doors = doors;
                lever.sprite_door_open = Sprite.Blank("door_open");
                lever.sprite_door_closed = Sprite.Blank("door_closed");
                break;
            case 4:
                // A solid block over the way, with a trigger of its size that tells of the hit.
                BoxCollider2D block = Box("DestructionBlock", new Vector2(36, 32), new Vector2(16, 16), solid);
                BoxCollider2D hit = block.gameObject.AddComponent<BoxCollider2D>();
                hit.size = block.size;
                hit.isTrigger = true;
                block.gameObject.AddComponent<Level_DestructionBlock>().player_layer = 1 << LayerMask.NameToLayer("Player");
                break;
            case 5:
                Box("ExitDoor", new Vector2(60, 8), new Vector2(8, 16), 0, true).gameObject.AddComponent<Door>();
                break;
            case 6:
                // The cannon beside the spawn point fires right, away from the waiting bunny; the fireballs go out at a
                // wall of "Floor" inside the wall at the end, so the bunny coming back jumps the ones on their way there.
                manager.prefab_fireball.GetComponent<CircleCollider2D>().radius = 3;
                Set(Add<Animator>("Cannon", null, new Vector3(16, 0)).gameObject.AddComponent<Level_Canon>(), ("direction", 1), ("coolDown", 1f));
                Box("Wall_Fireball", new Vector2(84, 16), new Vector2(8, 32), solid).tag = "Floor";
                break;
            case 7:
                Level_FireWheel wheel = Add<Level_FireWheel>("FireWheel", null, new Vector3(48, 8));
                Set(wheel, ("rotationDir", 1), ("rotationSpeed", 90f));
                wheel.fireballs = new List<GameObject> { WheelFireball(new Vector2(48, 8)), WheelFireball(new Vector2(48, 24)) };
                break;
            case 8:
                GameObject window = Panel("Panel_Tutorial", canvas, false);
                window.AddComponent<Tutorial_Window>();
                Label("Text_Tutorial", window.transform, "TAP TO JUMP");
                Set(Box("TutorialSign", new Vector2(24, 8), new Vector2(8, 16), 0, true).gameObject.AddComponent<Tutorial_sign>(), ("windowToShow", window));
                break;
            case 9:
                // The boss chases from the first tap but shows (and kills) only once the castle dialogue spawns it.
                // The castle-1 trigger fills the end of the way, as level 30's does, so the bunny leaves it once.
                Lengthen(400);
                GameObject body = Boss1(400);
                body.SetActive(false);
                Set(Box("Castle_1", new Vector2(352, 16), new Vector2(96, 32), 0, true).gameObject.AddComponent<CutScene_lvl_1_castle>(), ("boss", body));
                Dialogue<DialogueControllerBoss1>(canvas, 2);
                break;
            case 41:
                Boss1(72);
                break;
            case 20:
                Castle2(player, camera, canvas);
                break;
            case 30:
                // The castle-3 trigger fills the end of the way: the bunny turns at the wall inside it and the
                // dialogue stops it there, so it leaves the trigger once, on its way back to the flag.
                Lengthen(400);
                GameObject boss3 = Make("Boss_3", null, new Vector3(300, 16));
                boss3.AddComponent<SpriteRenderer>();
                boss3.SetActive(false);
                Set(Box("Castle_3", new Vector2(352, 16), new Vector2(96, 32), 0, true).gameObject.AddComponent<CutScene_lvl_3_castle>(), ("boss", boss3));
                Dialogue<DialogueControllerBoss3>(canvas, 2);
                break;
            case 50:
                Castle4(player, camera, canvas);
                break;
            case 51:
                // The older camera script drives this level's view; ProCamera2D stays for the bunny's calls.
                camera.GetComponent<ProCamera2D>().enabled = false;
                camera.gameObject.AddComponent<CameraMovement>().target = player.transform;
                camera.gameObject.AddComponent<ScreenShake>();
                OlderRunner(canvas);
                DebugPanel(canvas);
                break;
        }
    }

    // A trigger with an Animator, for the portals and the lever.
    static GameObject Trigger(string name, Vector2 at, Vector2 size)
    {
        GameObject g = Box(name, at, size, 0, true).gameObject;
        g.AddComponent<Animator>();
        return g;
    }

    // Moves the wall at the right end to x `end` over more ground.
    static void Lengthen(float end)
    {
        GameObject.Find("Wall").transform.position = new Vector3(end + 8, 32);
        Box("Ground_Right", new Vector2((96 + end) / 2, -8), new Vector2(end - 96, 16), LayerMask.NameToLayer("Solid"));
    }

    static GameObject WheelFireball(Vector2 at)
    {
        CircleCollider2D ball = Add<CircleCollider2D>("WheelFireball", null, at);
        ball.radius = 3;
        ball.isTrigger = true;
        ball.gameObject.AddComponent<Level_Fireball>();
        return ball.gameObject;
    }

    // Boss_1 with its waypoints from behind the spawn point to x `end`; its body kills on contact.
    static GameObject Boss1(float end)
    {
        Boss_1 boss = Add<Boss_1>("Boss_1", null, new Vector3(-200, 8));
        boss.canMove = false;
        boss.maxDistanceDelta = 30;
        boss.waypoints = new List<GameObject> { Make("Waypoint_0", null, new Vector3(-200, 8)), Make("Waypoint_1", null, new Vector3(end, 8)) };
        BoxCollider2D body = Box("Boss_1_Body", new Vector2(-200, 8), new Vector2(16, 16), LayerMask.NameToLayer("Enemy"), true);
        body.transform.SetParent(boss.transform, true);
        body.gameObject.AddComponent<Level_KillPlayer>();
        return body.gameObject;
    }

    // A dialogue window with black bars (its Animator), the speaker's picture and the typed line.
    static T Dialogue<T>(Transform canvas, int speakers) where T : Component
    {
        GameObject panel = Animated("Panel_Dialogue", canvas);
        GameObject speaker = Ui("Image_Speaker", panel.transform);
        speaker.AddComponent<Image>();
        T dialogue = panel.AddComponent<T>();
        Set(dialogue, ("go_image_speaker", speaker), ("text_dialogue", Label("text_dialogue", panel.transform)),
            ("sprites_speaker", Enumerable.Range(0, speakers).Select(i => Sprite.Blank("speaker_" + i)).ToList()));
        return dialogue;
    }

    // Castle 2: doors behind the bunny that close, the worm ahead, lock tiles that bar the way on.
    static void Castle2(Player player, Camera camera, Transform canvas)
    {
        int solid = LayerMask.NameToLayer("Solid");
        Lengthen(400);
        BoxCollider2D doors = Box("Doors", new Vector2(16, 16), new Vector2(8, 32), solid);
        doors.gameObject.AddComponent<SpriteRenderer>();
        BoxCollider2D body = Box("Worm", new Vector2(280, 8), new Vector2(32, 16), LayerMask.NameToLayer("Enemy"));
        body.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        body.gameObject.AddComponent<WormEnemy>().solid_layer = 1 << solid;
        // A trigger of its size on a child kills on contact, as Boss_1's body does.
        BoxCollider2D killer = Box("Worm_Body", new Vector2(280, 8), new Vector2(32, 16), LayerMask.NameToLayer("Enemy"), true);
        killer.transform.SetParent(body.transform, true);
        killer.gameObject.AddComponent<Level_KillPlayer>();
        Cutscene_lvl_2_castle cutscene = Box("Castle_2", new Vector2(40, 16), new Vector2(8, 32), 0, true).gameObject.AddComponent<Cutscene_lvl_2_castle>();
        Set(cutscene, ("boss", body.gameObject));
        cutscene.doors = doors.gameObject;
        cutscene.hud_fight = Animated("Hud_Fight", canvas);
        cutscene.sprite_door_open = Sprite.Blank("door_open");
        cutscene.sprite_door_closed = Sprite.Blank("door_closed");
        cutscene.lockTiles = Enumerable.Range(0, 2).Select(i => Box("LockTile", new Vector2(360, 8 + 16 * i), new Vector2(16, 16), solid).gameObject).ToList();
        cutscene.lockTiles.ForEach(t => t.AddComponent<Animator>());
        Dialogue<DialogueControllerBoss2>(canvas, 1);
        camera.gameObject.AddComponent<PixelCameraController>().target = player.transform;
    }

    // Castle 4: the boss arena where Boss_4's code has it pace (x 540 to 895), the trigger that
    // starts the fight, the life bar, the lava where the revive puts it back (715, -211), the doors
    // that the boss's death opens.
    static void Castle4(Player player, Camera camera, Transform canvas)
    {
        int solid = LayerMask.NameToLayer("Solid");
        Lengthen(960);
        BoxCollider2D doors = Box("Doors", new Vector2(920, 32), new Vector2(8, 64), solid);
        doors.gameObject.AddComponent<SpriteRenderer>();
        CutScene_lvl_4_castle cutscene = Box("Castle_4", new Vector2(40, 16), new Vector2(8, 32), 0, true).gameObject.AddComponent<CutScene_lvl_4_castle>();
        GameObject hud = Animated("Hud_Fight", canvas);
        Set(cutscene, ("hud_fight", hud), ("doors", doors.gameObject));
        cutscene.sprite_door_open = Sprite.Blank("door_open");
        Box("Boss_4Trigger", new Vector2(480, 32), new Vector2(8, 64), 0, true).gameObject.AddComponent<Boss_4Trigger>();

        BoxCollider2D box = Box("Boss_4", new Vector2(700, 12), new Vector2(24, 24), LayerMask.NameToLayer("Enemy"), true);
        box.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        Health health = box.gameObject.AddComponent<Health>();
        health.maxHealth = health.health = 3;
        Boss_4 boss = box.gameObject.AddComponent<Boss_4>();
        boss.solid_layer = 1 << solid;
        boss.player_layer = 1 << LayerMask.NameToLayer("Player");
        boss.damageFromPlayer = 1;
        boss.animator = box.gameObject.AddComponent<Animator>();
        boss.idleAnimName = "Boss4_Idle";
        boss.dieAnimName = "Boss4_Die";
        Set(boss, ("myCollider", box)); // Boss_4's own Awake skips Actor's, which would find it
        Slider bar = Ui("Slider_BossHealth", hud.transform).AddComponent<Slider>();
        bar.maxValue = health.maxHealth;
        bar.value = health.health;
        HealthSliderController lifeBar = box.gameObject.AddComponent<HealthSliderController>();
        lifeBar.sliderHealth = bar;
        health.onDamage.AddListener(lifeBar.UpdateSlider);
        health.onDeath.AddListener(boss.Die);
        health.onDeath.AddListener(cutscene.BossDefeated);

        // The lava rises under the arena up to just below its floor.
        BoxCollider2D lava = Box("Lava", new Vector2(715, -211), new Vector2(360, 200), 0, true);
        lava.gameObject.AddComponent<Level_KillPlayer>();
        DialogueControllerBoss4 dialogue = Dialogue<DialogueControllerBoss4>(canvas, 2);
        GameObject speaker2 = Ui("Image_Speaker_2", dialogue.transform);
        speaker2.AddComponent<Image>();
        Set(dialogue, ("go_image_speaker_2", speaker2), ("lavaSpeed", 10f), ("cameraSpeed", 60f),
            ("lavaTarget", Make("LavaTarget", null, new Vector3(715, -101))), ("lavaObject", lava.gameObject),
            ("cameraObject", camera.gameObject), ("cameraTarget", Make("CameraTarget", null, new Vector3(90, 200))), ("player", player.gameObject));
    }

    // PlayerController's tap-runner on its own track of "Floor" tiles below the level, with its
    // tagged portal, obstacle and checkpoint; the checkpoint button brings it back after a death.
    static void OlderRunner(Transform canvas)
    {
        Box("Runner_Floor", new Vector2(120, -408), new Vector2(360, 16), 0).tag = "Floor";
        Box("Runner_Wall", new Vector2(308, -368), new Vector2(16, 64), 0).tag = "Floor";
        Box("Runner_Portal", new Vector2(100, -392), new Vector2(8, 16), 0, true).tag = "Portal";
        Box("Runner_Spikes", new Vector2(200, -398), new Vector2(8, 4), 0, true).tag = "Obstacle";
        Make("Runner_Checkpoint", null, new Vector3(40, -392)).tag = "Checkpoint_1";
        // A body box on round feet one unit lower, so its low side rays pass over the floor it stands on.
        GameObject r = Box("Runner", new Vector2(0, -392), new Vector2(8, 14), 0).gameObject;
        CircleCollider2D feet = r.AddComponent<CircleCollider2D>();
        feet.radius = 4;
        feet.offset = new Vector2(0, -4);
        r.tag = "MPlayer";
        r.AddComponent<SpriteRenderer>();
        r.AddComponent<Animator>();
        r.AddComponent<Rigidbody2D>();
        PlayerController runner = r.AddComponent<PlayerController>();
        runner.setRunSpeed = 60;
        runner.jumpForce = 250;
        runner.slideSpeed = 20;
        runner.activeCheckpoint = 1;
        runner.tapToStartText = Label("Text_RunnerTapToStart", canvas, "TAP TO RUN").gameObject;
        runner.deathAnim = Host.Prefab(Make("chicken_dead"));
        runner.dust_runParticle = Add<ParticleSystem>("RunnerDust", r.transform);
        runner.jump_dustParticleL_prefab = Dust("runner_jumpL");
        runner.jump_dustParticleR_prefab = Dust("runner_jumpR");
        runner.doubleJump_dustParticleL_prefab = Dust("runner_doubleJumpL");
        runner.doubleJump_dustParticleR_prefab = Dust("runner_doubleJumpR");
        runner.wallJump_dustParticleL_prefab = Dust("runner_wallJumpL");
        runner.wallJump_dustParticleR_prefab = Dust("runner_wallJumpR");
        runner.enemyJump_dustParticlePrefab = Dust("runner_enemyJump");
        // The camera shakes when the runner dies (a delegate, so a script of the scene subscribes it).
        runner.deathEvent += () => ScreenShake.Shake(0.3f, 2f);
        Btn("Button_RunnerCheckpoint", canvas, runner.MovePlayerToCheckpoint);
    }

    static void DebugPanel(Transform canvas)
    {
        GameObject panel = Ui("Panel_Debug", canvas);
        DebugFunctions debug = panel.AddComponent<DebugFunctions>();
        debug.text_completed_lvls = Label("text_completed_lvls", panel.transform);
        for (int i = 0; i < 6; i++) Set(debug, ("text_unlocked_lock_" + i, Label("text_unlocked_lock_" + i, panel.transform)));
        Btn("Button_CompleteLvl", panel.transform, debug.CompleteLvl);
        Btn("Button_UnlockLock_1", panel.transform, () => debug.UnlockLock(1));
        Btn("Button_Admob", panel.transform, debug.SetAdmobActive);
        Btn("Button_UnityAds", panel.transform, debug.SetUnityADSActive);
    }

    // ---- scene 56: the top-down example of the tile-map asset ----
    public static void BuildTopDown()
    {
        BoxCollider2D body = Box("TopDownPlayer", Vector2.zero, Vector2.one, 0);
        body.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        body.gameObject.AddComponent<ExampleTopDownPlayer>();
        Camera camera = Add<Camera>("Main Camera", null, new Vector3(0, 0, -10));
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<ExampleTopDownCamera>().follow = body.transform;
        Tile2D tile = Add<Tile2D>("DoorTile", null, new Vector3(3, 0));
        tile.tileSprite = "CW";
        Make("Door", tile.transform).AddComponent<ExampleTopDownOpenDoor>();
    }
}
