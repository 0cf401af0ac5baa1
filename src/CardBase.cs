using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of every card on the board. Awake gives the card all six stats at 0, so SetData sets
/// only its own, and the view from CreateView.
/// </summary>
public abstract class CardBase : MonoBehaviour, ICard
{
    protected Stage m_stage;

    CardDataChangedDelegate m_onDataChanged;
    Dictionary<eEquipType, IEquip> m_equips;
    List<IBuff> m_buffs;


    public GameObject GameObject { get { return gameObject; } }
    public eCardType Type { get; protected set; }
    public CellIndex Index { get; private set; }
    public int Row { get { return Index.row; } }
    public int Col { get { return Index.col; } }
    public eCardState State { get; protected set; }

    public CardStat HP { get; protected set; }
    public CardStat Damage { get; protected set; }
    public CardStat Armor { get; protected set; }
    public CardStat Block { get; protected set; }
    public CardStat Exp { get; protected set; }
    public CardStat Gold { get; protected set; }

    public DataCard Data { get; protected set; }
    public ICardView View { get; private set; }
    public IInventory Inventory { get; protected set; }

    public ISkill[] Skills { get; private set; }
    public ISkill CurrentSkill { get; private set; }


    protected virtual void Awake()
    {
        m_stage = UnityEngine.Object.FindObjectOfType<Stage>();

        HP = new CardStat(0);
        Damage = new CardStat(0);
        Armor = new CardStat(0);
        Block = new CardStat(0);
        Exp = new CardStat(0);
        Gold = new CardStat(0);

        m_equips = new Dictionary<eEquipType, IEquip>();
        m_buffs = new List<IBuff>();
        Skills = new ISkill[0];
        CurrentSkill = null;

        View = CreateView();

        m_stage.Props.OnTurnChanged += OnTurnChanged;
    }

    void OnDestroy()
    {
        if (m_stage != null)
        {
            m_stage.Props.OnTurnChanged -= OnTurnChanged;
        }
    }

    protected virtual ICardView CreateView()
    {
        return gameObject.AddComponent<CardView>();
    }


    //! Initialize
    public void SetIndex(CellIndex index)
    {
        Index = index;
    }

    public abstract void SetData(DataCard data);

    public void AddListener(CardDataChangedDelegate onDataChanged)
    {
        m_onDataChanged += onDataChanged;
    }

    public void NotifyDataChange()
    {
        if (m_onDataChanged != null)
        {
            m_onDataChanged(this);
        }
    }


    //! State
    /// <summary>
    /// Entering Loot decides the loot first (a monster registers its drop, a boss advances the
    /// stage); the listeners hear of the new state after that.
    /// </summary>
    public virtual void ChangeState(eCardState state)
    {
        bool enterLoot = (State != eCardState.Loot) && (state == eCardState.Loot);
        State = state;

        if (enterLoot)
        {
            DecideLoot();
        }

        NotifyDataChange();
    }

    /// <summary>
    /// A hero or monster lives while its HP is above 0; an item card until its skill drains the
    /// stat it was dealt; an antidote, random or trash card is used up once touched.
    /// </summary>
    public bool IsAlive()
    {
        switch (Type)
        {
            case eCardType.Hero:
            case eCardType.Monster:
            case eCardType.Boss:
            case eCardType.Potion:
            case eCardType.Heart:
                return 0 < HP;
            case eCardType.Weapon:
            case eCardType.Poison:
                return 0 < Damage;
            case eCardType.Shield:
                return 0 < Armor;
            case eCardType.Gold:
                return 0 < Gold;
            case eCardType.Blocker:
                return 0 < Block;
        }
        return false;
    }

    public bool IsLootable()
    {
        return State == eCardState.Loot;
    }

    public bool IsDestroyed()
    {
        return State == eCardState.Destroy;
    }

    public bool IsNeighbor(ICard card)
    {
        return (card.Index - Index).IsUnit();
    }


    //! IAction
    public virtual void DecideLoot()
    {
    }

    /// <summary>
    /// The hero takes the card; it is left Destroy.
    /// </summary>
    public virtual void OnLoot()
    {
        ChangeState(eCardState.Destroy);
    }

    public bool Give(IConsume consume)
    {
        if (Inventory == null || Inventory.IsFull())
        {
            return false;
        }
        return Inventory.Add(consume);
    }

    /// <summary>
    /// A held equipment of the same type takes the new one in with Append; the Option parts then
    /// follow what is held.
    /// </summary>
    public void Attach(IEquip equip)
    {
        IEquip held = null;
        if (m_equips.TryGetValue(equip.Type, out held))
        {
            held.Append(equip);
        }
        else
        {
            m_equips[equip.Type] = equip;
        }

        ApplyEquips();
    }

    public void Detach(eEquipType type)
    {
        m_equips.Remove(type);
        ApplyEquips();
    }

    public IEquip GetEquip(eEquipType type)
    {
        IEquip equip = null;
        if (m_equips.TryGetValue(type, out equip))
        {
            return equip;
        }
        return null;
    }

    // Damage takes its option from the weapon, Armor from the shield.
    void ApplyEquips()
    {
        IEquip weapon = GetEquip(eEquipType.Weapon);
        IEquip shield = GetEquip(eEquipType.Shield);
        Damage.SetOption(weapon != null ? weapon.Damage : null);
        Armor.SetOption(shield != null ? shield.Armor : null);
    }


    //! Skill
    /// <summary>
    /// One skill per entry of Data.Skills, in order; the first is the current one.
    /// </summary>
    public virtual void InitSkills()
    {
        var skills = new List<ISkill>();
        for (int i = 0; i < Data.Skills.Count; ++i)
        {
            var param = new SkillInitParam(m_stage, i) { data = Data.Skills[i], caster = this };
            skills.Add(SkillFactory.Create(param));
        }

        Skills = skills.ToArray();
        CurrentSkill = (0 < Skills.Length) ? Skills[0] : null;
    }

    public void SetSkill(int index)
    {
        if (0 <= index && index < Skills.Length)
        {
            CurrentSkill = Skills[index];
        }
    }

    public SkillResult UseSkill(ICard target)
    {
        if (CurrentSkill == null)
        {
            return SkillResult.None;
        }
        return CurrentSkill.Attack(target);
    }

    public bool IsAttackable(ICard target)
    {
        return CurrentSkill != null && CurrentSkill.IsAttackable(target);
    }


    //! Buff
    public bool HasBuff(eBuffType type)
    {
        return GetBuff(type) != null;
    }

    public void AddBuff(IBuff buff)
    {
        m_buffs.Add(buff);
    }

    public void RemoveBuff(IBuff buff)
    {
        m_buffs.Remove(buff);
    }

    public void RemoveBuff(eBuffType type)
    {
        m_buffs.RemoveAll(x => x.Type == type);
    }

    public void ClearBuff()
    {
        m_buffs.Clear();
    }

    public IBuff GetBuff(eBuffType type)
    {
        return m_buffs.Find(x => x.Type == type);
    }


    //! Turn
    /// <summary>
    /// Each buff takes its turn (a poison ticks HP), the expired ones are dropped and the Poison
    /// prop is redrawn.
    /// </summary>
    public virtual void OnTurnChanged(int turn)
    {
        foreach (var buff in m_buffs.ToArray())
        {
            buff.OnTurnChanged();
        }
        m_buffs.RemoveAll(x => x.IsExpired());

        View.RefreshProp(ePropType.Poison, true);
    }
}
