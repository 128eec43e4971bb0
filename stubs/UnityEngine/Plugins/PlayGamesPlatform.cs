// Stand-in for the Google Play Games plug-in (GooglePlayGames): a local player, boards kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        public ILocalUser localUser { get; } = new LocalUser();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void ShowLeaderboardUI(string boardId)
        {
            Console.WriteLine($"[Leaderboard {boardId}] " + (bestScores.TryGetValue(boardId, out var score) ? $"{localUser.userName}: {score}" : "no scores yet"));
        }

        public void ReportScore(long score, string boardId, Action<bool> callback)
        {
            // Kept in memory, highest score per board, and always reported as success; the real
            // plug-in sends it to Google Play, where it can fail.
            if (!bestScores.TryGetValue(boardId, out var best) || score > best)
            {
                bestScores[boardId] = score;
            }
            callback(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    internal static class Placeholder
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    internal static class Placeholder
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    internal static class Placeholder
    {
    }
}
