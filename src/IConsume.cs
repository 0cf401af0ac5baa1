using UnityEngine;
/// <summary>
/// 아이템을 일시적으로 사용했을때 어떻게 적용할지에 관한 것
/// </summary>
public interface IConsume
{
    /// <summary>
    /// 원본 데이터
    /// </summary>
    DataCard Data { get; }

    /// <summary>
    /// 수량
    /// </summary>
    int Number { get; }
    

    /// <summary>
    /// 소비를 사용
    /// </summary>
    bool Use();
}
