/*
 * One row of blocks built from a list of letters, one letter per column, using a shared block
 * pool. The row is a movable that reports when it leaves view. It can turn its remaining blocks
 * into coins, and Restore returns all of its blocks to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Row : MonoBehaviour, MovableObject
{
    [SerializeField]
    float _visibleDistance;

    public Action<Row> OnOutOfView;

    List<Block> _blocks;

    public List<Block> Blocks
    {
        get { return _blocks; }
    }

    [SerializeField]
    float _blockOffset = 2f;

    float _speed;


    BlockPool _pool;

    public void Setup(List<string> pRowLetters, BlockPool pPool, int pCurrentLevel)
    {
		_pool = pPool;

		_blocks = new List<Block>();
		for (int i = 0; i < pRowLetters.Count; i++)
		{
			// Empty cells still take up their column, because x comes from the letter index: with
			// an offset of 2, the letter at index 3 sits at x 6.
			if (pRowLetters[i] == "e") { continue; }

			Block newObject = pPool.GetBlock(pRowLetters[i]);
			newObject.Setup(pCurrentLevel);
			newObject.transform.SetParent(transform);
			newObject.transform.localPosition = new Vector3(_blockOffset * i, 0f, 0f);

			// Gate blocks also receive the level number.
			if (pRowLetters[i] == "G")
			{
                GateBlock newGateBlock = newObject.GetComponent<GateBlock>();
                newGateBlock.SetLevel(pCurrentLevel);
			}
			_blocks.Add(newObject);
		}
    }

    /// <summary>
    /// Stops at the first gate block, leaving it and every block after it unchanged. Collided
    /// non-solid blocks are kept; every other block is swapped for a coin at the same position and
    /// sent back to the pool.
    /// </summary>
    public void MakeCoins(int pCurrentLevel)
    {
        for (int i = 0; i < Blocks.Count; i++)
        {
            if (Blocks[i].BlockType == BlockType.Gate) { return; }
            if (Blocks[i].HasCollided && Blocks[i].BlockType != BlockType.Solid) { continue; }

            Block newCoinBlock = _pool.GetBlock("c");
            CoinBlock coinBlock = newCoinBlock.GetComponent<CoinBlock>();
            coinBlock.transform.SetParent(transform);
            coinBlock.transform.localPosition = Blocks[i].transform.localPosition;
            coinBlock.Setup(pCurrentLevel);

            _pool.ReturnBlock(Blocks[i]);
            Blocks[i] = coinBlock;
        }
    }

    /// <summary>
    /// Leaves Blocks null, so Setup must run again before the row is used.
    /// </summary>
    public void Restore()
    {
        foreach (Block b in _blocks)
        {
            _pool.ReturnBlock(b);
        }
        OnOutOfView = null;
        _blocks.Clear();
        _blocks = null;
    }

    public void HandleOutOfView()
    {
        if (OnOutOfView != null)
        {
            OnOutOfView.Invoke(this);
        }
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public float GetVisibleDistance()
    {
        return _visibleDistance;
    }
}
