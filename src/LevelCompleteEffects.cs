using UnityEngine;

/// <summary>
/// Plays its particles and a sound when a level is complete.
/// </summary>
public class LevelCompleteEffects : MonoBehaviour
{
    [SerializeField] private ParticleSystem _particles;

    [DarkTonic.MasterAudio.SoundGroup]
    public string _levelCompleteSound;

    internal void Init(LevelManager pLevelManager, GameEngine pEngine)
    {
        pLevelManager.OnLevelComplete += HandleLevelComplete;
    }

    void HandleLevelComplete(Level pLevel)
    {
        _particles.Play();
        DarkTonic.MasterAudio.MasterAudio.PlaySound(_levelCompleteSound);
    }
}
