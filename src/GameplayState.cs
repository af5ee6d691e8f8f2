/*
 * An application state that builds and wires the gameplay object graph once in Init and then
 * drives each run through a GameLoopManager. Init creates the loop manager and a LevelManager and
 * passes them to the gameplay components and loop phases, so they share one loop and one level
 * manager. Activate starts the loop at Intro. When the loop ends, the state deactivates itself and
 * forwards the chosen next application state through OnStateComplete.
 */
using UnityEngine;

public class GameplayState : State
{
    [SerializeField] private GameEngine _engine;
    [SerializeField] private LevelBuilder _builder;
    [SerializeField] private CoinSpawner _coinSpawner;
    [SerializeField] private PukkMain _pukkMain;
    [SerializeField] private LevelConfigScriptableObject _levelConfig;
    [SerializeField] private LevelCompleteEffects _levelCompleteEffects;
    [SerializeField] private MusicGameplayManager _musicGameplayMan;
    [SerializeField] private BlockModifier _blockModifier;
    [SerializeField] private AdsConfig _adsConfig;

    [Header("Gameloop states")]
    [SerializeField] private IntroState _intro;

    [SerializeField] private IntroTutorialState _introTutorial;
    [SerializeField] private OutroState _outro;
    [SerializeField] private OutroTutorialState _outroTutorialState;
    [SerializeField] private GameOverState _gameOverState;

    #region In engine

    private GameData _gameData;

    private PauseUI _pauseUI;
    private GameInputUI _gameInputUI;
    private GameDataUI _gameDataUI;
    private GameMessagesUI _gameMessagesUI;

    private LevelManager _levelManager;

    #endregion In engine

    private GameLoopManager _loopMan;
    private RestartManager _restartManager;

    internal void Init(GameData pGameData, RestartManager pRestartManager, PukkAnalytics pAnalytics)
    {
        // These UI objects are found by scene search, so they must exist and be active when Init
        // runs.
        _pauseUI = FindObjectOfType<PauseUI>();
        _gameInputUI = FindObjectOfType<GameInputUI>();
        _gameDataUI = FindObjectOfType<GameDataUI>();
        _gameMessagesUI = FindObjectOfType<GameMessagesUI>();

        this._restartManager = pRestartManager;
        _gameData = pGameData;

        // The loop manager is created before the other Init calls, since most of them receive it.
        _loopMan = new GameLoopManager(_engine, _intro, _introTutorial, _outro, _outroTutorialState, _gameOverState);

        // LevelManager is built on top of the loop manager and is shared by the components below.
        _levelManager = new LevelManager(_loopMan, _gameData, _levelConfig, _adsConfig, pAnalytics);

        _pauseUI.Init(_loopMan);
        _coinSpawner.Init(_loopMan, _pukkMain, _gameData);
        _pukkMain.Init(_gameData, _loopMan, _levelManager);

        CoinCollector collector = new CoinCollector(_loopMan, _gameData);
        _engine.Init(_builder, _pukkMain, _loopMan, _levelManager, _blockModifier);
        _blockModifier.Init(_loopMan);
        _musicGameplayMan.Init(_loopMan);
        _gameInputUI.Init(_loopMan, _levelManager, _pukkMain);
        _gameDataUI.Init(_loopMan, _gameData, _coinSpawner, _gameOverState, _levelManager);
        _gameMessagesUI.Init(_levelManager, _loopMan);
        _builder.Init(_loopMan, _levelManager, _gameData);

        // This is the only way the state finishes: through the loop manager's end event.
        _loopMan.OnGameloopComplete += HandleGameloopComplete;

        _intro.Init(_loopMan);
        _introTutorial.Init(_loopMan, _levelManager);
        _outro.Init(_loopMan);
        _outroTutorialState.Init(_loopMan, _gameData.ApplicationData);
        _gameOverState.Init(_loopMan, _gameData, _levelManager, _restartManager);

        _levelCompleteEffects.Init(_levelManager, _engine);
    }

    /// <summary>
    /// Deactivates before raising OnStateComplete, so this state's GameObject is already off when
    /// the next state takes over.
    /// </summary>
    private void HandleGameloopComplete(ApplicationState pNewState)
    {
        Deactivate();

        if (OnStateComplete != null)
        {
            OnStateComplete.Invoke(pNewState);
        }
    }

    public override void Activate()
    {
        // Each activation begins a fresh run at the Intro phase.
        _loopMan.StartLoop();
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }
}
