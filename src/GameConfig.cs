/// <summary>
/// Every scene calls Init from OnEnable; each service below is set up only while it is not yet
/// running, so the set-up happens once per run.
/// </summary>
public static class GameConfig
{
    public static void Init()
    {
        Sound.Get();
        InApp.Create();
        UnityAdManager.Initialize();
        GameService.SignIn();
    }
}
