using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The card's look on the card prefab: image, background, button and one prop per ePropType.
/// With no art, an animation is a short timed state and a move slides the card over its duration.
/// </summary>
public class CardView : MonoBehaviour, ICardView
{
    /// <summary>
    /// The idle effect. With no art it only keeps its timing: it plays at random intervals between
    /// IntervalMin and IntervalMax seconds and never counts as a playing animation.
    /// </summary>
    protected class IdleEffect
    {
        public float IntervalMin = 3.0f;
        public float IntervalMax = 5.0f;
        public bool Paused;

        float m_remain = -1.0f;
        // Its own generator, so the idle timing never shifts the game's Random.
        System.Random m_random = new System.Random(0);

        public void Update(float deltaTime)
        {
            if (Paused)
            {
                return;
            }

            m_remain -= deltaTime;
            if (m_remain <= 0.0f)
            {
                // Plays (nothing to draw) and waits for the next time.
                m_remain = IntervalMin + (float)m_random.NextDouble() * (IntervalMax - IntervalMin);
            }
        }
    }

    // Seconds an animation plays; the stage takes no taps while the hero's plays.
    const float AnimationSec = 0.3f;
    const float ScaleSec = 0.2f;
    // A press held this long opens the card's info, as SkillPanel's tooltip.
    const float HoldSec = 0.5f;

    ICard m_card;
    CardViewCreationParam m_param;
    protected IPropertyView[] m_props;
    protected IdleEffect m_spriteAnim;

    RectTransform m_rect;
    Image m_image;
    Image m_background;
    Button m_button;
    CardStat m_poison;
    CardInfoDialog m_infoDialog;

    CardClickedDelegate m_onClicked;
    CardMovedDelegate m_onMoved;

    bool m_moving;
    Vector2 m_moveFrom;
    Vector2 m_moveTo;
    float m_moveDuration;
    float m_moveElapsed;

    float m_animRemain;
    bool m_animPaused;

    bool m_scaling;
    float m_scaleElapsed;

    /// <summary>
    /// -1 means no press is pending; otherwise the press time in real seconds.
    /// </summary>
    float m_downPoint;


    protected virtual void Awake()
    {
        m_rect = transform as RectTransform;
        m_image = GameObjectUtil.FindComponentInChildren<Image>(this, "Image");
        m_background = GameObjectUtil.FindComponentInChildren<Image>(this, "Background");
        m_button = GameObjectUtil.FindComponentInChildren<Button>(this, "Button");

        // One prop per ePropType, found by its name; a NullPropertyView where the prefab has none.
        m_props = new IPropertyView[(int)ePropType.Count];
        for (int i = 0; i < m_props.Length; ++i)
        {
            var type = (ePropType)i;
            CardProperty prop = null;
            if (type != ePropType.None)
            {
                prop = GameObjectUtil.FindComponentInChildren<CardProperty>(this, type.ToString());
            }
            m_props[i] = (prop != null) ? (IPropertyView)prop : new NullPropertyView();
        }
        m_poison = new CardStat(0);

        m_spriteAnim = new IdleEffect();

        m_downPoint = -1.0f;
        if (m_button != null)
        {
            m_button.onClick.AddListener(OnButtonClicked);
            InitHold();
        }
    }

    // Pointer down and up on the button time the hold, as SkillPanel does.
    void InitHold()
    {
        EventTrigger trigger = m_button.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = m_button.gameObject.AddComponent<EventTrigger>();
        }

        EventTrigger.Entry down = new EventTrigger.Entry();
        down.eventID = EventTriggerType.PointerDown;
        down.callback.AddListener((eventData) => { OnPointerDown(); });
        trigger.triggers.Add(down);

        EventTrigger.Entry up = new EventTrigger.Entry();
        up.eventID = EventTriggerType.PointerUp;
        up.callback.AddListener((eventData) => { OnPointerUp(); });
        trigger.triggers.Add(up);
    }


    //! Initialize
    public virtual void Initialize(CardViewCreationParam param)
    {
        m_param = param;
        m_card = param.card;

        SetSize(param.size);
        SetPosition(m_card.Index);
        SetSprite(m_card.Data.Sprite);

        // Turn shows Block; CardPoisonView binds it to the poison's duration instead.
        BindProp(ePropType.HP, m_card.HP);
        BindProp(ePropType.Damage, m_card.Damage);
        BindProp(ePropType.Armor, m_card.Armor);
        BindProp(ePropType.Gold, m_card.Gold);
        BindProp(ePropType.Turn, m_card.Block);
        BindProp(ePropType.Poison, m_poison);

        m_card.AddListener(OnCardDataChanged);
        SetVisible(param.visible);

        OnDataChanged(m_card);
    }

    void BindProp(ePropType type, CardStat stat)
    {
        CardProperty prop = m_props[(int)type] as CardProperty;
        if (prop != null)
        {
            prop.SetStat(stat);
        }
    }

    void OnCardDataChanged(ICard card)
    {
        // A card removed from the board may still tell its listeners.
        if (!this)
        {
            return;
        }
        OnDataChanged(card);
    }

    /// <summary>
    /// Each prop shows the card's current number, and only while it has one (HP while it has a
    /// maximum, so a dead hero shows 0).
    /// </summary>
    protected virtual void OnDataChanged(ICard card)
    {
        m_props[(int)ePropType.HP].Show(0 < card.HP.Total.max);
        m_props[(int)ePropType.Damage].Show(0 < card.Damage);
        m_props[(int)ePropType.Armor].Show(0 < card.Armor);
        m_props[(int)ePropType.Gold].Show(0 < card.Gold);
        m_props[(int)ePropType.Turn].Show(0 < card.Block);
        UpdatePoison();

        foreach (IPropertyView prop in m_props)
        {
            prop.Refresh();
        }
    }

    // The Poison prop shows the poison buff's number while the card has one.
    void UpdatePoison()
    {
        if (m_card == null)
        {
            return;
        }

        IBuff buff = m_card.GetBuff(eBuffType.Poison);
        m_poison = new CardStat(buff != null ? buff.DisplayNumber : 0);
        BindProp(ePropType.Poison, m_poison);
        m_props[(int)ePropType.Poison].Show(buff != null);
    }


    //! Look
    public Sprite Sprite
    {
        get { return (m_image != null) ? m_image.sprite : null; }
    }

    public void SetSprite(Sprite sprite)
    {
        if (m_image != null)
        {
            m_image.sprite = sprite;
        }
    }

    public void ShowSprite(bool on)
    {
        if (m_image != null)
        {
            m_image.gameObject.SetActive(on);
        }
    }

    protected void ChangeBackground(Sprite sprite)
    {
        if (m_background != null)
        {
            m_background.sprite = sprite;
        }
    }

    public void ShowProps(bool on)
    {
        foreach (IPropertyView prop in m_props)
        {
            prop.Show(on);
        }
    }

    public void RefreshProp(ePropType type, bool force)
    {
        if (type == ePropType.Poison)
        {
            UpdatePoison();
        }
        m_props[(int)type].Refresh(force);
    }

    public void SetSize(Vector2 size)
    {
        m_rect.sizeDelta = size;
    }

    public void SetPosition(CellIndex index)
    {
        m_rect.anchoredPosition = GetCellPosition(index);
    }

    // start + interval * (col, row); row grows upward.
    Vector2 GetCellPosition(CellIndex index)
    {
        return m_param.start + m_param.interval * new Vector2(index.col, index.row);
    }

    public bool IsVisible()
    {
        return gameObject.activeSelf;
    }

    public void SetVisible(bool on)
    {
        gameObject.SetActive(on);
    }

    /// <summary>
    /// A disabled card takes no taps and no hold.
    /// </summary>
    public void SetEnable(bool on)
    {
        if (m_button != null)
        {
            m_button.interactable = on;
        }
        if (!on)
        {
            m_downPoint = -1.0f;
        }
    }

    /// <summary>
    /// A new card grows in from nothing.
    /// </summary>
    public void StartScale()
    {
        m_scaling = true;
        m_scaleElapsed = 0.0f;
        transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
    }


    //! Listeners
    public void AddClickedListener(CardClickedDelegate onClicked)
    {
        m_onClicked += onClicked;
    }

    public void RemoveClickedListener(CardClickedDelegate onClicked)
    {
        m_onClicked -= onClicked;
    }

    public void AddMovedListener(CardMovedDelegate onMoved)
    {
        m_onMoved += onMoved;
    }

    public void RemoveMovedListener(CardMovedDelegate onMoved)
    {
        m_onMoved -= onMoved;
    }

    void OnButtonClicked()
    {
        if (m_onClicked != null)
        {
            m_onClicked(m_card);
        }
    }


    //! Move
    /// <summary>
    /// Slides to the cell over duration seconds in the frames that follow; the moved listeners
    /// hear of it when it arrives, never inside this call.
    /// </summary>
    public void Move(CellIndex index, float duration)
    {
        m_moving = true;
        m_moveFrom = m_rect.anchoredPosition;
        m_moveTo = GetCellPosition(index);
        m_moveDuration = duration;
        m_moveElapsed = 0.0f;
    }


    //! Animation
    /// <summary>
    /// With no art every animation is the same short state; nothing is displaced, so with
    /// keepPosition it ends where it began.
    /// </summary>
    public void PlayAnimation(string name, bool keepPosition)
    {
        m_animRemain = AnimationSec;
        m_animPaused = false;
        m_spriteAnim.Paused = false;
    }

    public void PauseAnimation()
    {
        m_animPaused = true;
        m_spriteAnim.Paused = true;
    }

    public void StopAnimation()
    {
        m_animRemain = 0.0f;
        m_animPaused = false;
    }

    public bool IsPlayAnimation()
    {
        return 0.0f < m_animRemain;
    }


    //! Hold
    void OnPointerDown()
    {
        // A disabled card starts no hold.
        if (m_button == null || !m_button.interactable)
        {
            return;
        }
        m_downPoint = Time.realtimeSinceStartup;
    }

    void OnPointerUp()
    {
        m_downPoint = -1.0f;
    }

    void UpdateHold()
    {
        if (m_downPoint < 0.0f)
        {
            return;
        }
        // A shorter press is a tap, which the button's click handles.
        if (Time.realtimeSinceStartup - m_downPoint < HoldSec)
        {
            return;
        }
        m_downPoint = -1.0f;

        ShowInfo();
    }

    void ShowInfo()
    {
        if (m_infoDialog == null)
        {
            m_infoDialog = UIUtil.FindDialog<CardInfoDialog>();
        }
        if (m_infoDialog == null || m_card == null)
        {
            return;
        }

        Sound.Get().PlayClick();
        m_infoDialog.Init();
        m_infoDialog.SetCard(m_card);
        m_infoDialog.Show();
    }


    //! Updating
    void Update()
    {
        float deltaTime = Time.deltaTime;

        UpdateHold();
        m_spriteAnim.Update(deltaTime);

        if (!m_animPaused && 0.0f < m_animRemain)
        {
            m_animRemain -= deltaTime;
        }

        if (m_scaling)
        {
            m_scaleElapsed += deltaTime;
            float scale = Mathf.Min(1.0f, m_scaleElapsed / ScaleSec);
            transform.localScale = new Vector3(scale, scale, 1.0f);
            m_scaling = scale < 1.0f;
        }

        if (m_moving)
        {
            UpdateMove(deltaTime);
        }
    }

    void UpdateMove(float deltaTime)
    {
        m_moveElapsed += deltaTime;
        float t = (0.0f < m_moveDuration) ? Mathf.Min(1.0f, m_moveElapsed / m_moveDuration) : 1.0f;
        m_rect.anchoredPosition = m_moveFrom + (m_moveTo - m_moveFrom) * t;

        if (t < 1.0f)
        {
            return;
        }

        m_moving = false;
        // A copy, since a listener removes itself while it is called.
        CardMovedDelegate onMoved = m_onMoved;
        if (onMoved != null)
        {
            onMoved(m_card);
        }
    }
}
