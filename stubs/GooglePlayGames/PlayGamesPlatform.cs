// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): sign-in succeeds,
// each board keeps the score last reported to it, and the board UI prints the boards.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static PlayGamesPlatform instance;
        private readonly SortedDictionary<string, long> boards = new SortedDictionary<string, long>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        /// <summary>Makes the platform Social.Active.</summary>
        public static PlayGamesPlatform Activate()
        {
            instance = instance ?? new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("Signed in to Play Games");
            // Sign-in always succeeds here, while the real platform can call back with false.
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            boards[board] = score;
            Console.WriteLine("Score " + score + " reported to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            // This stub prints the boards instead of opening the Play Games leaderboard screen.
            foreach (KeyValuePair<string, long> board in boards)
            {
                Console.WriteLine("Leaderboard " + board.Key + ": " + board.Value);
            }
        }
    }
}
