using UnityEngine;

/// <summary>
/// Boss view. After the monster view's setup it switches to the boss idle animation interval and
/// the boss background, then plays the boss sound.
/// </summary>
class CardBossView : CardMonsterView
{
    protected override void Awake()
    {
        base.Awake();

        // 보스용 일러와 효과
        m_spriteAnim.IntervalMin = m_setting.BossIdleIntervalMin;
        m_spriteAnim.IntervalMax = m_setting.BossIdleIntervalMax;
        ChangeBackground(m_setting.BossBackgroundImage);

        Sound.Get().PlayBoss();
    }
}
