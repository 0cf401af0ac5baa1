/*
 * Skill definition read from JSON or built in code. PostSerialize parses type_name
 * case-insensitively into Type, falling back to None on failure, and loads three sprites from
 * icon_path plus the _Normal, _Clicked and _Disabled suffixes; DataSkillGroup.Link later sets
 * Tooltip. IsValid needs a parsed type, all three sprites, a non-negative cool_turn, a tooltip and
 * a non-empty name.
 */
using UnityEngine;

[System.Serializable]
public class DataSkill : IData
{
    public string type_name;

    public string name;

    public string icon_path;

    public string tooltip;

    // 스킬 재사용 단위는 턴입니다.
    public int cool_turn = -1;

    public eSkillType Type { get; private set; }

    public Sprite SpriteNormal { get; private set; }
    public Sprite SpriteClicked { get; private set; }
    public Sprite SpriteDisabled { get; private set; }

    public DataTooltip Tooltip { get; private set; }
   
    /// <summary>
    /// Code-built skills take type_name and name from the enum name and get no Tooltip, so IsValid
    /// is false for them unless SetTooltip is called.
    /// </summary>
    public DataSkill(eSkillType type, int cool)
    {
        Type = type;

        SpriteNormal = TextureUtil.emptySprite;
        SpriteClicked = TextureUtil.emptySprite;
        SpriteDisabled = TextureUtil.emptySprite;

        type_name = Type.ToString();
        name = Type.ToString();
        cool_turn = cool;
        icon_path = string.Empty;
        tooltip = string.Empty;
    }

    public void PostSerialize()
    {
        try
        {
            // 타입 스트링을 스킬 타입으로 변환
            Type = (eSkillType)System.Enum.Parse(typeof(eSkillType), type_name, true);
        }
        catch
        {
            Type = eSkillType.None;
        }

        SpriteNormal = TextureUtil.emptySprite;
        // Resources.Load returns null for a missing asset, which replaces the empty sprite and
        // makes IsValid fail.
        SpriteNormal = Resources.Load<Sprite>(icon_path + "_Normal");
        SpriteClicked = TextureUtil.emptySprite;
        SpriteClicked = Resources.Load<Sprite>(icon_path + "_Clicked");
        SpriteDisabled = TextureUtil.emptySprite;
        SpriteDisabled = Resources.Load<Sprite>(icon_path + "_Disabled");
    }

    public bool IsValid()
    {
        if (Type == eSkillType.None)
        {
            return false;
        }

        if(SpriteNormal == null || SpriteClicked == null || SpriteDisabled == null)
        {
            return false;
        }

        if (Type != eSkillType.None)
        {
            if (cool_turn < 0)
            {
                return false;
            }

            if (Tooltip == null)
            {
                return false;
            }
        }

        return (0 < name.Length);
    }

    public bool IsUsable()
    {
        // Only Invalid and None are unusable.
        switch(Type)
        {
            case eSkillType.Invalid:
            case eSkillType.None:
                return false;
        }

        return true;
    }

    public void SetTooltip(DataTooltip tooltip)
    {
        Tooltip = tooltip;
    }
}
