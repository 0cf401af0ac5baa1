/*
 * Shows one skill in a slot button: its sprites for the normal, pressed and disabled states,
 * whether it can be used, and a "charged/max" counter. SetSkill binds the skill and subscribes to
 * its cool changes. After that, every change refreshes the button state and the counter. A skill
 * of type None draws nothing, shows no counter and leaves the slot disabled.
 */
using UnityEngine;
using UnityEngine.UI;

internal class SkillSlotPanel : MonoBehaviour
{
    private ISkill m_skill;
    private Image m_image;
    private Text m_text;
    private Scaler m_textScaler;
    /// <summary>
    /// Charge seen at the last refresh, used to tell whether the counter has moved.
    /// </summary>
    private int m_prevCharge;
    public Button Button { get; private set; }

    void Awake()
    {
        this.Button = this.GetComponent<Button>();
        m_image = this.GetComponent<Image>();
        m_text = GameObjectUtil.FindComponentInChildren<Text>(this, "Text");
        m_textScaler = GameObjectUtil.FindComponentInChildren<Scaler>(m_text, "Text");
        m_prevCharge = 0;
    }

    public void SetSkill(ISkill skill)
    {
        m_skill = skill;
        if (IsValid())
        {
            m_skill.AddListener(OnCoolChanged);
            // Charge is the cool that has elapsed, MaxCool minus RemainCool. Storing it here means
            // the first Refresh sees no change, so binding a skill does not play the scale effect.
            m_prevCharge = m_skill.MaxCool - m_skill.RemainCool;
        }

        InitSprite();

        Refresh();
    }

    private void InitSprite()
    {
        if (m_skill.Type != eSkillType.None)
        {
            // normal
            m_image.sprite = m_skill.Data.SpriteNormal;
            // An empty slot before may have left the image transparent.
            m_image.color = Color.white;
            // clicked
            // disabled
            this.Button.transition = Selectable.Transition.SpriteSwap;

            SpriteState state = new SpriteState();
            state.pressedSprite = m_skill.Data.SpriteClicked;
            state.disabledSprite = m_skill.Data.SpriteDisabled;
            this.Button.spriteState = state;
        }
        else
        {
            m_image.sprite = null;
            // A clear color hides the slot image while the slot keeps its place in the layout.
            m_image.color = Color.clear;
        }

    }

    private bool IsValid()
    {
        return ( null != m_skill ) && ( m_skill.Type != eSkillType.None );
    }

    private bool IsUsable()
    {
        return IsValid() && m_skill.IsUsable();
    }

    private void Refresh()
    {
        RefreshEnable();
        RefreshText();
    }

    private void RefreshEnable()
    {
        bool enable = this.IsUsable();
        UIUtil.SetEnable(this, enable);
    }

    private void RefreshText()
    {
        // A skill with no cool gets no counter, and the text is emptied.
        if (IsValid() && (0 < m_skill.MaxCool))
        {
            int charged = m_skill.MaxCool - m_skill.RemainCool;
            bool changed = charged != m_prevCharge;
            bool isEmpty = (charged == 0);
            bool isFull = (charged == m_skill.MaxCool);

            m_prevCharge = charged;

            m_text.text = string.Format("{0}/{1}", charged, m_skill.MaxCool);

            if (changed) 
            { 
                // The scale effect plays only when the counter reaches 0 or full. With a max of 3,
                // going from 2 to 3 or from 3 to 0 scales, but going from 1 to 2 does not.
                if (isEmpty || isFull) 
                { 
                    m_textScaler.StartUpdate(); 
                } 
            }
        }
        else
        {
            m_text.text = string.Empty;
        }
    }

    private void OnCoolChanged(ISkill skill)
    {
        RefreshEnable();
        RefreshText();
    }
}
