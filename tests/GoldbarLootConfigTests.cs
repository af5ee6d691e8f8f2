/*
 * Checks GoldbarLootConfig's segment lookup by level, its random pick of loot items and its check
 * for enough unowned items, over the two segments the constructor builds. The int argument of
 * GetRandomItems and HasEnoughItems is the level, and owned helmets are passed as plain lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GoldbarLootConfigTests
{
    private GoldbarLootConfig _config;

    // Segments start at 0 (price 10, helmets 1-2, premium mouth 10) and 5 (price 20, helmets
    // 3-4, premium mouth 11).
    public GoldbarLootConfigTests()
    {
        StubEngine.ResetWorld();
        _config = ScriptableObject.CreateInstance<GoldbarLootConfig>();
        _config.Segments = new List<GoldbarLootSegment> { Segment(0, 10, 1, 2, 10), Segment(5, 20, 3, 4, 11) };
    }

    private static GoldbarLootSegment Segment(int pStart, int pPrice, int pItem1, int pItem2, int pPremium)
    {
        return new GoldbarLootSegment
        {
            StartLevel = pStart, GoldbarValue = pPrice,
            Items = TestObjects.Items(CustomizationType.Helmet, pItem1, pItem2),
            PremiumItems = TestObjects.Items(CustomizationType.Mouth, pPremium)
        };
    }

    private void SetPremiumChance(int pChance)
    {
        _config.Segments.ForEach(s => s.PremiumChance = pChance);
    }

    private static List<CharacterCustomizationItem> Owned(params int[] pHelmetIds)
    {
        return TestObjects.Items(CustomizationType.Helmet, pHelmetIds);
    }

    [Fact]
    public void SegmentAndPriceFollowTheLastStartAtOrBelowTheLevel()
    {
        // Levels below the first start give no segment and a price of -1. Level 4 still uses the
        // start-0 segment, while 5 and above use the start-5 one.
        Assert.Null(_config.GetSegment(-1));
        Assert.Equal(-1, _config.GetPrice(-1));
        Assert.Same(_config.Segments[0], _config.GetSegment(4));
        Assert.Equal(10, _config.GetPrice(4));
        Assert.Same(_config.Segments[1], _config.GetSegment(5));
        Assert.Same(_config.Segments[1], _config.GetSegment(100));
        Assert.Equal(20, _config.GetPrice(100));
    }

    [Fact]
    public void RandomItemsTakeThePremiumOfTheHighestSegmentFirstAndSkipOwned()
    {
        // Worked example: at level 5 with helmet 1 owned, the regular pool is helmets 2, 3 and 4.
        // A chance of 100 puts mouth 11, the start-5 premium, first, followed by two distinct
        // regular picks.
        SetPremiumChance(100);
        List<CharacterCustomizationItem> items = _config.GetRandomItems(5, Owned(1));
        Assert.Equal(CustomizationType.Mouth, items[0].Type);
        Assert.Equal(11, items[0].Id);
        Assert.Equal(2, items.Skip(1).Select(i => i.Id).Distinct().Count(id => id >= 2 && id <= 4));
    }

    [Fact]
    public void RandomItemsWithoutPremiumAreAllRegularAndDistinct()
    {
        SetPremiumChance(0);
        // With no premium, all three unowned regular helmets come back in any order, which is why
        // the ids are sorted before comparing.
        Assert.Equal(new[] { 2, 3, 4 }, _config.GetRandomItems(5, Owned(1)).Select(i => i.Id).OrderBy(id => id));
    }

    [Fact]
    public void TooFewRegularItemsGiveOnlyThePremiumPick()
    {
        // At level 4 only helmets 1 and 2 are in reach and 1 is owned, so one regular item is too
        // few. Only the premium mouth 10 comes back, or nothing at chance 0.
        SetPremiumChance(100);
        Assert.Equal(10, Assert.Single(_config.GetRandomItems(4, Owned(1))).Id);
        SetPremiumChance(0);
        Assert.Empty(_config.GetRandomItems(4, Owned(1)));
    }

    [Fact]
    public void HasEnoughItemsNeedsThreeRegularAndOnePremiumUnowned()
    {
        // Owning helmet 1 leaves 2, 3 and 4 as enough. Owning 1 and 2 leaves only two. Owning both
        // mouths leaves no premium, even with all four helmets free.
        Assert.True(_config.HasEnoughItems(5, Owned(1)));
        Assert.False(_config.HasEnoughItems(5, Owned(1, 2)));
        Assert.False(_config.HasEnoughItems(5, TestObjects.Items(CustomizationType.Mouth, 10, 11)));
    }
}
