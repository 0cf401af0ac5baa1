using UnityEngine;

/// <summary>
/// 카드의 기본 인터페이스
/// </summary>
public interface ICard
{
    /// <summary>
    /// 카트 게임오브젝트
    /// </summary>
    GameObject GameObject { get; }
    
    /// <summary>
    /// 카드 타입
    /// </summary>
    eCardType Type { get; }

    /// <summary>   
    /// 카드 인덱스
    /// </summary>
    CellIndex Index { get; }

    /// <summary>
    /// 행
    /// </summary>
    int Row { get; }

    /// <summary>
    /// 열
    /// </summary>
    int Col { get; }
    

    /// <summary>
    /// 카드 상태
    /// </summary>
    eCardState State { get; }

    /// <summary>
    /// 체력
    /// </summary>
    CardStat HP { get; }
    
    /// <summary>
    /// 입히는 피해량
    /// </summary>
    CardStat Damage { get; }
    
    /// <summary>
    /// 데미지를 0으로 만들지 여부 1이면 무조건 막기
    /// </summary>
    CardStat Armor { get; }
    
    /// <summary>
    /// 데미지를 퍼센트로 방지
    /// </summary>
    CardStat Block { get; }

    /// <summary>
    /// 제공하는 경험치
    /// </summary>
    CardStat Exp { get; }

    /// <summary>
    /// 제공하는 골드
    /// </summary>
    CardStat Gold { get; }

    /// <summary>
    /// 카드 원본 데이터
    /// </summary>
    DataCard Data { get; }

    /// <summary>
    /// 카드의 UI
    /// </summary>
    ICardView View { get; }

    /// <summary>
    /// 인벤토리
    /// </summary>
    IInventory Inventory { get; }

    /// <summary>
    /// 스킬들
    /// </summary>
    ISkill[] Skills { get; }

    /// <summary>
    /// 현재 스킬
    /// </summary>
    ISkill CurrentSkill { get; }

    /// <summary>
    /// 인덱스 설정
    /// </summary>
    void SetIndex(CellIndex index);
    /// <summary>
    /// 데이터 설정
    /// </summary>
    void SetData(DataCard data);

    /// <summary>
    /// 데이터가 변경되였을때 받을 델리게이트 설정
    /// </summary>
    void AddListener(CardDataChangedDelegate onDataChanged);
    
    /// <summary>
    /// 변경사항 알림
    /// </summary>
    void NotifyDataChange();

    /// <summary>
    /// 상태 변경
    /// </summary>
    void ChangeState(eCardState state);

    /// <summary>
    /// 살아있는지 
    /// </summary>
    bool IsAlive();

    /// <summary>
    /// 획득이 가능한지
    /// </summary>
    bool IsLootable();
    
    /// <summary>
    /// 제거되었는지
    /// </summary>
    bool IsDestroyed();

    /// <summary>
    /// 이웃인지
    /// </summary>
    bool IsNeighbor(ICard card);

    /// <summary>
    /// 공격 가능한지
    /// </summary>
    bool IsAttackable(ICard target);

    /// <summary>
    /// 획득할 보상을 결정한다
    /// </summary>
    void DecideLoot();

    /// <summary>
    /// 소비를 이용
    /// 아이템 효과 적용
    /// </summary>
    void OnLoot();

    /// <summary>
    /// 소비를 주는 거
    /// </summary>
    bool Give(IConsume consume);

    /// <summary>
    /// 장착 장착
    /// </summary>
    void Attach(IEquip equip);

    /// <summary>
    /// 장착 해제 
    /// </summary>
    void Detach(eEquipType type);

    /// <summary>
    /// 지정한 장비 반환
    /// </summary>
    IEquip GetEquip(eEquipType type);
    

    /// <summary>
    /// 스킬 초기화 하기
    /// </summary>
    void InitSkills();
    /// <summary>   
    /// 현재 스킬 설정
    /// </summary>
    void SetSkill(int index);
    /// <summary>
    /// 스킬을 상요한다 대상을 목표로
    /// </summary>
    SkillResult UseSkill(ICard target);



    /// <summary>
    /// 버프가 있는지
    /// </summary>
    bool HasBuff(eBuffType type);
    /// <summary>
    /// 버프 추가
    /// </summary>
    void AddBuff(IBuff buff);
    /// <summary>
    /// 해당 버프 제거
    /// </summary>
    void RemoveBuff(IBuff buff);
    /// <summary>
    /// 버프 제거
    /// </summary>
    void RemoveBuff(eBuffType type);
    
    /// <summary>
    /// 모든 버프 제거
    /// </summary>
    void ClearBuff();

    /// <summary>
    /// 버프 가져오기
    /// </summary>
    IBuff GetBuff(eBuffType type);

    /// <summary>
    /// 턴이 변경되였을때
    /// </summary>
    void OnTurnChanged(int turn);
}
