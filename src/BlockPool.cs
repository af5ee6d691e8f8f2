using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out blocks by letter, reusing returned ones before making new copies.
/// </summary>
public class BlockPool : MonoBehaviour
{
    [SerializeField] private Blocks _blocks;

    private List<Block> _available = new List<Block>();

    public Block GetBlock(string pLetter)
    {
        Block block = null;
        foreach (Block b in _available)
        {
            if (b.Letter == pLetter) { block = b; break; }
        }

        if (block != null)
        {
            _available.Remove(block);
        }
        else
        {
            if (!_blocks.ContainsLetter(pLetter))
            {
                Debug.LogError("No block with letter " + pLetter);
                return null;
            }
            foreach (Block b in _blocks.Entries)
            {
                if (b.Letter == pLetter) { block = Instantiate(b); break; }
            }
        }

        block.gameObject.SetActive(true);
        return block;
    }

    /// <summary>
    /// The block is parked under the pool, so destroying its row leaves it intact.
    /// </summary>
    public void ReturnBlock(Block pBlock)
    {
        pBlock.gameObject.SetActive(false);
        pBlock.transform.SetParent(transform);
        _available.Add(pBlock);
    }
}
