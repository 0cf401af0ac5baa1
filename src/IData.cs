using UnityEngine;

/// <summary>
/// 데이터의 기본 인터페이스
/// </summary>
public interface IData
{
    /// <summary>
    /// 읽어들인 후 처리
    /// </summary>
    void PostSerialize();

    /// <summary>
    /// 유효한지
    /// </summary>
    bool IsValid();
}
