/*
 * Tests the data tables and the weighted random picks built on them. Load resets and seeds the
 * host, then has a DataLoader component read every table from the Resources folder. The other
 * tests build small stages, card groups and loot groups by hand, call PostSerialize before any
 * pick as the tables need, and check the share each type or entry gets over hundreds of seeded
 * draws against fixed ranges. Draws that never pick a type leave no key in the tallies, so Count
 * reads a missing key as 0.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Resets the host first so that no game state from an earlier test is left, then seeds it so
    /// the draws repeat from run to run.
    /// </summary>
    static DataLoader Load()
    {
        Host.Reset();
        Host.Seed(1);
        DataLoader loader = new GameObject("DataLoader").AddComponent<DataLoader>();
        loader.Load();
        return loader;
    }

    /// <summary>
    /// Builds a stage with the given monster and potion dice, both sharing one multiplier;
    /// PostSerialize is called before the stage is returned, ahead of any PickRandom.
    /// </summary>
    static DataStage Stage(int monster, int potion, int mult)
    {
        var stage = new DataStage
        {
            level = 1, boss_turn = 1, monster_dice = monster, monster_dice_mult = mult,
            potion_dice = potion, potion_dice_mult = mult,
            top_bg_path = "Images/Stage/top1", main_bg_path = "Images/Stage/main1",
        };
        stage.PostSerialize();
        return stage;
    }

    /// <summary>
    /// Tallies n picks by card type; a type that is never picked has no key.
    /// </summary>
    static Dictionary<eCardType, int> Counts(int n, System.Func<eCardType> pick)
    {
        return Enumerable.Range(0, n).Select(_ => pick()).GroupBy(t => t).ToDictionary(g => g.Key, g => g.Count());
    }

    static int Count(Dictionary<eCardType, int> counts, eCardType type)
    {
        int n;
        return counts.TryGetValue(type, out n) ? n : 0;
    }

    [Fact]
    public void Tables_LoadValidInTheConfiguredLanguage()
    {
        DataLoader loader = Load();

        Assert.True(loader.Stages.IsValid());
        // The stage table holds stages 1 and 2, in that order.
        Assert.Equal(new[] { 1, 2 }, loader.Stages.data.Select(s => s.level));
        Assert.True(loader.Skills.IsValid());
        Assert.True(loader.Loots.IsValid());
        Assert.True(loader.Texts.IsValid());
        Assert.True(loader.Tooltips.IsValid());
        Assert.True(loader.Trashes.IsValid());
        // One card group for each of the 13 card types in the table, and each of them must be
        // valid.
        Assert.Equal(13, loader.Cards.Count);
        Assert.All(loader.Cards, pair => Assert.True(pair.Value.IsValid(), pair.Key + " invalid"));

        // The test takes getting the id itself back from Find as a text that is missing.
        foreach (string id in new[] { "yes", "no", "exit_text", "back_text", "retry_text", "prepare_ad_show" })
        {
            Assert.NotEqual(id, loader.Texts.Find(id));
        }
        foreach (string id in new[] { "inventory_unlock_text", "inventory_unlock_gold", "stage", "turn", "exp", "gold" })
        {
            Assert.Contains("{0}", loader.Texts.Find(id));
        }
        Assert.Equal("Quit the game?", loader.Texts.Find("exit_text"));
        Assert.Equal("Knight. Dashes to the edge of the board.", loader.PickHero(1).Tooltip.text);
        // Hero 2's first skill after the default ones is Throw.
        Assert.Equal(eSkillType.Throw, loader.PickHero(2).Skills[DataHero.DefaultSkillCount].Type);

        // The skill type name "Fly" matches no skill type, so the skill is invalid after
        // PostSerialize.
        var unknown = new DataSkill(eSkillType.Dash, 1) { type_name = "Fly" };
        unknown.PostSerialize();
        Assert.False(unknown.IsValid());
    }

    [Fact]
    public void StagePick_WeighsByDiceAndGrowsWithWaitingCounts()
    {
        Host.Seed(1);
        var none = new Dictionary<eCardType, int>();
        // With no dice at all the pick is None, and zero monster dice never yields a monster in
        // 200 draws.
        Assert.Equal(eCardType.None, Stage(0, 0, 10).PickRandom(none));
        Assert.Equal(0, Count(Counts(200, () => Stage(0, 10, 10).PickRandom(none)), eCardType.Monster));

        DataStage even = Stage(10, 10, 100);
        var plain = Counts(1000, () => even.PickRandom(none));
        // Equal dice of 10 and 10 give potions about half the time, 350 to 550 of 1000 draws.
        Assert.InRange(Count(plain, eCardType.Potion), 350, 550);

        var waiting = new Dictionary<eCardType, int> { { eCardType.Potion, 4 } };
        // Four potions waiting raise the potion's weight until it takes 900 or more of 1000 draws.
        var grown = Counts(1000, () => even.PickRandom(waiting));
        Assert.InRange(Count(grown, eCardType.Potion), 900, 1000);

        // a weight past int range is capped, so the roll still works
        var huge = new Dictionary<eCardType, int> { { eCardType.Potion, 100000 } };
        Assert.Equal(eCardType.Potion, Stage(10, 10, 10).PickRandom(huge));
    }

    [Fact]
    public void CardGroupPick_FallsBackToTheNearestLowerGroupAndSkipsZeroDice()
    {
        Host.Seed(1);
        var monsters = new DataMonsterGroup
        {
            data = new List<DataMonster>
            {
                new DataMonster { group = 1, path = "Images/Cards/monster", dice = 3, hp = 1 },
                new DataMonster { group = 3, path = "Images/Cards/monster", dice = 0, hp = 2 },
                new DataMonster { group = 3, path = "Images/Cards/monster", dice = 2, hp = 3 },
            }
        };
        monsters.PostSerialize(eCardType.Monster);

        // Level 3 matches group 3, which has two entries, including the one with zero dice; level
        // 5 falls back to the same list, and level 2 falls back to group 1, whose only entry has
        // hp 1.
        Assert.Equal(2, monsters.PickCards(3).Count);
        Assert.Same(monsters.PickCards(3), monsters.PickCards(5));
        Assert.Equal(1, ((DataMonster)monsters.PickCards(2).Single()).hp);
        // Below the lowest group there is nothing: no cards for level 0 or -1, and a null random
        // pick.
        Assert.Empty(monsters.PickCards(0));
        Assert.Empty(monsters.PickCards(-1));
        Assert.Null(monsters.PickRandom(0));
        for (int i = 0; i < 50; ++i)
        {
            // In group 3 the entry with zero dice is never drawn, so all 50 draws give the entry
            // with hp 3.
            Assert.Equal(3, ((DataMonster)monsters.PickRandom(4)).hp);
        }

        DataLoader loader = Load();
        Assert.Equal(eCardType.Boss, loader.PickRandom(2, eCardType.Boss).Type);
        var types = Enumerable.Range(0, 300)
            .Select(_ => loader.PickRandom(1, new Dictionary<eCardType, int>()).Type).Distinct().ToList();
        // Over 300 draws on level 1, nine different card types appear.
        Assert.Equal(9, types.Count);
    }

    [Fact]
    public void LootPick_FallsBackToLowerGroupsAndDropsEveryKind()
    {
        DataLoader loader = Load();
        DataLootGroup loots = loader.Loots;

        // Level 0 has no loot group and gives an invalid result, while level 3 falls back to a
        // lower group that is valid; level 1 yields 7 different loot sprites over 300 draws.
        Assert.False(loots.PickRandom(0).IsValid());
        Assert.True(loots.PickRandom(3).IsValid());
        var sprites = Enumerable.Range(0, 300).Select(_ => loots.PickRandom(1).GetSprite().name).Distinct();
        Assert.Equal(7, sprites.Count());

        var both = new DataLootGroup
        {
            data = new List<DataLoot> { new DataLoot { group = 2, dice = 5, gold_group = 1, potion_group = 1 } }
        };
        both.PostSerialize();
        both.Link((DataGoldGroup)loader.Cards[eCardType.Gold]);
        both.Link((DataWeaponGroup)loader.Cards[eCardType.Weapon]);
        both.Link((DataShieldGroup)loader.Cards[eCardType.Shield]);
        both.Link((DataHeartGroup)loader.Cards[eCardType.Heart]);
        both.Link((DataPotionGroup)loader.Cards[eCardType.Potion]);
        both.Link((DataAntidoteGroup)loader.Cards[eCardType.Antidote]);
        both.Link((DataBlockerGroup)loader.Cards[eCardType.Blocker]);
        // An entry with both a gold group and a potion group drops both, and its sprite is the
        // potion's.
        LootResult result = both.PickRandom(2);
        Assert.NotNull(result.gold);
        Assert.NotNull(result.potion);
        Assert.Null(result.weapon);
        Assert.Equal(result.potion.Sprite, result.GetSprite());
    }

    [Fact]
    public void CardTypeSelector_LowersTypesAlreadyOnTheBoard()
    {
        Host.Seed(1);
        // The counts of cards already on the board are weighed against a 4x4 board, so the game
        // type is set before the selector is built.
        GameInstance.GameType = eGameType.Single4x4;
        var selector = new CardTypeSelector();
        // With no dice set, the pick is None.
        Assert.Equal(eCardType.None, selector.Pick());

        selector.SetDice(eCardType.Monster, 10);
        selector.SetDice(eCardType.Gold, 10);
        // Equal dice of 10 for monster and gold give gold about half the time.
        Assert.InRange(Count(Counts(1000, selector.Pick), eCardType.Gold), 350, 550);

        // a sparse board counts against the whole board, not against the cards present
        selector.SetExist(eCardType.Monster, 2);
        Assert.InRange(Count(Counts(1000, selector.Pick), eCardType.Monster), 300, 700);

        // Eight monsters on the 16-cell board bring the monster's share to nothing in 200 draws.
        selector.SetExist(eCardType.Monster, 8);
        Assert.Equal(0, Count(Counts(200, selector.Pick), eCardType.Monster));
    }

    [Fact]
    public void DicePicks_GiveEveryPositiveWeightItsShare()
    {
        Host.Seed(1);
        var none = new Dictionary<eCardType, int>();
        // A multiplier of 0 still leaves dice of 1 each, so a potion must come up somewhere in 200
        // draws.
        DataStage stage = Stage(1, 1, 0);
        bool stagePotion = Enumerable.Range(0, 200).Any(_ => stage.PickRandom(none) == eCardType.Potion);

        GameInstance.GameType = eGameType.Single4x4;
        var selector = new CardTypeSelector();
        selector.SetDice(eCardType.Monster, 1);
        selector.SetDice(eCardType.Gold, 1);
        bool selectorGold = Enumerable.Range(0, 200).Any(_ => selector.Pick() == eCardType.Gold);

        var golds = new DataGoldGroup
        {
            data = new List<DataGold>
            {
                new DataGold { group = 1, path = "Images/Cards/gold", min = 1, max = 1 },
                new DataGold { group = 1, path = "Images/Cards/gold", min = 5, max = 5 },
            }
        };
        golds.PostSerialize(eCardType.Gold);
        var loot = new DataLoot();
        // Two gold entries in group 1 give 1 and 5; the other kinds are set empty, so a draw with
        // min 5 shows the second entry is reachable.
        loot.SetGolds(golds.Find(1));
        loot.SetWeapon(new DataWeapon[0]);
        loot.SetShield(new DataShield[0]);
        loot.SetHeart(new DataHeart[0]);
        loot.SetPotion(new DataPotion[0]);
        loot.SetAntidote(new DataAntidote[0]);
        loot.SetBlocker(new DataBlocker[0]);
        bool lootSecondGold = Enumerable.Range(0, 200).Any(_ => loot.PickRandom().gold.min == 5);

        Assert.Equal(new[] { true, true, true }, new[] { stagePotion, selectorGold, lootSecondGold });
    }
}
