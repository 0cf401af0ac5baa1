/*
 * Runs the menu: Escape opens the exit prompt, and the buttons lead to other scenes or the
 * leaderboard. The score button is enabled only when the network is reachable and the player is
 * signed in to the game service. Texts are loaded in Start and handed to the main dialog, which
 * reads them whenever OnExit sets it up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuScene : MonoBehaviour
{
    private MainDialog m_mainDialog;
    private Button m_score;

    private void OnEnable()
    {
        GameConfig.Init();
    }

    void Awake()
    {
        // key
        KeyEventDispatcher.Handler handler = OnKeyEsc;

        KeyEventDispatcher dispatcher = UnityEngine.Object.FindObjectOfType<KeyEventDispatcher>();
        dispatcher.Register(KeyCode.Escape, KeyEvent.eTypes.KeyUp, handler);

        // dialog
        m_mainDialog = UIUtil.FindDialog<MainDialog>();

        // score
        bool isNetworkReachable = (Application.internetReachability != NetworkReachability.NotReachable);
        bool isSigned = GameService.IsSigned();
        m_score = GameObjectUtil.FindComponentInChildren<Button>(this, "Score");
        // Reachability and sign-in are checked once, in Awake, so a later change does not
        // re-enable the button while this scene stays loaded.
        UIUtil.SetEnable(m_score, isNetworkReachable && isSigned);
    }

    void Start()
    {
        DataLoader data = UnityEngine.Object.FindObjectOfType<DataLoader>();
        data.LoadText();

        // SetExitApp looks up its strings in this group, so the group has to be passed in before
        // the dialog is first set up.
        m_mainDialog.SetTexts(data.Texts);
    }

    void OnKeyEsc(KeyEvent key)
    {
        OnExit();
    }

    public void OnSingle4x4()
    {
        Sound.Get().PlayClick();

        // The game type is set through a static member before the scene load, so the value is
        // still there after the menu scene is unloaded.
        GameInstance.GameType = eGameType.Single4x4;
        SceneManager.LoadScene("PrepareScene");
    }

    public void OnShop()
    {
        Sound.Get().PlayClick();

        SceneManager.LoadScene("ShopScene");
    }

    public void OnLeaderboard()
    {
        Sound.Get().PlayClick();
        GameService.ShowLeaderboard();
    }

    public void OnConfig()
    {
        Sound.Get().PlayClick();
        SceneManager.LoadScene("ConfigScene");
    }

    public void OnExit()
    {
        Sound.Get().PlayClick();

        m_mainDialog.SetExitApp();
        m_mainDialog.Show();
    }
}
