/*
 * Shows the splash screen. It reveals a start prompt after a delay, then moves to the menu on any
 * touch. Escape quits the application.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScene : MonoBehaviour
{
	GameObject	m_startButton;
	Text		m_version;

	float m_startTime;
	bool m_internet;

	void OnEnable()
	{
		GameConfig.Init();
	}

	void Awake()
	{
		// キーイベントカスタマイズ
		KeyEventDispatcher.Handler onKeyEsc = OnKeyEsc;
		KeyEventDispatcher dispatcher = FindObjectOfType<KeyEventDispatcher>();
		dispatcher.Register(KeyCode.Escape, KeyEvent.eTypes.KeyUp, onKeyEsc);

		m_startButton = GameObjectUtil.FindObjectInChildren(this, "PressStart");
		UIUtil.SetVisible(m_startButton, false);

		m_startTime = Time.realtimeSinceStartup;
		m_internet = (Application.internetReachability != NetworkReachability.NotReachable);

		m_version = GameObjectUtil.FindComponentInChildren<Text>(this, "Version");
		m_version.text = Application.version;
	}

	void Update()
	{
		// The screen always waits at least 1.5 seconds.
		if (Time.realtimeSinceStartup - m_startTime < 1.5f)
		{
			return;
		}

		// Internetがあって自動ログインに5秒以上かかる場合はボタンを出して
		// 入力可にするよ
		if (m_internet == true && GameService.IsSigned() == false)
		{
			// When online and not yet signed in, the wait extends to 5 seconds, giving automatic
			// sign-in time to finish. Offline, only the 1.5 second wait applies.
			if (Time.realtimeSinceStartup - m_startTime < 5.0f)
			{
				return;
			}
		}

		UIUtil.SetVisible(m_startButton, true);

		List<FingerTouch> touches = FingerTouch.Get();

		// Any finger touch after the prompt appears moves on to the menu.
		if (0 < touches.Count)
		{
			OnNext();
		}
	}

	void OnNext()
	{
		Sound.Get().PlayClick();

		SceneManager.LoadScene("MenuScene");
	}

	void OnKeyEsc(KeyEvent key)
	{
		Sound.Get().PlayClick();
		Application.Quit();
	}
}
