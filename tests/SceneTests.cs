/*
 * Walks the scenes outside the game (splash, menu, hero choice and shop) and the way into
 * MainScene. Each test loads scenes on Host and checks the scene name, the log, the quit flag and
 * the text dump from the "show" command. Offline repeats most of Play.Start's setup but turns
 * network reachability off, so online-only controls can be checked. Reload does not reset Host, so
 * purchases and the time since the last ad carry over. It only clears the log, so Logged sees just
 * the new scene's lines.
 */
using System.Text.RegularExpressions;
using StandIn;
using UnityEngine;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// Gives the "show" command's text dump of the scene. Tests search it for entries such as
    /// Version "1.0" or RemoveAllAds (on).
    /// </summary>
    static string Show() => Play.Do("show");

    static void Offline(string scene)
    {
        Host.Reset();
        Scenes.Register();
        // Set after Register and before the scene loads, so the scene starts up offline. No seed
        // is set here.
        Host.Reachability = NetworkReachability.NotReachable;
        Host.LoadScene(scene);
        Host.Step();
    }

    static void MenuFromSplash()
    {
        // After 1.5 s the splash prompt is showing, so the tap opens the menu.
        Play.Do("wait 1.5", "tap");
        Assert.Equal("MenuScene", Host.SceneName);
    }

    static void Reload(string scene)
    {
        Host.Log.Clear();
        Host.LoadScene(scene);
        Host.Step();
    }

    [Fact]
    public void Splash_ShowsVersionThenStartsOnTapAndQuitsOnEscape()
    {
        Play.Start("SplashScene");
        // A tap before the prompt appears does nothing and gives empty output. The prompt appears
        // after 1 s.
        Assert.Equal(string.Empty, Play.Do("tap"));
        string early = Show();
        Assert.Contains("Version \"1.0\"", early);
        Assert.DoesNotContain("PressStart", early);
        Assert.Equal("SplashScene", Host.SceneName);

        Play.Do("wait 1");
        Assert.Contains("PressStart \"Touch to start\"", Show());
        Play.Do("tap");
        Assert.Equal("MenuScene", Host.SceneName);
        Assert.True(Play.Logged("Sound: Sounds/Click"));

        Play.Start("SplashScene");
        Play.Do("key Escape");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Menu_ButtonsLeadOnAndExitAsksBeforeQuitting()
    {
        GameInstance.GameType = eGameType.None;
        Play.Start("MenuScene");
        Play.Do("press Single4x4");
        Assert.Equal("PrepareScene", Host.SceneName);
        // The Single4x4 button sets the game type before PrepareScene loads.
        Assert.Equal(eGameType.Single4x4, GameInstance.GameType);
        Reload("MenuScene");
        Play.Do("press Shop");
        Assert.Equal("ShopScene", Host.SceneName);
        Reload("MenuScene");
        Play.Do("press Config");
        Assert.Equal("ConfigScene", Host.SceneName);

        Reload("MenuScene");
        Play.Do("press Exit");
        Assert.Contains("Message \"Quit the game?\"", Show());
        Play.Do("press No");
        Assert.DoesNotContain("MainDialog", Show());
        Assert.Equal("MenuScene", Host.SceneName);
        Assert.False(Host.QuitRequested);

        // Escape on the menu opens the same quit question as Exit does.
        Play.Do("key Escape");
        Assert.Contains("Quit the game?", Show());
        Play.Do("press Yes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Leaderboard_ScoreButtonShowsBoardOnlyWhenOnline()
    {
        Play.Start("SplashScene");
        MenuFromSplash();
        GameService.ReportScore(120);
        // Pressing Score gives empty output and logs the board with the 120 reported above.
        Assert.Equal(string.Empty, Play.Do("press Score"));
        Assert.True(Play.Logged("Leaderboard " + GPGSIds.leaderboard_score + ": 1. Player 120"));

        Offline("SplashScene");
        MenuFromSplash();
        Assert.True(GameService.IsSigned());
        // Offline, the player is still signed in, but Score can't be pressed and no board is
        // logged.
        Assert.Equal("Score is not interactable", Play.Do("press Score"));
        Assert.False(Play.Logged("Leaderboard"));
    }

    [Fact]
    public void HeroChoice_ListsTableHeroesAndSelectsShowsSkillAndGoesBack()
    {
        Play.Start("PrepareScene");
        string list = Show();
        Assert.Contains("Portrait [Images/Cards/herop]", list);
        Assert.Contains("Text \"Knight. Dashes to the edge of the board.\"", list);
        Assert.Contains("Text \"Ninja. Throws his weapon at a monster.\"", list);
        // Exactly one hero in the list carries the ad notice.
        Assert.Single(Regex.Matches(list, "AdText \"Watch an ad to play\""));
        Assert.Contains("Skill1 [Images/Skill_Normal] (on)", list);
        Assert.Equal(1, GameInstance.HeroID);

        Play.Do("press Right");
        Assert.Equal(2, GameInstance.HeroID);
        Play.Do("press Left");
        Assert.Equal(1, GameInstance.HeroID);
        // A swipe of −100 moves to the next hero, the same as Right. A swipe of +100 moves back.
        Play.Do("swipe List -100");
        Assert.Equal(2, GameInstance.HeroID);
        Play.Do("swipe List 100");
        Assert.Equal(1, GameInstance.HeroID);

        Play.Do("press Skill1");
        string tooltip = Show();
        Assert.Contains("Name \"Dash\"", tooltip);
        Assert.Contains("Tooltip \"Dash to the edge, hitting every monster on the way.\"", tooltip);
        Assert.Contains("Cool \"Cool : 3\"", tooltip);
        // The first Escape only closes the tooltip. The second Escape leaves for the menu.
        Play.Do("key Escape");
        Assert.DoesNotContain("SkillTooltip", Show());
        Assert.Equal("PrepareScene", Host.SceneName);
        Play.Do("key Escape");
        Assert.Equal("MenuScene", Host.SceneName);

        Reload("PrepareScene");
        Play.Do("press Exit");
        Assert.Equal("MenuScene", Host.SceneName);

        Offline("PrepareScene");
        string offline = Show();
        Assert.Contains("Knight", offline);
        // Offline, only the Knight is listed and Right is disabled.
        Assert.DoesNotContain("Ninja", offline);
        Assert.Equal("Right is not interactable", Play.Do("press Right"));
    }

    [Fact]
    public void Go_StartsTheGameWithTheChosenHero()
    {
        Play.Start("PrepareScene");
        Play.Do("press Go");
        Assert.Equal("MainScene", Host.SceneName);
        // Hero 1 starts without an ad.
        Assert.False(Play.Logged("Ad:"));
        Stage stage = Object.FindObjectOfType<Stage>();
        Assert.Equal(1, ((DataHero)stage.Cards.Hero.Data).id);
    }

    [Fact]
    public void Go_AdHeroPlaysAdUnlessBoughtOrOnePlayedRecently()
    {
        Play.Start("PrepareScene");
        // Enough time has passed since the last ad, so choosing hero 2 plays a rewarded ad before
        // MainScene loads.
        Host.Run(GameInstance.HeroAdIgnoreSec);
        Play.Do("press Right", "press Go");
        Assert.True(Play.Logged("Ad: rewardedVideo played"));
        Assert.Equal("MainScene", Host.SceneName);
        Stage stage = Object.FindObjectOfType<Stage>();
        Assert.Equal(2, ((DataHero)stage.Cards.Hero.Data).id);

        Reload("PrepareScene");
        // Straight after that ad, hero 2 starts without another one.
        Play.Do("press Right", "press Go");
        Assert.False(Play.Logged("Ad:"));
        Assert.Equal("MainScene", Host.SceneName);

        Reload("PrepareScene");
        Host.Run(GameInstance.HeroAdIgnoreSec);
        // Time has passed again, but with all ads bought no ad plays.
        Store.MarkBought(InApp.AdRemoveAll);
        Play.Do("press Right", "press Go");
        Assert.False(Play.Logged("Ad:"));
        Assert.Equal("MainScene", Host.SceneName);
    }

    [Fact]
    public void Shop_RemoveAdsGoesToStoreWhileUnboughtAndBackLeaves()
    {
        Play.Start("ShopScene");
        // The press gives empty output and logs the purchase as declined, and the player stays in
        // the shop.
        Assert.Equal(string.Empty, Play.Do("press RemoveAllAds"));
        Assert.True(Play.Logged("Store: purchase of " + InApp.AdRemoveAll + " declined (unpaid)"));
        Assert.Equal("ShopScene", Host.SceneName);

        Assert.Contains("RemoveAllAds (on)", Show());
        Store.MarkBought(InApp.AdRemoveAll);
        // One frame after the purchase the button is disabled.
        Host.Step();
        Assert.Contains("RemoveAllAds (off)", Show());
        Play.Do("press Back");
        Assert.Equal("MenuScene", Host.SceneName);

        Play.Start("ShopScene");
        Play.Do("key Escape");
        Assert.Equal("MenuScene", Host.SceneName);
    }
}
