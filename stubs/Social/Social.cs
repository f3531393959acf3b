// Stands in for UnityEngine.Social and the Game Center platform: a local player signs in; the achievements and scores
// reported are kept and printed when the leaderboard or achievements UI is shown.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static Dictionary<string, double> achievements = new Dictionary<string, double>();
        static Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board)) scores[board] = new List<long>();
            scores[board].Add(score);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards:");
            foreach (var b in scores) Debug.Log("  " + b.Key + ": " + string.Join(", ", b.Value));
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Achievements:");
            foreach (var a in achievements) Debug.Log("  " + a.Key + ": " + a.Value);
        }

        // A new boot of the player starts with nothing reported.
        internal static void Reset()
        {
            achievements.Clear();
            scores.Clear();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    class LocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback) { callback(true); }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform { }
}
