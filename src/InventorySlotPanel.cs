/*
 * Drives one inventory slot button for a card owner; SetOwner must run after Awake and before any
 * click or SetConsume, since both read the owner's inventory. A locked slot shows the lock sprite
 * and unlock price, and a click either reports too little gold or opens the main dialog to unlock
 * it. An unlocked slot shows the item sprite and count, and a click uses the item and adds a stage
 * turn.
 */
using UnityEngine;
using UnityEngine.UI;

class InventorySlotPanel : MonoBehaviour
{
	/// <summary>
	/// Slot position in the owner's inventory, passed to GetSlot, IsLocked and Use.
	/// </summary>
	public int Index = -1;

	public bool UnlockByGold;
	public Sprite LockedImage;
	
	Button m_button;
	Image m_buttonImage;
	Text m_slotText;
	Scaler m_scaler;
	
	Stage m_stage;
	ICard m_owner;
	IConsume m_consume;
	
	MainDialog m_mainDialog;
	SystemMessage m_systemMessage;

	void Awake()
	{
		m_button = GameObjectUtil.FindComponentInChildren<Button>(this, "Button");
		m_button.onClick.AddListener(OnButtonClick);
		m_buttonImage = m_button.GetComponent<Image>();
		m_slotText = m_buttonImage.GetComponentInChildren<Text>();
		m_scaler = GetComponent<Scaler>();
		m_stage = FindObjectOfType<Stage>();
		m_mainDialog = UIUtil.FindDialog<MainDialog>();
		m_systemMessage = FindObjectOfType<SystemMessage>();
	}

	public void SetOwner(ICard owner)
	{
		m_owner = owner;
		IConsume consume = owner.Inventory.GetSlot(Index);
		SetConsume(consume);
	}

	public void SetConsume(IConsume consume)
	{
		// While the slot is locked, m_consume keeps its previous value.
		if(m_owner.Inventory.IsLocked(Index))
		{
			SetSprite(LockedImage);
			SetColor(Color.white);
			SetText(string.Format("{0}G", GameInstance.InventoryUnlockGold));
		}
		else
		{
			// Read before m_consume is overwritten, so the scaler starts only when a slot goes
			// from empty to filled, not when a count changes.
			bool isEmpty = m_consume == null;
			m_consume = consume;
			bool isExist = m_consume != null;
			Sprite sprite = isExist ? m_consume.Data.Sprite : TextureUtil.emptySprite;
			Color color = isExist ? Color.white : Color.clear;
			string text = isExist ? string.Format("{0}", m_consume.Number) : string.Empty;
			SetSprite(sprite);
			SetColor(color);
			SetText(text);
			if(isEmpty && isExist)
			{
				m_scaler.StartUpdate();
			}
		}
	}

	public void SetSprite(Sprite sprite)
	{
		m_buttonImage.sprite = sprite;
	}

	public void SetColor(Color color)
	{
		m_buttonImage.color = color;
	}
	
	public void SetText(string text)
	{
		m_slotText.text = text;
	}

	void OnButtonClick()
	{
		if(m_owner.Inventory.IsLocked(Index))
		{
			if(m_stage.Props.Gold < GameInstance.InventoryUnlockGold)
			{
				Sound.Get().PlayMiss();
				string template = m_stage.DataLoader.Texts.Find("inventory_unlock_gold");
				string text = string.Format(template, GameInstance.InventoryUnlockGold);
				m_systemMessage.Show(text);
			}
			else
			{
				Sound.Get().PlayClick(false);
				m_mainDialog.SetUnlockInventory(m_stage, m_owner, Index);
				m_mainDialog.Show();
			}
		}
		else
		{
			if(m_consume != null)
			{
				// A turn is added only when Use succeeds; a failed use plays the miss sound
				// instead.
				if(m_owner.Inventory.Use(Index))
				{
					m_stage.AddTurn();
				}
				else
				{
					Sound.Get().PlayMiss();
				}
			}
		}
	}

	void FixedUpdate()
	{
		// Before SetOwner, m_owner is null and the button stays disabled.
		bool isAlive = (m_owner != null && m_owner.IsAlive());
		
		if(m_owner != null && m_owner.Inventory.IsLocked(Index))
		{
			m_button.interactable = isAlive;
		}
		else
		{
			bool isExist = m_consume != null;
			m_button.interactable = isAlive && isExist;
		}
	}
}
