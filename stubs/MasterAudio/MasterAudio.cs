// Stand-in for DarkTonic.MasterAudio (sound): keeps what is playing and prints the changes.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        private static readonly HashSet<string> _playingSounds = new HashSet<string>();
        private static bool _mixerMuted, _playlistsMuted;

        // Stand-in only: the playlist started last (null when stopped), whether it is paused, and
        // the sounds played and not stopped.
        public static string CurrentPlaylist { get; private set; }
        public static bool PlaylistPaused { get; private set; }
        public static IReadOnlyCollection<string> PlayingSounds { get { return _playingSounds; } }

        static MasterAudio()
        {
            StubEngine.OnReset += () =>
            {
                _playingSounds.Clear();
                CurrentPlaylist = null;
                PlaylistPaused = _mixerMuted = _playlistsMuted = false;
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

        public static void StartPlaylist(string playlistName)
        {
            CurrentPlaylist = playlistName;
            PlaylistPaused = false;
            Debug.Log("MasterAudio: playlist " + playlistName);
        }

        public static void StopAllPlaylists()
        {
            CurrentPlaylist = null;
            PlaylistPaused = false;
            Debug.Log("MasterAudio: playlists stopped");
        }

        public static void PauseAllPlaylists()
        {
            PlaylistPaused = true;
            Debug.Log("MasterAudio: playlists paused");
        }

        public static void PlaySound(string sType)
        {
            _playingSounds.Add(sType);
            Debug.Log("MasterAudio: play " + sType);
        }

        public static void StopAllOfSound(string sType)
        {
            _playingSounds.Remove(sType);
            Debug.Log("MasterAudio: stop sound " + sType);
        }
    }

    // Marks a string field as naming a sound group.
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SoundGroupAttribute : System.Attribute { }
}
