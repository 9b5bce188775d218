// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local sign-in that succeeds; reported achievements kept in memory; the platform UI calls logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();

        /// <summary>Achievement id → the highest progress (percent) reported for it.</summary>
        public static readonly Dictionary<string, double> ReportedAchievements = new Dictionary<string, double>();

        static Social()
        {
            Host.OnReset += () => { user.authenticated = false; ReportedAchievements.Clear(); };
        }

        public static ILocalUser localUser => user;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedAchievements[achievementID] = ReportedAchievements.TryGetValue(achievementID, out double before) ? Math.Max(before, progress) : progress;
            callback?.Invoke(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            callback?.Invoke(true);
        }

        /// <summary>No descriptions are known to the stand-in: an empty array.</summary>
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            callback?.Invoke(new IAchievementDescription[0]);
        }

        /// <summary>The achievements reported so far.</summary>
        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(ReportedAchievements.Select(a => (IAchievement)new Achievement(a.Key)).ToArray());
        }

        public static void ShowAchievementsUI() { Debug.Log("Social: achievements UI"); }

        public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard UI"); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IAchievementDescription
    {
        string id { get; }
        string title { get; }
        string unachievedDescription { get; }
    }

    public interface IAchievement
    {
        string id { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    /// <summary>The player on this machine; signing in always succeeds.</summary>
    public class LocalUser : ILocalUser
    {
        public string userName => "Player";
        public string id => "local";
        public bool underage => false;
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }
    }

    /// <summary>An achievement as reported: its id.</summary>
    public class Achievement : IAchievement
    {
        public Achievement(string id) { this.id = id; }
        public string id { get; }
    }
}
