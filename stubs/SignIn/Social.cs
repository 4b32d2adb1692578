// Stand-in for Unity's social API (UnityEngine.Social and the UnityEngine.SocialPlatforms
// interfaces), backed by a games sign-in service that lives in this process: it signs in the
// machine's user (Environment.UserName) or refuses when GAME_SIGNIN=refuse (read at each sign-in),
// keeps and prints the reported achievements (`achievement: <id>`) and scores
// (`score: <board> <value>`), and ShowLeaderboardUI prints the boards (`leaderboard: <board>
// <value>`). Lines go through UnityEngine.Engine.Output. Reset() forgets everything.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only the name and id are kept here, while Unity's IUserProfile also has isFriend, state and
    /// image.
    /// </summary>
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    /// <summary>
    /// Unity's ILocalUser also has authenticated, friends, underage and LoadFriends, while here the
    /// signed-in state is read only inside Social.
    /// </summary>
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly StandInLocalUser user = new StandInLocalUser();
        private static readonly List<string> achievements = new List<string>();
        private static readonly List<string> boards = new List<string>();
        private static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>The achievements unlocked so far, in the order they were first reported.</summary>
        public static IList<string> Achievements
        {
            get { return achievements.AsReadOnly(); }
        }

        /// <summary>The best score posted to each board.</summary>
        public static IDictionary<string, long> Scores
        {
            get { return new Dictionary<string, long>(scores); }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool success = user.authenticated && !string.IsNullOrEmpty(achievementID);
            if (success)
            {
                if (progress >= 100.0)
                {
                    if (!achievements.Contains(achievementID))
                    {
                        achievements.Add(achievementID);
                    }
                    Engine.Output("achievement: " + achievementID);
                }
                else
                {
                    Engine.Output("achievement: " + achievementID + " " + progress + "%");
                }
            }
            else
            {
                Engine.Output("signin: achievement " + achievementID + " refused (not signed in)");
            }
            if (callback != null)
            {
                callback(success);
            }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool success = user.authenticated && !string.IsNullOrEmpty(board);
            if (success)
            {
                long best;
                if (!scores.TryGetValue(board, out best))
                {
                    boards.Add(board);
                    scores[board] = score;
                }
                else if (score > best)
                {
                    scores[board] = score;
                }
                Engine.Output("score: " + board + " " + score);
            }
            else
            {
                Engine.Output("signin: score " + board + " refused (not signed in)");
            }
            if (callback != null)
            {
                callback(success);
            }
        }

        public static void ShowLeaderboardUI()
        {
            if (!user.authenticated)
            {
                Engine.Output("signin: leaderboards need a signed-in player");
                return;
            }
            if (boards.Count == 0)
            {
                Engine.Output("leaderboard: no scores");
                return;
            }
            foreach (string board in boards)
            {
                // Each board's best score is printed in the order the boards were first posted,
                // instead of opening a leaderboard screen.
                Engine.Output("leaderboard: " + board + " " + scores[board]);
            }
        }

        /// <summary>Signs out and forgets the achievements, the scores and the Play Games activation
        /// (used by tests).</summary>
        public static void Reset()
        {
            GooglePlayGames.PlayGamesPlatform.Reset();
            user.SignOut();
            achievements.Clear();
            boards.Clear();
            scores.Clear();
        }

        internal static void SignOut()
        {
            if (user.authenticated)
            {
                user.SignOut();
                Engine.Output("signin: signed out");
            }
        }

        private sealed class StandInLocalUser : ILocalUser
        {
            private bool signedIn;
            private string name = string.Empty;
            private string userId = string.Empty;

            public string userName
            {
                get { return name; }
            }

            public string id
            {
                get { return userId; }
            }

            public bool authenticated
            {
                get { return signedIn; }
            }

            public void Authenticate(Action<bool> callback)
            {
                string setting = Environment.GetEnvironmentVariable("GAME_SIGNIN");
                if (setting != null && setting.Trim().Equals("refuse", StringComparison.OrdinalIgnoreCase))
                {
                    SignOut();
                    Engine.Output("signin: refused");
                }
                else
                {
                    signedIn = true;
                    name = Environment.UserName;
                    userId = MakeId(name);
                    Engine.Output("signin: " + name + " (" + userId + ")");
                }
                if (callback != null)
                {
                    // The callback runs before Authenticate returns, whereas a real platform calls
                    // it once its sign-in finishes.
                    callback(signedIn);
                }
            }

            public void SignOut()
            {
                signedIn = false;
                name = string.Empty;
                userId = string.Empty;
            }

            /// <summary>A player id that stays the same for the same user name (FNV-1a of it).</summary>
            private static string MakeId(string userName)
            {
                ulong hash = 14695981039346656037UL;
                foreach (char c in userName ?? string.Empty)
                {
                    hash ^= c;
                    hash *= 1099511628211UL;
                }
                return "g" + (hash % 100000000000000000UL).ToString("D17");
            }
        }
    }
}
