/*
 * Builds the scene every level shares, plus the helpers that make its parts. BuildLevel lays out
 * terrain, pickups and hazards as box colliders centred on their positions. It assembles the bunny
 * with its colliders, sprite holder and dust prefabs, then adds the managers and a camera that
 * carries Level_Manager. Only after building the canvas does it call LevelExtras, which looks the
 * canvas up by the name Level_UI. BuildLevelCanvas wires each window's buttons to methods of the
 * window scripts it has just added. LevelExtras and its castle builders reuse Box, Panel, Label
 * and Btn.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // ---- scenes 3 to 54: the levels (level = build index - 3) ----
    // One builder for every level; they differ by Level_Manager.levelNumber (and the crown's index).
    // A short stretch in pixels (a tile is 16): the bunny starts at x 0 and runs right over two
    // carrots (the second one bobbing) to the wall at x 80, turns back, runs left under a one-way
    // platform over the coin, the star and the crown, past the checkpoint at x -120, drops 16
    // pixels onto the cage at x -174, then meets the spikes at x -246 (jump them) and the finish
    // flag at x -320, and drops into the pit at the end, where it runs to and fro.
    public static void BuildLevel(int level)
    {
        // Layer indices looked up from the project's layer names; Box puts them on objects, and
        // the bunny's masks below shift them into bit masks.
        int solid = LayerMask.NameToLayer("Solid"), collectible = LayerMask.NameToLayer("Collectible");
        // Box centres each collider on its position, so this ground spans x -160 to 96 with its
        // top at y 0; the bunny spawned at y 8 with a 16-tall body stands on it.
        Box("Ground", new Vector2(-32, -8), new Vector2(256, 16), solid);
        // Spans x 80 to 96, which puts the wall face at x 80, where the bunny turns back.
        Box("Wall", new Vector2(88, 32), new Vector2(16, 64), solid);
        // Spans y 20 to 24, above the standing bunny's top at y 16, so the run left passes under
        // it.
        Box("OneWayPlatform", new Vector2(-56, 22), new Vector2(32, 4), LayerMask.NameToLayer("OneWay"));
        // Spans x -352 to -160 with its top at y -16, giving the 16-pixel drop from the main
        // ground.
        Box("Ground_Low", new Vector2(-256, -24), new Vector2(192, 16), solid);
        // The pit floor runs from x -400 to -352 with its top at y -48; Wall_End covers x -400 to
        // -384 and closes its left side, so the bunny runs between -384 and -352.
        Box("Pit", new Vector2(-376, -56), new Vector2(48, 16), solid);
        Box("Wall_End", new Vector2(-392, -16), new Vector2(16, 64), solid);
        Transform spawn = Make("SpawnPoint", null, new Vector3(0, 8)).transform;

        // ---- pickups, checkpoint, cage, spikes, flag ----
        Pickup<Level_Collectibles_Carrot>("Carrot", new Vector2(24, 8), collectible);
        // The bobbing carrot is placed under this mover; Pickup reparents while keeping world
        // position, so the carrot stays at world (56, 8), which is the mover's own point.
        CollectibleMovement mover = Add<CollectibleMovement>("CarrotMover", null, new Vector3(56, 8));
        Level_Collectibles_Carrot bobbing = Pickup<Level_Collectibles_Carrot>("Carrot", new Vector2(56, 8), collectible, mover.transform);
        bobbing.moving = true;
        mover.endPoint_1 = new Vector3(0, 2);
        mover.endPoint_2 = new Vector3(0, -2);
        Set(mover, ("speed", 8f), ("sprite", bobbing.gameObject));
        Pickup<Level_Collectibles_Coin>("Coin", new Vector2(-24, 8), collectible);
        Pickup<Level_Collectibles_Star>("Star", new Vector2(-56, 8), collectible);
        // One crown for each of the first 28 levels, as many as the save keeps.
        if (level < 28)
        {
            // The crown's idx is the level itself, so it is 0 to 27 under the guard above.
            Level_Collectibles_Crown crown = Pickup<Level_Collectibles_Crown>("Crown", new Vector2(-88, 8), collectible);
            crown.idx = level;
            crown.sunRay = Make("SunRay", crown.transform);
        }
        // A trigger on layer 0; spawnDirection -1 matches a checkpoint the bunny reaches while
        // running left.
        Box("Checkpoint", new Vector2(-120, 8), new Vector2(8, 16), 0, true).gameObject.AddComponent<Checkpoint>().spawnDirection = -1;
        // A centre at y -10 with height 12 puts the cage's bottom at y -16, resting on Ground_Low.
        BoxCollider2D cage = Box("Cage", new Vector2(-174, -10), new Vector2(12, 12), 0, true);
        cage.gameObject.AddComponent<Animator>();
        cage.gameObject.AddComponent<Cage>();
        Add<SpriteRenderer>("Chick", cage.transform);
        // Spans y -16 to -12, a 4-pixel strip lying on the low ground between the cage and the
        // flag.
        Box("Spikes", new Vector2(-246, -14), new Vector2(8, 4), 0, true).gameObject.AddComponent<Level_KillPlayer>();
        // A height of 32 centred at y 0 covers y -16 to 16, from the low ground up past the
        // bunny's head.
        BoxCollider2D flag = Box("FinishFlag", new Vector2(-320, 0), new Vector2(8, 32), 0, true);
        flag.gameObject.AddComponent<Animator>();
        // Three separate inactive fireworks, all children of the flag.
        Set(flag.gameObject.AddComponent<Level_FinishFlag>(),
            ("firework_0", Firework(flag.transform)), ("firework_1", Firework(flag.transform)), ("firework_2", Firework(flag.transform)));

        // ---- the bunny ----
        BoxCollider2D body = Box("Player", spawn.position, new Vector2(8, 16), LayerMask.NameToLayer("Player"));
        GameObject p = body.gameObject;
        p.tag = "Player";
        // A second collider for ducking: at 8x8 with offset -4, it covers the lower half of the
        // 16-tall body (y -8 to 0 around the centre). It starts disabled, so only the full box
        // collides at first.
        BoxCollider2D ducking = p.AddComponent<BoxCollider2D>();
        ducking.size = new Vector2(8, 8);
        ducking.offset = new Vector2(0, -4);
        ducking.enabled = false;
        // Kinematic, so gravity and forces leave the body alone and its motion comes from scripts.
        p.AddComponent<Rigidbody2D>().isKinematic = true;
        p.AddComponent<Health>();
        Player player = p.AddComponent<Player>();
        player.Facing = Facings.Right;
        // A layer index shifted into a one-bit mask; for example, layer 8 gives 256.
        player.solid_layer = 1 << solid;
        player.oneway_layer = 1 << LayerMask.NameToLayer("OneWay");
        player.myNormalCollider = body;
        player.myDuckingCollider = ducking;
        GameObject holder = Make("SpriteHolder", p.transform);
        holder.AddComponent<SpriteRenderer>();
        holder.AddComponent<PlayerSpriteAnimationHelper>().CurrentSprite = Sprite.Blank("bunny_0");
        player.animator = holder.AddComponent<Animator>();
        holder.AddComponent<AnimatorEvents>();
        player.SpriteHolder = holder.transform;
        player.RunParticle_GameObject = Make("RunParticle", p.transform);
        player.RunParticle_GameObject.AddComponent<ParticleSystem>();
        player.jump_dustParticleL_prefab = Dust("dust_jumpL");
        player.jump_dustParticleR_prefab = Dust("dust_jumpR");
        player.doubleJump_dustParticleL_prefab = Dust("dust_doubleJumpL");
        player.doubleJump_dustParticleR_prefab = Dust("dust_doubleJumpR");
        player.wallJump_dustParticleL_prefab = Dust("dust_wallJumpL");
        player.wallJump_dustParticleR_prefab = Dust("dust_wallJumpR");
        player.enemyJump_dustParticlePrefab = Dust("dust_enemyJump");
        player.bunny_dead = Make("bunny_dead");
        Add<SpriteRenderer>("Sprite", player.bunny_dead.transform);
        Host.Prefab(player.bunny_dead);
        // One sheet per skin, each with the frame names the animations show.
        Add<PlayerSpritesHolder>("PlayerSpritesHolder").SheetVariants = Enumerable.Range(0, 4)
            .Select(i => new SpriteSheetVariant { Sprites = new List<Sprite> { Sprite.Blank("bunny_0") } }).ToArray();

        // ---- managers and the camera (Level_Manager sits on the camera: the victory window looks for it there) ----
        Add<GameManager>("GameManager").LevelSpawnPoint = spawn;
        Add<TimeCounter>("TimeCounter");
        Add<EventSystem>("EventSystem");
        // A z of -10 keeps the camera in front of the objects at z 0; an orthographic size of 90
        // shows 180 pixels of height, about eleven tiles.
        Camera camera = Add<Camera>("Main Camera", null, new Vector3(0, 8, -10));
        camera.tag = "MainCamera";
        camera.orthographicSize = 90;
        camera.gameObject.AddComponent<ProCamera2D>();
        camera.gameObject.AddComponent<ProCamera2DShake>();
        Level_Manager manager = camera.gameObject.AddComponent<Level_Manager>();
        // levelNumber is the one value that tells the levels apart here; the crown above got the
        // same number as its idx.
        manager.levelNumber = level;
        manager.reviveTime = 5;
        manager.numberOfFireballsToSpawn = 2;
        // The fireball template is made before LevelExtras runs, so single levels can still change
        // it; level 6 sets its radius to 3.
        manager.prefab_fireball = Make("Fireball");
        manager.prefab_fireball.AddComponent<CircleCollider2D>().isTrigger = true;
        manager.prefab_fireball.AddComponent<Rigidbody2D>().isKinematic = true;
        manager.prefab_fireball.AddComponent<Level_Fireball>().speed = 60;
        Host.Prefab(manager.prefab_fireball);

        // The canvas must exist before LevelExtras, which finds it by the name Level_UI to add its
        // tutorial, dialogue and fight panels.
        BuildLevelCanvas();
        LevelExtras(level, player, camera, manager);
    }

    // The level's canvas: the HUD and the pause, revive, game-over, victory and tap-to-start windows.
    static void BuildLevelCanvas()
    {
        // RectTransform, Canvas and CanvasScaler are given at creation, so every child made by Ui
        // lays out under this canvas.
        GameObject canvas = new GameObject("Level_UI", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
        Transform c = canvas.transform;
        Level_UI ui = canvas.AddComponent<Level_UI>();

        // Only the HUD starts shown; the pause, revive, game-over and victory windows start hidden
        // through Panel.
        ui.panel_hud = Panel("Panel_HUD", c, true);
        Transform t = ui.panel_hud.transform;
        GameObject stars = Animated("Panel_Stars", t), texts = Animated("Panel_Texts", t);
        TextMeshProUGUI timer = Label("text_timer", t);
        timer.gameObject.AddComponent<Animator>();
        // The timer label is made earlier with its own Animator, so that same instance is the one
        // handed to Level_HUD.
        Set(ui.panel_hud.AddComponent<Level_HUD>(), ("panel_stars", stars), ("panel_texts", texts),
            ("star_l", Animated("Star_L", stars.transform)), ("star_m", Animated("Star_M", stars.transform)), ("star_r", Animated("Star_R", stars.transform)),
            ("text_carrots", Label("text_carrots", texts.transform)), ("text_coins", Label("text_coins", texts.transform)),
            ("text_chicks", Label("text_chicks", texts.transform)), ("text_timer", timer));
        Btn("Button_Pause", t, ui.PauseButton);

        ui.panel_pause = Panel("Panel_Pause", c, false);
        Label("Text_Title", ui.panel_pause.transform, "PAUSED");
        Btn("Button_Resume", ui.panel_pause.transform, ui.ResumeButton);
        Btn("Button_PauseHome", ui.panel_pause.transform, ui.HomeButton);

        ui.panel_revive = Panel("Panel_Revive", c, false);
        t = ui.panel_revive.transform;
        Label("Text_Title", t, "CONTINUE?");
        Level_UI_Window_Revive revive = ui.panel_revive.AddComponent<Level_UI_Window_Revive>();
        // Each Btn call wires the click to a method of the revive window and also returns the
        // Button that the window keeps.
        Set(revive, ("text_continuePrice", Label("text_continuePrice", t)), ("text_carrots", Label("text_carrots", t)),
            ("slider_time", Ui("Slider_Time", t).AddComponent<Slider>()),
            ("button_reviveCarrots", Btn("Button_ReviveCarrots", t, revive.ReviveByCarrots)),
            ("button_reviveADS", Btn("Button_ReviveADS", t, revive.ButtonReviveAD)));

        ui.panel_gameOver = Panel("Panel_GameOver", c, false);
        t = ui.panel_gameOver.transform;
        Label("Text_Title", t, "GAME OVER");
        Level_UI_Window_GameOver gameOver = ui.panel_gameOver.AddComponent<Level_UI_Window_GameOver>();
        Btn("Button_Restart", t, gameOver.Restart);
        Btn("Button_Home", t, gameOver.Home);
        Btn("Button_Village", t, gameOver.Idle);
        // These two buttons are made before Set, so their transforms can hold the price labels as
        // children.
        Button doubler = Btn("Button_CarrotsDoubler", t, gameOver.CarrotsDoubler), other = Btn("Button_OtherIAP", t, gameOver.OtherIAP);
        Set(gameOver, ("noAdsButton", Btn("Button_NoAds", t, gameOver.NoADS).gameObject),
            ("carrotsDoublerButton", doubler.gameObject), ("otheriAPButton", other.gameObject),
            ("text_carrotsDoublerPrice", Label("text_carrotsDoublerPrice", doubler.transform)), ("text_otheriAPPrice", Label("text_otheriAPPrice", other.transform)));

        ui.panel_victory = Panel("Panel_Victory", c, false);
        t = ui.panel_victory.transform;
        Label("Text_Title", t, "LEVEL COMPLETE");
        Level_UI_Window_Victory victory = ui.panel_victory.AddComponent<Level_UI_Window_Victory>();
        Label("Text_time", t, "TIME:");
        Label("Text_best", t, "BEST:");
        // The badge is a plain UI child with a fixed NEW! label under it.
        victory.timer_best_badge = Ui("Timer_Best_Badge", t);
        Label("text_badge", victory.timer_best_badge.transform, "NEW!");
        Set(victory, ("star_l", Animated("Star_L", t)), ("star_m", Animated("Star_M", t)), ("star_r", Animated("Star_R", t)),
            ("x2ADButton", Btn("Button_X2_AD", t, victory.X2CarrotsbyAD)),
            ("text_carrots", Label("text_carrots", t)), ("text_chicks", Label("text_chicks", t)), ("text_coins", Label("text_coins", t)),
            ("text_timer", Label("text_timer", t)), ("text_timer_best", Label("text_timer_best", t)));
        Btn("Button_NextLevel", t, victory.NextLevel);
        Btn("Button_VictoryHome", t, victory.Home);
        Btn("Button_VictoryRestart", t, victory.Restart);

        // Tap-to-start has an Animator but no CanvasGroup, so Program.Show lists its text for as
        // long as it is active.
        ui.panel_tapToStart = Animated("Panel_TapToStart", c);
        Label("Text_TapToStart", ui.panel_tapToStart.transform, "TAP TO START");
    }

    // ---- level helpers ----
    static BoxCollider2D Box(string name, Vector2 at, Vector2 size, int layer, bool trigger = false)
    {
        // Add is given no parent here; the layer, size and trigger flag are then set on the
        // returned collider.
        BoxCollider2D box = Add<BoxCollider2D>(name, null, at);
        box.gameObject.layer = layer;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static T Pickup<T>(string name, Vector2 at, int layer, Transform parent = null) where T : Component
    {
        // Every pickup is an 8x8 trigger.
        BoxCollider2D box = Box(name, at, new Vector2(8, 8), layer, true);
        // Passing true keeps the pickup at its placed world point; with a null parent it stays at
        // the scene root.
        box.transform.SetParent(parent, true);
        box.gameObject.AddComponent<Animator>();
        return box.gameObject.AddComponent<T>();
    }

    static GameObject Firework(Transform flag)
    {
        GameObject firework = Make("Firework", flag);
        // The fireworks are inactive from the start.
        firework.SetActive(false);
        return firework;
    }

    static GameObject Dust(string name)
    {
        GameObject dust = Make(name);
        dust.AddComponent<Animator>();
        dust.AddComponent<ParticleController>();
        // Returns whatever Host.Prefab hands back for the object, and that is what the bunny's
        // dust fields hold.
        return Host.Prefab(dust);
    }

    static GameObject Ui(string name, Transform parent)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        // Passing false makes the new RectTransform keep its values relative to the parent rather
        // than its world placement.
        g.transform.SetParent(parent, false);
        return g;
    }

    static GameObject Animated(string name, Transform parent)
    {
        GameObject g = Ui(name, parent);
        g.AddComponent<Animator>();
        return g;
    }

    // A window: hidden ones start see-through and let touches pass, as Level_UI hides them.
    static GameObject Panel(string name, Transform parent, bool shown)
    {
        GameObject g = Animated(name, parent);
        CanvasGroup group = g.AddComponent<CanvasGroup>();
        // An alpha of 0 also drops the panel's texts from Program.Show. A false interactable makes
        // its buttons fail IsInteractable, so the press command refuses them until the window is
        // shown.
        group.alpha = shown ? 1f : 0f;
        group.interactable = group.blocksRaycasts = shown;
        return g;
    }

    static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        // Labels start empty unless a fixed caption is passed, as the window titles are.
        TextMeshProUGUI label = Ui(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        GameObject g = Ui(name, parent);
        g.AddComponent<Image>();
        Button button = g.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        // Every button made here gets a GlobalButtonsController next to its Image and Button.
        g.AddComponent<GlobalButtonsController>();
        return button;
    }

}
