/*
 * Init creates the modifiers, hands them to the child PukkPowerup and subscribes to loop state
 * changes. On each Intro, the visual is redressed from the stored active set.
 */
using UnityEngine;

/// <summary>
/// The player's pukk: owns its modifiers and powerup, and wears the active set each round.
/// </summary>
public class PukkMain : MonoBehaviour
{
    [SerializeField] private PukkVisual _visual;

    private GameData _gameData;
    private PukkModifiers _modifiers;
    private PukkPowerup _powerup;

    public PukkPowerup Powerup { get { return _powerup; } }
    public PukkModifiers Modifiers { get { return _modifiers; } }

    internal void Init(GameData pGameData, GameLoopManager pLoopMan, LevelManager pLevelManager)
    {
        _gameData = pGameData;
        _modifiers = new PukkModifiers();
        // Init needs a PukkPowerup on this object or one of its children, or the next line throws.
        _powerup = GetComponentInChildren<PukkPowerup>();
        _powerup.Init(pLoopMan, _modifiers);
        pLoopMan.OnChangedState += HandleChangedState;
    }

    void HandleChangedState(GameLoopState pPrevState, GameLoopState pNewState)
    {
        if (pNewState == GameLoopState.Intro)
        {
            _visual.Set(_gameData.SetData.GetActiveSet());
        }
    }
}
