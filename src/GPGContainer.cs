/*
 * Holds the game's achievement ids and per-level time leaderboard ids as compile-time string
 * constants, plus an array that turns a level number into its leaderboard id. Callers either name
 * a constant directly or index leaderboards with a level number. The class has no methods, and its
 * only state is that array. Because the ids are const, the C# compiler copies their values into
 * each caller at build time, so a changed value reaches another assembly only after that assembly
 * is rebuilt.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Static, so it cannot be instantiated. Every member is reached through the type name, for example
/// GPGContainer.leaderboards[3].
/// </summary>
public static class GPGContainer
{

    // Achievement IDs.
    public const string achievement_king_bunny_the_first_xi = "ACHIEVEMENT_ID_XI";
    /// <summary>
    /// The achievement constants are not declared in numeral order (xi comes before iii and i). The
    /// order carries no meaning, because each id is looked up by its constant name. Unlike the
    /// leaderboards, no array gives these ids an index.
    /// </summary>
    public const string achievement_king_bunny_the_first_iii = "ACHIEVEMENT_ID_III";
    /// <summary>
    /// The numeral suffix only tells the constants apart. Nothing in this class links an
    /// achievement to a level number or to a leaderboard.
    /// </summary>
    public const string achievement_king_bunny_the_first_i = "ACHIEVEMENT_ID_I";
    public const string achievement_king_bunny_the_first_vi = "ACHIEVEMENT_ID_VI";
    public const string achievement_king_bunny_the_first_ii = "ACHIEVEMENT_ID_II";
    public const string achievement_king_bunny_the_first_v = "ACHIEVEMENT_ID_V";
    public const string achievement_king_bunny_the_first_x = "ACHIEVEMENT_ID_X";
    public const string achievement_king_bunny_the_first_xii = "ACHIEVEMENT_ID_XII";
    public const string achievement_king_bunny_the_first_viii = "ACHIEVEMENT_ID_VIII";
    public const string achievement_king_bunny_the_first_vii = "ACHIEVEMENT_ID_VII";
    public const string achievement_king_bunny_the_first_iv = "ACHIEVEMENT_ID_IV";
    public const string achievement_king_bunny_the_first_ix = "ACHIEVEMENT_ID_IX";
    /// <summary>
    /// From xiii through xxviii the declarations follow numeral order. A new member of this series
    /// can be added anywhere, because nothing iterates over these constants.
    /// </summary>
    public const string achievement_king_bunny_the_first_xiii = "ACHIEVEMENT_ID_XIII";
    public const string achievement_king_bunny_the_first_xiv = "ACHIEVEMENT_ID_XIV";
    public const string achievement_king_bunny_the_first_xv = "ACHIEVEMENT_ID_XV";
    public const string achievement_king_bunny_the_first_xvi = "ACHIEVEMENT_ID_XVI";
    public const string achievement_king_bunny_the_first_xvii = "ACHIEVEMENT_ID_XVII";
    public const string achievement_king_bunny_the_first_xviii = "ACHIEVEMENT_ID_XVIII";
    public const string achievement_king_bunny_the_first_xix = "ACHIEVEMENT_ID_XIX";
    public const string achievement_king_bunny_the_first_xx = "ACHIEVEMENT_ID_XX";
    public const string achievement_king_bunny_the_first_xxi = "ACHIEVEMENT_ID_XXI";
    public const string achievement_king_bunny_the_first_xxii = "ACHIEVEMENT_ID_XXII";
    public const string achievement_king_bunny_the_first_xxiii = "ACHIEVEMENT_ID_XXIII";
    public const string achievement_king_bunny_the_first_xxiv = "ACHIEVEMENT_ID_XXIV";
    public const string achievement_king_bunny_the_first_xxv = "ACHIEVEMENT_ID_XXV";
    public const string achievement_king_bunny_the_first_xxvi = "ACHIEVEMENT_ID_XXVI";
    public const string achievement_king_bunny_the_first_xxvii = "ACHIEVEMENT_ID_XXVII";
    public const string achievement_king_bunny_the_first_xxviii = "ACHIEVEMENT_ID_XXVIII";
    /// <summary>
    /// Belongs to a different name series from the numbered achievements above. Callers reach it
    /// only by this name.
    /// </summary>
    public const string achievement_decorate_i = "ACHIEVEMENT_ID_DECORATE_I";

    // Leaderboard IDs.
    public const string leaderboardLevel0Time = "LEADERBOARD_ID_LEVEL_0";                     // Level 0 leaderboard ID (basically FTUE).
    /// <summary>
    /// The N in each leaderboardLevelNTime name matches the position of the same value in the
    /// leaderboards array below. Adding a level therefore needs a new constant and a new array
    /// entry at the matching index, or every lookup after the insertion point would return the
    /// wrong level's id.
    /// </summary>
    public const string leaderboardLevel1Time = "LEADERBOARD_ID_LEVEL_1";                     // Level 1 leaderboard ID.
    public const string leaderboardLevel2Time = "LEADERBOARD_ID_LEVEL_2";                     // Level 2 leaderboard ID.
    public const string leaderboardLevel3Time = "LEADERBOARD_ID_LEVEL_3";                     // Level 3 leaderboard ID.
    public const string leaderboardLevel4Time = "LEADERBOARD_ID_LEVEL_4";                     // Level 4 leaderboard ID.
    public const string leaderboardLevel5Time = "LEADERBOARD_ID_LEVEL_5";                     // Level 5 leaderboard ID.
    public const string leaderboardLevel6Time = "LEADERBOARD_ID_LEVEL_6";                     // Level 6 leaderboard ID.
    /// <summary>
    /// Level numbers run from 0 without gaps. The array depends on this, so that entry i is always
    /// level i's id.
    /// </summary>
    public const string leaderboardLevel7Time = "LEADERBOARD_ID_LEVEL_7";                     // Level 7 leaderboard ID.
    public const string leaderboardLevel8Time = "LEADERBOARD_ID_LEVEL_8";                     // Level 8 leaderboard ID.
    public const string leaderboardLevel9Time = "LEADERBOARD_ID_LEVEL_9";                     // Level 9 leaderboard ID.
    public const string leaderboardLevel10Time = "LEADERBOARD_ID_LEVEL_10";                    // Level 10 leaderboard ID.
    public const string leaderboardLevel11Time = "LEADERBOARD_ID_LEVEL_11";                    // Level 11 leaderboard ID.
    public const string leaderboardLevel12Time = "LEADERBOARD_ID_LEVEL_12";                    // Level 12 leaderboard ID.
    public const string leaderboardLevel13Time = "LEADERBOARD_ID_LEVEL_13";                    // Level 13 leaderboard ID.
    public const string leaderboardLevel14Time = "LEADERBOARD_ID_LEVEL_14";                    // Level 14 leaderboard ID.
    public const string leaderboardLevel15Time = "LEADERBOARD_ID_LEVEL_15";                    // Level 15 leaderboard ID.
    public const string leaderboardLevel16Time = "LEADERBOARD_ID_LEVEL_16";                    // Level 16 leaderboard ID.
    /// <summary>
    /// Renaming one of these constants does not change the id that is sent. Only the string value
    /// does, and the array picks up the new value on the next build.
    /// </summary>
    public const string leaderboardLevel17Time = "LEADERBOARD_ID_LEVEL_17";                    // Level 17 leaderboard ID.
    public const string leaderboardLevel18Time = "LEADERBOARD_ID_LEVEL_18";                    // Level 18 leaderboard ID.
    public const string leaderboardLevel19Time = "LEADERBOARD_ID_LEVEL_19";                    // Level 19 leaderboard ID.
    public const string leaderboardLevel20Time = "LEADERBOARD_ID_LEVEL_20";                    // Level 20 leaderboard ID.
    public const string leaderboardLevel21Time = "LEADERBOARD_ID_LEVEL_21";                    // Level 21 leaderboard ID.
    public const string leaderboardLevel22Time = "LEADERBOARD_ID_LEVEL_22";                    // Level 22 leaderboard ID.
    public const string leaderboardLevel23Time = "LEADERBOARD_ID_LEVEL_23";                    // Level 23 leaderboard ID.
    public const string leaderboardLevel24Time = "LEADERBOARD_ID_LEVEL_24";                    // Level 24 leaderboard ID.
    public const string leaderboardLevel25Time = "LEADERBOARD_ID_LEVEL_25";                    // Level 25 leaderboard ID.
    public const string leaderboardLevel26Time = "LEADERBOARD_ID_LEVEL_26";                    // Level 26 leaderboard ID.
    /// <summary>
    /// Two constants with the same value would make two levels report to one leaderboard. Nothing
    /// here checks that the values are distinct.
    /// </summary>
    public const string leaderboardLevel27Time = "LEADERBOARD_ID_LEVEL_27";                    // Level 27 leaderboard ID.
    public const string leaderboardLevel28Time = "LEADERBOARD_ID_LEVEL_28";                    // Level 28 leaderboard ID.
    public const string leaderboardLevel29Time = "LEADERBOARD_ID_LEVEL_29";                    // Level 29 leaderboard ID.
    public const string leaderboardLevel30Time = "LEADERBOARD_ID_LEVEL_30";                    // Level 30 leaderboard ID.
    public const string leaderboardLevel31Time = "LEADERBOARD_ID_LEVEL_31";                    // Level 31 leaderboard ID.
    public const string leaderboardLevel32Time = "LEADERBOARD_ID_LEVEL_32";                    // Level 32 leaderboard ID.
    public const string leaderboardLevel33Time = "LEADERBOARD_ID_LEVEL_33";                    // Level 33 leaderboard ID.
    public const string leaderboardLevel34Time = "LEADERBOARD_ID_LEVEL_34";                    // Level 34 leaderboard ID.
    public const string leaderboardLevel35Time = "LEADERBOARD_ID_LEVEL_35";                    // Level 35 leaderboard ID.
    public const string leaderboardLevel36Time = "LEADERBOARD_ID_LEVEL_36";                    // Level 36 leaderboard ID.
    /// <summary>
    /// Levels past 50 have no id here. Code that computes a level index has to stay within the
    /// array's bounds.
    /// </summary>
    public const string leaderboardLevel37Time = "LEADERBOARD_ID_LEVEL_37";                    // Level 37 leaderboard ID.
    public const string leaderboardLevel38Time = "LEADERBOARD_ID_LEVEL_38";                    // Level 38 leaderboard ID.
    public const string leaderboardLevel39Time = "LEADERBOARD_ID_LEVEL_39";                    // Level 39 leaderboard ID.
    public const string leaderboardLevel40Time = "LEADERBOARD_ID_LEVEL_40";                    // Level 40 leaderboard ID.
    public const string leaderboardLevel41Time = "LEADERBOARD_ID_LEVEL_41";                    // Level 41 leaderboard ID.
    public const string leaderboardLevel42Time = "LEADERBOARD_ID_LEVEL_42";                    // Level 42 leaderboard ID.
    public const string leaderboardLevel43Time = "LEADERBOARD_ID_LEVEL_43";                    // Level 43 leaderboard ID.
    public const string leaderboardLevel44Time = "LEADERBOARD_ID_LEVEL_44";                    // Level 44 leaderboard ID.
    public const string leaderboardLevel45Time = "LEADERBOARD_ID_LEVEL_45";                    // Level 45 leaderboard ID.
    public const string leaderboardLevel46Time = "LEADERBOARD_ID_LEVEL_46";                    // Level 46 leaderboard ID.
    public const string leaderboardLevel47Time = "LEADERBOARD_ID_LEVEL_47";                    // Level 47 leaderboard ID.
    public const string leaderboardLevel48Time = "LEADERBOARD_ID_LEVEL_48";                    // Level 48 leaderboard ID.
    public const string leaderboardLevel49Time = "LEADERBOARD_ID_LEVEL_49";                    // Level 49 leaderboard ID.
    /// <summary>
    /// The last level. Levels 0 through 50 give 51 entries, so the array's Length is 51 and valid
    /// indices are 0 to 50. Indexing with 51 or with a negative level throws
    /// IndexOutOfRangeException. The readonly modifier stops the field from being reassigned, but
    /// not individual elements from being overwritten at run time.
    /// </summary>
    public const string leaderboardLevel50Time = "LEADERBOARD_ID_LEVEL_50";                    // Level 50 leaderboard ID.

    // Leaderboards array to simplify access.
    public static readonly string[] leaderboards = new string[]
    {
        leaderboardLevel0Time,
        leaderboardLevel1Time,
        leaderboardLevel2Time,
        leaderboardLevel3Time,
        leaderboardLevel4Time,
        leaderboardLevel5Time,
        leaderboardLevel6Time,
        leaderboardLevel7Time,
        leaderboardLevel8Time,
        leaderboardLevel9Time,
        leaderboardLevel10Time,
        leaderboardLevel11Time,
        leaderboardLevel12Time,
        leaderboardLevel13Time,
        leaderboardLevel14Time,
        leaderboardLevel15Time,
        leaderboardLevel16Time,
        leaderboardLevel17Time,
        leaderboardLevel18Time,
        leaderboardLevel19Time,
        leaderboardLevel20Time,
        leaderboardLevel21Time,
        leaderboardLevel22Time,
        leaderboardLevel23Time,
        leaderboardLevel24Time,
        leaderboardLevel25Time,
        leaderboardLevel26Time,
        leaderboardLevel27Time,
        leaderboardLevel28Time,
        leaderboardLevel29Time,
        leaderboardLevel30Time,
        leaderboardLevel31Time,
        leaderboardLevel32Time,
        leaderboardLevel33Time,
        leaderboardLevel34Time,
        leaderboardLevel35Time,
        leaderboardLevel36Time,
        leaderboardLevel37Time,
        leaderboardLevel38Time,
        leaderboardLevel39Time,
        leaderboardLevel40Time,
        leaderboardLevel41Time,
        leaderboardLevel42Time,
        leaderboardLevel43Time,
        leaderboardLevel44Time,
        leaderboardLevel45Time,
        leaderboardLevel46Time,
        leaderboardLevel47Time,
        leaderboardLevel48Time,
        leaderboardLevel49Time,
        leaderboardLevel50Time
    };
}
