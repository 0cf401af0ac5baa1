/*
 * Monster card visuals. CardMonsterSetting holds inspector values for the idle animation intervals
 * and the boss background. CardMonsterView reads that setting from the same GameObject in Awake to
 * set its idle interval. On each data change, a looted monster hides every property and its
 * sprite, while a Normal monster hides the damage property and shows the monster sprite.
 */
using UnityEngine;

public class CardMonsterSetting : MonoBehaviour
{
    public Sprite BossBackgroundImage;
    public float BossIdleIntervalMin = 1.0f;
    public float BossIdleIntervalMax = 3.0f;

    public float MonsterIdleIntervalMin = 3.0f;
    public float MonsterIdleIntervalMax = 5.0f;
}

class CardMonsterView : CardView
{
    protected CardMonster m_monster;
    protected CardMonsterSetting m_setting;
    protected DataMonster m_monsterData;

    protected eCardState m_prevState;


    protected override void Awake()
    {
        base.Awake();

        // GetComponent gives null when no CardMonsterSetting is attached, and the next lines would
        // then fail, so the GameObject must carry one.
        m_setting = GetComponent<CardMonsterSetting>();

        // 몬스터용 효과
        m_spriteAnim.IntervalMin = m_setting.MonsterIdleIntervalMin;
        m_spriteAnim.IntervalMax = m_setting.MonsterIdleIntervalMax;
    }

    //! Initialize
    public override void Initialize(CardViewCreationParam param)
    {
        // These fields are filled before base.Initialize, so they are already set while the base
        // setup runs.
        m_monster = param.card as CardMonster;
        m_monsterData = m_monster.Data as DataMonster;
        m_prevState = m_monster.State;

        base.Initialize(param);
    }
    //! Updating
    protected override void OnDataChanged(ICard card)
    {
        base.OnDataChanged(card);

        // Data 정보에 따라 변화해야하는 시각 요소
        bool isNormal = (m_monster.State == eCardState.Normal);
        bool isLooted = (m_monster.State == eCardState.Loot);

        // States other than Loot and Normal change nothing here beyond what the base view does.
        if (isLooted)
        {
            foreach (IPropertyView prop in m_props)
                prop.Show(false);
            ShowSprite(false);
        }
        else if (isNormal)
        {
            // 전이 전/후
            m_props[(int)ePropType.Damage].Show(false);

            // 일러
            SetSprite(m_monsterData.Sprite);
        }

        m_prevState = m_monster.State;
    }
}
