using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog showing a skill's name, icon, tooltip text and cool turns. Children by name: "Name"
/// (Text), "Icon" (Image), "Tooltip" (Text), "Cool" (Text).
/// </summary>
public class SkillTooltip : MonoBehaviour
{
    private Text m_name;
    private Image m_icon;
    private Text m_tooltip;
    private Text m_cool;

    void Awake()
    {
        FindParts();
    }

    /// <summary>
    /// The tooltip starts hidden, so SetData may come before it has woken; this runs once.
    /// </summary>
    private void FindParts()
    {
        if (m_name != null)
        {
            return;
        }

        m_name = GameObjectUtil.FindComponentInChildren<Text>(this, "Name");
        m_icon = GameObjectUtil.FindComponentInChildren<Image>(this, "Icon");
        m_tooltip = GameObjectUtil.FindComponentInChildren<Text>(this, "Tooltip");
        m_cool = GameObjectUtil.FindComponentInChildren<Text>(this, "Cool");
    }

    public void SetData(DataSkill skill)
    {
        FindParts();

        m_name.text = skill.name;
        m_icon.sprite = skill.SpriteNormal;
        // The tooltip comes from the tooltip table, linked by the skill's tooltip id.
        m_tooltip.text = (skill.Tooltip != null) ? skill.Tooltip.text : string.Empty;
        m_cool.text = string.Format("Cool : {0}", skill.cool_turn);
    }
}
