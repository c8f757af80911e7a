// Stand-in for UnityEngine.SocialPlatforms' ILocalUser and IScore: the signed-in player and a
// leaderboard entry.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
        int rank { get; }
        string userID { get; }
        string leaderboardID { get; }
        string formattedValue { get; }
    }
}
