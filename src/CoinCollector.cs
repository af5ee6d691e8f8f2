/// <summary>
/// Banks a coin for each first hit on a coin block.
/// </summary>
public class CoinCollector
{
    private GameData _gameData;

    public CoinCollector(GameLoopManager pLoopMan, GameData pGameData)
    {
        _gameData = pGameData;
        pLoopMan.Engine.OnCollision += HandleCollision;
    }

    void HandleCollision(Block pBlock, CollisionType pType)
    {
        if (pBlock.BlockType == BlockType.Coin && pBlock.IsFirstCollision)
        {
            _gameData.AssetsData.AddCoins(1);
        }
    }
}
