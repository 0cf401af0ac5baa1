using UnityEngine;

//! This is a boss monster
class CardBoss : CardMonster
{
    public int SpawnTurn { get; private set; }


    public CardBoss()
    {
        // Starts in Normal. SpawnTurn stays -1 until Awake reads the stage turn.
        State = eCardState.Normal;
        SpawnTurn = -1;
    }

    //! 등장턴에 등장한 사실을 기억해둠  ==> 드랍을 [보스등장턴-현재턴]과 같이 관리하려고
    protected override void Awake()
    {
        base.Awake();
        SpawnTurn = m_stage.Turn;
    }


    //! Initialize
    // 보스 몬스터를 독특하게 표현하기 위하여 [CardBossView]라는 새로운 컴포넌트 타입을 사용했습니다.
    protected override ICardView CreateView()
    {
        return gameObject.AddComponent<CardBossView>();
    }
    protected override bool IsBoss()
    {
        return true;
    }


    //! IAction
    //! 보스 처치
    public override void DecideLoot()
    {
        #region 일반 몬스터와 동일
        base.DecideLoot();
        #endregion
        Sound.Get().PlayWin();

        GameService.UnlockAchievement(eAchievementType.FirstStageClear);

        // Runs after the normal monster loot. It advances the level by one, resets the stage turn
        // to 0 and grants the stage's score as exp.
        int score = m_stage.Data.score;
        m_stage.Props.AddLevel(1);
        m_stage.Props.SetStageTurn(0);
        m_stage.Props.AddExp(score);
    }
}
