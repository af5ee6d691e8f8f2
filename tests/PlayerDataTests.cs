/*
 * Exercises the parts of GameData (assets, sets, gifts, levels and application data) on a
 * catalogue of test items. The round-trip test writes through one GameData and reads through a
 * second built on the same catalogue. Each value must therefore be stored and come back as the
 * same catalogue objects. The other tests each check one rule: the kept maximum level, gift
 * parsing and ownership, due loot boxes, and the active set before any is stored.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    private AllCustomizationItems _all;
    private GameData _data;

    public PlayerDataTests()
    {
        // Each test starts from a reset world and a GameData built on a freshly made catalogue.
        StubEngine.ResetWorld();
        _all = TestObjects.All();
        _data = new GameData(_all);
    }

    private CharacterCustomizationItem Item(CustomizationType pType, int pId)
    {
        return _data.AssetsData.GetItem(pType, pId);
    }

    [Fact]
    public void ANewGameDataReadsBackWhatTheFirstWrote()
    {
        AssetsData assets = _data.AssetsData;
        CharacterCustomizationItem helmet = Item(CustomizationType.Helmet, 2), mouth = Item(CustomizationType.Mouth, 3), nose = Item(CustomizationType.Nose, 1);
        assets.UnlockItem(helmet);
        assets.UnlockMouth(3);
        assets.SetCurrentLootBoxes(new List<CharacterCustomizationItem> { nose, helmet });
        assets.SetHighlightedItem(helmet);
        assets.SetCoins(5);
        // SetCoins to 5, then AddCoins 2, gives the 7 read back below.
        assets.AddCoins(2);
        assets.SetGoldbarAmount(4);
        assets.SetGoldLevel(6);
        CharacterCustomizationSet set = new CharacterCustomizationSet();
        set.SetItem(helmet);
        // An empty set is stored first so that the helmet set lands at index 1, which
        // SetActiveSet(1) then selects.
        _data.SetData.StoreSet(new CharacterCustomizationSet());
        _data.SetData.StoreSet(set);
        _data.SetData.SetActiveSet(1);
        // The mouth is put on after the set was stored. SaveActiveSet must write the change, so
        // the second GameData sees both helmet and mouth on the active set.
        set.SetItem(mouth);
        _data.SetData.SaveActiveSet();
        _data.GiftData.AddGiftToQueue(CustomizationType.Nose, 1);
        _data.LevelData.SetMaxLevel(9);
        _data.LevelData.SetFirstTutorialComplete();
        // Set to true here but expected back as false, so this flag is not meant to be read back
        // from storage.
        _data.LevelData.StartFromBeginning = true;
        _data.ApplicationData.SetPaymentModel(PaymentModel.Premium);
        _data.ApplicationData.IncrementSeenAds();
        _data.ApplicationData.IncrementSeenAds();
        _data.ApplicationData.StoreServerMessageID(42);
        _data.ApplicationData.SetOutroTutorialSeen();

        GameData second = new GameData(_all);
        // The unlocked items come back in unlock order: the helmet unlocked by item, then the
        // mouth unlocked by id 3.
        Assert.Equal(new[] { helmet, mouth }, second.AssetsData.GetUnlockedItems());
        Assert.Equal(new[] { nose, helmet }, second.AssetsData.GetCurrentLootBoxes());
        // Assert.Same requires the very object from the shared catalogue, not an equal copy.
        Assert.Same(helmet, second.AssetsData.GetHighlightedItem());
        Assert.Equal(new[] { 7, 4, 6 }, new[] { second.AssetsData.GetCoins(), second.AssetsData.GetGoldbarAmount(), second.AssetsData.GetGoldLevel() });
        Assert.Equal(2, second.SetData.GetSets().Count);
        CharacterCustomizationSet active = second.SetData.GetActiveSet();
        Assert.Equal(new[] { helmet, mouth }, new[] { active.GetItem(CustomizationType.Helmet), active.GetItem(CustomizationType.Mouth) });
        Assert.Equal(new[] { nose }, second.GiftData.GetAllUnopenedGifts());
        Assert.Equal(9, second.LevelData.GetMaxCompletedLevel());
        Assert.True(second.LevelData.HasCompletedFirstTutorial());
        Assert.False(second.LevelData.StartFromBeginning);
        Assert.Equal(PaymentModel.Premium, second.ApplicationData.GetPaymentModel());
        Assert.Equal(2, second.ApplicationData.GetNumberOfSeenAds());
        Assert.True(second.ApplicationData.HasSeenMessage(42));
        Assert.True(second.ApplicationData.HasSeenOutroTutorial());
    }

    [Fact]
    public void CheckForNewMaxLevelKeepsTheHigher()
    {
        _data.LevelData.SetMaxLevel(5);
        // 3 is below the stored 5, so 5 stays; 7 is higher and replaces it.
        _data.LevelData.CheckForNewMaxLevel(3);
        Assert.Equal(5, _data.LevelData.GetMaxCompletedLevel());
        _data.LevelData.CheckForNewMaxLevel(7);
        Assert.Equal(7, _data.LevelData.GetMaxCompletedLevel());
    }

    [Fact]
    public void GiftsParseAreOwnedWhenUnlockedOrQueuedAndPopTheLatest()
    {
        GiftData gifts = _data.GiftData;
        // The type name is matched without regard to case, and "type:id" resolves to the catalogue
        // item. An unknown type, or an id missing from the catalogue, gives null.
        Assert.Same(Item(CustomizationType.HelmetAttachment, 2), gifts.ParseGift("helmetATTACHMENT:2"));
        Assert.Null(gifts.ParseGift("Hat:2"));
        Assert.Null(gifts.ParseGift("Helmet:9"));

        // An item counts as an owned gift once it is unlocked, or once it is queued as a gift.
        Assert.False(gifts.OwnGift(Item(CustomizationType.Eyes, 1)));
        _data.AssetsData.UnlockItem(Item(CustomizationType.Eyes, 1));
        Assert.True(gifts.OwnGift(Item(CustomizationType.Eyes, 1)));
        Assert.False(gifts.OwnGift(Item(CustomizationType.Helmet, 1)));
        gifts.AddGiftToQueue(CustomizationType.Helmet, 1);
        Assert.True(gifts.OwnGift(Item(CustomizationType.Helmet, 1)));

        gifts.AddGiftToQueue(CustomizationType.Nose, 3);
        // Popping returns the most recently queued gift first: Nose 3, queued after Helmet 1,
        // comes out first.
        Assert.Same(Item(CustomizationType.Nose, 3), gifts.PopLatestUnopenedGift());
        Assert.Same(Item(CustomizationType.Helmet, 1), gifts.PopLatestUnopenedGift());
    }

    [Fact]
    public void LootBoxesAreDueUntilCleared()
    {
        Assert.False(_data.AssetsData.HasDueLootBoxes());
        _data.AssetsData.SetCurrentLootBoxes(new List<CharacterCustomizationItem> { Item(CustomizationType.Eyes, 1) });
        Assert.True(_data.AssetsData.HasDueLootBoxes());
        _data.AssetsData.ClearCurrentLootBoxes();
        Assert.False(_data.AssetsData.HasDueLootBoxes());
    }

    [Fact]
    public void ActiveSetIsNullBeforeAnySetIsStored()
    {
        Assert.Null(_data.SetData.GetActiveSet());
        // Selecting index 0 with no stored sets still gives null.
        _data.SetData.SetActiveSet(0);
        Assert.Null(_data.SetData.GetActiveSet());
    }
}
