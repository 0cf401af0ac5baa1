/*
 * Runs the shop scene. The remove-ads button is re-enabled or disabled on every FixedUpdate from
 * the store's state. Escape and Back return to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopScene : MonoBehaviour
{
	Button	m_removeAllAds;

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

		m_removeAllAds = GameObjectUtil.FindComponentInChildren<Button>(this, "RemoveAllAds");
		// The button starts disabled until the first UpdateButton.
		m_removeAllAds.interactable = false;
	}

	void	OnKeyEsc(KeyEvent key)
	{
		OnBack();
	}

	public void	OnBack()
	{
		Sound.Get().PlayClick();

		SceneManager.LoadScene("MenuScene");
	}

	public void OnBuyRemoveAd()
	{
		Sound.Get().PlayClick();

		var hasPurchased = InApp.Get().HasPurchased(InApp.AdRemoveAll);

		if (hasPurchased == false)
		{
			InApp.Get().BuyProductID(InApp.AdRemoveAll);
			// The purchase raises the store's busy flag, so UpdateButton keeps the button disabled
			// until a callback clears it.
			m_removeAllAds.interactable = false;
		}
	}

	void	FixedUpdate()
	{
		UpdateButton();
	}

	void	UpdateButton()
	{
		var canPurchase = InApp.Get().IsValid;
		var hasPurchased = InApp.Get().HasPurchased(InApp.AdRemoveAll);

		// The button is clickable only when the store is ready and idle and the item is not owned.
		m_removeAllAds.interactable = canPurchase && !hasPurchased;
	}
}
