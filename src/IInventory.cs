using UnityEngine;

/// <summary>
/// 인벤토리는 컨텐츠가 들어잇는다.
/// 내용 변경 수정, 잠금, 만들기
/// </summary>
public interface IInventory
{
    /// <summary>
    /// 아이템 숫자
    /// </summary>
    int ItemCount { get; }
    /// <summary>
    /// 최대 숫자
    /// </summary>    
    int MaxCount { get; }

    /// <summary>
    /// 인벤토리 뷰
    /// </summary>
    IInventoryView View { get; }

    /// <summary>
    /// 인벤토리 오너
    /// </summary>
    void SetOwner(ICard owner);
    /// <summary>
    /// 아이템 추가 
    /// </summary>
    bool Add(IConsume consume);
    /// <summary>   
    /// 아이템 버르기
    /// </summary>
    void Throw(int index);
    /// <summary>
    /// 아이템 사용
    /// </summary>
    bool Use(int index);
    /// <summary>
    /// 인덱스의 아이템을 잠금 잠금 상태면 변경할수 없다.
    /// </summary>
    void SetLock(int index, bool on);


    /// <summary>
    /// 인덱스의 아이템 가져오기
    /// </summary>
    IConsume GetSlot(int index);
    /// <summary>
    /// 인덱스가 잠겼는지
    /// </summary>
    bool IsLocked(int index);
    /// <summary>
    /// 가득찻나
    /// </summary> 
    bool IsFull();


    /// <summary>
    /// 변경시 받을 리스너
    /// </summary>
    void AddListener(InventorySlotChangedDelegate onChanged);
    /// <summary>
    /// 인덱스와 같은 것에 변경 알리기
    /// </summary>
    void NotifyChange(int index);
    /// <summary>
    /// 인덱스와 이후 내용부터 변경 알리기 (삭제나 이동이 있을때 사용)
    /// </summary>
    void NotifyChangeFrom(int index);
}
