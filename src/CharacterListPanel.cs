/*
 * Builds a horizontally paged hero picker. On wake it loads card data, fills the list content with
 * one info panel per hero and selects the first one. Pointer-up on the scroll rect or the
 * scrollbar, and the public Left and Right methods, all lead into ChangeInfoRegion. That method
 * snaps a 0..1 scroll ratio to the nearest panel index, calls Select to store the hero id in
 * GameInstance.HeroID, and starts a timed scroll. FixedUpdate then eases the scrollbar toward that
 * target and keeps the arrow buttons hidden until it arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class CharacterListPanel : MonoBehaviour
{
	public GameObject InfoPanelPrefab = null;

	public int Count { get; private set; }
	public int Selected { get; private set; }
	/// <summary>
	/// Minimum horizontal drag distance, in screen pixels, that counts as a swipe; a swipe must
	/// also pass ScrollThresholdSpeed.
	/// </summary>
	public float ScrollThresholdX = 50.0f;
	public float ScrollThresholdSpeed = 50.0f;
	/// <summary>
	/// Duration of the eased snap scroll, counted down in FixedUpdate steps.
	/// </summary>
	public float ScrollSec = 0.1f;

	private DataLoader m_dataLoader = null;
	private GameObject m_content = null;
	private ScrollRect m_scrollRect = null;
	private Scrollbar m_scrollBar = null;
	private float m_scrollRectDownSec;
	private Vector2 m_scrollRectDownPosition;
	/// <summary>
	/// Scrollbar value the current snap animation is heading to; panel i sits at i / (Count - 1).
	/// </summary>
	private float m_scrollBarTargetValue;
	/// <summary>
	/// Time left in the snap animation; zero or less means no animation is running.
	/// </summary>
	private float m_scrollBarRemainSec;
	private Button m_left = null;
	private Button m_right = null;

	private void Awake()
	{
		m_dataLoader = FindObjectOfType<DataLoader>();
		m_dataLoader.Load();

		// ボタンバインド
		m_content = GameObjectUtil.FindObjectInChildren(this, "ListContent");
		// The content is cleared first so that child indices match exactly the panels created by
		// InitCharacters.
		GameObjectUtil.RemoveChildren(m_content);
		m_scrollRect = GameObjectUtil.FindComponentInChildren<ScrollRect>(this, "List");
		// An EventTrigger is added at runtime so pointer down and up can be seen alongside the
		// ScrollRect's own dragging.
		var scrollRectEventTrigger = m_scrollRect.gameObject.AddComponent<EventTrigger>();

		{
			var entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerDown;
			entry.callback.AddListener((eventData) => { OnScrollRectPointerDown((PointerEventData)eventData); });
			scrollRectEventTrigger.triggers.Add(entry);
		}

		{
			var entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerUp;
			entry.callback.AddListener((eventData) => { OnScrollRectPointerUp((PointerEventData)eventData); });
			scrollRectEventTrigger.triggers.Add(entry);
		}

		m_scrollBar = GameObjectUtil.FindComponentInChildren<Scrollbar>(this, "Scrollbar");
		var scrollBarEventTrigger = m_scrollBar.gameObject.AddComponent<EventTrigger>();

		{
			var entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerDown;
			entry.callback.AddListener((eventData) => { OnScrollBarPointerDown((PointerEventData)eventData); });
			scrollBarEventTrigger.triggers.Add(entry);
		}

		{
			var entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerUp;
			entry.callback.AddListener((eventData) => { OnScrollBarPointerUp((PointerEventData)eventData); });
			scrollBarEventTrigger.triggers.Add(entry);
		}

		var canvas = FindObjectOfType<Canvas>();
		m_left = GameObjectUtil.FindComponentInChildren<Button>(canvas.gameObject, "Left");
		m_right = GameObjectUtil.FindComponentInChildren<Button>(canvas.gameObject, "Right");

		UIUtil.SetVisible(m_left, false);
		UIUtil.SetVisible(m_right, false);

		m_scrollRectDownSec = 0.0f;
		m_scrollRectDownPosition = Vector2.zero;
		// Starting at -1 lets Select(0) below pass its same-index guard, and it also keeps that
		// first selection silent.
		Selected = -1;
		m_scrollBarTargetValue = 0.0f;

		InitCharacters();
		Select(0);
	}

	private void InitCharacters()
	{
		DataCardGroup group = null;
		m_dataLoader.Cards.TryGetValue(eCardType.Hero, out group);

		var heroes = (DataHeroGroup)group;
		int heroCount = heroes.data.Count;
		Count = 0;

		for (int i = 0; i < heroCount; ++i)
		{
			var data = heroes.data[i];

			// Ad heroes are skipped while offline, so Count can be smaller than the data count.
			if (data.ad == true && Application.internetReachability == NetworkReachability.NotReachable)
			{
				continue;
			}

			var infoPanel = GameObject.Instantiate(InfoPanelPrefab);
			var info = infoPanel.GetComponent<CharacterInfoPanel>();

			info.SetData(data);
			infoPanel.transform.SetParent(m_content.transform);
			infoPanel.transform.localScale = Vector3.one;
			++Count;
		}
	}

	private void Select(int index)
	{
		if (Selected == index)
		{
			return;
		}

		// The click sound plays only when an earlier selection is being replaced.
		if (Selected != -1)
		{
			Sound.Get().PlayClick();
		}

		Selected = index;

		Debug.Log("Character : " + index);
		// Walks every panel and writes the id of the panel at the selected index into
		// GameInstance.HeroID.
		for (int i = 0; i < m_content.transform.childCount; ++i)
		{
			var info = GetInfoAt(i);

			if (i == index)
			{
				GameInstance.HeroID = info.Data.id;
			}
		}

		UpdateArrowInteractable();
	}

	public DataHero GetSelectedHero()
	{
		var info = GetSelectedInfo();

		if (info != null)
		{
			return info.Data;
		}

		return null;
	}

	private CharacterInfoPanel GetInfoAt(int index)
	{
		var child = m_content.transform.GetChild(index);

		return child.gameObject.GetComponent<CharacterInfoPanel>();
	}

	private CharacterInfoPanel GetSelectedInfo()
	{
		return GetInfoAt(Selected);
	}

	private void OnScrollRectPointerDown(PointerEventData data)
	{
		m_scrollRectDownSec = Time.realtimeSinceStartup;
		m_scrollRectDownPosition = data.position;

		// Zeroing the remaining time stops any snap in progress so it does not fight the user's
		// drag.
		m_scrollBarRemainSec = 0.0f;
	}

	private void OnScrollRectPointerUp(PointerEventData data)
	{
		var downToUp = data.position - m_scrollRectDownPosition;

		float dx = downToUp.x;
		float nowSec = Time.realtimeSinceStartup;
		float deltaSec = Mathf.Max(0.0001f, nowSec - m_scrollRectDownSec);

		// Example: a drag of -80 px over 0.2 s gives -400 px/s, which passes both default
		// thresholds of 50.
		float speedX = dx / deltaSec;

		bool passedThresholdX = (ScrollThresholdX < Mathf.Abs(dx));
		bool passedThresholdSpeed = (ScrollThresholdSpeed < Mathf.Abs(speedX));

		// 十分早くスワイプされた？
		if (passedThresholdX && passedThresholdSpeed)
		{
			// Dragging left gives a negative speed and moves to the next panel (+1); dragging
			// right moves to the previous one.
			int advanceDirection = 0.0f < speedX ? -1 : 1;
			int to = Mathf.Clamp(Selected + advanceDirection, 0, Count - 1);
			float ratio = GetRatio(to);
			ChangeInfoRegion(ratio);
		}
		else
		{
			// A slow or short drag snaps to whichever panel is nearest the scrollbar's current
			// value.
			ChangeInfoRegion(m_scrollBar.value);
		}
	}

	private float GetRatio(int index)
	{
		// Example: with Count 5, index 3 gives ratio 0.75.
		return index / (Count - 1.0f);
	}

	private void OnScrollBarPointerDown(PointerEventData data)
	{
		m_scrollBarRemainSec = 0.0f;
	}

	private void OnScrollBarPointerUp(PointerEventData data)
	{
		ChangeInfoRegion(m_scrollBar.value);
	}

	private void ChangeInfoRegion(float ratio)
	{
		// With zero or one panel there is nothing to snap between.
		if (Count <= 1)
		{
			return;
		}

		float interval = 1.0f / (Count - 1);

		// Example: with Count 5 the interval is 0.25; a ratio of 0.6 gives 2.4, which rounds to
		// panel 2, and the target becomes 0.5.
		int snap = Mathf.RoundToInt(ratio / interval);

		Select(snap);

		float snapRatio = snap * interval;
		m_scrollBarTargetValue = snapRatio;
		m_scrollBarRemainSec = ScrollSec;
	}

	private void FixedUpdate()
	{
		UpdateScroll();
		UpdateArrowVisible();
	}

	private void UpdateScroll()
	{
		if (m_scrollBarRemainSec <= 0.0f)
		{
			return;
		}

		m_scrollBarRemainSec -= Time.fixedDeltaTime;

		// The lerp always starts from the current value, so the motion eases out. Example:
		// ScrollSec 0.1 and a step of 0.02 give t 0.2 on the first step. Once the remaining time
		// reaches zero, t is 1 and the value lands exactly on the target.
		float t = 1.0f - Mathf.Clamp01(m_scrollBarRemainSec / ScrollSec);
		float next = Mathf.Lerp(m_scrollBar.value, m_scrollBarTargetValue, t);

		m_scrollBar.value = next;
	}

	public void Left()
	{
		// At the first panel the clamp keeps the index at 0, which re-snaps the panel in place.
		int index = Mathf.Clamp(Selected - 1, 0, Count - 1);
		float ratio = GetRatio(index);
		ChangeInfoRegion(ratio);
	}

	public void Right()
	{
		int index = Mathf.Clamp(Selected + 1, 0, Count - 1);
		float ratio = GetRatio(index);
		ChangeInfoRegion(ratio);
	}

	private void UpdateArrowInteractable()
	{
		m_left.interactable = (0 < Selected);
		// The arrows are disabled at each end of the list.
		m_right.interactable = (Selected < Count - 1);
	}

	private void UpdateArrowVisible()
	{
		float delta = Mathf.Abs(m_scrollBarTargetValue - m_scrollBar.value);
		// The arrows stay hidden while the scrollbar is more than 0.01 from its snap target, that
		// is, during an animation or a drag.
		bool visible = delta <= 0.01f;

		UIUtil.SetVisible(m_left, visible);
		UIUtil.SetVisible(m_right, visible);
	}
}
