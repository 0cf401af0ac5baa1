/*
 * Drives the hero's skill buttons. It binds the slots named Skill1, Skill2 and so on to the hero's
 * skills with the same numbers, tells a tap from a long press, and changes the selection mode for
 * skills that need a target. Tapping a self skill uses it on the hero at once and spends a turn.
 * Tapping any other skill enters select mode and disables the other slots until
 * ResetSkillSelectMode restores them. Holding a slot for half a second shows its tooltip instead.
 * The pending press lives in m_downIndex and m_downPoint, which FixedUpdate polls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Reflection;
using UnityEngine.Events;

internal class SkillPanel : MonoBehaviour
{
    private Stage m_stage;
    private SelectMode m_selectMode;
    private CardHero m_hero;
    private List<SkillSlotPanel> m_skillSlots;
    private SkillTooltip m_skillTooltip;
    /// <summary>
    /// Index of the slot currently held down, or -1 when no slot is held.
    /// </summary>
    private int m_downIndex;
    /// <summary>
    /// Real time in seconds when the current press began, or -1 when there is no press.
    /// </summary>
    private float m_downPoint;

    void Awake()
    {
        m_stage = UnityEngine.Object.FindObjectOfType<Stage>();
        m_selectMode = UnityEngine.Object.FindObjectOfType<SelectMode>();

        m_skillSlots = new List<SkillSlotPanel>();

        m_skillTooltip = UIUtil.FindDialog<SkillTooltip>();
        UIUtil.SetVisible(m_skillTooltip, false);

        m_downIndex = -1;
        m_downPoint = -1.0f;
    }

    public void Enable(bool on)
    {
        foreach (var elem in m_skillSlots)
        {
            UIUtil.SetEnable(elem, on);
        }
    }

    public void SetHero(CardHero hero)
    {
        m_hero = hero;
        InitSkills();
    }

    private void InitSkills()
    {
        m_skillSlots.Clear();

        // Slots are found by name from Skill1 upward until a name is missing, so the numbering in
        // the hierarchy must have no gaps.
        for (int i = 0; ; ++i)
        {
            string name = string.Format("Skill{0}", i + 1);
            SkillSlotPanel panel = GameObjectUtil.FindComponentInChildren<SkillSlotPanel>(this, name);
            if (panel == null)
            {
                break;
            }

            string funcDown = string.Format("OnPointer{0}Down", i + 1);
            string funcUp = string.Format("OnPointer{0}Up", i + 1);
            System.Type type = GetType();
            // The handlers are resolved by name through reflection. GetMethod with only a name
            // finds public methods, so they must stay public.
            MethodInfo downFunc = type.GetMethod(funcDown);
            MethodInfo upFunc = type.GetMethod(funcUp);

            Button downButton = panel.Button;
            UIUtil.SetEnable(panel, false);
            EventTrigger trigger = downButton.gameObject.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                trigger = downButton.gameObject.AddComponent<EventTrigger>();
            }
            // Clearing the old entries stops repeated SetHero calls from stacking duplicate
            // handlers on the same button.
            trigger.triggers.Clear();

            // pointer down
            {
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerDown;
                entry.callback.AddListener((eventData) => { downFunc.Invoke(this, null); });
                trigger.triggers.Add(entry);
            }

            // pointer up
            {
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerUp;
                entry.callback.AddListener((eventData) => { upFunc.Invoke(this, null); });
                trigger.triggers.Add(entry);
            }

            m_skillSlots.Add(panel);
        }

        for (int i = 0; i < m_skillSlots.Count; ++i)
        {
            // Slot i shows hero skill i + 1. Skill 0 is not given a slot; it is the one set back
            // after a skill is used or a selection is reset.
            ISkill skill = m_hero.Skills[i + 1];
            m_skillSlots[i].SetSkill(skill);
        }

        m_downIndex = -1;
        m_downPoint = -1.0f;
    }

    public void OnPointer1Down()
    {
        DownStart(0);
    }

    public void OnPointer1Up()
    {
        DownEnd(0);
    }

    public void OnPointer2Down()
    {
        DownStart(1);
    }

    public void OnPointer2Up()
    {
        DownEnd(1);
    }

    private void DownStart(int index)
    {
        // A press on a disabled slot is ignored, so no long-press timer starts.
        if (!m_skillSlots[index].Button.interactable)
        {
            return;
        }

        m_downIndex = index;
        m_downPoint = Time.realtimeSinceStartup;
    }

    private void DownEnd(int index)
    {
        // The pending press is cleared first, so the long-press poll stops even when the rest of
        // this release is skipped.
        m_downIndex = -1;
        m_downPoint = -1.0f;

        // After a long press opens the tooltip, UpdateDown calls this method itself. The visible
        // tooltip makes both that call and the later real release return here, so the press does
        // not also fire the skill.
        if (UIUtil.IsVisible(m_skillTooltip))
        {
            return;
        }
        if (!m_skillSlots[index].Button.interactable)
        {
            return;
        }

        Sound.Get().PlayClick();

        if (m_selectMode.IsNormalMode())
        {
            ISkill skill = m_hero.Skills[index + 1];
            if (skill.SelfSkill)
            {
                // The self skill is made current only for this use and is set back to skill 0
                // before the change notice and the turn advance.
                m_hero.SetSkill(index + 1);
                m_hero.UseSkill(m_hero);
                m_hero.SetSkill(0);
                m_hero.NotifyDataChange();
                m_stage.AddTurn();
            }
            else
            {
                SetSkill(index + 1);
                // While select mode is active, the other slots are disabled. Tapping the chosen
                // slot again takes the else branch below and cancels the selection.
                DisableSkillSlotsExcept(index);
            }
        }
        else
        {
            ResetSkillSelectMode();
        }
    }

    private void SetSkill(int index)
    {
        m_hero.SetSkill(index);
        m_selectMode.SetSkillSelectMode(m_hero.Skills[index]);
    }

    private void EnableSkillSlots()
    {
        for (int i = 0; i < m_skillSlots.Count; ++i)
        {
            int skillIndex = i + 1;
            // Only skills that report themselves usable are re-enabled, not every slot.
            bool enable = m_hero.Skills[skillIndex].IsUsable();
            UIUtil.SetEnable(m_skillSlots[i], enable);
        }
    }

    private void DisableSkillSlotsExcept(int index)
    {
        for (int i = 0; i < m_skillSlots.Count; ++i)
        {
            if (i != index)
            {
                UIUtil.SetEnable(m_skillSlots[i], false);
            }
        }
    }

    public void ResetSkillSelectMode()
    {
        SetSkill(0);
        EnableSkillSlots();
        m_selectMode.Reset();
    }

    void FixedUpdate()
    {
        UpdateDown();
    }

    private void UpdateDown()
    {
        if (m_downIndex < 0)
        {
            return;
        }

        // realtimeSinceStartup ignores the time scale, so the 0.5 s hold threshold still applies
        // when game time is paused or slowed.
        float diff = Time.realtimeSinceStartup - m_downPoint;
        if (diff < 0.5f)
        {
            return;
        }

        Sound.Get().PlayClick();

        ISkill skill = m_hero.Skills[m_downIndex + 1];
        m_skillTooltip.SetData(skill.Data);
        UIUtil.SetVisible(m_skillTooltip, true);

        // Ending the press here means the tooltip opens once per hold, not on every fixed step.
        DownEnd(m_downIndex);
    }
}
