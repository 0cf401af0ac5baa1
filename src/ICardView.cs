using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 카드의 뷰
/// UI, 비UI, 3차원, 2차원 대응을 위한 인터페이스
/// </summary>
public interface ICardView
{
    /// <summary>
    /// 스프라이트
    /// </summary>
    Sprite Sprite { get; }

    /// <summary>
    /// 초기화
    /// </summary>
    void Initialize(CardViewCreationParam param);
    /// <summary>
    /// 위치
    /// </summary>
    void SetPosition(CellIndex index);
    /// <summary>
    /// 크기
    /// </summary>
    void SetSize(Vector2 size);
    /// <summary>
    /// 소프라이트 설정     
    /// </summary>
    void SetSprite(Sprite sprite);
    /// <summary>  
    /// 보이는지
    /// </summary>
    bool IsVisible();
    /// <summary>
    /// 보이는거 설정
    /// </summary>
    void SetVisible(bool on);
    /// <summary>
    /// 활성화 설정
    /// </summary>
    void SetEnable(bool on);

    /// <summary>
    /// 클릭 델리게이트 추가
    /// </summary>
    void AddClickedListener(CardClickedDelegate onClicked);
    /// <summary>
    /// Pass the same delegate instance that was added, or the handler stays attached.
    /// </summary>
    void RemoveClickedListener(CardClickedDelegate onClicked);
    
    /// <summary>
    /// 이동 델리게이트 추가
    /// </summary>
    void AddMovedListener(CardMovedDelegate onMoved);
    /// <summary>
    /// Pass the same delegate instance that was added, or the handler stays attached.
    /// </summary>
    void RemoveMovedListener(CardMovedDelegate onMoved);
    /// <summary>
    /// 이동
    /// </summary>
    void Move(CellIndex index, float duration);

    
    /// <summary>
    /// 애니메인션 재생
    /// </summary>
    void PlayAnimation(string name, bool keepPosition);
    /// <summary>
    /// 애니메인션 일시 정지
    /// </summary>
    void PauseAnimation();
    /// <summary>
    /// 애니메인션 멈춤
    /// </summary>
    void StopAnimation();
    /// <summary>
    /// 애니메인션이 재생중인지
    /// </summary>
    bool IsPlayAnimation();

   

    /// <summary>
    /// 정보 표시
    /// </summary>
    void ShowProps(bool on);

    /// <summary>
    /// force asks for a redraw even when the shown value looks unchanged.
    /// </summary>
    void RefreshProp(ePropType type, bool force);

    void StartScale();
}
