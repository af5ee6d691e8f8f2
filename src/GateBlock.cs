using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A gate of the row before a level; hitting one sets off the other gates of its row.
/// </summary>
public class GateBlock : Block
{
    [SerializeField] private Text _levelText;

    public void SetLevel(int pLevel)
    {
        _levelText.text = pLevel.ToString();
    }

    protected override void HandleFrontCollision()
    {
        base.HandleFrontCollision();
        TriggerRowOfType();
    }

    protected override void HandleSideCollision()
    {
        base.HandleSideCollision();
        TriggerRowOfType();
    }
}
