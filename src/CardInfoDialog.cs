/*
 * Shows one card's sprite, stat lines and tooltip in a Unity UI panel. Init looks up the child
 * components by name and must run before SetCard fills them; Show, Hide and the close handler
 * toggle the object's active state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardInfoDialog : MonoBehaviour {

	Image m_image;
	VerticalLayoutGroup m_parent;
	Text m_hp;
	Text m_armor;
	Text m_damage;
	Text m_tooltip;

	/// <summary>
	/// The fields stay unset until this runs, so SetCard would fail if called first.
	/// </summary>
	public void Init() {
		m_image = GameObjectUtil.FindComponentInChildren<Image>(this, "Image");
		m_parent = GameObjectUtil.FindComponentInChildren<VerticalLayoutGroup>(this, "Props");
		m_hp = GameObjectUtil.FindComponentInChildren<Text>(this, "HP");
		m_armor = GameObjectUtil.FindComponentInChildren<Text>(this, "Armor");
		m_damage = GameObjectUtil.FindComponentInChildren<Text>(this, "Damage");
		m_tooltip = GameObjectUtil.FindComponentInChildren<Text>(this, "Tooltip");
	}

	public void Show() {
		this.gameObject.SetActive(true);
	}
	public void Hide() {
		this.gameObject.SetActive(false);
	}
	public bool IsVisible() {
		return this.gameObject.activeSelf;
	}

	public void SetCard(ICard card) {
		m_image.sprite = card.View.Sprite;
		SetText(m_hp, "HP", card.HP);
		SetText(m_armor, "Armor", card.Armor);
		// Damage shows only its current value, without the max.
		SetText(m_damage, "Damage", card.Damage, false);
		m_tooltip.text = card.Data.Tooltip.text;
	}

	/// <summary>
	/// A max of zero or below writes "prefix : -" and leaves the text where it is; otherwise the
	/// text moves under the Props layout group, so cur 3 and max 5 give "HP : 3 / 5".
	/// </summary>
	void SetText(Text text, string prefix, CardStat stat, bool showMax = true) {
		var max = stat.Total.max;
		var cur = stat.Total.value;
		if (max <= 0) {
			text.text = string.Format("{0} : -", prefix);
			return;
		}
		text.transform.SetParent(m_parent.transform);
		if (showMax) {
			text.text = string.Format("{0} : {1} / {2}", prefix, cur, max);
		} else {
			text.text = string.Format("{0} : {1}", prefix, cur);
		}
	}

	public void OnCloseClicked() {
		Sound.Get().PlayClick(false);
		this.Hide();
	}

}
