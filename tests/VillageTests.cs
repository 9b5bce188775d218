/*
 * Covers the chick village and the decorating room by booting the game, setting the progress
 * earlier sessions would leave, and entering the village through the map's Home button. Tests
 * press buttons and tap objects through Program.Run, then read Idle_Controller's houses and
 * chicks, SavingScript and the persisted keys. Reenter goes back to the map and in again, which
 * shows what the village rebuilds from the save. Background time is set up by writing the saved
 * clock strings before pausing or starting a new session.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The chick village (scene 1 after the map's Home button) and the decorating room (scene 55).</summary>
public class VillageTests : GameTest
{
    static SavingScript Save => SavingScript.instance;
    /// <summary>
    /// Read through Instance on every access, because each Reenter builds a new controller.
    /// </summary>
    static Idle_Controller Village => Idle_Controller.Instance;

    static void Do(string command) => Assert.Null(Program.Run(command));
    static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;
    static bool Active(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// The index matches the suffix of the house's buttons and objects, such as Button_plus_0 for
    /// house 0.
    /// </summary>
    static Idle_HouseController House(int idx) => Village.buildings[idx];
    /// <summary>
    /// Returns the sprite's asset name, which tells a house's level look or a furniture piece's
    /// locked state.
    /// </summary>
    static string Look(string name) => GameObject.Find(name).GetComponent<SpriteRenderer>().sprite.name;

    // Boots, sets what earlier sessions left (five levels done), and enters the village from the map.
    void Enter(Action<SavingScript> progress)
    {
        Boot();
        // Five completed levels is the least the map's Home button needs.
        Save.completedLvls = 5;
        progress?.Invoke(Save);
        Host.LoadScene(2);
        Host.Run(0.2f);
        Do("press Button_Home");
        // 0.85 s covers the transition into the village.
        Host.Run(0.85f);
    }

    // Back to the map (saving) and into the village again.
    static void Reenter()
    {
        Do("press Button_Map");
        Host.Run(1f);
        Do("press Button_Home");
        Host.Run(0.85f);
    }

    void BuyFirstHouse()
    {
        // The plus sign opens the house's buy window.
        Do("press Button_plus_0");
        Do("press Button_BuyBuilding");
    }

    [Fact]
    public void RescuedChicksDropInOneByOneGetAHouseAndComeBackThereNextTime()
    {
        Enter(s => { s.chicksInQueue = 2; s.coins = 10; });
        // Counter format: chicks present / room in houses, three digits each; one chick drops in
        // on entry and the next 1.2 s later.
        Assert.Equal("001/000 <sprite=1>", Text("Text_chicks"));
        Host.Run(1.2f);
        Assert.Equal("002/000 <sprite=1>", Text("Text_chicks"));
        BuyFirstHouse();
        // The first house has room for 2, and both queued chicks move in.
        Assert.Equal("002/002 <sprite=1>", Text("Text_chicks"));
        Assert.All(Village.chicks, c => Assert.Equal(0, c.buildingIdx));
        Assert.True(Village.chicks[0].transform.Find("Heart").gameObject.activeSelf);

        Reenter();
        Assert.Equal(2, Village.chicks.Count);
        Assert.Equal(2, House(0).chicks);
        // On the next visit both chicks start at their house's x of 150.
        Assert.All(Village.chicks, c => Assert.Equal(150f, c.transform.position.x));
    }

    [Fact]
    public void ChicksHopAndWanderAroundTheirHouseAndTheHeartShowsForASecond()
    {
        Enter(s => { s.chicksInQueue = 1; s.coins = 10; });
        BuyFirstHouse();
        Idle_ChickController chick = Village.chicks[0];
        GameObject heart = chick.transform.Find("Heart").gameObject;
        Assert.True(heart.activeSelf);
        Host.Run(1.1f);
        // The heart hides after about a second.
        Assert.False(heart.activeSelf);
        Reenter();
        chick = Village.chicks[0];
        float lowest = float.MaxValue, highest = float.MinValue;
        // Over 600 frames the chick's height changes by more than 1, so it hops.
        for (int i = 0; i < 600; i++)
        {
            Host.Step();
            lowest = Math.Min(lowest, chick.transform.position.y);
            highest = Math.Max(highest, chick.transform.position.y);
        }
        Assert.True(highest - lowest > 1f);
        // It stays within 40 of the house at 150.
        Assert.InRange(chick.transform.position.x, 110f, 190f);
    }

    [Fact]
    public void LeavingWhileChicksDropKeepsEachChickOnce()
    {
        Enter(s => s.chicksInQueue = 3);
        Do("press Button_Map");
        Host.Run(1f);
        // Leaving mid-drop loses no chick: the placed ones plus the queue still make 3.
        Assert.Equal(3, Save.chicks + Save.chicksInQueue);
        Do("press Button_Home");
        Host.Run(4f);
        // On the next visit all 3 are placed once each, with none counted twice.
        Assert.Equal(3, Save.chicks);
        Assert.Equal(3, Village.chicks.Count);
    }

    [Fact]
    public void HousesAreBoughtWithEnoughLevelsAndUpgradedWithCoins()
    {
        Enter(s => s.coins = 30);
        Do("press Button_plus_2");
        Assert.Equal("House locked", Text("Text_header"));
        // House 2 needs 10 completed stages.
        Assert.Equal("Complete more stages to build this house. Stages needed: 10!", Text("Text_message"));
        Do("press Button_MessageExit");
        Host.Run(1f);
        Do("press Button_plus_1");
        Assert.Equal("20 <sprite=0>", Text("Text_buy_price"));
        Do("press Button_BuyBuilding");
        // House 1 costs 20, so 30 - 20 leaves 10, and the village now has room for 2 chicks.
        Assert.Equal(10, Save.coins);
        Assert.Equal("000/002 <sprite=1>", Text("Text_chicks"));

        // The upgrade button exists only after the info is opened.
        Assert.Equal("no button Button_Upgrade_1\n", Program.Run("press Button_Upgrade_1"));
        Do("press Button_info_more_1");
        Assert.Equal("4 <sprite=0>", Text("Text_upgrade_price_1"));
        Do("press Button_Upgrade_1");
        Assert.Equal(6, Save.coins);
        Assert.Equal(2, House(1).carrots_per_cycle);
        // One upgrade for 4 coins leaves 6, and makes house 1 grow 2 carrots per cycle with room
        // for 4 chicks.
        Assert.Equal("000/004 <sprite=1>", Text("Text_chicks"));
        Do("press Button_info_more_1");
        Host.Run(1f);
        // Pressing info again hides the upgrade button after the fade.
        Assert.False(Active("Button_Upgrade_1"));
    }

    [Fact]
    public void ShortOfCoinsAHouseIsNeitherBoughtNorUpgradedAndEveryFifthLevelChangesItsLook()
    {
        Enter(s => s.coins = 15);
        Do("press Button_plus_1");
        Do("press Button_BuyBuilding");
        Assert.Equal("金币数量不足", YAdsController.Toasts.Last());
        Assert.Equal(0, House(1).lvl);
        // 15 coins are below house 1's price of 20, so the buy is refused with a toast and nothing
        // changes.
        Assert.Equal(15, Save.coins);

        BuyFirstHouse();
        Assert.Equal("house_1", Look("Building_0"));
        // 40 coins pay the four upgrades at 4, 8, 12 and 16, taking the house from level 1 to 5.
        Save.coins = 4 + 8 + 12 + 16;
        Do("press Button_info_more_0");
        for (int i = 0; i < 5; i++) Do("press Button_Upgrade_0");
        Assert.Equal(5, House(0).lvl);
        Assert.Equal("house_2", Look("Building_0"));
        // The fifth press finds no coins and adds the second toast; level 5 switches the look to
        // house_2.
        Assert.Equal(2, YAdsController.Toasts.Count);
        Assert.Equal(0, Save.coins);
    }

    [Fact]
    public void HousesWithChicksGrowCarrotsThatATapSendsToTheHud()
    {
        Enter(s => { s.chicksInQueue = 1; s.coins = 30; });
        BuyFirstHouse();
        Do("press Button_plus_1");
        Do("press Button_BuyBuilding");
        Host.Run(15.5f);
        // Only a house with a chick grows carrots, and the first is ready by 15.5 s.
        Assert.True(Active("Claim_carrot_0"));
        Assert.False(Active("Claim_carrot_1")); // no chick lives there
        Do("tap Building_0");
        Assert.False(Active("Claim_carrot_0"));
        Host.Run(4f);
        // A claimed carrot reaches the HUD after it flies there, about 4 s later.
        Assert.Equal(1, Save.carrots);
        Assert.Equal("001 <sprite=2>", Text("Text_carrots"));
        Host.Run(15f);
        // The next carrot can also be claimed by tapping Diamond_0.
        Do("tap Diamond_0");
        Host.Run(4f);
        Assert.Equal(2, Save.carrots);
    }

    [Fact]
    public void CarrotsGrowWhileTheGameIsInTheBackground()
    {
        Enter(s => { s.chicksInQueue = 1; s.coins = 10; });
        BuyFirstHouse();
        Host.Run(60f);
        // This claims the carrot grown during the 60 s, so one ready on return must have grown
        // while away.
        Do("tap Building_0");
        Host.Pause(true);
        // Two minutes away, as the clock the save keeps shows on coming back.
        SaveSystem.SetString("DateString", DateTime.Now.AddMinutes(-2).ToBinary().ToString());
        Host.Pause(false);
        Host.Run(0.5f);
        Assert.True(Active("Claim_carrot_0"));
    }

    [Fact]
    public void FoodSlotsGiveFoodThenTheRefillCountsDownAlsoWhileTheGameIsClosed()
    {
        Enter(s => s.coins = 10);
        BuyFirstHouse();
        Reenter();
        for (int i = 0; i < 16; i++) Do("tap FoodSlot_" + i);
        // With one house built: 16 × 2 + 2 = 34 food.
        Assert.Equal(16 * 2 + 2, Save.food); // two per slot, two per built house
        Assert.Equal("02:00", Text("Text_refillTime"));
        // The ad buttons are disabled here.
        Assert.StartsWith("button Button_refillAD is not", Program.Run("press Button_refillAD"));
        Assert.StartsWith("button Button_buyFoodAD is not", Program.Run("press Button_buyFoodAD"));
        Host.Run(5f);
        Assert.Equal("01:55", Text("Text_refillTime"));

        Quit();
        SaveSystem.SetString("DateString_Idle", DateTime.Now.AddSeconds(-100).ToBinary().ToString());
        // Written to disk so that the new session reads the time set back.
        SaveSystem.SaveToDisk();
        NewRun();
        // 120 s - 5 s before quitting - 100 s away = 15 s left.
        Assert.Equal("00:15", Text("Text_refillTime"));
        Host.Run(16f);
        Assert.False(Active("Panel_refill"));
        // When the refill ends all 16 slots hold food again.
        Assert.Equal(16, GameObject.Find("Panel_Food").GetComponent<Idle_UIFoodPanel>().activeFoods);
    }

    [Fact]
    public void ArrowsAndHouseSignsMoveTheCameraAndEachSceneButtonSavesFirst()
    {
        // A count of 1 skips the first-visit hand, which would move the camera to house 0.
        Enter(s => s.idlePanelOpenedCount = 1);
        Do("press Button_ArrowLeft");
        Host.Run(2f);
        Assert.Equal(-150f, Camera.main.transform.position.x, 0);
        Do("press Button_plus_1");
        Host.Run(2f);
        // A house's plus sign centres the camera on it, 300 for house 1.
        Assert.Equal(300f, Camera.main.transform.position.x, 0);
        foreach (var (button, scene) in new[] { ("Button_Ikea", 55), ("Button_Exit", 1), ("Button_Map", 2) })
        {
            // Setting carrots to the scene number and finding that number in A1 afterwards shows
            // each button saved before leaving.
            Save.carrots = scene;
            Do("press " + button);
            Host.Run(1f);
            Assert.Equal(scene, Host.ActiveScene);
            Assert.Equal(scene, SaveSystem.GetInt("A1"));
        }
    }

    [Fact]
    public void FurnitureBoughtWithCarrotsLightsUpFillsTheRoomAndAtFullReportsTheDecorator()
    {
        Boot();
        Save.carrots = 11;
        Host.LoadScene(55);
        Host.Run(0.2f);
        Assert.Equal("0%", Text("Text_slider_0"));
        Do("press Button_Furniture_2");
        Assert.Equal("furniture_2", Look("Furniture_2"));
        Assert.Equal("33%", Text("Text_slider_0"));
        // Furniture 2 costs 6: 11 - 6 = 5 carrots, and one of three pieces shows 33%.
        Assert.Equal("005 <sprite=2>", Text("Text_carrots"));
        Do("press Button_Furniture_1");
        // Two of three pieces is 66%, and no achievement is reported before the room is full.
        Assert.Equal("66%", Text("Text_slider_0"));
        Assert.Empty(Social.ReportedAchievements);
        Do("press Button_Furniture_0");
        Assert.Equal("金币数量不足", YAdsController.Toasts.Last());
        // The carrots left are too few for the last piece, so it stays locked.
        Assert.Equal("furniture_0_locked", Look("Furniture_0"));

        Save.carrots = 2;
        Do("press Button_Furniture_0");
        Assert.Equal("100%", Text("Text_slider_0"));
        // The full room reports the decorator achievement.
        Assert.Equal(100.0, Social.ReportedAchievements["YOUR_ACHIEVEMENT_ID_HOME_DECORATOR"]);
        Quit();
        NewRun();
        Host.LoadScene(55);
        Host.Run(0.2f);
        // In the next session the bought piece has no button and keeps its bought look.
        Assert.False(Active("Button_Furniture_0"));
        Assert.Equal("furniture_0", Look("Furniture_0"));
    }

    [Fact]
    public void FirstVisitAfterFiveLevelsPointsTheHandAtTheFirstHouseWhichIsAlwaysAffordable()
    {
        Enter(s => s.coins = 3);
        Assert.True(Active("Hand_buyBuilding"));
        Host.Run(2f);
        // On a first visit the hand points at house 0 and the camera moves to its x of 150.
        Assert.Equal(150f, Camera.main.transform.position.x, 0);
        Do("press Button_plus_0");
        Assert.False(Active("Hand_buyBuilding"));
        // House 0 costs 3 coins, which the test's 3 coins just cover.
        Assert.Equal("3 <sprite=0>", Text("Text_buy_price"));
        Do("press Button_BuyBuilding");
        Assert.Equal(0, Save.coins);
        Reenter();
        // Once a house is bought the hand does not come back.
        Assert.False(Active("Hand_buyBuilding"));
    }

    [Fact]
    public void TheIntroStartedFromTheTitleShakesTheCameraWhereTheArrowsLeftIt()
    {
        Enter(s => s.idlePanelOpenedCount = 1);
        Do("press Button_ArrowLeft");
        Host.Run(2f);
        // The title scene's two taps start the intro, as on the first run.
        Do("press Button_Title");
        Host.Run(1.7f);
        Host.Tap();
        Host.Run(0.5f);
        Host.Tap();
        Host.Run(21f);
        Assert.Equal("结束", Text("Text_skip"));
        // The intro's shake stays within 2 of the -150 where the arrow left the camera.
        Assert.InRange(Camera.main.transform.position.x, -152f, -148f);
    }
}
