// Stand-in for the Google Play Games plug-in: no sign-in service here, so nobody is signed in and
// the id token is empty.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        public static void Activate()
        {
            Instance = new PlayGamesPlatform();
        }

        public string GetIdToken()
        {
            return "";
        }
    }
}
