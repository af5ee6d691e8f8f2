/// <summary>
/// Waits its duration after the loop enters Intro.
/// </summary>
public class IntroState : TimedLoopState
{
    protected override GameLoopState WaitsIn { get { return GameLoopState.Intro; } }
}
