// Stand-in for the sign-in and leaderboard service, in the shape of Unity's Social API
// (UnityEngine.Social): it signs in a local player and prints that the leaderboard opened.
namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(System.Action<bool> callback)
        {
            authenticated = true;
            callback(authenticated);
        }
    }

    public static class Social
    {
        public static LocalUser localUser = new LocalUser();

        public static void ShowLeaderboardUI() { Debug.Log("Leaderboard opened"); }
    }
}
