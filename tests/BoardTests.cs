using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class BoardTests
{
    internal static int Misses() => Play.Count("Sound: Sounds/Miss");

    /// <summary>
    /// Clicks the card's child object named Button, the same object a player taps, without going
    /// through Play.Do's row and column.
    /// </summary>
    internal static void Tap(ICard card) => Host.Click(card.GameObject.transform.Find("Button").gameObject);

    internal static string Panel(string name) =>
        Object.FindObjectOfType<ScorePanel>().transform.Find(name).GetComponent<Text>().text;

    internal static string Backgrounds() =>
        Object.FindObjectOfType<ScorePanel>().GetComponent<Image>().sprite.name + " " +
        Object.FindObjectOfType<PlayPanel>().GetComponent<Image>().sprite.name;

    [Fact]
    public void NewBoard_HeroInCentre_RestFromStageDice_ScorePanelAndBackgrounds()
    {
        var s = Play.Game(1, 1);
        try
        {
            GameService.SignIn();
            GameService.ReportScore(120);
            GameService.LoadScores(eScoreType.Score, 3, null, null, true);
            s.Restart();

            // Walks the 4x4 board in row order: i = 6 gives row 6 / 4 = 1 and column 6 % 4 = 2.
            var cards = Enumerable.Range(0, 16).Select(i => At(s, i / 4, i % 4)).ToList();
            Assert.All(cards, Assert.NotNull);
            Assert.Equal(eCardType.Hero, At(s, 2, 2).Type);
            Assert.Same(s.Cards.Hero, At(s, 2, 2));
            Assert.Equal(10, (int)s.Cards.Hero.HP);
            var dealt = cards.Where(c => c.Type != eCardType.Hero).Select(c => c.Type).ToList();
            var dice = new[] { eCardType.Monster, eCardType.Potion, eCardType.Poison, eCardType.Antidote, eCardType.Shield,
                eCardType.Weapon, eCardType.Heart, eCardType.Random, eCardType.Blocker };
            Assert.Equal(15, dealt.Count);
            Assert.All(dealt, t => Assert.Contains(t, dice));
            Assert.True(dealt.Distinct().Count() > 3);

            Assert.Equal("Stage 1|Turn 1|Exp 0|Gold 0|#1. Player : 120",
                string.Join("|", new[] { "Level", "Turn", "Exp", "Gold", "TopScores" }.Select(Panel)));
            Assert.Equal("Images/Stage/top1 Images/Stage/main1", Backgrounds());
        }
        finally
        {
            Host.Reset();
            GameService.SignIn();
            GameService.LoadScores(eScoreType.Score, 3, null, null, true);
        }
    }

    [Fact]
    public void Fight_ArmorTakesFirstHit_MonsterHitsBack_KillGivesExpAndLeavesLoot()
    {
        var s = Play.Game(1, 1);
        var hero = s.Cards.Hero;
        var orc = Put(s, 3, 2, eCardType.Monster, 1);

        Play.Do("click 3 2");
        // Each click is one exchange of blows: the first takes the orc's armor to 0 and the hero
        // from 10 to 9 HP, and the second takes the orc from 3 to 1 HP and the hero to 8.
        Assert.Equal((0, 3, 9), ((int)orc.Armor, (int)orc.HP, (int)hero.HP));
        Play.Do("click 3 2");
        Assert.Equal((1, 8), ((int)orc.HP, (int)hero.HP));
        Play.Do("click 3 2");

        Assert.Equal(7, (int)hero.HP);
        Assert.Equal(2, s.Props.Exp);
        Assert.Equal("Exp 2", Panel("Exp"));
        // The hero stays in its cell after the kill; the orc's cell gets a new loot card instead
        // of the hero.
        Assert.Equal(new CellIndex(2, 2), hero.Index);
        var loot = At(s, 3, 2);
        Assert.NotSame(orc, loot);
        Assert.Contains(loot.Type, new[] { eCardType.Blocker, eCardType.Heart, eCardType.Weapon, eCardType.Shield,
            eCardType.Antidote, eCardType.Potion, eCardType.Gold, eCardType.Trash });
        Assert.True(loot.View.IsVisible());
    }

    [Fact]
    public void Item_UsedBeforeHeroAttacks_HeroStepsIn_CardsBehindShift_NewCardFills()
    {
        var s = Play.Game(1, 1);
        var hero = s.Cards.Hero;
        // The hero drops from 10 to 5 HP, so the 8 asserted below shows the potion was used before
        // the hero stepped in.
        hero.HP.Remove(5);
        Put(s, 2, 3, eCardType.Potion);
        var a = At(s, 2, 1);
        var b = At(s, 2, 0);

        Play.Do("click 2 3");

        Assert.Equal(8, (int)hero.HP);
        Assert.Equal(new CellIndex(2, 3), hero.Index);
        Assert.Same(hero, At(s, 2, 3));
        // The two cards behind the hero in row 2 each move one column toward the cell the hero
        // left, and a new card fills column 0.
        Assert.Equal(new CellIndex(2, 2), a.Index);
        Assert.Equal(new CellIndex(2, 1), b.Index);
        var fresh = At(s, 2, 0);
        Assert.NotNull(fresh);
        Assert.True(fresh.View.IsVisible());
        Assert.Equal(16, Enumerable.Range(0, 16).Count(i => At(s, i / 4, i % 4) != null));
        Assert.Equal(2, s.Turn);

        // Every move built here points in direction (1, 0), and MoveCells with no moves calls its
        // callback at once.
        Assert.All(s.Move.CreateCellMovesToUp(0, 0, 1, 0.1f), m => Assert.Equal(new CellIndex(1, 0), m.direction));
        bool done = false;
        s.Move.MoveCells(new CardMoveInfo[0], () => done = true);
        Assert.True(done);
    }

    [Fact]
    public void Turns_EachActionOneTurn_MissWhenMovingBlockedDistantOrDead()
    {
        var s = Play.Game(1, 1);
        var hero = s.Cards.Hero;
        Put(s, 1, 2, eCardType.Blocker);
        Put(s, 2, 3, eCardType.Gold);

        // A blocker and a card that is not next to the hero both count as misses and use no turn:
        // 2 misses, turn still 1.
        Play.Do("click 1 2", "click 0 0");
        Assert.Equal((2, 1), (Misses(), s.Turn));

        // The first tap moves the hero onto the gold and uses a turn. The second tap comes while
        // that move is still running, so it is a third miss and the turn stays 2.
        Tap(At(s, 2, 3));
        Tap(At(s, 3, 3));
        Assert.Equal((3, 2), (Misses(), s.Turn));
        Play.Do("wait 0.5");
        Assert.Equal(new CellIndex(2, 3), hero.Index);


        var heroAt = hero.Index;
        // Removing 100 HP leaves the hero dead, so a click on the next cell is a miss that changes
        // neither the turn nor the hero's cell.
        hero.HP.Remove(100);
        Play.Do("click 2 2");
        Assert.Equal((4, 2, heroAt), (Misses(), s.Turn, hero.Index));
    }

    [Fact]
    public void Boss_AfterBossTurn_KillingItAdvancesStage()
    {
        var s = Play.Game(1, 1);
        GameService.SignIn();
        // Three added turns and one move give turn 5 with no boss yet; one more move gives turn 6,
        // and the boss appears at (0, 3).
        for (int i = 0; i < 3; ++i) s.AddTurn();
        Put(s, 2, 3, eCardType.Gold);
        Play.Do("click 2 3");
        Assert.Equal(5, s.Turn);
        Assert.False(s.Cards.HasType(eCardType.Boss));

        Put(s, 3, 3, eCardType.Gold);
        Play.Do("click 3 3");
        Assert.Equal(6, s.Turn);
        Assert.Equal(eCardType.Boss, At(s, 0, 3).Type);

        var boss = Put(s, 2, 3, eCardType.Boss);
        // The boss loses 9 armor and is left at 1 HP so that one click kills it. The expected Exp
        // is the current Exp plus the boss's Exp plus the stage data's score.
        boss.Armor.Remove(9);
        boss.HP.Remove(boss.HP - 1);
        int exp = s.Props.Exp + boss.Exp + s.Data.score;
        Assert.True(s.StageTurn > 1);
        Play.Do("click 2 3");

        Assert.Equal(2, s.Level);
        Assert.Equal(1, s.StageTurn);
        Assert.Equal(exp, s.Props.Exp);
        Assert.Equal("Stage 2", Panel("Level"));
        Assert.Equal("Images/Stage/top2 Images/Stage/main2", Backgrounds());
        // Signing in at the start lets ReportProgress log the first-stage achievement with
        // progress 100.
        Assert.True(Play.Logged("Social: achievement ACHIEVEMENT_FIRST_STAGE_CLEAR_ID 100"));
    }
}
