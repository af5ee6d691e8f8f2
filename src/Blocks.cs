/*
 * Asset listing blocks, with linear lookups by objective type and by letter.
 */
using System.Collections.Generic;
using UnityEngine;

public class Blocks : ScriptableObject
{
    public List<Block> Entries;
    
    /// <summary>
    /// Returns the first block with the given objective type, or null when none matches.
    /// </summary>
    public Block GetBlock(BlockObjectiveType pBlockObjectivesType)
    {
        foreach (Block block in Entries)
        {
            if (block.BlockObjectiveType == pBlockObjectivesType)
            {
                return block;
            }
        }
        return null;
    }

    /// <summary>
    /// Compares letters with string equality, which is ordinal and case-sensitive.
    /// </summary>
    public bool ContainsLetter(string pLetter)
    {
        foreach (Block block in Entries)
        {
            if (block.Letter == pLetter)
            {
                return true;
            }
        }
        return false;
    }
}
