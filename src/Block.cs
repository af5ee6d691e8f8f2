using UnityEngine;

/// <summary>
/// One block of a row; the engine hits it once per setup and tells it with Collide.
/// </summary>
public class Block : MonoBehaviour
{
    [SerializeField] protected BlockType _blockType;
    [SerializeField] private BlockObjectiveType _blockObjectiveType;
    [SerializeField] private string _letter;
    [SerializeField] private Sprite _icon;
    [SerializeField] private PowerupType _awardPowerupType;
    [SerializeField] private BlockModifierConfig _modifierConfig;

    public BlockType BlockType { get { return _blockType; } }
    public BlockObjectiveType BlockObjectiveType { get { return _blockObjectiveType; } }
    public string Letter { get { return _letter; } }
    public Sprite Icon { get { return _icon; } }
    public PowerupType AwardPowerupType { get { return _awardPowerupType; } }
    public BlockModifierConfig ModifierConfig { get { return _modifierConfig; } }

    public bool IsFirstCollision { get; private set; }
    public bool HasCollided { get; private set; }

    internal virtual void Setup(int pLevel)
    {
        IsFirstCollision = false;
        HasCollided = false;
    }

    internal void Collide(CollisionType pType)
    {
        IsFirstCollision = !HasCollided;
        HasCollided = true;

        if (pType == CollisionType.Front || pType == CollisionType.DeathFront) { HandleFrontCollision(); }
        else { HandleSideCollision(); }
    }

    protected virtual void HandleFrontCollision() { TriggerOtherGates(); }

    protected virtual void HandleSideCollision() { TriggerOtherGates(); }

    /// <summary>
    /// Set off by another block; the engine then skips this block.
    /// </summary>
    protected virtual void RemoteTrigger()
    {
        HasCollided = true;
    }

    /// <summary>
    /// A gate that is hit sets off the other gates of its row, moving ones too.
    /// </summary>
    private void TriggerOtherGates()
    {
        Transform row = transform.parent;
        if (_blockType != BlockType.Gate || row == null) { return; }

        for (int i = 0; i < row.childCount; i++)
        {
            Block other = row.GetChild(i).GetComponent<Block>();
            if (other != null && other != this && other.BlockType == _blockType && !other.HasCollided)
            {
                other.RemoteTrigger();
            }
        }
    }
}
