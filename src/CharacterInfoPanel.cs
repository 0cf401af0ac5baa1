/*
 * Shows one hero's portrait, tooltip text, ad marker and active skill button, and opens the shared
 * skill tooltip when that button is clicked. Awake finds the child widgets and loads texts on the
 * shared loader if none are loaded yet. SetData must run before the skill button is clicked,
 * because ActiveSkill reads through Data.
 */
using UnityEngine;
using UnityEngine.UI;

internal class CharacterInfoPanel : MonoBehaviour
{
    public DataHero Data { get; private set; }
    private DataLoader m_dataLoader;
    private Image m_ad;
    private Text m_adText;
    private Image m_portrait;
    private Text m_characterTooltip;
    private Button m_activeSkill;
    private SkillTooltip m_skillTooltip;
    /// <summary>
    /// The active skill sits at index DataHero.DefaultSkillCount of the hero's skill list, so the
    /// list needs more entries than that count. Reading this while Data is null throws.
    /// </summary>
    public DataSkill ActiveSkill { get { return this.Data.Skills[DataHero.DefaultSkillCount]; } }

    void Awake()
    {
        Data = null;
        m_dataLoader = UnityEngine.Object.FindObjectOfType<DataLoader>();
        if (null == m_dataLoader.Texts)
        {
            m_dataLoader.LoadText();
        }

        m_ad = GameObjectUtil.FindComponentInChildren<Image>(this, "Ad");
        m_adText = GameObjectUtil.FindComponentInChildren<Text>(this, "AdText");
        m_adText.text = m_dataLoader.Texts.Find("prepare_ad_show");
        m_portrait = GameObjectUtil.FindComponentInChildren<Image>(this, "Portrait");
        m_characterTooltip = GameObjectUtil.FindComponentInChildren<Text>(this, "Text");
        m_activeSkill = GameObjectUtil.FindComponentInChildren<Button>(this, "Skill1");
        m_activeSkill.onClick.AddListener(OnSkillClick);
        m_skillTooltip = UIUtil.FindDialog<SkillTooltip>();
    }

    public void SetData(DataHero hero)
    {
        Data = hero;
        UIUtil.SetVisible(m_ad, hero.ad);
        // The portrait is the sprite resource at the hero's path with "p" appended. If no such
        // resource exists, Resources.Load returns null and the portrait is left without a sprite.
        string path = hero.path + "p";
        this.SetSprite(path);
        m_characterTooltip.text = hero.Tooltip.text;

        // The button is enabled only for a skill whose type is not None, but its sprite is taken
        // from the skill data in both cases.
        bool enable = (ActiveSkill.Type != eSkillType.None);
        UIUtil.SetEnable(m_activeSkill, enable);
        m_activeSkill.image.sprite = ActiveSkill.SpriteNormal;
    }

    private void OnSkillClick()
    {
        Sound.Get().PlayClick();
        UIUtil.SetVisible(m_skillTooltip, true);
        m_skillTooltip.SetData(ActiveSkill);
    }

    private void SetSprite(string path)
    {
        Sprite sprite = Resources.Load<Sprite>(path);
        m_portrait.sprite = sprite;
    }
}
