// Stand-in for DarkTonic.MasterAudio (sound): keeps the current playlist and prints what plays.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        private static bool _mixerMuted, _playlistsMuted;

        // Stand-in only: the playlist started last (null when stopped).
        public static string CurrentPlaylist { get; private set; }

        static MasterAudio()
        {
            StubEngine.OnReset += () =>
            {
                CurrentPlaylist = null;
                _mixerMuted = _playlistsMuted = false;
            };
        }

        public static bool MixerMuted
        {
            get { return _mixerMuted; }
            set { _mixerMuted = value; Debug.Log("MasterAudio: sound " + (value ? "muted" : "unmuted")); }
        }

        public static bool PlaylistsMuted
        {
            get { return _playlistsMuted; }
            set { _playlistsMuted = value; Debug.Log("MasterAudio: music " + (value ? "muted" : "unmuted")); }
        }

        /// <summary>
        /// Only records the name and logs it; no audio plays, where MasterAudio would play the
        /// named playlist.
        /// </summary>
        public static void StartPlaylist(string playlistName)
        {
            CurrentPlaylist = playlistName;
            Debug.Log("MasterAudio: playlist " + playlistName);
        }

        public static void StopAllPlaylists()
        {
            CurrentPlaylist = null;
            Debug.Log("MasterAudio: playlists stopped");
        }

        public static void PauseAllPlaylists() { Debug.Log("MasterAudio: playlists paused"); }
        public static void PlaySound(string sType) { Debug.Log("MasterAudio: play " + sType); }
        public static void StopAllOfSound(string sType) { Debug.Log("MasterAudio: stop sound " + sType); }
    }

    // Marks a string field as naming a sound group.
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SoundGroupAttribute : System.Attribute { }
}
