/*
 * Sets up the in-game scene: it hides the card info dialog, the main dialog and the skill tooltip,
 * registers key handlers, and chooses how the canvas scales to the screen. Each Escape press
 * closes one UI layer, in this order: the skill tooltip, the card info dialog, a pending skill
 * selection, and finally the exit-game dialog. GameConfig is initialized each time the component
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainScene : MonoBehaviour
{
    private CanvasScaler m_scaler;
    private CardInfoDialog m_infoDialog;
    private MainDialog m_mainDialog;
    private SkillTooltip m_skillTooltip;
    private SelectMode m_selectMode;

    private void OnEnable()
    {
        GameConfig.Init();
    }

    void Awake()
    {
        m_scaler = UnityEngine.Object.FindObjectOfType<CanvasScaler>();

        m_infoDialog = UIUtil.FindDialog<CardInfoDialog>();
        UIUtil.SetVisible(m_infoDialog, false);
        m_mainDialog = UIUtil.FindDialog<MainDialog>();
        UIUtil.SetVisible(m_mainDialog, false);
        m_skillTooltip = UIUtil.FindDialog<SkillTooltip>();
        UIUtil.SetVisible(m_skillTooltip, false);

        m_selectMode = UnityEngine.Object.FindObjectOfType<SelectMode>();

        InitKey();
        InitScaler();
    }

    void InitKey()
    {
        KeyEventDispatcher.Handler handler = OnKeyUp;

        KeyEventDispatcher dispatcher = UnityEngine.Object.FindObjectOfType<KeyEventDispatcher>();
        dispatcher.Register(KeyCode.Escape, KeyEvent.eTypes.KeyUp, handler);
        dispatcher.Register(KeyCode.F1, KeyEvent.eTypes.KeyUp, handler);
        dispatcher.Register(KeyCode.F2, KeyEvent.eTypes.KeyUp, handler);
        dispatcher.Register(KeyCode.F5, KeyEvent.eTypes.KeyUp, handler);
        dispatcher.Register(KeyCode.Equals, KeyEvent.eTypes.KeyUp, handler);
        dispatcher.Register(KeyCode.Plus, KeyEvent.eTypes.KeyUp, handler);
        dispatcher.Register(KeyCode.Minus, KeyEvent.eTypes.KeyUp, handler);
    }

    void InitScaler()
    {
        // Both ratios are height over width. A screen wider in proportion than the reference
        // matches height (1); otherwise it matches width (0). For example, a 1080x1920 reference
        // gives 1.78 and a 1080x1800 screen gives 1.67, so that screen matches height.
        float referenceRatio = m_scaler.referenceResolution.y / m_scaler.referenceResolution.x;
        float screenRatio = (float)Screen.height / (float)Screen.width;
        m_scaler.matchWidthOrHeight = (screenRatio < referenceRatio) ? 1.0f : 0.0f;
    }

    void OnKeyUp(KeyEvent key)
    {
        // The stage is looked up on every key press, and only the exit-dialog branch uses it.
        Stage stage = UnityEngine.Object.FindObjectOfType<Stage>();

        switch (key.Code)
        {
            case KeyCode.Escape:
                {
                    // The checks run from the topmost layer down, so one press never closes two
                    // layers at once.
                    if (UIUtil.IsVisible(m_skillTooltip))
                    {
                        Sound.Get().PlayClick();
                        UIUtil.SetVisible(m_skillTooltip, false);
                    }
                    else if (UIUtil.IsVisible(m_infoDialog))
                    {
                        Sound.Get().PlayClick();
                        UIUtil.SetVisible(m_infoDialog, false);
                    }
                    else if (!m_selectMode.IsNormalMode())
                    {
                        Sound.Get().PlayClick();
                        // Leaving skill-select mode also re-enables the skill slots that the
                        // selection had disabled.
                        UnityEngine.Object.FindObjectOfType<SkillPanel>().ResetSkillSelectMode();
                    }
                    else
                    {
                        Sound.Get().PlayClick();
                        m_mainDialog.SetExitGame(stage);
                        // The dialog is toggled rather than shown, so Escape while it is open
                        // closes it. SetExitGame still refills it first.
                        UIUtil.ToggleVisible(m_mainDialog);
                    }
                }
                break;
        }
    }
}
