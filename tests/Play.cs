using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the example does, on a fresh engine with a fixed seed, and plays typed commands.
/// </summary>
static class Play
{
    public static void Start(string scene, int seed = 1)
    {
        Host.Reset();
        Scenes.Register();
        Host.Seed(seed);
        Host.LoadScene(scene);
        Host.Step();
    }

    /// <summary>MainScene with the given hero, after its first frames.</summary>
    public static Stage Game(int heroId = 1, int seed = 1)
    {
        GameInstance.GameType = eGameType.Single4x4;
        GameInstance.HeroID = heroId;
        Start("MainScene", seed);
        return Object.FindObjectOfType<Stage>();
    }

    public static string Do(params string[] lines)
    {
        return string.Join("\n", lines.Select(Commands.Execute));
    }

    /// <summary>Puts the table's card (row of its group) at a cell through the stage's registered-card swap.</summary>
    public static ICard Put(Stage s, int r, int c, eCardType type, int row = 0)
    {
        var at = new CellIndex(r, c);
        s.Cards.Register(at, s.DataLoader.Cards[type].GetJson()[row]);
        s.Cards.ReplaceRegisteredCards();
        var card = s.Cards.GetCard(at);
        card.View.SetVisible(true);
        return card;
    }

    public static ICard At(Stage s, int r, int c) => s.Cards.GetCard(new CellIndex(r, c));

    public static int Count(string text) => Host.Log.Count(l => l.Contains(text));

    public static bool Logged(string text)
    {
        return Host.Log.Any(l => l.Contains(text));
    }
}
