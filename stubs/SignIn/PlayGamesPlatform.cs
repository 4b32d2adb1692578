// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): Activate() makes
// it the platform behind UnityEngine.Social (the stand-in sign-in service); Instance.SignOut()
// signs the player out. Prints `signin: ...` lines through UnityEngine.Engine.Output.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;
        private static bool activated;

        public static bool DebugLogEnabled { get; set; }

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            if (!activated)
            {
                activated = true;
                Engine.Output("signin: play games activated" + (DebugLogEnabled ? " (debug log)" : string.Empty));
            }
            return Instance;
        }

        public void SignOut()
        {
            Social.SignOut();
        }

        /// <summary>Forgets the activation and the debug setting (used by tests).</summary>
        public static void Reset()
        {
            instance = null;
            activated = false;
            DebugLogEnabled = false;
        }
    }
}
