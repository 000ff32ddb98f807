// Stand-in for the Google Play Games plug-in, a sign-in service: sign-in always succeeds, and the
// leaderboard is kept in memory and printed.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform {
        Dictionary<string, long> scores = new Dictionary<string, long>();

        public ILocalUser localUser { get; } = new PlayGamesLocalUser();

        /// <summary>
        /// Makes Play Games the platform that Social forwards to; activating again keeps it.
        /// </summary>
        public static void Activate()
        {
            if (!(Social.Active is PlayGamesPlatform))
            {
                Social.Active = new PlayGamesPlatform();
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            Console.WriteLine("score reported: " + score + " to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesLocalUser : ILocalUser {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("signed in");
            callback(true);
        }
    }
}
