/*
 * Checks game rules in two ways. CardStat arithmetic and CellIndex direction math are tested on
 * bare values. Card interactions are tested on a live MainScene, where Put places chosen table
 * rows and UseSkill or typed clicks apply them. Every game starts with seed 1, so the random
 * parts, such as gold amounts, random cards and potion picks, come out the same on every run.
 * Later steps in a test build on the board and hero state left by earlier steps.
 */
using System.Linq;
using Xunit;
using static BoardTests;
using static Play;

public class RuleTests
{
    /// <summary>
    /// Gives the total (base plus option, where the stat counts its option) as (current, cap).
    /// </summary>
    static (int, int) ValueMax(CardStat s) => (s.Total.value, s.Total.max);

    [Fact]
    public void CardStat_RemoveOptionFirst_FillCapped_AddBase_Reset()
    {
        var armor = new CardStat(1);
        armor.SetOption(new ClampedInt(2));
        // Base 1 plus option 2 gives a total of 3/3.
        Assert.Equal((3, 3), ValueMax(armor));
        // Removal empties the option first, so after Remove(2) the option is 0 and the base still
        // has 1.
        Assert.Equal(2, armor.Remove(2));
        Assert.Equal((0, 1), ((int)armor.Option, (int)armor));
        // Only what is left can be removed. Remove(3) on 1 returns 1 and leaves 0.
        Assert.Equal(1, armor.Remove(3));
        Assert.Equal(0, (int)armor);

        var noOption = new CardStat(3, includeOption: false);
        noOption.SetOption(new ClampedInt(2));
        // With includeOption false the option stays out of the total and out of removal. The base
        // goes from 3 to 2, and the option keeps its 2.
        Assert.Equal(1, noOption.Remove(1));
        Assert.Equal((2, 3, 2), (noOption.Total.value, noOption.Total.max, (int)noOption.Option));

        var hp = new CardStat(10);
        hp.Remove(5);
        hp.Fill(new CardStat(3));
        Assert.Equal((8, false), ((int)hp, hp.IsMax()));
        // Fill adds the given amount and stops at the cap. 5+3 gives 8, and then 8+3 is capped at
        // 10.
        hp.Fill(new CardStat(3));
        Assert.Equal((10, true), ((int)hp, hp.IsMax()));
        hp.Remove(4);
        hp.AddBase(2);
        // AddBase raises both value and cap. 10−4 = 6, then +2 gives (8, 12).
        Assert.Equal((8, 12), ValueMax(hp));

        var stat = new CardStat(3);
        stat.SetOption(new ClampedInt(2));
        stat.Reset(includeOption: false);
        // Reset(false) zeroes the base value but keeps the option's 2. Reset(true) zeroes both.
        // The cap stays at 5 in both cases.
        Assert.Equal((2, 5), ValueMax(stat));
        stat.Reset(includeOption: true);
        Assert.Equal((0, 5), ValueMax(stat));
    }

    [Fact]
    public void CellIndex_UnitSteps_QuarterTurns()
    {
        CellIndex up = new CellIndex(1, 0), right = CellIndex.right, down = CellIndex.down, left = CellIndex.left;
        // Row grows upward: (1,0) is up. A clockwise turn goes up→right→down→left, and a
        // counter-clockwise turn goes the other way round.
        Assert.Equal(new[] { right, down, left, up }, new[] { up, right, down, left }.Select(d => d.GetCW90()));
        Assert.Equal(new[] { left, up, right, down }, new[] { up, right, down, left }.Select(d => d.GetCCW90()));
        Assert.True(up.IsUnit() && left.IsUnit());
        Assert.False(new CellIndex(1, 1).IsUnit() || new CellIndex(0, 2).IsUnit() || new CellIndex(0, 0).IsUnit());
        // UnitDirection keeps the sign of each component: (-3,7) becomes (-1,1).
        Assert.Equal(new CellIndex(-1, 1), new CellIndex(-3, 7).UnitDirection());
        // A 4×4 count minus 1 gives (3,3), the index of the last cell.
        Assert.Equal(new CellIndex(3, 3), new CellIndex(new CellCount(4, 4)) - 1);
    }

    [Fact]
    public void Hits_ArmorAbsorbsFirst_RestGoesToHp()
    {
        var s = Play.Game(2, 1);
        var ninja = s.Cards.Hero;
        var orc = Put(s, 2, 3, eCardType.Monster, 1);

        ninja.SetSkill(2);
        // The throw takes the orc (row 1) from armor 1 to 0 and leaves 2 HP.
        ninja.UseSkill(orc);
        Assert.Equal((0, 2), ((int)orc.Armor, (int)orc.HP));

        orc.UseSkill(ninja);
        // The ninja's 1 armor takes the whole hit, so its HP stays at 10.
        Assert.Equal((0, 10), ((int)ninja.Armor, (int)ninja.HP));
        // A turn passes before the orc's second hit, and this hit takes 1 HP now that the armor is
        // gone.
        s.AddTurn();
        orc.UseSkill(ninja);
        Assert.Equal(9, (int)ninja.HP);
    }

    [Fact]
    public void Potion_HealsUpToMax_AtFullHpGoesToInventory()
    {
        var s = Play.Game(1, 1);
        var hero = s.Cards.Hero;
        hero.HP.Remove(1);
        var potion = Put(s, 2, 3, eCardType.Potion);
        // From 9/10 the heal stops at the cap of 10, and the potion card dies.
        potion.UseSkill(hero);
        Assert.Equal((10, 10), ValueMax(hero.HP));
        Assert.False(potion.IsAlive());

        // At full HP the potion goes into inventory slot 0 and does not heal.
        Put(s, 2, 1, eCardType.Potion).UseSkill(hero);
        Assert.Equal(1, hero.Inventory.ItemCount);
        Assert.Equal(eCardType.Potion, hero.Inventory.GetSlot(0).Data.Type);
    }

    [Fact]
    public void Equip_OnlyWhenStronger_KeepsTheStrongest()
    {
        var s = Play.Game(1, 1);
        var hero = s.Cards.Hero;
        var weapon = Put(s, 2, 3, eCardType.Weapon);
        var shield = Put(s, 1, 2, eCardType.Shield);
        weapon.UseSkill(hero);
        shield.UseSkill(hero);
        // The first weapon and shield raise damage to 5 and armor to 2, and both cards are used
        // up.
        Assert.Equal((5, 2), ((int)hero.Damage, (int)hero.Armor));
        Assert.False(weapon.IsAlive() || shield.IsAlive());

        var weapon2 = Put(s, 2, 1, eCardType.Weapon);
        var shield2 = Put(s, 3, 2, eCardType.Shield);
        weapon2.UseSkill(hero);
        shield2.UseSkill(hero);
        // Weapons and shields from the same rows are not stronger, so the stats stay the same.
        // Both cards stay on the board, and Misses reads 2.
        Assert.Equal((5, 2, 2), ((int)hero.Damage, (int)hero.Armor, Misses()));
        Assert.True(weapon2.IsAlive() && shield2.IsAlive());

        // A 4-damage weapon passed to Contact directly raises damage to 6 and uses up the card.
        SkillWeapon.Contact(weapon2, hero, new DataWeapon { damage = 4 });
        Assert.Equal(6, (int)hero.Damage);
        Assert.False(weapon2.IsAlive());
    }

    [Fact]
    public void Items_HeartRaisesMax_GoldToStage_RandomTurnsIntoAnother()
    {
        var s = Play.Game(1, 1);
        var hero = s.Cards.Hero;
        Put(s, 2, 3, eCardType.Heart).UseSkill(hero);
        // The Heart raises both value and cap: 10/10 becomes 12/12.
        Assert.Equal((12, 12), ValueMax(hero.HP));

        var gold = Put(s, 2, 3, eCardType.Gold);
        int amount = gold.Gold;
        gold.UseSkill(hero);
        // The gold moves from the card to the stage, which started at 0, and the card keeps 0.
        Assert.Equal((amount, 0), (s.Props.Gold, (int)gold.Gold));
        Assert.InRange(amount, 1, 5);

        var random = Put(s, 2, 3, eCardType.Random);
        random.UseSkill(hero);
        var spawned = At(s, 2, 3);
        Assert.NotSame(random, spawned);
        // The Random card is replaced in its cell by a new card. With seed 1 that card is a
        // monster or gold.
        Assert.Contains(spawned.Type, new[] { eCardType.Monster, eCardType.Gold });
    }

    [Fact]
    public void Poison_TicksEachTurnAfterTheFirst_AntidoteCuresOrIsStored()
    {
        var s = Play.Game(1, 1);
        var hero = s.Cards.Hero;
        Put(s, 2, 3, eCardType.Poison).UseSkill(hero);
        var hp = Enumerable.Range(0, 5).Select(_ => { s.AddTurn(); return (int)hero.HP; }).ToArray();
        // HP after five turns: no loss on the first turn, 1 HP on each of the next three, then
        // nothing, because the poison has run out.
        Assert.Equal(new[] { 10, 9, 8, 7, 7 }, hp);
        Assert.False(hero.HasBuff(eBuffType.Poison));

        Put(s, 2, 3, eCardType.Poison).UseSkill(hero);
        Put(s, 2, 1, eCardType.Antidote).UseSkill(hero);
        s.AddTurn();
        s.AddTurn();
        // The antidote cures the poison and is used up. HP stays at 7 over two turns, and the
        // inventory stays empty.
        Assert.Equal((7, false, 0), ((int)hero.HP, hero.HasBuff(eBuffType.Poison), hero.Inventory.ItemCount));

        Put(s, 2, 1, eCardType.Antidote).UseSkill(hero);
        // With no poison to cure, the antidote is stored in slot 0.
        Assert.Equal(eCardType.Antidote, hero.Inventory.GetSlot(0).Data.Type);
    }

    [Fact]
    public void Blocker_CountsDownThenGround_HeroStepsOnIt_DistantGroundTapMisses()
    {
        var s = Play.Game(1, 1);
        var near = Put(s, 2, 3, eCardType.Blocker);
        var far = Put(s, 0, 0, eCardType.Blocker);
        var blocks = Enumerable.Range(0, 3).Select(_ => { s.AddTurn(); return (int)near.Block; }).ToArray();
        // Block counts down 2, 1, 0 over three turns. At 0 the blocker turns into lootable ground
        // with the ground sprite.
        Assert.Equal(new[] { 2, 1, 0 }, blocks);
        Assert.Equal((eCardState.Loot, "Images/Cards/blocker_ground"), (near.State, near.View.Sprite.name));

        Play.Do("click 2 3");
        // Three AddTurn calls put the turn at 4. The step onto 2 3 moves the hero there and brings
        // the turn to 5.
        Assert.Equal((new CellIndex(2, 3), 5), (s.Cards.Hero.Index, s.Turn));

        Play.Do("click 0 0");
        // The distant ground is not next to the hero. Clicking it counts one miss, leaves the turn
        // at 5 and keeps the same card in its cell.
        Assert.Equal((1, 5), (Misses(), s.Turn));
        Assert.Same(far, At(s, 0, 0));
    }

    /// <summary>
    /// Gold makes the target cell a loot step, so the click moves the hero there.
    /// </summary>
    static void Step(Stage s, int r, int c)
    {
        Put(s, r, c, eCardType.Gold);
        Play.Do($"click {r} {c}");
    }

    [Fact]
    public void LootStep_AtEdges_TheCardsBehindOrBesideFillTheHerosCell()
    {
        var s = Play.Game(1, 1);
        var hero = s.Cards.Hero;
        // The hero moves from 2 2 right to 2 3. The next step goes up to 3 3, and the card below,
        // at 1 3, slides up into 2 3.
        Step(s, 2, 3);
        var behind = At(s, 1, 3);
        Step(s, 3, 3);
        Assert.Equal((new CellIndex(3, 3), new CellIndex(2, 3)), (hero.Index, behind.Index));

        // out of the top-right corner to the left: the column below moves up (CCW turn) down to a blocker
        var below = At(s, 2, 3);
        var mid = At(s, 1, 3);
        var bottom = Put(s, 0, 3, eCardType.Blocker);
        Step(s, 3, 2);
        // The hero is now at 3 2. The cards from 2 3 and 1 3 each moved up one row, and the
        // blocker at 0 3 stayed where it was.
        Assert.Equal((new CellIndex(3, 3), new CellIndex(2, 3)), (below.Index, mid.Index));
        Assert.Equal(new CellIndex(0, 3), bottom.Index);

        // off the top edge downward: the row on the left moves right (CW turn)
        var side = At(s, 3, 1);
        Step(s, 2, 2);
        // The hero is now at 2 2, and the card from 3 1 moved to 3 2.
        Assert.Equal(new CellIndex(3, 2), side.Index);

        // off the right edge with a blocker above: nothing follows, a new card fills the cell
        Step(s, 2, 3);
        var blocker = Put(s, 3, 3, eCardType.Blocker);
        Step(s, 2, 2);
        Assert.Equal((new CellIndex(2, 2), new CellIndex(3, 3)), (hero.Index, blocker.Index));
        // The new card at 2 3 is not the hero, not the blocker and not the gold that was stepped
        // on.
        Assert.DoesNotContain(At(s, 2, 3).Type, new[] { eCardType.Hero, eCardType.Blocker, eCardType.Gold });
    }

    [Fact]
    public void Monsters_GrowAfterBossAppears_AndPastLastStage()
    {
        var s = Play.Game(1, 1);
        Put(s, 0, 0, eCardType.Boss);
        // The boss was placed and then two turns passed. A slime placed now still has base stats
        // 1/1/1.
        for (int i = 0; i < 2; ++i) s.AddTurn();
        var slime = Put(s, 0, 1, eCardType.Monster);
        Assert.Equal((1, 1, 1), (slime.HP.Total.max, (int)slime.Damage, (int)slime.Exp));
        s.AddTurn();
        slime = Put(s, 0, 1, eCardType.Monster);
        // One more turn raises the slime's HP cap and exp to 2. Its damage stays at 1.
        Assert.Equal((2, 1, 2), (slime.HP.Total.max, (int)slime.Damage, (int)slime.Exp));

        s.Props.SetLevel(3);
        s.Props.SetStageTurn(5);
        slime = Put(s, 0, 1, eCardType.Monster);
        // At level 3 with stage turn 5, the slime's damage also rises to 2, and a new poison card
        // lasts 4 turns.
        Assert.Equal((2, 2, 2), (slime.HP.Total.max, (int)slime.Damage, (int)slime.Exp));
        Assert.Equal(4, ((DataPoison)Put(s, 0, 2, eCardType.Poison).Data).duration);
    }

    [Fact]
    public void Dash_HitsOnlyTheCardsBetweenHeroAndEdge()
    {
        var s = Play.Game(1, 1);
        var ahead = Put(s, 2, 3, eCardType.Monster, 1);
        var behind = Put(s, 2, 1, eCardType.Monster, 1);

        // The Knight at 2 2 dashes right toward the edge. It hits only the monster at 2 3, which
        // loses its armor.
        Play.Do("press Skill2", "click 2 3");

        Assert.Equal(0, (int)ahead.Armor);
        // The monster behind the hero at 2 1 keeps its armor of 1 and its 3 HP.
        Assert.Equal((1, 3), ((int)behind.Armor, (int)behind.HP));
    }
}
