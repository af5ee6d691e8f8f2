/// <summary>
/// Waits its duration after the loop enters Outro.
/// </summary>
public class OutroState : TimedLoopState
{
    protected override GameLoopState WaitsIn { get { return GameLoopState.Outro; } }
}
