using UnityEngine;

/// <summary>
/// A coin on the track; its visual hides when the pukk picks it up.
/// </summary>
public class CoinBlock : Block
{
    [SerializeField] private GameObject _visual;

    internal override void Setup(int pLevel)
    {
        base.Setup(pLevel);
        _visual.SetActive(true);
    }

    protected override void HandleFrontCollision()
    {
        _visual.SetActive(false);
    }

    protected override void HandleSideCollision()
    {
        _visual.SetActive(false);
    }
}
