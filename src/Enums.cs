using UnityEngine;

#region Enums

/// <summary>
/// 게임 타입
/// </summary>
public enum eGameType
{
    /// <summary>
    /// Listed first, so default(eGameType) is None.
    /// </summary>
    None,
    Single3x3,
    Single4x4,
    Single5x5,
}

/// <summary>
/// 선택 모드
/// </summary>
public enum eSelectMode
{
    None,       // 없음
    Normal,     // 일반 이동 모드
    Skill,      // 스킬 사용하는 모드
}

/// <summary>
/// 인벤토리 모드
/// 사용 또는 버리기
/// </summary>
public enum eInventoryMode
{
    Use,
    Throw,
}

/// <summary>
/// 프로퍼티 타입
/// </summary>
public enum ePropType
{
    None,
    HP,
    Damage,
    Armor,
    Gold,
    Turn,
    Poison,
    
    /// <summary>
    /// Count must stay last so it equals the number of entries above it; add new props before it.
    /// </summary>
    Count,
}

/// <summary>
/// 카드 타입
/// </summary>
public enum eCardType
{
    None,
    
    Hero,                                   // 플레이어 자신
    Monster,                                // 몬스터
    Boss,                                   // 마지막 보스 몬스터


    Potion,                                 // HP 회복 아이템
    Poison,                                 // 독 아이템
    Shield,                                 // 방패 
    Weapon,                                 // 무기
    Heart,                                  // HP + 1
    Random,                                 // 아이템중 하나가 나옴
    Gold,                                   // 골드, 이벤트를 통해 상점을 열수있음
    Antidote,                               // 해독, Poison 상태 제거
    Blocker,
    Trash,
    
    /// <summary>
    /// Count must stay last; new card types go above it, or loops bounded by Count miss them.
    /// </summary>
    Count,
    /// <summary>
    /// Aliases Hero, so a loop from Start up to Count skips None and covers every real card type.
    /// </summary>
    Start = Hero,                             // 히어로
}

/// <summary>
/// 장비 종류
/// </summary>
public enum eEquipType
{
    None,
    Weapon,
    Shield,
}

/// <summary>
/// 버프 종류 (주기적인 버프)
/// </summary>
public enum eBuffType
{
    None,               // 없음
    Poison,             // 독
}

/// <summary>
/// 스킬 타입
/// </summary>
public enum eSkillType
{
    /// <summary>
    /// Listed first, so default(eSkillType) is Invalid and an unset skill is never confused with
    /// None.
    /// </summary>
    Invalid,
    
    None,
    SkipTurn,       // Turn 흘리기
    
    // 공격 관련 
    HeroAttack,     // 히어로 공격
    MonsterAttack,  // 몬스터 공격
    
    // 사용 관련
    Heart,          // Heart 아이템 사용시
    Poison,         // Poison 아이템 사용시
    Antidote,       // Antidote 아이템 사용시
    Potion,         // Potion 아이템 사용시
    Shield,         // Shield 아이템 사용시
    Weapon,         // Weapon 아이템 사용시
    Random,         // Random 아이템 사용시
    Gold,           // Gold 증가
    Blocker,        // Blocker 설치
    Trash,          // Trash 매몰
    
    // 버리기 관련
    Throw,          // 선택된 아이템 버리기

    Dash,           // 대시
}

/// <summary>
/// 스킬 전체 실행 계속 진행인지 끝마치는지
/// </summary>
public enum eSkillContinue
{
    None,
    Continue,
    Stop,
}

/// <summary>
/// 카드 상태
/// 바로 삭제되지 않고 트리거로 제거
/// </summary>
public enum eCardState
{
    /// <summary>
    /// Listed first, so default(eCardState) is Normal.
    /// </summary>
    Normal,
    Loot,                           // 두가지로 나뉜다 Item 아이템 획득 로직 수행 (Loot, Stun), Loot 획득 후 제거
    Destroy,                        // 획득할수 없다 (Enemy)
}

/// <summary>
/// 스코어 타입
/// </summary>
public enum eScoreType
{
    None,
    Score,
    Turn,
}

/// <summary>
/// 업적 종류
/// </summary>
public enum eAchievementType
{
    None,
    FirstMove,
    FirstStageClear,
}
#endregion
