using UnityEngine;

/// <summary>
/// 카드에 걸리는 버프
/// </summary>
public interface IBuff
{
    /// <summary>
    /// 버프 종류
    /// </summary>
    eBuffType Type { get; }
    /// <summary>
    /// 전체 지속 턴
    /// </summary>
    int TotalDuration { get; }
    /// <summary>
    /// 남은 지속 턴
    /// </summary>
    int RemainDuration { get; }
    /// <summary>
    /// 버프 대상
    /// </summary>
    ICard Target { get; }
    /// <summary>
    /// 화면에 표시할 숫자
    /// </summary>
    int DisplayNumber { get; }

    /// <summary>
    /// 만료되었는지
    /// </summary>
    bool IsExpired();

    /// <summary>
    /// 턴이 변경되였을때
    /// </summary>
    void OnTurnChanged();
}
