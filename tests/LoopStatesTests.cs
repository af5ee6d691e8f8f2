/*
 * Drives the game loop's state machine with real intro and outro state components. The engine and
 * the game-over state sit on an inactive object, so they only raise events. Frames are stepped in
 * 0.1 second slices until the wanted state is reached. A handler added last records whether any
 * state change happened inside another change's notification.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoopStatesTests
{
    GameLoopManager _loop;
    GameEngine _engine;
    GameOverState _over;
    GameObject _outroPanel;
    Button _continue;
    /// <summary>
    /// Set to true when, during an OnChangedState call, the loop's current state no longer equals
    /// the new state passed in. That means a further transition ran inside the notification.
    /// </summary>
    bool _nested;

    public LoopStatesTests()
    {
        StubEngine.ResetWorld();
        _outroPanel = new GameObject("p1");
        _continue = new GameObject("c").AddComponent<Button>();
        // Event sources only; inactive, so they never update.
        GameObject off = new GameObject();
        off.SetActive(false);
        _engine = off.AddComponent<GameEngine>();
        _over = off.AddComponent<GameOverState>();
        GameObject go = new GameObject();
        IntroState intro = go.AddComponent<IntroState>();
        IntroTutorialState introTut = go.AddComponent<IntroTutorialState>();
        OutroState outro = go.AddComponent<OutroState>();
        OutroTutorialState outroTut = go.AddComponent<OutroTutorialState>();
        // Zero durations let the intro and outro finish on their first update.
        Wiring.Set(intro, "_duration", 0f);
        Wiring.Set(outro, "_duration", 0f);
        Wiring.Set(introTut, "_panel", new GameObject("p2"));
        Wiring.Set(outroTut, "_panel", _outroPanel);
        Wiring.Set(outroTut, "_continueButton", _continue);
        _loop = new GameLoopManager(_engine, intro, introTut, outro, outroTut, _over);
        intro.Init(_loop);
        // No session of its own: outside the tutorial.
        introTut.Init(_loop, (LevelManager)RuntimeHelpers.GetUninitializedObject(typeof(LevelManager)));
        outro.Init(_loop);
        outroTut.Init(_loop, new ApplicationData());
        // Subscribed last: a state completing inside OnChangedState moves on before this runs.
        _loop.OnChangedState += (pOld, pNew) => _nested |= _loop.CurrentState != pNew;
    }

    GameLoopState Run(GameLoopState pUntil)
    {
        // Stops after 10 frames, one second of stepped time, and returns whatever state was
        // reached. A test can then assert on a wrong state instead of looping forever.
        for (int i = 0; i < 10 && _loop.CurrentState != pUntil; i++) { StubEngine.Step(0.1f); }
        return _loop.CurrentState;
    }

    GameLoopState PlayRound()
    {
        Run(GameLoopState.Gameplay);
        // Ends the round through the engine's completion event, then steps on toward game over.
        _engine.OnGameplayComplete.Invoke();
        return Run(GameLoopState.GameOver);
    }

    [Fact]
    public void StatesCompleteFromTheirOwnUpdateAndTheOutroTutorialWaitsOnlyOnce()
    {
        _loop.StartLoop();
        Assert.Equal(GameLoopState.Intro, _loop.CurrentState);
        Assert.Equal(GameLoopState.OutroTutorial, PlayRound());
        Assert.True(_outroPanel.activeSelf);
        // Continue releases the outro tutorial. On the second round the test expects the loop to
        // reach game over directly with the panel inactive, and no transition nested inside a
        // notification.
        _continue.onClick.Invoke();
        Assert.Equal(GameLoopState.GameOver, Run(GameLoopState.GameOver));

        _over.OnRestartClicked.Invoke();
        Assert.Equal(GameLoopState.GameOver, PlayRound());
        Assert.False(_outroPanel.activeSelf);
        Assert.False(_nested);
    }
}
