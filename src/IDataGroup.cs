using UnityEngine;

/// <summary>
/// 데이터 묶음의 인터페이스
/// </summary>
internal interface IDataGroup
{
    /// <summary>
    /// 읽어들인 후 처리
    /// </summary>
    void PostSerialize();

    /// <summary>
    /// 유효한지
    /// </summary>
    bool IsValid();

    /// <summary>
    /// 데이터 목록 가져오기
    /// </summary>
    IData[] GetJson();
}
