using UnityEngine;

/// <summary>
/// 카드를 클릭했을때 사용하는 델리게이트
/// </summary>
public delegate void CardClickedDelegate(ICard card);

/// <summary>
/// 해당 카드의 값이 변경되었을때 사용하는 델리게이트
/// </summary>
public delegate void CardDataChangedDelegate(ICard card);

/// <summary>
/// 카드가 이동 후 사용하는 델리게이트
/// </summary>
public delegate void CardMovedDelegate(ICard card);

/// <summary>
/// 카드가 이동 완료후 사용하는 델리게이트
/// </summary>
public delegate void CardMoveFinishedDelegate();

/// <summary>
/// 해당 인벤토리의 값이 변경되었을때 사용하는 델리게이트
/// </summary>
public delegate void InventorySlotChangedDelegate(int from, int to);

/// <summary>
/// 해당 인벤토리를 클릭했을때 사용하는 델리게이트
/// </summary>
public delegate void InventorySlotClickDelegate(int index);

/// <summary>
/// 해당 스킬의 쿨타임이 변경되었을때 사용하는 델리게이트
/// </summary>
public delegate void SkillCoolChangedDelegate(ISkill skill);

/// <summary>
/// 스테이지 레벨이 변경되었을때 사용하는 델리게이트
/// </summary>
public delegate void StageLevelChangedDelegete(int level);

/// <summary>
/// 스테이지 경험치가 변경되었을때 사용하는 델리게이트
/// </summary>
public delegate void StageExpChangedDelegate(int exp);

/// <summary>
/// 스테이지 보상이 변경되었을때 사용하는 델리게이트
/// </summary>
public delegate void StageGoldChangedDelegate(int gold);

/// <summary>
/// 스테이지 턴이 변경되었을때 사용하는 델리게이트
/// </summary>
public delegate void StageTurnChangedDelegate(int turn);

/// <summary>
/// 스프라이트가 변경되었을때 사용하는 델리게이트
/// </summary>
public delegate void SpriteChangedDelegate(Sprite sprite);

/// <summary>
/// 예 아니요 버튼을 클릭했을때 사용하는 델리게이트
/// </summary>
public delegate void YesNoDialogDelegate();

/// <summary>
/// 리워드 비디오가 끝나였을때 사용하는 델리게이트
/// </summary>
public delegate void RewardedVideoFinishedDelegate();

/// <summary>
/// 카드를 구성하기 위한 파라미터
/// </summary>
public struct CardFactoryInitParam
{
    public Stage stage;                         // 스테이지 데이터
    public PlayPanel playPanel;                 // 카드가 그려질 플레이 판넬
    public DataLoader dataLoader;               // 데이터
    /// <summary>
    /// Rows and columns of the play panel that the factory lays cards out on.
    /// </summary>
    public CellCount count;                     // 플레이 판넬의 행, 열
    /// <summary>
    /// Attached to every card view the factory draws; null means no click handling.
    /// </summary>
    public CardClickedDelegate onClicked;       // 카드를 그려졌을때 추가될 카드 클릭 델리게이트
}

/// <summary>
/// 카드를 하나씩 순회할때 사용하는 델리게이트
/// </summary>
public delegate void CardForEachDelegate(ICard card);

/// <summary>
/// 조건을 만족하는 카드가 있는지 검사할때 사용하는 델리게이트
/// </summary>
public delegate bool CardAnyDelegate(ICard card);

/// <summary>
/// 카드의 뷰를 생성하기 위한 파라미터
/// </summary>
public struct CardViewCreationParam
{
    /// <summary>
    /// Must be set before creating the view, because the view draws from this card's data.
    /// </summary>
    public ICard card;                  // 어떤 카드의 뷰인지, 카드 데이터가 있어야한다.
    /// <summary>
    /// Grid size of the panel, used together with start, size and interval for placement.
    /// </summary>
    public CellCount cellCount;         // 카드판넬의 크기
    /// <summary>
    /// Measured from the panel's left-top corner in UI space, not from the centre.
    /// </summary>
    public Vector2 start;               // 카드가 그려질 좌측 시작 위치 (UI 에서는 LeftTop 기준) (0,0)
    public Vector2 size;                // 카드의 크기

    /// <summary>
    /// Gap between neighbouring cards, added on top of size.
    /// </summary>
    public Vector2 interval;            // 카드간 간격
    /// <summary>
    /// Initial visibility; the view can still change it later with SetVisible.
    /// </summary>
    public bool visible;                // 보이는지 
}
