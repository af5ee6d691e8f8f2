/*
 * An application state that opens the latest unopened gift. Activate pops it from the gift queue,
 * unlocks it and plays the gift scene; when the scene finishes, the item is marked as highlighted
 * and control moves to Customize.
 */
using UnityEngine;

public class GiftState : State
{
    [SerializeField] private GiftScene _lootScene;

    private GameData _gameData;

    public void Init(GameData pData)
    {
        _gameData = pData;

        _lootScene.OnFinished += HandleLootFinished;
    }

    private void HandleLootFinished(CharacterCustomizationItem pItem)
    {
        _gameData.AssetsData.SetHighlightedItem(pItem);
        OnStateComplete(ApplicationState.Customize);
    }

    public override void Activate()
    {
        CharacterCustomizationItem item = _gameData.GiftData.PopLatestUnopenedGift();
        _gameData.AssetsData.UnlockItem(item);
        _lootScene.Play(item);
        base.Activate();
    }
}
