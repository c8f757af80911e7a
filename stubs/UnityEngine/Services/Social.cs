// Stand-in for UnityEngine's Social: sign-in and leaderboards are services that are not rebuilt.
// The local user signs in; reported scores are kept in memory per board (the user's best), and
// LoadScores returns them ranked (1 = highest). The native screens print a line.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser _localUser = new LocalUser();
        static readonly Dictionary<string, Dictionary<string, long>> _boards = new Dictionary<string, Dictionary<string, long>>();

        public static ILocalUser localUser { get { return _localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!_localUser.authenticated)
            {
                callback(false);
                return;
            }
            Dictionary<string, long> scores;
            if (!_boards.TryGetValue(board, out scores)) _boards[board] = scores = new Dictionary<string, long>();
            long best;
            if (!scores.TryGetValue(_localUser.id, out best) || score > best) scores[_localUser.id] = score;
            callback(true);
        }

        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            List<IScore> result = new List<IScore>();
            Dictionary<string, long> scores;
            if (_localUser.authenticated && _boards.TryGetValue(board, out scores))
            {
                List<KeyValuePair<string, long>> sorted = new List<KeyValuePair<string, long>>(scores);
                sorted.Sort((a, b) => b.Value.CompareTo(a.Value));
                // Only the local user ever reports, so each board holds at most one entry, and the
                // array has no more than one score at rank 1, where a real service would also list
                // other players.
                for (int i = 0; i < sorted.Count; i++)
                    result.Add(new Score { value = sorted[i].Value, rank = i + 1, userID = sorted[i].Key, leaderboardID = board });
            }
            callback(result.ToArray());
        }

        // For the engine's reset (a fresh run in the same process): signed out, no scores.
        internal static void Reset()
        {
            _localUser.SignOut();
            _boards.Clear();
        }

        public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard screen"); }

        public static void ShowAchievementsUI() { Debug.Log("Social: achievements screen"); }

        class LocalUser : ILocalUser
        {
            public string id { get { return "local"; } }
            public string userName { get { return "Player"; } }
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }

            internal void SignOut() { authenticated = false; }
        }

        class Score : IScore
        {
            public long value { get; set; }
            public int rank { get; set; }
            public string userID { get; set; }
            public string leaderboardID { get; set; }
            public string formattedValue { get { return value.ToString(); } }
        }
    }
}
