/*
 * Drives the character-select scene: Escape closes the skill tooltip or returns to the menu, the
 * arrow buttons page the hero list, and Go starts the game. Before an ad-marked hero starts, a
 * rewarded ad may be shown first, and the scene loads once that ad finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrepareScene : MonoBehaviour
{
	UnityAdManager	m_adManager;
	CharacterListPanel	m_list;
	SkillTooltip		m_skillTooltip;
	/// <summary>
	/// The field is static so the ad cooldown carries across scene loads. Its starting value makes
	/// the first cooldown check pass at once.
	/// </summary>
	static float		m_adShowTime = -GameInstance.HeroAdIgnoreSec - 1.0f;

	void	OnEnable()
	{
		GameConfig.Init();
	}

	void	Awake()
	{
		// キーイベントカスタマイズ
		KeyEventDispatcher.Handler onKeyEsc = OnKeyEsc;
		KeyEventDispatcher dispatcher = FindObjectOfType<KeyEventDispatcher>();
		dispatcher.Register(KeyCode.Escape, KeyEvent.eTypes.KeyUp, onKeyEsc);

		m_adManager = FindObjectOfType<UnityAdManager>();
		m_list = FindObjectOfType<CharacterListPanel>();
		m_skillTooltip = UIUtil.FindDialog<SkillTooltip>();
		UIUtil.SetVisible(m_skillTooltip, false);
	}

	void	OnKeyEsc(KeyEvent key)
	{
		Sound.Get().PlayClick();

		if (UIUtil.IsVisible(m_skillTooltip) == true)
		{
			UIUtil.SetVisible(m_skillTooltip, false);
		}
		else
		{
			SceneManager.LoadScene("MenuScene");
		}
	}

	public void	OnLeftClick()
	{
		Sound.Get().PlayClick();

		m_list.Left();
	}

	public void	OnRightClick()
	{
		Sound.Get().PlayClick();

		m_list.Right();
	}

	public void OnGoClicked()
	{
		Sound.Get().PlayClick();

		DataHero hero = m_list.GetSelectedHero();
		bool	canRewardAd =
			GameInstance.HeroAdIgnoreSec <= Time.realtimeSinceStartup - m_adShowTime;
		bool	isReady = UnityAdManager.IsReady();
		bool	isValid = InApp.Get().IsValid &&
					InApp.Get().HasPurchased(InApp.AdRemoveAll) == false;

		// The ad is shown only when all of these hold: the hero is marked for ads, the cooldown
		// has passed, an ad is ready, the store is usable and ad removal is not owned. Otherwise
		// the game starts directly.
		if (hero.ad == true && canRewardAd == true && isReady == true &&
			isValid == true)
		{
			m_adManager.ShowRewardedAd(OnRewardAdFinished);
		}
		else
		{
			SceneManager.LoadScene("MainScene");
		}
	}

	private void OnRewardAdFinished()
	{
		// The cooldown is counted from the moment the ad finishes.
		m_adShowTime = Time.realtimeSinceStartup;
		SceneManager.LoadScene("MainScene");
	}

	public void OnExitClicked()
	{
		Sound.Get().PlayClick();
		SceneManager.LoadScene("MenuScene");
	}
}
