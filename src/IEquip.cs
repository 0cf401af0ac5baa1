using UnityEngine;

/// <summary>
/// 아이템을 장착했을때 어떻게 장착할것인지에 관한 것
/// </summary>
public interface IEquip
{
    /// <summary>
    /// 장비 종류
    /// </summary>
    eEquipType Type { get; }
    /// <summary>
    /// 체력
    /// </summary>
    ClampedInt HP { get; }
    /// <summary>
    /// 공격력
    /// </summary>
    ClampedInt Damage { get; }
    /// <summary>
    /// 받는 피해를 0으로
    /// </summary>
    ClampedInt Armor { get; }
    
    /// <summary>
    /// 원본 데이터
    /// </summary>
    DataCard Data { get; }
    

    /// <summary>
    /// 정보 추가
    /// </summary>
    void Append(IEquip other);
}
