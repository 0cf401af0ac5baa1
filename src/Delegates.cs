using UnityEngine;

/// <summary>
/// 게임 점수를 불러왔을때 사용하는 델리게이트
/// </summary>
public delegate void OnGameScoreLoaded();

/// <summary>
/// 게임 유저를 불러왔을때 사용하는 델리게이트
/// </summary>
public delegate void OnGameUserLoaded();

/// <summary>
/// 캐릭터 정보를 클릭했을때 사용하는 델리게이트
/// </summary>
public delegate void CharacterInfoClicked(int index);
