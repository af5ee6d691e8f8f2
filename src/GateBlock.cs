using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A gate of the row before a level, showing the level's number.
/// </summary>
public class GateBlock : Block
{
    [SerializeField] private Text _levelText;

    public void SetLevel(int pLevel)
    {
        _levelText.text = pLevel.ToString();
    }
}
