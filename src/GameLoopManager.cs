/*
 * A plain C# state machine for one game run. A run moves Intro → IntroTutorial → Gameplay → Outro
 * → OutroTutorial → GameOver, and each step is triggered by the completion event of the object
 * that owns the current phase. SetState subscribes to the new phase's events and drops the old
 * phase's events, so only the current phase can move the loop on. From GameOver the loop restarts
 * at Intro or ends through EndGameLoop, which reports the next application state. Pause and Resume
 * let outside code switch between Paused and Gameplay.
 */
using System;
using UnityEngine;

public class GameLoopManager
{
    /// <summary>
    /// Invoked with the old and new state after every SetState, including when both are the same.
    /// </summary>
    public Action<GameLoopState, GameLoopState> OnChangedState;
    public Action<ApplicationState> OnGameloopComplete;

    private GameLoopState _currentState;
    private GameEngine _engine;
    private IntroState _intro;
    private IntroTutorialState _introTutorial;
    private OutroState _outro;
    private OutroTutorialState _outroTutorial;
    private GameOverState _gameOverState;

    public GameLoopManager(GameEngine pEngine, IntroState pIntro, IntroTutorialState pIntroTutorial, OutroState pOutro, OutroTutorialState pOutroTutorial, GameOverState pGameOverState)
    {
        _currentState = GameLoopState.NotGameLoop;

        _engine = pEngine;
        _intro = pIntro;
        _introTutorial = pIntroTutorial;
        _outro = pOutro;
        _outroTutorial = pOutroTutorial;
        _gameOverState = pGameOverState;
    }

    public GameEngine Engine { get { return _engine; } }

    public GameLoopState CurrentState { get { return _currentState; } }

    /// <summary>
    /// Adds the new state's handlers before removing the old state's handlers. If pState equals the
    /// current state, one handler is added and one removed, leaving a single subscription. While
    /// Paused nothing is subscribed, so a gameplay-complete event is ignored until Resume
    /// subscribes again.
    /// </summary>
    private void SetState(GameLoopState pState)
    {
        GameLoopState oldState = _currentState;

        switch (pState)
        {
            case GameLoopState.NotGameLoop:
                break;

            case GameLoopState.Intro:
                _intro.OnStateComplete += HandleIntroStateComplete;
                break;

            case GameLoopState.IntroTutorial:
                _introTutorial.OnStateComplete += HandleIntroTutorialStateComplete;
                break;

            case GameLoopState.Gameplay:
                _engine.OnGameplayComplete += HandleGameplayComplete;
                break;

            case GameLoopState.Paused:
                break;

            case GameLoopState.Outro:
                _outro.OnStateComplete += HandleOutroComplete;
                break;

            case GameLoopState.OutroTutorial:
                _outroTutorial.OnStateComplete += HandleOutroTutorialComplete;
                break;

            case GameLoopState.GameOver:
                _gameOverState.OnRestartClicked += HandleGameoverRestartClicked;
                _gameOverState.OnLootButtonClicked += HandleGameOverLootClicked;
                _gameOverState.OnCustomizeButtonClicked += HandleGameOverCustomizeClicked;
                break;

            default:
                break;
        }

        switch (oldState)
        {
            case GameLoopState.NotGameLoop:
                break;

            case GameLoopState.Intro:
                // The transition usually happens inside this very event. Removing the handler
                // there is fine, because a delegate invocation runs over the list taken when it
                // started.
                _intro.OnStateComplete -= HandleIntroStateComplete;
                break;

            case GameLoopState.IntroTutorial:
                _introTutorial.OnStateComplete -= HandleIntroTutorialStateComplete;
                break;

            case GameLoopState.Gameplay:
                _engine.OnGameplayComplete -= HandleGameplayComplete;
                break;

            case GameLoopState.Paused:
                break;

            case GameLoopState.Outro:
                _outro.OnStateComplete -= HandleOutroComplete;
                break;

            case GameLoopState.OutroTutorial:
                _outroTutorial.OnStateComplete -= HandleOutroTutorialComplete;
                break;

            case GameLoopState.GameOver:
                _gameOverState.OnRestartClicked -= HandleGameoverRestartClicked;
                _gameOverState.OnLootButtonClicked -= HandleGameOverLootClicked;
                _gameOverState.OnCustomizeButtonClicked -= HandleGameOverCustomizeClicked;
                break;

            default:
                break;
        }

        // The current state is only updated after both switches, so the second switch works on the
        // captured old state.
        _currentState = pState;

        if (OnChangedState != null)
        {
            OnChangedState.Invoke(oldState, _currentState);
        }
    }

    /// <summary>
    /// After the outro tutorial completes, the loop moves to GameOver.
    /// </summary>
    private void HandleOutroTutorialComplete()
    {
        SetState(GameLoopState.GameOver);
    }

    private void HandleOutroComplete()
    {
        SetState(GameLoopState.OutroTutorial);
    }

    private void HandleGameplayComplete()
    {
        SetState(GameLoopState.Outro);
    }

    private void HandleIntroTutorialStateComplete()
    {
        SetState(GameLoopState.Gameplay);
    }

    private void HandleIntroStateComplete()
    {
        SetState(GameLoopState.IntroTutorial);
    }

    private void HandleGameOverCustomizeClicked()
    {
        EndGameLoop(ApplicationState.Customize);
    }

    private void HandleGameOverLootClicked()
    {
        EndGameLoop(ApplicationState.Loot);
    }

    private void HandleGameoverRestartClicked()
    {
        Restart();
    }

    internal void StartLoop()
    {
        SetState(GameLoopState.Intro);
    }

    /// <summary>
    /// Leaving Gameplay for Paused unsubscribes from the engine's completion event.
    /// </summary>
    internal void Pause()
    {
        SetState(GameLoopState.Paused);
    }

    internal void Resume()
    {
        SetState(GameLoopState.Gameplay);
    }

    private void Restart()
    {
        SetState(GameLoopState.Intro);
    }

    /// <summary>
    /// Returns to NotGameLoop first, so all phase subscriptions are dropped before
    /// OnGameloopComplete listeners run.
    /// </summary>
    internal void EndGameLoop(ApplicationState pNewState)
    {
        SetState(GameLoopState.NotGameLoop);

        if (OnGameloopComplete != null)
        {
            OnGameloopComplete.Invoke(pNewState);
        }
    }
}
