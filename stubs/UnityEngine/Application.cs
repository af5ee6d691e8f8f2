// Stand-in for UnityEngine.Application; platform, reachability and persistentDataPath are settable.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        private static string _persistentDataPath;
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Stand-in only: the last url OpenURL was given.
        public static string LastOpenedUrl { get; private set; }

        // Setting it loads the PlayerPrefs kept there.
        public static string persistentDataPath
        {
            get => _persistentDataPath;
            set { _persistentDataPath = value; PlayerPrefs.Load(); }
        }

        /// <summary>
        /// Only prints the url and records it; no browser or app is opened.
        /// </summary>
        public static void OpenURL(string pUrl)
        {
            Console.WriteLine("OpenURL: " + pUrl);
            LastOpenedUrl = pUrl;
        }

        internal static void Reset()
        {
            _persistentDataPath = null;
            targetFrameRate = -1;
            platform = RuntimePlatform.WindowsPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            LastOpenedUrl = null;
        }
    }
}
