/*
 * Builds the title scene and the level-map scene entirely in code, creating each object, attaching
 * its components, filling their fields and wiring button clicks. BuildTitle sets up a camera, an
 * event system and one canvas, puts the title animation over the village panel, then calls
 * BuildIntro for the cutscene and adds a message window last. BuildMap creates the level-selection
 * component before anything else, then the camera, the path with one marker per level, the walking
 * bunny, the map canvas and its windows. It finishes by handing the map component its remaining
 * references through Set. The MenuKit helpers give every UI object an absolute screen position, so
 * a child's x and y are screen pixels and not offsets from its parent. MapLevels and
 * lastLevelOfWorld are shared by the marker loop and the timer cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene 1 (title screen, intro cutscene and chick village) and scene 2 (level map and its windows).
/// UI lies on Screen Space Overlay canvases, so positions are screen pixels of the 1920 x 1080 screen.
/// </summary>
public static partial class Scenes
{
    /// <summary>Levels on the map: every level, in seven worlds; the second and later start locked.</summary>
    public const int MapLevels = Levels;
    // The last level of each world but the last: after it the victory window sends the player to the map's next lock.
    static readonly int[] lastLevelOfWorld = { 2, 9, 16, 24, 32, 41 };

    // ---- scene 1: title screen, intro cutscene and chick village ----
    public static void BuildTitle()
    {
        // At z = -10 the camera sits in front of sprites at z = 0, and the MainCamera tag is what
        // lets Camera.main find it.
        Camera camera = Add<Camera>("Main Camera", null, new Vector3(0, 0, -10));
        camera.tag = "MainCamera";
        Add<EventSystem>("EventSystem");
        Transform canvas = Make("Canvas").AddComponent<Canvas>().transform;

        // The village panel is the title's idle screen, and it is also the parent of Button_Title
        // further down.
        GameObject panelIdle = BuildVillage(canvas);

        // The title screen over the village, with its moving parts.
        MainMenuAnimationController title = Add<MainMenuAnimationController>("MainMenu");
        // The CanvasGroup gives the title's pieces a single alpha to fade together.
        GameObject titlePanel = MenuKit.Ui("Title", canvas);
        titlePanel.AddComponent<CanvasGroup>();
        // Places an Image at an absolute screen point under the title panel; objects passed false
        // start hidden for the title animation to reveal.
        GameObject MenuImage(string name, float x, float y, bool active = true)
        {
            GameObject go = MenuKit.Ui(name, titlePanel.transform, x, y);
            go.AddComponent<Image>();
            go.SetActive(active);
            return go;
        }
        GameObject background = MenuImage("Background", 960, 540);
        GameObject rotating = MenuImage("Background_rotating", 960, 540, false);
        Set(rotating.AddComponent<BackgroundRotation>(), ("speed", 1f));
        GameObject chickShadow = MenuImage("Chick_shadow", 960, 300);
        GameObject logo = MenuImage("Logo", 960, 800, false);
        GameObject tap = MenuKit.Text("Text_tapToStart", titlePanel.transform, "TAP TO START", 960, 150).gameObject;
        tap.SetActive(false);
        GameObject bunny = MenuKit.Ui("Bunny_title", titlePanel.transform, 960, 540);
        GameObject bunnyImage = MenuImage("Bunny_image", 960, -160);
        // Passing true keeps the world position, so the image stays at screen point (960, -160),
        // below the bottom edge, while its parent sits at the centre.
        bunnyImage.transform.SetParent(bunny.transform, true);
        bunnyImage.AddComponent<Animator>();
        // The positions here are measured from the screen centre: the image's y of -160 minus 540
        // gives the start at -700, and the bunny rises to -200.
        Set(bunny.AddComponent<BunnyMenuController>(), ("image", bunnyImage), ("speed", 5f),
            ("origPos", new Vector2(0, -700)), ("endPos", new Vector2(0, -200)));
        bunny.SetActive(false);
        // Makes a flying chick at the centre whose image starts below the screen. For x = -300 the
        // image sits at (660, -60), so origPos works out to (-300, -600) from the centre.
        GameObject TitleChick(string name, float x)
        {
            GameObject c = MenuKit.Ui(name, titlePanel.transform, 960, 540);
            GameObject image = MenuImage(name + "_image", 960 + x, -60);
            image.transform.SetParent(c.transform, true);
            Set(c.AddComponent<ChickMenuController>(), ("image", image), ("origPos", new Vector2(x, -600)), ("endPos", new Vector2(x, -100)));
            return c;
        }
        List<GameObject> carrots = new List<GameObject>();
        // For two carrots, i = 0 gives screen x 300 and i = 1 gives x 1620, which are 660 pixels
        // left and right of the centre. Both start at y 1200, above the 1080 top, which is 660
        // above the centre. They move down to 300 and then bob between 290 and 310.
        for (int i = 0; i < 2; i++)
        {
            GameObject carrot = MenuImage("Carrot_" + i, 300 + 1320 * i, 1200);
            Set(carrot.AddComponent<MenuObjectMovement>(), ("origPos", new Vector2(-660 + 1320 * i, 660)),
                ("endPos", new Vector2(-660 + 1320 * i, 300)), ("idlePos1", new Vector2(-660 + 1320 * i, 290)), ("idlePos2", new Vector2(-660 + 1320 * i, 310)));
            carrots.Add(carrot);
        }
        GameObject flash = MenuImage("Flash", 960, 540, false);
        flash.AddComponent<CanvasGroup>();
        // Mosaic is a sibling of the title panel, not a child of it, so the panel's CanvasGroup
        // alpha does not fade it.
        GameObject mosaic = MenuKit.Ui("Mosaic", canvas);
        mosaic.AddComponent<Image>();
        mosaic.AddComponent<Animator>();
        mosaic.SetActive(false);
        // All title references are given in one call, including the list of both carrots, after
        // every piece exists.
        Set(title, ("idleScreen", panelIdle), ("animationParent", titlePanel), ("logo", logo), ("tapToStart", tap),
            ("background", background), ("background_rotating", rotating),
            ("border_top", MenuImage("Border_top", 960, 1040, false)), ("border_bottom", MenuImage("Border_bottom", 960, 40, false)),
            ("bunny", bunny), ("chick_fly_l", TitleChick("Chick_l", -300)), ("chick_fly_m", TitleChick("Chick_m", 0)),
            ("chick_fly_r", TitleChick("Chick_r", 300)), ("chick_shadow", chickShadow), ("flash", flash), ("mosaic", mosaic),
            ("carrotsObjects", carrots));
        // This button can only be wired now, because it needs the title component created above.
        MenuKit.Button("Button_Title", panelIdle.transform, title.BackButtonInIdle, 120, 80);

        BuildIntro();
        // Added after everything else on the canvas, so the message window is the last sibling and
        // draws on top.
        MenuKit.MessageWindow(canvas);

        // The side offsets of -450 and 450 bound the camera's horizontal travel across the
        // village.
        CameraMovementMenu cameraMovement = camera.gameObject.AddComponent<CameraMovementMenu>();
        cameraMovement.moveSmoothly = false; // the village steps between houses
        cameraMovement.swipeSpeed = 5f;
        cameraMovement.cameraOffsetLEFT = -450f;
        cameraMovement.cameraOffsetRIGHT = 450f;
        Set(cameraMovement, ("instantSpeed", 300f));
    }

    // The intro cutscene: nine scenes shown in turn, the speakers' portraits and lines, Skip.
    static void BuildIntro()
    {
        Cutscene_intro intro = Add<Cutscene_intro>("Cutscene_intro");
        GameObject canvas = Make("Canvas_Intro");
        canvas.AddComponent<Canvas>();
        // The black bars get their own Animator, separate from the intro's scene objects.
        GameObject bars = MenuKit.Ui("BlackBars", canvas.transform);
        bars.AddComponent<Animator>();
        // Adds a portrait at (x, 200) and returns its dialogue text through the out parameter.
        // Because Ui sets absolute positions, both texts sit at (960, 120) whichever side the
        // speaker is on.
        GameObject Speaker(string side, float x, out TextMeshProUGUI text)
        {
            GameObject speaker = MenuKit.Ui("Speaker_" + side, canvas.transform, x, 200);
            speaker.AddComponent<Image>();
            text = MenuKit.Text("Text_dialogue_" + side, speaker.transform, "", 960, 120);
            return speaker;
        }
        GameObject left = Speaker("left", 200, out TextMeshProUGUI textLeft);
        GameObject right = Speaker("right", 1720, out TextMeshProUGUI textRight);
        // The skip button calls the intro component, so the intro has to be created before this
        // line.
        Button skip = MenuKit.Button("Button_Skip", canvas.transform, intro.SkipCutScene, 1800, 1000);
        MenuKit.Text("Text_skip", skip.transform, "跳跃", 1800, 1000);
        // The cutscene canvas starts inactive, so nothing of the intro shows until it is enabled.
        canvas.SetActive(false);

        List<GameObject> scenes = new List<GameObject>();
        // Nine world-space scenes, each with a sprite named intro_0 to intro_8; all start inactive
        // and are handed over as the intro's scene list.
        for (int i = 0; i < 9; i++)
        {
            GameObject s = Make("Intro_scene_" + i);
            s.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("intro_" + i);
            s.SetActive(false);
            scenes.Add(s);
        }
        // Scenes 7 and 8 get extra children, and the intro controls these through its scene_7 and
        // scene_8 fields.
        GameObject background7 = Make("Background_7", scenes[7].transform);
        background7.AddComponent<SpriteRenderer>();
        Transform last = scenes[8].transform;
        GameObject bunny = Make("Bunny_8", last, new Vector3(-40, -30, 0));
        bunny.AddComponent<Animator>();
        GameObject dust = Make("Dust_8", bunny.transform);
        // The emission module is a handle onto the particle system, so disabling it through this
        // copy stops the system's emission.
        ParticleSystem.EmissionModule emission = dust.AddComponent<ParticleSystem>().emission;
        emission.enabled = false; // the dust starts when the bunny runs off
        GameObject mom = Make("ChickMom_8", last, new Vector3(40, -30, 0));
        mom.AddComponent<Animator>();

        // A chick hopping about on the ground of the last scene.
        GameObject floor = Make("Floor_8", last, new Vector3(0, -45, 0));
        floor.AddComponent<BoxCollider2D>().size = new Vector2(300, 10);
        GameObject chick = Make("Chick_8", last, new Vector3(0, -30, 0));
        chick.AddComponent<SpriteRenderer>();
        chick.AddComponent<Animator>();
        // Gravity scale 10 makes the chick fall back quickly after each hop.
        chick.AddComponent<Rigidbody2D>().gravityScale = 10f;
        chick.AddComponent<BoxCollider2D>().size = new Vector2(8, 8);
        GameObject check = Make("GroundCheck_8", chick.transform, new Vector3(0, -34, 0));
        // A thin 6 by 1 trigger under the chick, given the floor object, detects when it touches
        // the ground.
        BoxCollider2D checkBox = check.AddComponent<BoxCollider2D>();
        checkBox.isTrigger = true; checkBox.size = new Vector2(6, 1);
        check.AddComponent<CutsceneChickGroundCheck>().floor = floor;
        Set(chick.AddComponent<CutsceneChickController>(), ("move_speed", 10f), ("fly_height", 30f));

        // The left speaker gets three portrait sprites and the right speaker gets two.
        Set(intro, ("canvas", canvas), ("blackBars", bars), ("go_image_speaker_left", left), ("go_image_speaker_right", right),
            ("scene_8_bunny", bunny), ("scene_8_bunnyParticle", dust), ("scene_7_background", background7), ("scene_8_chick_mom", mom),
            ("text_dialogue_left", textLeft), ("text_dialogue_right", textRight),
            ("sprites_speaker_left", new List<Sprite> { Sprite.Blank("bunny_happy"), Sprite.Blank("bunny_wonder"), Sprite.Blank("bunny_scared") }),
            ("sprites_speaker_right", new List<Sprite> { Sprite.Blank("mom_happy"), Sprite.Blank("mom_sad") }));
        intro.scenes = scenes;
    }

    // ---- scene 2: the level map and its windows ----
    public static void BuildMap()
    {
        // Created first: its Start loads the save before the bunny and the markers read it.
        Menu_LvlSelection map = Add<Menu_LvlSelection>("Menu_LvlSelection");
        map.duration = MapLevels; // one second from marker to marker

        Camera camera = Add<Camera>("Main Camera", null, new Vector3(0, 0, -10));
        camera.tag = "MainCamera";
        CameraMovementMenu cameraMovement = camera.gameObject.AddComponent<CameraMovementMenu>();
        // Marker i sits at x = 40·i, so this offset is exactly the x of the last marker and bounds
        // the camera's travel at the map's end.
        cameraMovement.cameraOffsetRIGHT = 40 * (MapLevels - 1);
        cameraMovement.SmoothTime = 1f;
        Add<EventSystem>("EventSystem");
        // Achievements are created before the map's windows are built.
        Add<SystemAchievements>("SystemAchievements");

        // One sheet per skin; each sheet holds the frame the animation shows, under the same name.
        PlayerSpritesHolder sheets = Add<PlayerSpritesHolder>("PlayerSpritesHolder");
        // Four sheet variants, matching the four skin slots and four logo sprites in BuildSkins.
        sheets.SheetVariants = Enumerable.Range(0, 4).Select(i => new SpriteSheetVariant { Sprites = new List<Sprite> { Sprite.Blank("bunny_idle") } }).ToArray();

        // The path through the level markers, starting one step before the first, and the markers: flags with a collider to tap.
        GameObject curve = Make("BezierCurve");
        curve.AddComponent<BezierCurve>();
        // Curve points are added in order, Point_start first and then Point_0, Point_1 and so on,
        // so the path runs through the markers from left to right.
        Make("Point_start", curve.transform, new Vector3(-40, 0, 0));
        Menu_WaypointStorage storage = Add<Menu_WaypointStorage>("Menu_WaypointStorage");
        storage.waypoints = new List<GameObject>();
        // Each pass adds a curve point and a tappable marker at the same spot, 40 units apart,
        // with the marker's level index set to i.
        for (int i = 0; i < MapLevels; i++)
        {
            Vector3 at = new Vector3(40 * i, 0, 0);
            Make("Point_" + i, curve.transform, at);
            GameObject marker = Make("Waypoint_" + i, storage.transform, at);
            marker.tag = "menu_waypoint";
            BoxCollider2D box = marker.AddComponent<BoxCollider2D>();
            box.isTrigger = true; box.size = new Vector2(16, 16);
            marker.AddComponent<Animator>();
            Menu_WaypointController waypoint = marker.AddComponent<Menu_WaypointController>();
            waypoint.lvlNumber = i;
            // The world number is how many world-ending levels lie strictly before i. For example,
            // i = 9 gives 1, because only 2 is smaller. i = 10 gives 2, because both 2 and 9 are
            // smaller. So the listed level still belongs to the world it ends.
            waypoint.worldNumber = lastLevelOfWorld.Count(last => i > last);
            // Adds a star sprite 12 units above the marker; the three stars sit at -5, 0 and 5
            // across it.
            GameObject Star(string name, float x)
            {
                GameObject star = Make(name, marker.transform, at + new Vector3(x, 12, 0));
                star.AddComponent<SpriteRenderer>();
                return star;
            }
            waypoint.star_l = Star("Star_l", -5); waypoint.star_m = Star("Star_m", 0); waypoint.star_r = Star("Star_r", 5);
            // The level number is world-space text under the marker, so it moves with the map and
            // not with the screen.
            Set(waypoint, ("text_lvlNumber", MenuKit.WorldText("Text_lvlNumber_" + i, marker.transform)),
                ("star_empty", Sprite.Blank("star_empty")), ("starfull", Sprite.Blank("star_full")));
        }

        // The bunny walking the path: a trigger meeting the markers' triggers; child 1 is its sprite.
        GameObject bunny = Make("Bunny");
        bunny.tag = "menu_bunny";
        bunny.layer = 2; // Ignore Raycast: taps go to the marker under it
        // Trigger contacts in 2D physics need a Rigidbody2D on one side. Making it kinematic lets
        // the bunny be moved by code without gravity.
        bunny.AddComponent<Rigidbody2D>().isKinematic = true;
        BoxCollider2D bunnyBox = bunny.AddComponent<BoxCollider2D>();
        bunnyBox.isTrigger = true; bunnyBox.size = new Vector2(4, 4);
        // Dust is created before the sprite, which is what makes the sprite child 1. Reordering
        // these two lines would shift that index.
        GameObject dust = Make("Dust", bunny.transform);
        dust.AddComponent<ParticleSystem>();
        MenuKit.SkinSprite("Sprite", bunny.transform, Vector3.zero).AddComponent<Animator>();
        Set(bunny.AddComponent<Menu_BunnyController>(), ("particle_object", dust));
        // The camera gets the bunny so it can follow it along the path.
        cameraMovement.bunny = bunny;

        // The map's screen (counters and a row of buttons), then the windows over it.
        Transform canvas = Make("Canvas").AddComponent<Canvas>().transform;
        canvas.gameObject.AddComponent<CanvasScaler>();
        canvas.gameObject.AddComponent<UIRatioController>();
        GameObject panel = MenuKit.Ui("Panel_LvlSelection", canvas);
        panel.AddComponent<CanvasGroup>();
        panel.AddComponent<Animator>();
        GameObject hud = MenuKit.Ui("HUD_Buttons", panel.transform);
        hud.AddComponent<CanvasGroup>();
        // The store is built first because BuildSkins needs its GameObject.
        Store store = MenuKit.BuildStore(canvas);
        Menu_Skin_Selection skins = BuildSkins(canvas, camera.gameObject, panel, store.gameObject);
        Menu_UI_Window_Gift gift = MenuKit.Window<Menu_UI_Window_Gift>("Window_Gift", canvas, true);
        AchievementPanel achievements = MenuKit.BuildAchievements(canvas);
        Menu_UI_Window_TImers timers = MenuKit.BuildTimers(canvas);
        Menu_Window_Settings settings = MenuKit.BuildSettings(canvas);

        GameObject home = MenuKit.Button("Button_Home", hud.transform, map.Button_Back, 100, 980).gameObject;
        home.AddComponent<ImageFlasher>().image = home.GetComponent<Image>();
        map.button_home = home;
        // Each dot sits 40 pixels right of and above its button. The home button at (100, 980)
        // puts its dot at (140, 1020), and the timers button at (1650, 80) puts its dot at (1690,
        // 120).
        map.dot_info = MenuKit.Ui("Dot_info", home.transform, 140, 1020);
        // Play stands outside the HUD row, which a first run hides.
        map.button_play = MenuKit.Button("Button_Play", panel.transform, map.Button_Play, 960, 120).gameObject;
        map.button_noads = MenuKit.Button("Button_RemoveADS", hud.transform, map.Button_NOADS_iAP, 300, 980).gameObject;
        MenuKit.Button("Button_Store", hud.transform, store.ShowStore, 500, 980);
        MenuKit.Button("Button_Skins", hud.transform, skins.OpenSkinsPanel, 700, 980);
        Button giftButton = MenuKit.Button("Button_Gift", hud.transform, gift.ShowWindow, 900, 980);
        Button achievementsButton = MenuKit.Button("Button_AchivementsPanel", hud.transform, achievements.ShowWindow, 1100, 980);
        map.dot_achivements = MenuKit.Ui("Dot_achievements", achievementsButton.transform, 1140, 1020);
        Button timersButton = MenuKit.Button("Button_Timers", hud.transform, timers.ShowWindow, 1650, 80);
        map.dot_timers = MenuKit.Ui("Dot_timers", timersButton.transform, 1690, 120);
        MenuKit.Button("Button_Settings", hud.transform, settings.ShowWindow, 1820, 80);
        // Both hands start hidden; the map component holds them and decides when they show.
        map.hand = MenuKit.Ui("Hand", panel.transform, 960, 640);
        map.hand.SetActive(false);
        map.hand2 = MenuKit.Ui("Hand2", panel.transform, 1300, 640);
        map.hand2.SetActive(false);
        map.hud_buttons = hud;
        map.sprite_homeButton_d = Sprite.Blank("home_disabled");
        map.sprite_homeButton_n = Sprite.Blank("home");

        // The gift window, and its countdown on the gift button.
        gift.text_timer_window = MenuKit.Text("Text_timer_window", gift.transform);
        // The HUD countdown sits 40 pixels below the gift button at (900, 980).
        gift.text_timer_hud = MenuKit.Text("Text_timer_hud", giftButton.transform, "", 900, 940);
        gift.button_claim = MenuKit.Button("Button_GiftClaim", gift.transform, gift.Claim, 960, 300);
        gift.img_gift = MenuKit.Ui("Img_gift", gift.transform);
        gift.img_coins = MenuKit.Ui("Img_coins", gift.transform);
        gift.img_carrots = MenuKit.Ui("Img_carrots", gift.transform);
        MenuKit.Button("Button_GiftExit", gift.transform, gift.ExitWindow, 1400, 850);

        // A rescued-chick icon, cloned 20 times by the map.
        GameObject icon = MenuKit.Ui("ChickIcon", null);
        icon.AddComponent<Image>().raycastTarget = false;
        ChickIconAddEffect effect = icon.AddComponent<ChickIconAddEffect>();
        effect.radius = 80f;
        // Both motion phases use a fixed step of one sixtieth of a second, with smoothing times of
        // 0.1 and 0.15.
        effect.smoothTime_1 = 0.1f; effect.maxSpeed_1 = 4000f; effect.deltaTime_1 = 1f / 60f;
        effect.smoothTime_2 = 0.15f; effect.maxSpeed_2 = 4000f; effect.deltaTime_2 = 1f / 60f;

        Menu_WindowUnlockLvl unlock = MenuKit.BuildUnlock(canvas);
        Menu_UI_Window_Exit exit = MenuKit.Window<Menu_UI_Window_Exit>("Window_Exit", canvas, true);
        MenuKit.Button("Button_ExitYes", exit.transform, exit.ExitApp, 760, 400);
        MenuKit.Button("Button_ExitNo", exit.transform, exit.ExitWindow, 1160, 400);
        MenuKit.BuildReward(canvas);
        MenuKit.MessageWindow(canvas);

        // The final wiring runs after every window and text exists. The coin, star and queue texts
        // are created inside this call.
        Set(map, ("curveObject", curve), ("bunny", bunny), ("window_unlock", unlock.gameObject), ("prefab_chick_icon", Host.Prefab(icon)),
            ("panel_levelSelect", panel), ("text_coins", MenuKit.Text("Text_coins", panel.transform, "", 1500, 1030)),
            ("text_stars", MenuKit.Text("Text_stars", panel.transform, "", 1700, 1030)),
            ("text_chicksInQueue", MenuKit.Text("Text_chicksInQueue", home.transform, "", 100, 900)));
        map.exitWindow = exit.gameObject;
    }

    // The skin carousel under the map (the camera goes down to it), and its screen.
    static Menu_Skin_Selection BuildSkins(Transform canvas, GameObject camera, GameObject mapPanel, GameObject store)
    {
        // The skins object sits at y = -118, below the map, and the camera's skin-selection
        // position of y = -150 brings it into view.
        Menu_Skin_Selection skins = Add<Menu_Skin_Selection>("SkinSelection", null, new Vector3(0, -118, 0));
        skins.skinsContainer = Make("SkinsContainer", skins.transform, new Vector3(52.2f, -150, 0));
        // Four skin slots, 30 units apart, each given its index, a white colour when unlocked and
        // black when locked, and a lock object.
        for (int i = 0; i < 4; i++)
        {
            GameObject slot = MenuKit.SkinSprite("Skin_" + i, skins.skinsContainer.transform, new Vector3(52.2f + 30 * i, -150, 0));
            Menu_SkinSlotController controller = slot.AddComponent<Menu_SkinSlotController>();
            controller.idx = i;
            controller.color_unlocked = Color.white;
            controller.color_locked = Color.black;
            controller.img_lock = Make("Lock", slot.transform, new Vector3(52.2f + 30 * i, -150, 0));
        }
        GameObject panel = MenuKit.Ui("Panel_SkinSelection", canvas);
        CanvasGroup group = panel.AddComponent<CanvasGroup>();
        // The panel starts invisible and lets taps pass through until it is opened.
        group.alpha = 0; group.interactable = false; group.blocksRaycasts = false;
        panel.AddComponent<Animator>();
        skins.cam_go = camera;
        skins.menu_lvlSelection = mapPanel;
        skins.menu_skinSelection = panel;
        skins.menu_Store = store;
        skins.pos_cam_lvlSel = new Vector3(0, 0, -10);
        skins.pos_cam_skinSel = new Vector3(0, -150, -10);
        skins.color_sky_lvlSelect = new Color(0.5f, 0.8f, 1f);
        skins.color_sky_skinSelect = new Color(0.2f, 0.2f, 0.4f);
        skins.camSpeed = 600f;
        skins.camZoomSpeed = 5f;
        skins.colorChangeSpeed = 5f;
        skins.sprites_logo = Enumerable.Range(0, 4).Select(i => Sprite.Blank("skin_logo_" + i)).ToList();
        skins.logo = MenuKit.Ui("Logo_skin", panel.transform, 960, 900);
        skins.logo.AddComponent<Image>();
        skins.logo.AddComponent<Animator>();
        skins.text_coins = MenuKit.Text("Text_skin_coins", panel.transform, "", 1700, 1030);
        MenuKit.Button("Button_SkinLeft", panel.transform, skins.NextLeft, 200, 540);
        MenuKit.Button("Button_SkinRight", panel.transform, skins.NextRight, 1720, 540);
        Button buy = MenuKit.Button("Button_SkinBuy", panel.transform, skins.Buy, 960, 200);
        skins.text_button_buy = MenuKit.Text("Text_skin_buy", buy.transform, "", 960, 220);
        skins.text_price = MenuKit.Text("Text_skin_price", buy.transform, "", 960, 180);
        skins.icon_checkmark = MenuKit.Ui("Icon_checkmark", buy.transform, 960, 200);
        MenuKit.Button("Button_SkinBack", panel.transform, skins.OpenLvlSelectionPanel, 100, 980);
        return skins;
    }

    /// <summary>The builders' own tools.</summary>
    static class MenuKit
    {
        /// <summary>A UI object at a screen point.</summary>
        public static GameObject Ui(string name, Transform parent, float x = 960, float y = 540)
        {
            // A RectTransform is required for UI layout. Parenting with false and then setting the
            // world position makes x and y absolute screen pixels on the overlay canvas, whatever
            // the parent's position.
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.position = new Vector3(x, y, 0);
            return go;
        }

        public static TextMeshProUGUI Text(string name, Transform parent, string text = "", float x = 960, float y = 540)
        {
            TextMeshProUGUI t = Ui(name, parent, x, y).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        /// <summary>A text on a world-space canvas: where the camera sees it, not on the screen's overlay.</summary>
        public static TextMeshProUGUI WorldText(string name, Transform parent)
        {
            // Placed at the parent's world position so the text sits on its marker; raycasts are
            // off so taps reach the marker's collider.
            TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent, parent.position);
            t.raycastTarget = false;
            return t;
        }

        /// <summary>A button with its image, wired as the inspector wires On Click.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick, float x, float y, bool screen = true)
        {
            // With screen set to false the button is made at its parent's world position instead
            // of a screen point.
            GameObject go = screen ? Ui(name, parent, x, y) : Make(name, parent, parent.position);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            // A null onClick leaves the button unwired, so callers can add a listener after
            // attaching a component that owns the handler.
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        /// <summary>A window that fades in and out through its CanvasGroup and Animator; its backdrop covers the screen.</summary>
        public static T Window<T>(string name, Transform parent, bool hidden) where T : Component
        {
            GameObject go = Ui(name, parent);
            ((RectTransform)go.transform).sizeDelta = new Vector2(1920, 1080);
            go.AddComponent<Image>();
            CanvasGroup group = go.AddComponent<CanvasGroup>();
            // When hidden is false, the CanvasGroup keeps its defaults.
            if (hidden) { group.alpha = 0; group.interactable = false; group.blocksRaycasts = false; }
            go.AddComponent<Animator>();
            return go.AddComponent<T>();
        }

        public static GameObject Popup<T>(string name) where T : Component
        {
            // The object has no parent, and its image ignores raycasts; Host.Prefab receives it
            // along with component T.
            GameObject go = Ui(name, null);
            go.AddComponent<Image>().raycastTarget = false;
            go.AddComponent<T>();
            return Host.Prefab(go);
        }

        /// <summary>A bunny sprite showing the current skin's frame.</summary>
        public static GameObject SkinSprite(string name, Transform parent, Vector3 at)
        {
            GameObject go = Make(name, parent, at);
            go.AddComponent<SpriteRenderer>();
            // The same frame name, bunny_idle, that each sheet variant holds.
            go.AddComponent<PlayerSpriteAnimationHelper>().CurrentSprite = Sprite.Blank("bunny_idle");
            return go;
        }

        public static void MessageWindow(Transform canvas)
        {
            // The message window is built without hiding its group; its header, body and exit
            // button are wired in one call.
            MessageSystem message = Window<MessageSystem>("Window_Message", canvas, false);
            Set(message, ("text_header", Text("Text_header", message.transform, "", 960, 750)),
                ("text_message", Text("Text_message", message.transform, "", 960, 550)),
                ("exitButton", Button("Button_MessageExit", message.transform, message.ExitMessage, 1400, 850).gameObject));
        }

        public static Store BuildStore(Transform canvas)
        {
            Store store = Window<Store>("Store", canvas, false);
            Transform s = store.transform;
            // Amounts for packs 0 to 4; pack 4 has both a coin amount and a carrot amount.
            store.pack_amount_0 = 50; store.pack_amount_1 = 50; store.pack_amount_2 = 400; store.pack_amount_3 = 600;
            store.pack_amount_4_coins = 800; store.pack_amount_4_carrots = 400;
            // Each call captures its own n, so every pack button calls BuyPack with its own pack
            // number.
            Button Pack(int n, float x, float y) => Button("Button_pack_" + n, s, () => store.BuyPack(n), x, y);
            GameObject removeAds = Ui("Pack_removeADS", s, 1500, 300);
            // Pack 4's button is moved under the remove-ads pack with its world position kept, so
            // it stays at (1500, 300).
            Pack(4, 1500, 300).transform.SetParent(removeAds.transform, true);
            Button ad0 = Pack(0, 400, 700), ad1 = Pack(1, 800, 700);
            Pack(2, 1200, 700); Pack(3, 1600, 700); Pack(5, 700, 300);
            Set(store, ("adButton", ad0), ("adButton2", ad1),
                ("img_ad", Ui("Img_ad", ad0.transform, 400, 700)), ("img_dots", Ui("Img_dots", ad0.transform, 400, 700)),
                ("img_ad_2", Ui("Img_ad_2", ad1.transform, 800, 700)), ("img_dots_2", Ui("Img_dots_2", ad1.transform, 800, 700)),
                ("pack_remove_ads", removeAds),
                ("text_amount_0", Text("Text_amount_0", ad0.transform, "", 400, 750)), ("text_amount_1", Text("Text_amount_1", ad1.transform, "", 800, 750)),
                ("text_amount_2", Text("Text_amount_2", s, "", 1200, 750)), ("text_amount_3", Text("Text_amount_3", s, "", 1600, 750)),
                ("text_amount_4_0", Text("Text_amount_4_0", s, "", 650, 350)), ("text_amount_4_1", Text("Text_amount_4_1", s, "", 750, 350)),
                ("text_price_pack_2", Text("Text_price_pack_2", s, "", 1200, 650)), ("text_price_pack_3", Text("Text_price_pack_3", s, "", 1600, 650)),
                ("text_price_noADS", Text("Text_price_noADS", removeAds.transform, "", 1500, 250)),
                ("text_price_special", Text("Text_price_special", s, "", 700, 250)),
                ("text_percentOff", Text("Text_percentOff", s, "", 850, 350)),
                ("text_specialOfferTitle", Text("Text_specialOfferTitle", s, "", 700, 400)));
            Button("Button_StoreExit", s, store.HideStore, 1800, 950);
            return store;
        }

        public static void BuildReward(Transform canvas)
        {
            RewardWindow reward = Window<RewardWindow>("RewardWindow", canvas, false);
            Transform r = reward.transform;
            Set(reward, ("text_header", Text("Text_reward_header", r, "", 960, 800)), ("text_message", Text("Text_reward_message", r, "", 960, 650)),
                ("text_Amount_1", Text("Text_Amount_1", r, "", 860, 500)), ("text_Amount_2", Text("Text_Amount_2", r, "", 1060, 500)));
            // Each name is used both as the object's name and as the key given to Set. Each object
            // starts inactive.
            foreach (string anim in new[] { "carrotDoublerAnim", "carrotAnim", "coinAnim", "coin1Anim", "coin2Anim", "removeadsAnim", "specialOfferCoinsAnim", "unlockLvlAnim" })
            {
                GameObject go = Ui(anim, r);
                go.SetActive(false);
                Set(reward, (anim, go));
            }
            Button("Button_Claim", r, reward.Button_Claim, 960, 300);
        }

        public static AchievementPanel BuildAchievements(Transform canvas)
        {
            AchievementPanel panel = Window<AchievementPanel>("Panel_Achievements", canvas, true);
            List<GameObject> crowns = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                // The button is created unwired, because its click handler belongs to the crown
                // component attached right after. Crowns sit at x 760 and 1160, 200 pixels either
                // side of the centre.
                Achievement_CrownController crown = Button("Crown_" + i, panel.transform, null, 760 + 400 * i, 540).gameObject.AddComponent<Achievement_CrownController>();
                crown.GetComponent<Button>().onClick.AddListener(crown.CollectCrown);
                crown.sprite_locked = Sprite.Blank("crown_locked");
                crown.sprite_unlocked = Sprite.Blank("crown_unlocked");
                crown.sprite_collected = Sprite.Blank("crown_collected");
                crowns.Add(crown.gameObject);
            }
            Set(panel, ("crowns", crowns));
            Button("Button_AchievementsExit", panel.transform, panel.ExitWindow, 1400, 850);
            Button("Button_GooglePlay", panel.transform, panel.ShowGPGSUI, 960, 250);
            return panel;
        }

        public static Menu_UI_Window_TImers BuildTimers(Transform canvas)
        {
            Menu_UI_Window_TImers timers = Window<Menu_UI_Window_TImers>("Window_Timers", canvas, true);
            for (int i = 0; i < MapLevels; i++)
            {
                // One card per level, stacked 180 pixels apart from the top: card 0 at y 900, card
                // 1 at 720 and card 2 at 540.
                UI_Timers_Card card = Ui("Card_" + i, timers.transform, 960, 900 - 180 * i).AddComponent<UI_Timers_Card>();
                card.idx = i;
                card.text_level = Text("Text_card_level_" + i, card.transform, "", 700, 900 - 180 * i);
                card.text_time = Text("Text_card_time_" + i, card.transform, "", 1000, 900 - 180 * i);
                card.text_rank = Text("Text_card_rank_" + i, card.transform, "", 1250, 900 - 180 * i);
                card.img_medal = Ui("Img_medal_" + i, card.transform, 600, 900 - 180 * i).AddComponent<Image>();
                card.badge_best = Text("Badge_best_" + i, card.transform, "NEW BEST!", 1400, 900 - 180 * i).gameObject;
            }
            Button("Button_TimersExit", timers.transform, timers.ExitWindow, 1400, 1000);
            Button("Button_Leaderboards", timers.transform, timers.ShowLeaderboard, 960, 100);
            return timers;
        }

        public static Menu_Window_Settings BuildSettings(Transform canvas)
        {
            Menu_Window_Settings settings = Window<Menu_Window_Settings>("Window_Settings", canvas, false);
            Transform s = settings.transform;
            settings.sprite_toggle_on = Sprite.Blank("toggle_on");
            settings.sprite_toggle_off = Sprite.Blank("toggle_off");
            // The version text is set here and not read from elsewhere.
            settings.text_version = Text("Text_version", s, "v1.0", 960, 200);
            settings.text_language = Text("Text_language", s, "", 960, 350);
            settings.languagePanel = Ui("Panel_Language", s);
            settings.languagePanel.AddComponent<CanvasGroup>();
            settings.languagePanel.AddComponent<Animator>();
            // Each toggle's Image is given to the settings component, alongside the on and off
            // sprites set above.
            Set(settings, ("img_button_music", Button("Music", s, settings.SetMusicVolume, 700, 600).GetComponent<Image>()),
                ("img_button_sfx", Button("SFX", s, settings.SetSFXVolume, 1200, 600).GetComponent<Image>()));
            Button("Button_SettingsExit", s, settings.ExitWindow, 1400, 850);
            return settings;
        }

        public static Menu_WindowUnlockLvl BuildUnlock(Transform canvas)
        {
            Menu_WindowUnlockLvl unlock = Window<Menu_WindowUnlockLvl>("Window_UnlockLvl", canvas, true);
            Transform u = unlock.transform;
            // The ad images are children of the ad button at the same screen point.
            unlock.adButton = Button("Button_UnlockAD", u, unlock.WatchAD, 1200, 400);
            unlock.img_ad = Ui("Img_unlock_ad", unlock.adButton.transform, 1200, 400);
            unlock.img_dots = Ui("Img_unlock_dots", unlock.adButton.transform, 1200, 400);
            Set(unlock, ("text_level", Text("Text_level", u, "", 960, 800)));
            Text("Text_complete", u, "", 960, 650);
            Button("Button_PlayPrevious", u, unlock.PlayPreviousLevel, 700, 400);
            Button("Button_UnlockExit", u, unlock.Exit, 1400, 850);
            return unlock;
        }
    }
}
