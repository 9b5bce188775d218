/*
 * Keeps the game's progress, currency, settings and gift timer in one object that persists across
 * scenes, and moves them to and from SaveSystem under short keys such as "A1", or "A6_" plus an
 * index. SaveAllData lets listeners of saveAllDataEvent store their own state, stamps the current
 * time, writes every field through Save and then calls SaveSystem.SaveToDisk. LoadAllData mirrors
 * this with loadAllDataEvent and Load. LoadTime or CheckTimeOnPause turns the stored time stamp
 * into secondsDifference, and Load subtracts it once from the gift timer. A one-second coroutine
 * counts that timer down and raises giftTimerEvent, and two helpers turn an int[,] into Base64
 * text and back.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;
using UnityEngine.SceneManagement;

public class SavingScript : MonoBehaviour
{

    [Header("Resources Variables")]
    public int carrots;
    public int stars;
    public int coins;
    public int chicks;
    public int food;

    public int chicksInQueue;
    public int chicksFromLastLvl;
    public int chicksMax;

    public int foodAmountToAdd;
    public int coinsAmountToAdd;
    public int carrotsAmountToAdd;



    [Header("Levels Variables")]
    public List<int> revivePrice;
    public List<int> unlockPrice;

    /// <summary>
    /// Each of these lists is saved and loaded index by index over its current Count, so list
    /// lengths come from the Inspector and Load never changes them; stored entries past the end are
    /// ignored and entries with no stored value read 0.
    /// </summary>
    public List<int> starsCollected;
    public List<int> crownsCollected;
    public List<int> crownsUnlocked;
    public List<float> best_Times;

    [Header("Map Variables")]
    public int activeLvl;
    public int targetLvl;
    public int completedLvls;
    public int actualPlayingLvl;

    public float bezierProgress;

    public List<int> starsToUnlockMap;
    public List<int> unlockedLocks;

    public int firstSession;

    public int removedADS;
    public int carrotDoubler_iap;
    public int idlePanelOpenedCount;

    public int gameRated;
    public int gameRateCancel;

    public List<int> furnituresUnlocked;

    private DateTime currentDate;
    private DateTime oldDate;
    public DateTime giftDate;

    public TimeSpan normalTimeDifference;
    /// <summary>
    /// Whole seconds between the stored "DateString" stamp and now, set by LoadTime and
    /// CheckTimeOnPause; it is 0 when no stamp exists.
    /// </summary>
    public int secondsDifference;

    public bool openMapAfterVictory;

    public static SavingScript instance;


    public int musicMuted;
    public int sfxMuted;


    public int lastCheckpoint_idx;

    public int buildedHouses;
    public int housesLvl;



    public int x2ADUsed;


    /// <summary>
    /// When false, SaveAllData does nothing at all, not even raising the event or writing the time
    /// stamp.
    /// </summary>
    public bool canSave = true;

    //skins
    public int currentPlayerSkin;
    public List<int> unlockedSkins;
    public List<int> skinsPrices;


    //CHICKEN BOX
    public int giftIdx;


    /// <summary>
    /// -1 is the default both here and in Load when key "A29" is missing.
    /// </summary>
    public int newBestScore = -1;

    [Header("Other Variables")]
    public bool openMenuFromAnim = true;


    [Header("Other Variables")]
    public bool openMapFromIdle = true;
    /// <summary>
    /// Seconds left until the gift is ready; 21600 is six hours, the same default Load uses for
    /// "A33".
    /// </summary>
    public int timerGift = 21600;


    public int giftValue = 10;

    /// <summary>
    /// Set to 1 by the first Load that subtracts offline time, so later loads in the same run, such
    /// as a reload after a pause, do not subtract secondsDifference again.
    /// </summary>
    private int timerReducedByOffline = 0;

    /// <summary>
    /// Guards StartTimerCoroutine so only one GiftTimer runs at a time; StopTimerCoroutine clears
    /// it again.
    /// </summary>
    private bool timerCoroutineStarted = false;

    private Coroutine giftTimerCoroutine;

    public bool interstitialRequested = false;

    public delegate void Delegate();
    public static event Delegate loadAllDataEvent;
    public static event Delegate saveAllDataEvent;

    public static event Delegate giftTimerEvent;


    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Only the first SavingScript becomes instance; any later copy removes its whole
            // GameObject.
            Destroy(gameObject);
        }

    }

    void Start()
    {
        Application.targetFrameRate = 60;
        DontDestroyOnLoad(this.gameObject);

        // Fills secondsDifference from the last stamp, which Load later subtracts from timerGift.
        LoadTime();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The int overload of Random.Range excludes the upper bound, so the value is 10 to 39;
        // Load replaces it with the stored "A35" value when a save exists.
        giftValue = UnityEngine.Random.Range(10, 40);
        StartTimerCoroutine();
    }


    void OnApplicationQuit()
    {
        StopTimerCoroutine();

        // Notifications are requested only when three or more levels are completed.
        if (completedLvls > 2)
        {
            Notifications.Instance.RequestAndroidNotifications();
            Notifications.Instance.RequestiOSNotifications();
        }
        SaveAllData();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pause 
        if (pauseStatus == true)
        {
            // On pause the data is saved first and notifications are requested after it.
            SaveAllData();
            if (completedLvls > 2)
            {
                Notifications.Instance.RequestAndroidNotifications();
                Notifications.Instance.RequestiOSNotifications();
            }
        }
        else
        {
            // On resume, data is reloaded only when the app has run more than 60 s since startup
            // and more than 60 s have passed since the saved stamp; shorter pauses keep the
            // in-memory state.
            if (Time.realtimeSinceStartup > 60f)
            {
                if(CheckTimeOnPause() > 60)
                {
                    LoadAllData();
                    LoadTime();
                }
            }
        }
    }

    /// <summary>
    /// Sums starsCollected over all entries, and an empty list gives 0. The local stars shadows the
    /// stars field, which stays unchanged.
    /// </summary>
    public int CountingStars()//Get all stars in all levels
    {
        int stars = 0;
        for (int i = 0; i < starsCollected.Count; i++)
        {
            stars += starsCollected[i];
        }
        return stars;
    }

    /// <summary>
    /// Does the same computation as LoadTime but also returns the seconds, so OnApplicationPause
    /// can test them.
    /// </summary>
    private int CheckTimeOnPause()
    {
        currentDate = System.DateTime.Now;
        if (SaveSystem.HasKey("DateString"))
        {
            string savedDate = SaveSystem.GetString("DateString");
            long tempOldDate = Convert.ToInt64(savedDate);
            oldDate = DateTime.FromBinary(tempOldDate);

            TimeSpan difference = currentDate.Subtract(oldDate);

            normalTimeDifference = difference;

            // Adds up the parts of the span, e.g. 1 day 2 h 3 min 4 s gives 4 + 180 + 7200 + 86400
            // = 93784; fractions of a second are dropped.
            secondsDifference = difference.Seconds + (difference.Minutes * 60) + (difference.Hours * 60 * 60) + (difference.Days * 60 * 60 * 24);
        }
        else
        {
            secondsDifference = 0;
        }

        return secondsDifference;
    }




    #region OLD SAVING
    public void SaveInt(int integer, string name)
    {
        SaveSystem.SetInt(name, integer);
    }

    public int LoadInt(string name, int defaultValue)
    {
        return SaveSystem.GetInt(name, defaultValue);
    }

    public void SaveFloat(float integer, string name)
    {
        SaveSystem.SetFloat(name, integer);
    }

    public float LoadFloat(string name)
    {
        return SaveSystem.GetFloat(name);
    }


    public void SaveDouble(double Value, string Name)
    {
        // The "R" round-trip format makes parsing the text give back the same double.
        SaveSystem.SetString(Name, Value.ToString("R"));
    }


    public double LoadDouble(string Name)
    {
        double Value = 1;

        // When the text does not parse, TryParse sets Value to 0, so 0 is returned rather than the
        // initial 1.
        double.TryParse(SaveSystem.GetString(Name), out Value);

        return Value;
    }

    public void SaveBool(bool Value, string Name)
    {
        // Stored as 1 for true and 0 for false; LoadBool treats any non-zero int as true.
        SaveSystem.SetInt(Name, Value == false ? 0 : 1);
    }


    public bool LoadBool(string Name)
    {
        return SaveSystem.GetInt(Name) != 0;
    }

    public void SaveString(string Value, string Name)
    {
        SaveSystem.SetString(Name, Value);
    }

    public string LoadString(string Name)
    {
        return SaveSystem.GetString(Name);
    }


    public void SaveDateTime()
    {
        // ToBinary keeps the DateTime kind along with the ticks, so FromBinary in LoadTime
        // rebuilds the same local time.
        SaveSystem.SetString("DateString", DateTime.Now.ToBinary().ToString());
    }

    public void LoadTime()
    {
        currentDate = System.DateTime.Now;
        if (SaveSystem.HasKey("DateString"))
        {
            string savedDate = SaveSystem.GetString("DateString");
            long tempOldDate = Convert.ToInt64(savedDate);
            oldDate = DateTime.FromBinary(tempOldDate);

            TimeSpan difference = currentDate.Subtract(oldDate);

            normalTimeDifference = difference;

            secondsDifference = difference.Seconds + (difference.Minutes * 60) + (difference.Hours * 60 * 60) + (difference.Days * 60 * 60 * 24);
        }
        else
        {
            secondsDifference = 0;
        }
    }


    #endregion

    //FILE SAVING SYSTEM
    public void SaveAllData()
    {
        // saveAllDataEvent is raised first so its handlers can store their values before the time
        // stamp and fields are written, and SaveToDisk runs after every Set call.
        if (canSave == true)
        {
            if (saveAllDataEvent != null)
                saveAllDataEvent();

            SaveDateTime();
            Save();
            SaveSystem.SaveToDisk();
        }
    }

    public void LoadAllData()
    {
        // Each built house counts itself again as it loads.
        buildedHouses = 0;
        if (loadAllDataEvent != null)
            loadAllDataEvent();

        // Handlers of loadAllDataEvent run before Load, so they still see the fields as they were,
        // not the freshly loaded values.
        Load();
    }

    void Save()
    {
        // These key names are the storage format: renaming a key or changing the index suffix
        // scheme makes existing saves load as the defaults given in Load.
        SaveInt(carrots, "A1");
        SaveInt(stars, "A2");
        SaveInt(coins, "A3");
        SaveInt(chicks, "A4");
        SaveInt(chicksMax, "A5");

        for (int i = 0; i < starsCollected.Count; i++)
        {
            SaveInt(starsCollected[i], "A6_" + i);
        }
        SaveInt(targetLvl, "A7");
        SaveInt(completedLvls, "A9");
        SaveInt(chicksInQueue, "A10");
        SaveInt(chicksFromLastLvl, "A11");
        SaveInt(food, "A12");

        SaveInt(firstSession, "A13");
        for (int i = 0; i < unlockedLocks.Count; i++)
        {
            SaveInt(unlockedLocks[i], "A14_" + i);
        }

        SaveFloat(bezierProgress, "A15");
        SaveInt(activeLvl, "A16");

        SaveInt(removedADS, "A17");
        SaveInt(carrotDoubler_iap, "A18");
        SaveInt(idlePanelOpenedCount, "A19");

        SaveInt(musicMuted, "A21");
        SaveInt(sfxMuted, "A22");

        for (int i = 0; i < crownsUnlocked.Count; i++)
        {
            SaveInt(crownsUnlocked[i], "A23_" + i);
        }

        for (int i = 0; i < crownsCollected.Count; i++)
        {
            SaveInt(crownsCollected[i], "A24_" + i);
        }
        SaveInt(housesLvl, "A25");


        for (int i = 0; i < furnituresUnlocked.Count; i++)
        {
            SaveInt(furnituresUnlocked[i], "A26_" + i);
        }

        SaveInt(gameRated, "A27");
        SaveInt(gameRateCancel, "A28");
        SaveInt(newBestScore, "A29");

        //save times
        for (int i = 0; i < best_Times.Count; i++)
        {
            SaveFloat(best_Times[i], "A30_" + i);
        }


        // Index 0 of unlockedSkins is skipped here and in Load, so it always keeps its Inspector
        // value.
        for (int i = 1; i < unlockedSkins.Count; i++)
        {
            SaveInt(unlockedSkins[i], "A31_" + i);
        }

        SaveInt(currentPlayerSkin, "A32");

        //GIFT
        SaveInt(timerGift, "A33");
        SaveInt(giftIdx, "A34");
        SaveInt(giftValue, "A35");
    }

    void Load()
    {
        // "A1" marks an existing save. Without it every field keeps its current value, and only
        // the volume toggles are applied.
        if (SaveSystem.HasKey("A1") == true)
        {
            carrots = LoadInt("A1", 0);
            stars = LoadInt("A2", 0);
            coins = LoadInt("A3", 0);
            chicks = LoadInt("A4", 0);
            chicksMax = LoadInt("A5", 0);

            for (int i = 0; i < starsCollected.Count; i++)
            {
                starsCollected[i] = LoadInt("A6_" + i, 0);
            }
            targetLvl = LoadInt("A7", 0);
            completedLvls = LoadInt("A9", 0);

            chicksInQueue = LoadInt("A10", 0);
            chicksFromLastLvl = LoadInt("A11", 0);
            food = LoadInt("A12", 0);

            firstSession = LoadInt("A13", 0);
            for (int i = 0; i < unlockedLocks.Count; i++)
            {
                unlockedLocks[i] = LoadInt("A14_" + i, 0);
            }

            bezierProgress = LoadFloat("A15");

            // -1 is the active level used when no value is stored.
            activeLvl = LoadInt("A16", -1);

            removedADS = LoadInt("A17", 0);
            carrotDoubler_iap = LoadInt("A18", 0);
            idlePanelOpenedCount = LoadInt("A19", 0);

            musicMuted = LoadInt("A21", 0);
            sfxMuted = LoadInt("A22", 0);

            for (int i = 0; i < crownsUnlocked.Count; i++)
            {
                crownsUnlocked[i] = LoadInt("A23_" + i, 0);
            }

            for (int i = 0; i < crownsCollected.Count; i++)
            {
                crownsCollected[i] = LoadInt("A24_" + i, 0);
            }
            housesLvl = LoadInt("A25", 0);

            for (int i = 0; i < furnituresUnlocked.Count; i++)
            {
                furnituresUnlocked[i] = LoadInt("A26_" + i, 0);
            }

            gameRated = LoadInt("A27", 0);
            gameRateCancel = LoadInt("A28", 0);

            newBestScore = LoadInt("A29", -1);

            //load times
            for (int i = 0; i < best_Times.Count; i++)
            {
                best_Times[i] = LoadFloat("A30_" + i);
            }


            for(int i = 1; i < unlockedSkins.Count; i++)
            {
                unlockedSkins[i] = LoadInt("A31_" + i, 0);
            }

            currentPlayerSkin = LoadInt("A32", 0);

            //gift
            timerGift = LoadInt("A33", 6 * 60 * 60);

            // Example: a stored timer of 300 and 500 s offline gives -200, which is clamped to 0,
            // so the gift is ready right away.
            if (timerReducedByOffline == 0)
            {
                timerGift -= secondsDifference;

                if (timerGift < 0)
                {
                    timerGift = 0;
                }
                timerReducedByOffline = 1;
            }
            
            giftIdx = LoadInt("A34", 0);
            giftValue = LoadInt("A35", 10);
        }

        // Runs whether or not a save exists, so SoundManager matches musicMuted and sfxMuted after
        // every Load.
        SetVolumeTogglesOnStart();
    }

    public void StartTimerCoroutine()
    {
        if(timerCoroutineStarted == false)
        {
            timerCoroutineStarted = true;
            giftTimerCoroutine = StartCoroutine(GiftTimer());
        }
    }

    public void StopTimerCoroutine()
    {
        timerCoroutineStarted = false;

        if (giftTimerCoroutine != null)
        {
            StopCoroutine(giftTimerCoroutine);
            giftTimerCoroutine = null;
        }
    }

    /// <summary>
    /// Raises giftTimerEvent before each wait, so listeners get one call right away and then one
    /// per second. The timer stops decreasing at 0, but the loop keeps running until
    /// StopTimerCoroutine.
    /// </summary>
    IEnumerator GiftTimer()
    {
        WaitForSeconds oneSecond = new WaitForSeconds(1f);
        while (true)
        {
            if(giftTimerEvent != null)
                giftTimerEvent();
            yield return oneSecond;
            if(timerGift > 0)
            {
                timerGift--;
            }
        }
    }

    /// <summary>
    /// A value of 1 means muted; any other value unmutes.
    /// </summary>
    void SetVolumeTogglesOnStart()
    {
        if (musicMuted == 1)
        {
            SoundManager.Instance.MuteMusic(true);
        }
        else
        {
            SoundManager.Instance.MuteMusic(false);
        }
        if (sfxMuted == 1)
        {
            SoundManager.Instance.MuteSFX(true);
        }
        else
        {
            SoundManager.Instance.MuteSFX(false);
        }

    }


    /// <summary>
    /// Copies from the current positions in 32 KB chunks until Read returns 0; neither stream is
    /// rewound or closed.
    /// </summary>
    public static void CopyStream(Stream input, Stream output)
    {
        byte[] buffer = new byte[32768];
        int bytesRead;
        while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
        {
            output.Write(buffer, 0, bytesRead);
        }
    }


    /// <summary>
    /// Serializes the 2D array with BinaryFormatter into memory and returns the bytes as Base64,
    /// the form loadAnArrayFromString reads.
    /// </summary>
    public string generateAStringFromAnArray(int[,] arrayToSave)
    {
        string saveCode = string.Empty;
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, arrayToSave);
        return Convert.ToBase64String(ms.ToArray());

    }

    public int[,] loadAnArrayFromString(string s)
    {
        BinaryFormatter bf_2 = new BinaryFormatter();
        bf_2.Binder = new IntArrayBinder();
        MemoryStream ms_2 = new MemoryStream(Convert.FromBase64String(s));

        return (int[,])bf_2.Deserialize(ms_2);
    }

    /// <summary>
    /// Maps each type name read from the stream to a Type. Only the full name of int[,] is
    /// accepted, and any other name throws SerializationException, so loadAnArrayFromString can
    /// only return an int[,].
    /// </summary>
    private sealed class IntArrayBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(int[,]).FullName)
            {
                return typeof(int[,]);
            }
            throw new SerializationException("Unexpected type: " + typeName);
        }
    }
}
