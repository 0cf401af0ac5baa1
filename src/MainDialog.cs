/*
 * Sets up one shared yes/no dialog for four cases: quitting the app, leaving a game for the menu,
 * retrying a stage, and buying an inventory slot. SetTexts must be called before any of the Set
 * methods, because each calls Initialize, which reads the yes and no labels from the stored text
 * group. Each Set method fills the subject and body and installs the yes and no callbacks, and the
 * caller shows the dialog. The retry counters are static, so every instance shares them and they
 * survive scene loads.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainDialog : YesNoDialog
{
    private UnityAdManager m_adManager;
    private DataTextGroup m_texts;

    protected override void Awake()
    {
        base.Awake();

        m_adManager = UnityEngine.Object.FindObjectOfType<UnityAdManager>();
    }

    public void SetTexts(DataTextGroup texts)
    {
        m_texts = texts;
    }

    protected override void Initialize()
    {
        base.Initialize();

        SetYesText(m_texts.Find("yes"));
        SetNoText(m_texts.Find("no"));
    }

    public void SetExitApp()
    {
        Initialize();

        SetSubject(string.Empty);
        string text = m_texts.Find("exit_text");
        SetText(text);

        SetYesDelegate(() =>
        {
            Application.Quit();
        });
        SetNoDelegate(() =>
        {
            Sound.Get().PlayClick();
        });
    }

    public void SetExitGame(Stage stage)
    {
        Initialize();

        SetSubject(string.Empty);
        string text = m_texts.Find("back_text");
        SetText(text);

        SetYesDelegate(() =>
        {
            Sound.Get().PlayClick();

            // report
            GameService.ReportTurn(stage.Props.Turn);
            GameService.ReportScore(stage.Props.Exp);

            // remove
            stage.Cards.RemoveCards();
            // The turn and exp are reported before the cards are removed and the menu scene
            // replaces this one, while the stage still holds the values.
            SceneManager.LoadScene("MenuScene");
        });
        SetNoDelegate(() =>
        {
            Sound.Get().PlayClick();
        });
    }

    /// <summary>
    /// Position of the next retry in the free-retry cycle, starting at 1. It is shown as
    /// "count/max" in the dialog subject.
    /// </summary>
    private static int m_adCount = 1;
    private static int m_adMax = GameInstance.FreeRetryBase;
    public void SetRetry(Stage stage)
    {
        Initialize();

        SetSubject(string.Format("{0}/{1}", m_adCount, m_adMax));
        string text = m_texts.Find("retry_text");
        SetText(text);

        SetYesDelegate(() =>
        {
            Sound.Get().PlayClick();

            // prepare
            int prevCount = m_adCount;
            // Steps the count cyclically through 1 to max. With max 3 the counts run 1, 2, 3, 1,
            // and the wrap back to a smaller value marks the retry on which an ad is due.
            m_adCount = (m_adCount % m_adMax) + 1;
            if (m_adCount < prevCount)
            {
                // When no ad can be shown, max becomes 1, so the count stays at 1 and no ad is
                // due on any later retry.
                if (UnityAdManager.IsReady())
                {
                    m_adCount = 1;
                    m_adMax = GameInstance.FreeRetryBase;
                    // OnRewardedVideoFinished is passed as the completion callback. The report and
                    // the restart below run right after this call returns.
                    m_adManager.ShowRewardedAd(OnRewardedVideoFinished);
                }
                else
                {
                    // disable ad
                    m_adCount = 1;
                    m_adMax = 1;
                }
            }

            // report
            GameService.ReportTurn(stage.Props.Turn);
            // The turn and exp of the abandoned run are reported before Restart resets the stage.
            GameService.ReportScore(stage.Props.Exp);

            // restart
            stage.Restart();
        });
        SetNoDelegate(() =>
        {
            Sound.Get().PlayClick();
        });
    }

    public void SetUnlockInventory(Stage stage, ICard owner, int index)
    {
        Initialize();

        SetSubject(string.Empty);
        string strFormat = stage.DataLoader.Texts.Find("inventory_unlock_text");
        // The unlock cost fills {0} of the localized format. This text comes from the stage's
        // loader, not from m_texts.
        string text = string.Format(strFormat, GameInstance.InventoryUnlockGold);
        SetText(text);

        SetYesDelegate(() =>
        {
            Sound.Get().PlayClick();

            // The unlock depends on what SubGold returns. When it returns false, the slot at index
            // stays locked.
            if (stage.Props.SubGold(GameInstance.InventoryUnlockGold))
            {
                owner.Inventory.SetLock(index, false);
            }
        });
        SetNoDelegate(() =>
        {
            Sound.Get().PlayClick();
        });
    }

    void OnRewardedVideoFinished()
    {
    }
}
