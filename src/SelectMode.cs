/*
 * Tracks whether taps select normally or pick a skill target. SetSkillSelectMode does nothing for
 * an unusable skill; otherwise it enables only the stage's cards the skill can hit. Reset returns
 * to Normal, re-enabling every card and calling SetSkill(0) on each.
 */
using UnityEngine;

public class SelectMode : MonoBehaviour {
    private Stage m_stage;

    public eSelectMode Mode {
        get;
        private set;
    }

    private void Awake() {
        // The Stage is looked up once here and must already exist in the scene.
        m_stage = FindObjectOfType<Stage>();
        Mode = eSelectMode.Normal;
    }

    public bool IsNormalMode() {
        return Mode == eSelectMode.Normal;
    }

    public bool IsSkillSelectMode() {
        return Mode == eSelectMode.Skill;
    }

    public void SetSkillSelectMode(ISkill skill) {
        if (!skill.IsUsable()) {
            return;
        }

        Mode = eSelectMode.Skill;
        m_stage.Cards.ForEach((ICard card) =>
        {
            var enabled = skill.IsAttackable(card);
            UIUtil.SetEnable(card.GameObject, enabled);
        });
    }

    public void Reset() {
        if (Mode == eSelectMode.Normal) {
            return;
        }
        ResetSkillSelectMode();
    }

    private void ResetSkillSelectMode() {
        Mode = eSelectMode.Normal;
        m_stage.Cards.ForEach((ICard card) =>
        {
            UIUtil.SetEnable(card.GameObject, enable: true);
            card.SetSkill(0);
        });
    }
}
