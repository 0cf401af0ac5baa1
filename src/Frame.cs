/*
 * Caches the frame's RectTransform and its score, play and skill panels, which it finds among its
 * children by name when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Frame : MonoBehaviour {
    private RectTransform m_transform;
    private ScorePanel m_scorePanel;
    private PlayPanel m_playPanel;
    private SkillPanel m_skillPanel;

    private void Awake() {
        m_transform = this.transform as RectTransform;
        m_scorePanel = GameObjectUtil.FindComponentInChildren<ScorePanel>(this, "ScorePanel");
        m_playPanel = GameObjectUtil.FindComponentInChildren<PlayPanel>(this, "PlayPanel");
        m_skillPanel = GameObjectUtil.FindComponentInChildren<SkillPanel>(this, "SkillPanel");
    }
}
