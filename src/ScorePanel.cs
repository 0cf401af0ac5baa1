/*
 * Shows the stage's level, turn, exp and gold, a top-score list from the game service, and the
 * retry and exit buttons that open the shared main dialog. Initialize writes the current values
 * without the scale animation and then subscribes to the stage's change events, whose later
 * updates do animate. Exp also serves as the score. The latest value is kept and reported to the
 * game service on a fixed-step timer, after which the top three scores are reloaded and the list
 * is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanel : MonoBehaviour
{
    private MainDialog m_mainDialog;
    private Stage m_stage;
    private GameObject m_level;
    private GameObject m_turn;
    private GameObject m_exp;
    private GameObject m_gold;
    private Text m_score;
    /// <summary>
    /// Seconds left until the next score report.
    /// </summary>
    private float m_remainScoreUpdate;
    /// <summary>
    /// Last exp seen, which is the value sent by the periodic score report.
    /// </summary>
    private int m_scoreValue;
    public float ScoreUpdateInterval = 15;

    void Awake()
    {
        m_mainDialog = UIUtil.FindDialog<MainDialog>();

        m_stage = UnityEngine.Object.FindObjectOfType<Stage>();
        m_level = GameObjectUtil.FindObjectInChildren(this, "Level");
        m_turn = GameObjectUtil.FindObjectInChildren(this, "Turn");
        m_exp = GameObjectUtil.FindObjectInChildren(this, "Exp");
        m_gold = GameObjectUtil.FindObjectInChildren(this, "Gold");
        m_score = GameObjectUtil.FindComponentInChildren<Text>(this, "TopScores");

        m_remainScoreUpdate = ScoreUpdateInterval;
        m_scoreValue = 0;
    }

    public void Initialize(StageProps stageProps)
    {
        m_scoreValue = stageProps.Exp;
        SetLevel(stageProps.Level, false);
        SetTurn(stageProps.Turn, false);
        SetExp(stageProps.Exp, false);
        SetGold(stageProps.Gold, false);
        InitTopScores();

        // The handlers are attached after the initial values are written, so only later changes
        // play the scale animation.
        stageProps.OnLevelChanged += OnLevelChanged;
        stageProps.OnTurnChanged += OnTurnChanged;
        stageProps.OnExpChanged += OnExpChanged;
        stageProps.OnGoldChanged += OnGoldChanged;
    }

    public void SetLevel(int level, bool scale = true)
    {
        Text componentText = m_level.GetComponentInChildren<Text>();
        // Each label is a localized format with the value at {0}. The level uses the "stage" key.
        componentText.text = string.Format(m_stage.DataLoader.Texts.Find("stage"), level);
        if (scale) { componentText.GetComponent<Scaler>().StartUpdate(); }
    }

    public void SetTurn(int turn, bool scale = true)
    {
        Text componentText = m_turn.GetComponentInChildren<Text>();
        componentText.text = string.Format(m_stage.DataLoader.Texts.Find("turn"), turn);
        if (scale) { componentText.GetComponent<Scaler>().StartUpdate(); }
    }

    public void SetExp(int exp, bool scale = true)
    {
        Text componentText = m_exp.GetComponentInChildren<Text>();
        componentText.text = string.Format(m_stage.DataLoader.Texts.Find("exp"), exp);
        if (scale) { componentText.GetComponent<Scaler>().StartUpdate(); }
        // Keeps the reported score equal to the exp on display.
        m_scoreValue = exp;
    }

    public void SetGold(int gold, bool scale = true)
    {
        Text componentText = m_gold.GetComponentInChildren<Text>();
        componentText.text = string.Format(m_stage.DataLoader.Texts.Find("gold"), gold);
        if (scale) { componentText.GetComponent<Scaler>().StartUpdate(); }
    }

    private void InitTopScores()
    {
        m_score.text = string.Empty;
        // Ranks count from 1 in the order the service returns the scores. A user missing from the
        // name map is shown without a name, as in "#2. 1500".
        int rank = 1;
        foreach (UnityEngine.SocialPlatforms.IScore gameScore in GameService.Scores)
        {
            // A newline goes before every entry except the first, so the text has no trailing line
            // break.
            if (m_score.text.Length != 0) { m_score.text += "\n"; }

            // If an entry throws while being formatted, the exception is logged and the loop moves
            // on to the next score.
            try
            {
                string name = string.Empty;
                if (GameService.Users.TryGetValue(gameScore.userID, out name))
                {
                    m_score.text += string.Format("#{0}. {1} : {2}", rank++, name, gameScore.value);
                }
                else
                {
                    m_score.text += string.Format("#{0}. {1}", rank++, gameScore.value);
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
    }

    private void OnLevelChanged(int level)
    {
        this.SetLevel(level);
    }

    private void OnTurnChanged(int turn)
    {
        this.SetTurn(turn);
    }

    private void OnExpChanged(int exp)
    {
        this.SetExp(exp);
    }

    private void OnGoldChanged(int gold)
    {
        this.SetGold(gold);
    }

    public void OnRetryClick()
    {
        Sound.Get().PlayClick();
        m_mainDialog.SetRetry(m_stage);
        m_mainDialog.Show();
    }

    public void OnExitClick()
    {
        Sound.Get().PlayClick();
        m_mainDialog.SetExitGame(m_stage);
        m_mainDialog.Show();
    }

    public void ChangeBackground(Sprite sprite)
    {
        Image image = this.gameObject.GetComponent<Image>();
        image.sprite = sprite;
    }

    void FixedUpdate()
    {
        UpdateScore();
    }

    private void UpdateScore()
    {
        // Counts down by one fixed step per FixedUpdate. With the default of 15, a report is sent
        // about every 15 seconds of game time.
        m_remainScoreUpdate -= Time.fixedDeltaTime;
        if (0.0f < m_remainScoreUpdate)
        {
            return;
        }

        GameService.ReportScore(m_scoreValue);

        OnGameUserLoaded onGameUserLoaded = () =>
        {
            InitTopScores();
        };
        // Asks for three score entries. The callback rebuilds the displayed list when the service
        // reports back.
        GameService.LoadScores(eScoreType.Score, 3, null, onGameUserLoaded, true);
        // The timer is reset right after the request, not when loading finishes, so the next
        // report is due one full interval after this one was sent.
        m_remainScoreUpdate = ScoreUpdateInterval;
    }
}
