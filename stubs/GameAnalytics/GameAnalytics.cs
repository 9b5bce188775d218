// Stand-in for the GameAnalytics SDK namespace (GameAnalyticsSDK), which the scripts only import: one empty type so the using compiles.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics { }
}
