using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The chick village (under the title screen of scene 1) and the decorating room (scene 55).
/// The village's houses stand on the camera's points (150 world units apart): House_0 on point 1,
/// House_1 on point 2, House_2 on point 3; chicks without a house wander around x 0.
/// </summary>
public static partial class Scenes
{
    // ---- scene 1: the village's screen and world; returns the screen ----
    static GameObject BuildVillage(Transform canvas)
    {
        // Idle_UI's Start loads the save, which the food panel's Start must precede and the village
        // controller's Start follow: the scripts start in the order made here.
        GameObject panelIdle = MenuKit.Ui("Panel_Idle", canvas);
        panelIdle.AddComponent<CanvasGroup>();

        // The food panel: 16 food slots (the count the panel assumes) and the refill countdown.
        Idle_UIFoodPanel food = MenuKit.Ui("Panel_Food", panelIdle.transform, 1670, 790).AddComponent<Idle_UIFoodPanel>();
        food.gameObject.AddComponent<Animator>();
        food.refillTimeStart = 120;
        food.refillPanel = MenuKit.Ui("Panel_refill", food.transform, 1670, 790);
        food.slider_refillTime = MenuKit.Ui("Slider_refill", food.refillPanel.transform, 1670, 650).AddComponent<Slider>();
        food.text_refillTime = MenuKit.Text("Text_refillTime", food.refillPanel.transform, "", 1670, 700);
        food.button_refill_ad = MenuKit.Button("Button_refillAD", food.refillPanel.transform, food.RefillByAD, 1670, 600);
        food.refillPanel.SetActive(false);
        food.foodSlots = new List<GameObject>();
        for (int i = 0; i < 16; i++)
        {
            GameObject slot = MenuKit.Ui("FoodSlot_" + i, food.transform, 1580 + 60 * (i % 4), 880 - 60 * (i / 4));
            ((RectTransform)slot.transform).sizeDelta = new Vector2(50, 50);
            slot.tag = "food_slot";
            slot.AddComponent<Image>();
            slot.AddComponent<Animator>();
            slot.AddComponent<Idle_UI_FoodCollectSlot>();
            food.foodSlots.Add(slot);
        }
        MenuKit.Ui("Hand_getFood", food.transform, 1580, 820).AddComponent<Idle_HandGetFood>().gameObject.AddComponent<Image>().raycastTarget = false;
        MenuKit.Button("Button_FoodPanel", panelIdle.transform, food.ShowPanel, 1800, 420);
        MenuKit.Button("Button_FoodPanelExit", food.transform, food.HidePanel, 1850, 940);

        // The HUD, the buy window and the popups that fly to the HUD.
        Idle_UI idleUI = Add<Idle_UI>("Idle_UI");
        GameObject top = MenuKit.Ui("Panel_uiTop", panelIdle.transform);
        Idle_PanelNewBuilding newBuilding = MenuKit.Window<Idle_PanelNewBuilding>("Panel_newBuilding", panelIdle.transform, false);
        Set(newBuilding, ("text_button_buy", MenuKit.Text("Text_buy_price", newBuilding.transform)),
            ("text_upgrade_chicks", MenuKit.Text("Text_new_chicks", newBuilding.transform)),
            ("text_upgrade_diamonds", MenuKit.Text("Text_new_carrots", newBuilding.transform)));
        MenuKit.Button("Button_BuyBuilding", newBuilding.transform, newBuilding.Button_BuyBuilding, 960, 400);
        MenuKit.Button("Button_NewBuildingExit", newBuilding.transform, newBuilding.Exit, 1300, 800);
        Set(idleUI, ("text_coins", MenuKit.Text("Text_coins", top.transform, "", 200, 1030)),
            ("text_chicks", MenuKit.Text("Text_chicks", top.transform, "", 500, 1030)),
            ("text_carrots", MenuKit.Text("Text_carrots", top.transform, "", 800, 1030)),
            ("button_buyfoodAD", MenuKit.Button("Button_buyFoodAD", panelIdle.transform, food.RefillByAD, 1800, 300)));
        idleUI.panel_uiTop = top;
        idleUI.panel_newBuilding = newBuilding.gameObject;
        idleUI.panel_Idle = panelIdle;
        idleUI.popupTarget_buyFood = MenuKit.Ui("Target_food", top.transform, 1100, 1030);
        idleUI.popupTarget_claimDiamonds = MenuKit.Ui("Target_carrots", top.transform, 800, 1030);
        idleUI.hand_buyBuilding = MenuKit.Ui("Hand_buyBuilding", panelIdle.transform, 960, 250);
        idleUI.hand_buyBuilding.SetActive(false);
        idleUI.prefab_food_popup = VillagePopup<FoodPopup>("FoodPopup");
        idleUI.prefab_coin_popup = VillagePopup<CoinPopup>("CoinPopup");
        idleUI.prefab_carrot_popup = VillagePopup<CarrotPopup>("CarrotPopup");
        MenuKit.Button("Button_Map", panelIdle.transform, idleUI.Button_Play, 1800, 80);
        MenuKit.Button("Button_Ikea", panelIdle.transform, idleUI.Button_Ikea, 1600, 80);
        MenuKit.Button("Button_ArrowLeft", panelIdle.transform, idleUI.ArrowLeft, 80, 540);
        MenuKit.Button("Button_ArrowRight", panelIdle.transform, idleUI.ArrowRight, 1840, 540);

        // The village: a floor and three houses (the tutorial house, one to buy with coins, one
        // that needs more levels).
        GameObject villageFloor = Make("Floor", null, new Vector3(0, -125, 0));
        villageFloor.tag = "Floor";
        villageFloor.AddComponent<BoxCollider2D>().size = new Vector2(1200, 10);
        List<Idle_HouseController> houses = new List<Idle_HouseController> { VillageHouse(0, 5, 10), VillageHouse(1, 5, 20), VillageHouse(2, 10, 40) };

        // The chicks: the controller spawns them from the prefab; the prefab holds them still
        // during the spawn animation.
        GameObject chick = Make("Chick");
        chick.AddComponent<SpriteRenderer>();
        chick.AddComponent<Animator>();
        Rigidbody2D body = chick.AddComponent<Rigidbody2D>();
        body.gravityScale = 10f;
        body.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        chick.AddComponent<BoxCollider2D>().size = new Vector2(8, 8);
        GameObject heart = Make("Heart", chick.transform);
        heart.AddComponent<Animator>();
        heart.SetActive(false);
        GameObject check = Make("GroundCheck", chick.transform, new Vector3(0, -4, 0));
        BoxCollider2D checkBox = check.AddComponent<BoxCollider2D>();
        checkBox.isTrigger = true; checkBox.size = new Vector2(6, 1);
        check.AddComponent<Idle_ChickGroundCheck>();
        Set(chick.AddComponent<Idle_ChickController>(), ("heart", heart), ("move_speed", 10f), ("fly_height", 30f));
        Idle_Controller village = Add<Idle_Controller>("Idle_Controller");
        village.buildings = houses;
        village.chicks = new List<Idle_ChickController>();
        Set(village, ("prefab_chick", Host.Prefab(chick)), ("prefab_heart", Host.Prefab(Make("HeartPop"))));
        return panelIdle;
    }

    // A house on camera point idx + 1: its building (tapped to claim carrots), its sign with the
    // "+" button, its info panels and its carrot bubble. price is what the house costs to build.
    static Idle_HouseController VillageHouse(int idx, int stagesToUnlock, int price)
    {
        string n = "_" + idx;
        Vector3 at = new Vector3(150 * (idx + 1), -90, 0);
        Idle_HouseController house = Add<Idle_HouseController>("House" + n, null, at);
        house.idx = idx;
        house.cameraPosIDX = idx + 1;
        house.stagesToUnlock = stagesToUnlock;
        house.upgrade_price = price;
        GameObject building = Make("Building" + n, house.transform, at);
        building.AddComponent<SpriteRenderer>();
        building.AddComponent<SpriteFlasher>();
        BoxCollider2D box = building.AddComponent<BoxCollider2D>();
        box.isTrigger = true; box.size = new Vector2(60, 60);
        building.AddComponent<TouchCheck_building>();
        building.SetActive(false);
        GameObject info = Make("Panel_info" + n, house.transform, at + new Vector3(0, 45, 0));
        GameObject more = Make("Panel_info_more" + n, house.transform, at + new Vector3(60, 45, 0));
        more.AddComponent<Animator>();
        GameObject claim = Make("Claim_carrot" + n, house.transform, at + new Vector3(0, 50, 0));
        Idle_DiamondController diamond = Add<Idle_DiamondController>("Diamond" + n, claim.transform, claim.transform.position);
        diamond.gameObject.AddComponent<Animator>();
        BoxCollider2D bubble = diamond.gameObject.AddComponent<BoxCollider2D>();
        bubble.isTrigger = true; bubble.size = new Vector2(16, 16);
        Set(diamond, ("controller", house.gameObject));
        claim.SetActive(false);
        house.button_plus = MenuKit.Button("Button_plus" + n, house.transform, house.ButtonNewBuilding, 0, 0, false).gameObject;
        MenuKit.Button("Button_info_more" + n, info.transform, house.Button_ExtendPanel, 0, 0, false);
        MenuKit.Button("Button_Upgrade" + n, more.transform, house.Button_Upgrade, 0, 0, false);
        Set(house, ("building_sprite", building), ("panel_info", info), ("panel_info_more", more), ("claim_carrot", claim),
            ("text_lvl", MenuKit.WorldText("Text_house_lvl" + n, info.transform)),
            ("text_carrots_per_cycle", MenuKit.WorldText("Text_carrots_per_cycle" + n, info.transform)),
            ("text_chicks_amount", MenuKit.WorldText("Text_chicks_amount" + n, info.transform)),
            ("text_button_upgrade", MenuKit.WorldText("Text_upgrade_price" + n, more.transform)),
            ("text_upgrade_chicks", MenuKit.WorldText("Text_upgrade_chicks" + n, more.transform)),
            ("text_upgrade_carrots", MenuKit.WorldText("Text_upgrade_carrots" + n, more.transform)),
            ("text_sign", MenuKit.WorldText("Text_sign" + n, house.button_plus.transform)),
            ("slider_lvl", Add<Slider>("Slider_lvl" + n, info.transform)),
            ("slider_carrots", Add<Slider>("Slider_carrots" + n, info.transform)),
            ("image_icon_sign", Add<Image>("Image_icon_sign" + n, house.button_plus.transform)),
            ("sprite_icon_lock", Sprite.Blank("icon_lock")), ("sprite_icon_add", Sprite.Blank("icon_add")),
            ("sprites_house", Enumerable.Range(1, 5).Select(i => Sprite.Blank("house_" + i)).ToList()));
        info.SetActive(false);
        // The panel's Animator starts in its hidden state; with no clips here it is switched off as the hide clip leaves it.
        house.Invoke("SetInfoPanelMoreInactive", 0f);
        return house;
    }

    // An icon that pops out where the screen was touched, rests, then curves to its target (screen pixels).
    static GameObject VillagePopup<T>(string name) where T : Component
    {
        GameObject go = MenuKit.Popup<T>(name);
        Set(go.GetComponent<T>(), ("phase1_speed", 1f), ("phase2_startSpeed", 1f), ("phase2_speed_step", 1f),
            ("radiusMin", 40f), ("radiusMax", 80f), ("height_min", 0.2f), ("height_max", 0.4f),
            ("smoothTime_1", 0.1f), ("maxSpeed_1", 4000f), ("deltaTime_1", 1f / 60f));
        return go;
    }

    // ---- scene 55: the decorating room ----
    /// <summary>Furniture pieces in the room; the room's slider counts them.</summary>
    public const int RoomFurnitures = 3;

    public static void BuildRoom()
    {
        Add<Camera>("Main Camera", null, new Vector3(0, 0, -10)).tag = "MainCamera";
        Add<EventSystem>("EventSystem");
        Add<SystemAchievements>("SystemAchievements");
        Transform canvas = Make("Canvas").AddComponent<Canvas>().transform;
        IkeaMode room = Add<IkeaMode>("IkeaMode");
        room.furnitures = new List<GameObject>();
        room.sprite_furnitures_active = new List<Sprite>();
        room.sprite_furnitures_inactive = new List<Sprite>();
        for (int i = 0; i < RoomFurnitures; i++)
        {
            room.furnitures.Add(Add<SpriteRenderer>("Furniture_" + i, null, new Vector3(-60 + 60 * i, 0, 0)).gameObject);
            room.sprite_furnitures_active.Add(Sprite.Blank("furniture_" + i));
            room.sprite_furnitures_inactive.Add(Sprite.Blank("furniture_" + i + "_locked"));
            Button button = MenuKit.Button("Button_Furniture_" + i, canvas, null, 560 + 400 * i, 300);
            ButtonIkeaUnlock unlock = button.gameObject.AddComponent<ButtonIkeaUnlock>();
            unlock.idx = i;
            unlock.price = 2 * (i + 1);
            unlock.text_price = MenuKit.Text("Text_price_" + i, button.transform, "", 560 + 400 * i, 300);
            button.onClick.AddListener(unlock.Buy);
        }
        room.slider_room_0 = MenuKit.Ui("Slider_room_0", canvas, 960, 950).AddComponent<Slider>();
        room.slider_room_0.maxValue = RoomFurnitures;
        room.sprFlasher_slider_0 = room.slider_room_0.gameObject.AddComponent<ImageFlasher>();
        room.sprFlasher_slider_0.image = room.slider_room_0.gameObject.AddComponent<Image>();
        Set(room, ("text_coins", MenuKit.Text("Text_coins", canvas, "", 200, 1030)),
            ("text_carrots", MenuKit.Text("Text_carrots", canvas, "", 500, 1030)),
            ("text_slider_0", MenuKit.Text("Text_slider_0", canvas, "", 960, 1000)));
        MenuKit.Button("Button_Exit", canvas, room.Exit, 1800, 1000);
    }
}
