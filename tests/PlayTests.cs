/*
 * Drives MainScene with typed commands such as "press", "click", "hold" and "key", then checks UI
 * text, button states, the turn counter, log lines and leaderboard scores. Each test starts a
 * fresh game through Play.Game, which resets Host. MainDialog's retry fields and the ad state are
 * static and survive that reset, so ResetRetry and NoAds rewind them through reflection. Small
 * helpers find objects by slash-separated paths across every root and read their Text, Button or
 * active flag. The assembly turns off parallel test runs, and every test works on the one shared
 * Host.
 */
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Play;

public class PlayTests
{
    /// <summary>
    /// Walks the path one name at a time from each root in turn and returns the first root's match
    /// for the whole path, or null if no root has it. For "Skill2/Text" it finds Skill2 and then
    /// looks for Text under that object.
    /// </summary>
    static GameObject Obj(string path)
    {
        foreach (var root in Host.Roots)
        {
            var o = root;
            foreach (var n in path.Split('/'))
            {
                // After one name fails, o stays null for the rest of the names, so the finder is
                // never called on null.
                o = o == null ? null : GameObjectUtil.FindObjectInChildren(o, n);
            }
            if (o != null) return o;
        }
        return null;
    }

    /// <summary>
    /// Txt, On and Shown call a member on the found object, so a path that matches nothing throws
    /// instead of returning false. Shown reads activeSelf, which says nothing about whether a
    /// parent is hidden.
    /// </summary>
    static string Txt(string path) => Obj(path).GetComponent<Text>().text;
    static bool On(string path) => Obj(path).GetComponent<Button>().interactable;
    static bool Shown(string path) => Obj(path).activeSelf;
    /// <summary>
    /// Reports whether a card's "Button" child takes clicks. The tests use it to see which cells
    /// selection mode leaves clickable.
    /// </summary>
    static bool CardOn(Stage s, int r, int c) =>
        GameObjectUtil.FindComponentInChildren<Button>(At(s, r, c).GameObject, "Button").interactable;
    /// <summary>
    /// Builds the hero's consumable from one randomly picked potion data entry. The pick follows
    /// the game's fixed seed.
    /// </summary>
    static ConsumePotion Potion(Stage s) =>
        new ConsumePotion(s.Cards.Hero, (DataPotion)s.DataLoader.PickRandom(1, eCardType.Potion));

    static long Best(string board)
    {
        // -1 means no score was reported to this board.
        long v = -1;
        // v is read as soon as LoadScores returns, so only a callback that runs during the call
        // can change it.
        Social.LoadScores(board, sc => { if (sc.Length > 0) v = sc[0].value; });
        return v;
    }

    // MainDialog's retry counter is static and outlives scenes and tests.
    static void ResetRetry()
    {
        // Puts the count back to 1 so that the first retry dialog reads "1/…" in every test that
        // calls this.
        typeof(MainDialog).GetField("m_adCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1);
        typeof(MainDialog).GetField("m_adMax", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, GameInstance.FreeRetryBase);
    }

    /// <summary>
    /// Calls Advertisement's non-public static ResetStandIn. In the retry test, the third retry
    /// after this call plays no ad.
    /// </summary>
    static void NoAds() =>
        typeof(Advertisement).GetMethod("ResetStandIn", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

    /// <summary>
    /// Looked up on every use, so it always returns the SelectMode of the scene that is loaded now.
    /// </summary>
    static SelectMode Select => Object.FindObjectOfType<SelectMode>();

    [Fact]
    public void Skills_SkipTurnThrowTooltipAndCancel()
    {
        // Hero 2 is the Ninja. Its Skill1 skips a turn for 1 HP, and its Skill2 throws at a
        // monster.
        var s = Play.Game(2);
        var hero = s.Cards.Hero;
        // Skipping a turn takes HP from 10 to 9 and the turn from 1 to 2.
        Play.Do("press Skill1");
        Assert.Equal(9, (int)hero.HP);
        Assert.Equal(2, s.Turn);

        // a slot emptied and then given a skill shows its button again
        var slot = Obj("Skill1").GetComponent<SkillSlotPanel>();
        // Emptying the slot with SkillNone and then giving it a real skill must make the button's
        // colour white again.
        var none = hero.GameObject.AddComponent<SkillNone>();
        none.Init(new SkillInitParam(s, 0));
        slot.SetSkill(none);
        slot.SetSkill(hero.Skills[1]);
        Assert.Equal(Color.white, Obj("Skill1").GetComponent<Image>().color);

        var m = Put(s, 2, 1, eCardType.Monster);
        // Armor is counted as well as HP, because the throw can land on armor without touching HP.
        int before = m.HP + m.Armor;
        Play.Do("press Skill2");
        Assert.True(Select.IsSkillSelectMode());
        // In throw selection only the monster's cell takes clicks. The cell at 3 3 and the cell at
        // 1 2 both stay disabled.
        Assert.True(CardOn(s, 2, 1));
        Assert.False(CardOn(s, 3, 3));
        Assert.False(CardOn(s, 1, 2));
        Play.Do("key Escape");
        Assert.True(Select.IsNormalMode());
        Assert.True(CardOn(s, 3, 3));
        // Captured here and asserted at the end: Skill1 must be interactable again as soon as
        // Escape leaves selection mode.
        bool skill1BackAfterEscape = On("Skill1");
        // Pressing Skill2 a second time cancels the selection, just as Escape does.
        Play.Do("press Skill2", "press Skill2");
        Assert.True(Select.IsNormalMode());
        Assert.True(On("Skill1"));

        Play.Do("press Skill2", "click 2 1");
        Assert.True(m.HP + m.Armor < before);
        Assert.True(Play.Logged("Sound: Sounds/Throw"));
        Assert.Equal(3, s.Turn);
        // Skill2/Text shows cooldown progress. Right after the throw it reads "0/2".
        Assert.Equal("0/2", Txt("Skill2/Text"));

        // Holding the button for 0.6 s opens the tooltip and does not use the skill, so HP stays
        // at 9.
        Play.Do("hold Skill1 0.6");
        Assert.True(Shown("SkillTooltip"));
        Assert.Equal("Skip Turn", Txt("SkillTooltip/Name"));
        Assert.Equal("Skip a turn for 1 HP.", Txt("SkillTooltip/Tooltip"));
        Assert.Equal("Cool : 0", Txt("SkillTooltip/Cool"));
        Assert.Equal(9, (int)hero.HP);
        Assert.True(skill1BackAfterEscape);
    }

    [Fact]
    public void Inventory_SlotsUseAndUnlock()
    {
        // Hero 1 (the Knight) starts with 0 gold, so the numbers for slot 4 depend on the gold
        // added below.
        var s = Play.Game(1);
        var hero = s.Cards.Hero;
        Assert.True(hero.Give(Potion(s)));
        Host.Step();
        // One frame has to pass before the slot shows the potion's heal amount, 3.
        Assert.Equal("3", Txt("Slot1/Text"));

        // Using the potion at full HP plays a miss sound. The turn stays at 1 and the item stays
        // in the inventory.
        Play.Do("press Slot1/Button");
        Assert.True(Play.Logged("Sound: Sounds/Miss"));
        Assert.Equal(1, s.Turn);
        Assert.Equal(1, hero.Inventory.ItemCount);

        hero.HP.Remove(5);
        Play.Do("press Slot1/Button");
        // HP goes from 10 to 5, and the potion heals it to 8. Using the item also advances the
        // turn.
        Assert.Equal(8, (int)hero.HP);
        Assert.Equal(2, s.Turn);
        Assert.Equal("", Txt("Slot1/Text"));

        Assert.Equal("30G", Txt("Slot4/Text"));
        // Slot 4 is locked and costs 30G. With 0 gold the press shows a system message and no
        // confirm dialog.
        Play.Do("press Slot4/Button");
        Assert.False(Shown("MainDialog"));
        Assert.True(Shown("SystemMessage/Text"));
        Assert.Contains("30", Txt("SystemMessage/Text"));

        s.Props.AddGold(35);
        Play.Do("press Slot4/Button");
        Assert.True(Shown("MainDialog"));
        Assert.Contains("30", Txt("MainDialog/Message"));
        Play.Do("press Yes");
        // 0 + 35 − 30 leaves 5 gold, and slot 4 is unlocked.
        Assert.Equal(5, s.Props.Gold);
        Assert.False(hero.Inventory.IsLocked(3));
        Assert.Equal("", Txt("Slot4/Text"));
    }

    [Fact]
    public void CardInfo_HoldShowsCloseAndEscapeHide()
    {
        var s = Play.Game(2);
        var hero = s.Cards.Hero;
        // Hold 2 2 targets the hero's cell. Holding for 0.6 s opens the info dialog with the
        // Ninja's own sprite and stats.
        Play.Do("hold 2 2 0.6");
        Assert.True(Shown("CardInfoDialog"));
        Assert.Same(hero.View.Sprite, Obj("CardInfoDialog/Image").GetComponent<Image>().sprite);
        Assert.Equal("HP : 10 / 10", Txt("CardInfoDialog/HP"));
        Assert.Equal("Armor : 1 / 1", Txt("CardInfoDialog/Armor"));
        Assert.Equal("Damage : 2", Txt("CardInfoDialog/Damage"));
        Assert.Equal(hero.Data.Tooltip.text, Txt("CardInfoDialog/Tooltip"));
        Assert.NotEqual("", hero.Data.Tooltip.text);

        Play.Do("press Close");
        Assert.False(Shown("CardInfoDialog"));
        // Escape closes the info dialog and does not open the leave-game dialog behind it.
        Play.Do("hold 2 2 0.6", "key Escape");
        Assert.False(Shown("CardInfoDialog"));
        Assert.False(Shown("MainDialog"));
    }

    [Fact]
    public void Death_ReportsAndRetryRestarts()
    {
        // Needed so that the first death dialog reads "1/3" whatever an earlier test left behind.
        ResetRetry();
        var s = Play.Game(1);
        s.Props.AddExp(3);
        s.Cards.Hero.HP.Remove(9);
        // The hero is left at 1 HP and the monster gets 5 more base HP. The click below then
        // leaves the hero dead.
        Put(s, 2, 1, eCardType.Monster).HP.AddBase(5);
        Play.Do("click 2 1");

        Assert.False(s.Cards.Hero.IsAlive());
        Assert.Equal(1, Count("Sound: Sounds/Dead"));
        Assert.False(CardOn(s, 2, 1));
        Assert.False(CardOn(s, 3, 3));
        Assert.False(On("Skill1"));
        // At death the turn (2) and the score (3 exp) are sent to their leaderboards.
        Assert.Equal(2, Best(GPGSIds.leaderboard_turn));
        Assert.Equal(3, Best(GPGSIds.leaderboard_score));
        Assert.True(Shown("MainDialog"));
        Assert.Equal("1/3", Txt("MainDialog/Subject"));
        Assert.Equal("You died. Try again?", Txt("MainDialog/Message"));

        Play.Do("press Yes");
        Assert.False(Shown("MainDialog"));
        Assert.Equal(10, (int)s.Cards.Hero.HP);
        Assert.Equal(1, s.Turn);
        Assert.Equal(0, s.Props.Exp);
        Assert.True(On("Skill1"));
        Assert.True(CardOn(s, 3, 3));

        // Skill1 first moves the turn to 2, and then Retry opens the dialog. The static counter
        // goes on to "2/3", and the restart puts the turn back to 1.
        Play.Do("press Skill1", "press Retry");
        Assert.Equal("2/3", Txt("MainDialog/Subject"));
        Play.Do("press Yes");
        Assert.Equal(1, s.Turn);
        Assert.Equal(10, (int)s.Cards.Hero.HP);
    }

    [Fact]
    public void Leaving_EscapeClosesLayersThenAsksAndYesGoesToMenu()
    {
        var s = Play.Game(2);
        // Stacks three layers: the card info dialog, throw selection and the skill tooltip.
        Play.Do("hold 2 2 0.6", "press Skill2", "hold Skill2 0.6");
        Assert.True(Shown("SkillTooltip"));
        Assert.True(Shown("CardInfoDialog"));
        Assert.True(Select.IsSkillSelectMode());

        // Each Escape removes only the top layer: the tooltip, then card info, then selection.
        // Only after that does Escape open the leave dialog.
        Play.Do("key Escape");
        Assert.False(Shown("SkillTooltip"));
        Assert.True(Shown("CardInfoDialog"));
        Play.Do("key Escape");
        Assert.False(Shown("CardInfoDialog"));
        Assert.True(Select.IsSkillSelectMode());
        Play.Do("key Escape");
        Assert.True(Select.IsNormalMode());
        Assert.False(Shown("MainDialog"));
        Play.Do("key Escape");
        Assert.True(Shown("MainDialog"));
        Assert.Equal("Back to the menu?", Txt("MainDialog/Message"));
        Play.Do("press No");
        Assert.False(Shown("MainDialog"));

        s.Props.AddExp(4);
        Play.Do("press Exit");
        Assert.True(Shown("MainDialog"));
        // Leaving through Exit and Yes reports the score (4 exp) and the current turn (1) before
        // the menu loads.
        Play.Do("press Yes");
        Assert.Equal("MenuScene", Host.SceneName);
        Assert.Equal(4, Best(GPGSIds.leaderboard_score));
        Assert.Equal(1, Best(GPGSIds.leaderboard_turn));
    }

    [Fact]
    public void Scores_PeriodicReportAndAchievements()
    {
        var s = Play.Game(1);
        s.Props.AddExp(7);
        // Until 14 s have passed no score is reported. After 1.2 s more the 7 exp show up, so the
        // periodic report falls between 14 and 15.2 s.
        Host.Run(14);
        Assert.Equal(-1, Best(GPGSIds.leaderboard_score));
        Host.Run(1.2f);
        Assert.Equal(7, Best(GPGSIds.leaderboard_score));
        Assert.Equal("#1. Player : 7", Txt("TopScores"));

        var boss = Put(s, 2, 1, eCardType.Boss);
        // The boss loses all its armor and keeps 2 HP, so the hero's click kills it and the level
        // moves up to 2.
        boss.Armor.Remove(boss.Armor);
        boss.HP.Remove(boss.HP - 2);
        Play.Do("click 2 1");
        Assert.Equal(2, s.Level);
        Assert.True(Play.Logged("Social: achievement " + GPGSIds.achievement_first_move + " 100"));
        Assert.True(Play.Logged("Social: achievement " + GPGSIds.achievement_first_stage_clear + " 100"));
    }

    [Fact]
    public void Cooldown_CountsDownPerTurnAndBlocksUseWhileCooling()
    {
        var s = Play.Game(2);
        var throwSkill = s.Cards.Hero.Skills[2];
        Put(s, 2, 1, eCardType.Monster);
        Play.Do("press Skill2", "click 2 1");
        // After the throw RemainCool is 2. The skill can't be used, and neither the button nor a
        // direct SetSkillSelectMode call enters selection.
        Assert.Equal(2, throwSkill.RemainCool);
        Assert.False(throwSkill.IsUsable());
        Assert.False(On("Skill2"));
        Play.Do("press Skill2");
        Select.SetSkillSelectMode(throwSkill);
        Assert.True(Select.IsNormalMode());

        Play.Do("press Skill1");
        // Each skipped turn lowers the cooldown by one. The text is cool minus remaining over
        // cool: 2 left gives "0/2", 1 left gives "1/2", 0 left gives "2/2".
        Assert.Equal("1/2", Txt("Skill2/Text"));
        Assert.False(On("Skill2"));
        Play.Do("press Skill1");
        Assert.Equal(0, throwSkill.RemainCool);
        Assert.Equal("2/2", Txt("Skill2/Text"));
        Assert.True(On("Skill2"));
        Assert.True(On("Skill1"));
    }

    [Fact]
    public void Inventory_AddUseLockUnlock()
    {
        var s = Play.Game(1);
        var hero = s.Cards.Hero;
        var inv = hero.Inventory;
        // Slot index 3 starts locked, so three potions fill the inventory and a fourth Give fails.
        Assert.True(inv.IsLocked(3));
        for (int i = 0; i < 3; ++i) Assert.True(hero.Give(Potion(s)));
        Assert.True(inv.IsFull());
        Assert.False(hero.Give(Potion(s)));
        Assert.Equal(3, inv.ItemCount);

        // Use(5) is out of range and fails. Use(0) fails at full HP and keeps the item.
        Assert.False(inv.Use(5));
        Assert.False(inv.Use(0));
        hero.HP.Remove(4);
        // HP goes from 10 to 6, and the potion heals it to 9 and is used up.
        Assert.True(inv.Use(0));
        Assert.Equal(9, (int)hero.HP);
        Assert.Equal(2, inv.ItemCount);

        s.Props.AddGold(30);
        Play.Do("press Slot4/Button");
        // Gold drops to 20 while the dialog is open. Yes then leaves the slot locked and takes no
        // gold, so the price is checked again when the player confirms.
        s.Props.SubGold(10);
        Play.Do("press Yes");
        Assert.True(inv.IsLocked(3));
        Assert.Equal(20, s.Props.Gold);

        // Once slot 3 is unlocked, two more potions fit (2 → 4) and a fifth Give fails.
        inv.SetLock(3, false);
        Assert.True(hero.Give(Potion(s)));
        Assert.True(hero.Give(Potion(s)));
        Assert.Equal(4, inv.ItemCount);
        Assert.False(hero.Give(Potion(s)));
    }

    [Fact]
    public void Retry_CountCyclesAdEveryThirdAndNoAdTurnsAdsOff()
    {
        ResetRetry();
        Play.Game(1);
        // Reads the dialog subject before Yes, which closes the dialog.
        string Retry()
        {
            Play.Do("press Retry");
            var subject = Txt("MainDialog/Subject");
            Play.Do("press Yes");
            return subject;
        }
        const string ad = "Ad: rewardedVideo played";

        Assert.Equal("1/3", Retry());
        Assert.Equal("2/3", Retry());
        Assert.Equal(0, Count(ad));
        // With the base counter the count runs 1/3, 2/3, 3/3. Only the third retry plays an ad,
        // and then the count starts again.
        Assert.Equal("3/3", Retry());
        Assert.Equal(1, Count(ad));
        Assert.Equal("1/3", Retry());
        Assert.Equal("2/3", Retry());

        NoAds();
        Assert.Equal("3/3", Retry());
        Assert.Equal(1, Count(ad));
        UnityAdManager.Initialize();
        // After NoAds and a new Initialize the counter reads "1/1" on every retry, and no further
        // ad plays.
        Assert.Equal("1/1", Retry());
        Assert.Equal("1/1", Retry());
        Assert.Equal(1, Count(ad));
    }
}
