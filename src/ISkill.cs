using UnityEngine;

/// <summary>
/// 카드가 가질 스킬
/// </summary>
public interface ISkill
{
    /// <summary>
    /// 스킬의 인덱스
    /// </summary>
    int Index { get; }
    /// <summary>
    /// 스킬의 원본 데이터
    /// </summary>
    DataSkill Data { get; }
    /// <summary>
    /// 스킬의 타입
    /// </summary>
    eSkillType Type { get; }
    /// <summary>
    /// 스킬 우선순위
    /// </summary>
    int Priority { get; }
    /// <summary>
    /// 남은 쿨링 타임
    /// </summary>
    int RemainCool { get; }
    /// <summary>
    /// 쿨타임 최대값
    /// </summary>
    int MaxCool { get; }
    /// <summary>
    /// 자신에게 사용하는 스킬인지
    /// </summary>
    bool SelfSkill { get; }

    /// <summary>
    /// 초기화
    /// </summary>
    bool Init(SkillInitParam param);

    /// <summary>
    /// 사용이 가능한지
    /// </summary>
    bool IsUsable();

    /// <summary>
    /// 공격할수 있는지
    /// </summary>
    bool IsAttackable(ICard target);

    /// <summary>
    /// 공격 시작
    /// </summary>
    SkillResult Attack(ICard target);

    /// <summary>
    /// 스킬의 쿨타임 변경되였을때 받을 델리게이트 추가
    /// </summary>
    void AddListener(SkillCoolChangedDelegate onCoolChanged);
}
