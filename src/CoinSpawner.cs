using System;
using UnityEngine;

/// <summary>
/// A first hit on a coin block sends a coin flying from the pukk to the HUD's coin counter.
/// </summary>
public class CoinSpawner : MonoBehaviour
{
    [SerializeField] private SimpleObjectPool _pool;
    [SerializeField] private Transform _target;
    [SerializeField] private float _flyDuration = 0.5f;

    public Action OnCoinArrived;

    private PukkMain _pukkMain;

    internal void Init(GameLoopManager pLoopMan, PukkMain pPukkMain, GameData pGameData)
    {
        _pukkMain = pPukkMain;
        pLoopMan.Engine.OnCollision += HandleCollision;
    }

    void HandleCollision(Block pBlock, CollisionType pCollisionType)
    {
        if (pBlock.BlockType != BlockType.Coin || !pBlock.IsFirstCollision) { return; }

        GameObject coin = _pool.GetObject();
        coin.transform.position = _pukkMain.transform.position;
        LeanTween.move(coin, _target.position, _flyDuration).setOnComplete(() => HandleCoinArrived(coin));
    }

    void HandleCoinArrived(GameObject pCoin)
    {
        _pool.ReturnObject(pCoin);
        if (OnCoinArrived != null) { OnCoinArrived.Invoke(); }
    }
}
