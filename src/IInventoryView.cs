using UnityEngine;

/// <summary>
/// 인벤토리 뷰 UI, 비UI, 3D, 2D에 대응함 
/// </summary>
public interface IInventoryView
{
    /// <summary>
    /// 인벤토리의 오너 설정
    /// 화면에 보이려고 하기에 오너가 필요함 
    /// </summary>
    void SetOwner(ICard owner);

    /// <summary>
    /// 지정한 범위에 대하여 변경
    /// </summary>
    void RefreshSlotRange(int from, int to);
}
