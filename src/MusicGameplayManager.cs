/*
 * Once Init subscribes it, drives music from game loop state changes. Gameplay starts the
 * MusicGameplay playlist; Paused, Outro and OutroTutorial pause every playlist; any other state
 * leaves playback alone.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class MusicGameplayManager : MonoBehaviour
{
	private GameLoopManager _loopMan;

	internal void Init (GameLoopManager pLoopMan)
	{
		_loopMan = pLoopMan;

		_loopMan.OnChangedState += HandleChangedState;
	}

	private void HandleChangedState (GameLoopState pPrevious, GameLoopState pCurrent)
	{
		switch (pCurrent) {
			case GameLoopState.Gameplay:
				MasterAudio.StartPlaylist ("MusicGameplay");
				break;
			case GameLoopState.GameOver:
				break;
			case GameLoopState.Paused:
				MasterAudio.PauseAllPlaylists ();
				break;
			case GameLoopState.Outro:
				MasterAudio.PauseAllPlaylists ();
				break;
			case GameLoopState.OutroTutorial:
				MasterAudio.PauseAllPlaylists ();
				break;
		}
	}
}
