/*
 * Consumable items, skill parameter and result types, and the skill components that cards use to
 * act on neighbours. SkillFactory checks a SkillInitParam, adds the component for the skill type
 * to the caster's GameObject and calls Init, which subscribes to the stage's turn event for
 * cooldowns. Attack checks IsAttackable, starts the cooldown, notifies listeners and then runs the
 * subclass's OnAttack. The SkillResult it returns says whether to continue or stop and carries a
 * move index, hit targets and spawned cards. Static Contact helpers hold the item effects, and
 * ConsumeAntidote reuses the antidote one with onlyUse set, so a stored antidote only cures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Consume
/// <summary>
/// A stored antidote; Number is always 1, and Use cures poison, returning false when the owner has
/// none.
/// </summary>
class ConsumeAntidote : IConsume {
    private ICard m_owner;
    private DataAntidote m_data;
    public ConsumeAntidote(ICard owner, DataAntidote data) {
        m_owner = owner;
        m_data = data;
    }

    public DataCard Data { get { return m_data; } }

    public int Number { get { return 1; } }

    public bool Use() {
        return SkillAntidote.Contact(m_owner, m_data, onlyUse: true);
    }
}

/// <summary>
/// A stored potion whose Number is its HP amount.
/// </summary>
class ConsumePotion : IConsume {
    private ICard m_owner;
    private DataPotion m_data;
    public ConsumePotion(ICard owner, DataPotion data) {
        m_owner = owner;
        m_data = data;
    }

    public DataCard Data { get { return m_data; } }

    public int Number { get { return m_data.hp; } }

    public bool Use() {
        // At full HP nothing is healed and false is returned, unlike SkillPotion.Contact, which
        // stores the potion in that case.
        if (m_owner.HP.IsMax()) {
            return false;
        }
        Sound.Get().PlayEat();
        var hp = new CardStat(m_data.hp, includeOption: false);
        m_owner.HP.Fill(hp);
        m_owner.NotifyDataChange();
        return true;
    }
}
#endregion

#region Skill
/// <summary>
/// The constructor leaves data and caster null; both must be set before SkillFactory.Create, or
/// IsValid fails and no skill is made.
/// </summary>
public struct SkillInitParam {
    public Stage stage;
    public int index;
    public DataSkill data;
    public ICard caster;
    public SkillInitParam(Stage stage, int index) {
        this.stage = stage;
        this.index = index;
        this.data = null;
        this.caster = null;
    }

    public bool IsValid() {
        if (stage == null) {
            return false;
        }
        if (index < 0) {
            return false;
        }
        if (data == null) {
            return false;
        }
        if (caster == null) {
            return false;
        }
        // Components are added to the caster's GameObject, so a caster without one is rejected.
        if (caster.GameObject == null) {
            return false;
        }
        return true;
    }
}

/// <summary>
/// The static None, Stop and Continue properties build a fresh value with new lists on each read,
/// so targets added to one result never show up in another. HasMove stays false until a skill sets
/// index, as SkillDash does.
/// </summary>
public struct SkillResult {
    public eSkillContinue type;
    public CellIndex index;
    public List<ICard> targets;
    public List<ICard> spawned;

    public SkillResult(eSkillContinue type) {
        this.type = type;
        this.index = CellIndex.invalid;
        this.targets = new List<ICard>();
        this.spawned = new List<ICard>();
    }

    public bool HasMove() {
        return index != CellIndex.invalid;
    }

    public static SkillResult None { get { return new SkillResult(eSkillContinue.None); } }

    public static SkillResult Stop { get { return new SkillResult(eSkillContinue.Stop); } }

    public static SkillResult Continue { get { return new SkillResult(eSkillContinue.Continue); } }
}

class SkillAntidote : SkillBase {
    public SkillAntidote() {
    }

    public override eSkillType Type { get { return eSkillType.Antidote; } }

    public DataAntidote AntidoteData { get; private set; }

    public void Init(DataAntidote antidoteData) {
        this.AntidoteData = antidoteData;
    }

    protected override SkillResult OnAttack(ICard target) {
        // Contact's outcome is ignored; the attack always stops.
        Contact(target, AntidoteData, onlyUse: false);
        return SkillResult.Stop;
    }

    /// <summary>
    /// Curing comes first: a poisoned target is cured and nothing is stored. Otherwise, unless
    /// onlyUse is set, the antidote is offered to the target's inventory, with a miss sound if it
    /// is refused. True means the target was cured or the antidote was stored.
    /// </summary>
    public static bool Contact(ICard target, DataAntidote data, bool onlyUse) {
        if (target.HasBuff(eBuffType.Poison)) {
            Sound.Get().PlayHeal();
            target.RemoveBuff(eBuffType.Poison);
            target.NotifyDataChange();
            return true;
        }
        if (!onlyUse) {
            if (target.Give(new ConsumeAntidote(target, data))) {
                Sound.Get().PlayInventory();
                return true;
            } else {
                Sound.Get().PlayMiss();
            }
        }
        return false;
    }
}

/// <summary>
/// Shared cooldown and targeting logic; m_remainTurn is the number of turn changes left before the
/// skill is usable again, with 0 meaning ready.
/// </summary>
abstract class SkillBase : MonoBehaviour, ISkill {
    protected Stage m_stage;
    protected ICard m_caster;

    protected int m_remainTurn;
    protected int m_coolTurn;

    private SkillCoolChangedDelegate m_onCoolChanged;

    public abstract eSkillType Type { get; }

    protected abstract SkillResult OnAttack(ICard target);

    protected SkillBase() {
    }

    public int Index { get; protected set; }

    public DataSkill Data { get; protected set; }

    public int Priority { get { return (int)Type; } }

    public int RemainCool { get { return m_remainTurn; } }

    public int MaxCool { get { return m_coolTurn; } }

    public virtual bool SelfSkill { get { return false; } }

    /// <summary>
    /// The cooldown starts at 0, so a fresh skill is usable at once; param.data must be non-null,
    /// which the factory checks. Always returns true.
    /// </summary>
    public bool Init(SkillInitParam param) {
        m_stage = param.stage;
        m_stage.Props.OnTurnChanged += OnTurnChanged;

        m_caster = param.caster;
        m_remainTurn = 0;
        m_coolTurn = param.data.cool_turn;

        Index = param.index;
        Data = param.data;
        return true;
    }

    void OnDestroy() {
        // Without Init, m_stage is null and there is nothing to unsubscribe; otherwise the stage
        // event would keep calling a destroyed component.
        if (m_stage != null) {
            m_stage.Props.OnTurnChanged -= OnTurnChanged;
        }
    }

    public virtual bool IsUsable() {
        return m_remainTurn <= 0;
    }

    /// <summary>
    /// Checks run in order: the skill is usable, the target is not blocked, the target is in Normal
    /// state, and the offset from caster to target passes IsUnit.
    /// </summary>
    public virtual bool IsAttackable(ICard target) {
        if (!IsUsable()) {
            return false;
        }
        if (0 < target.Block) {
            return false;
        }
        if (target.State != eCardState.Normal) {
            return false;
        }
        if (!(target.Index - m_caster.Index).IsUnit()) {
            return false;
        }
        return true;
    }

    public SkillResult Attack(ICard target) {
        if (!IsAttackable(target)) {
            return SkillResult.None;
        }

        // One extra turn covers the turn change that ends the attacking turn: cool_turn 2 sets 3,
        // and the skill is usable again after the third turn change. Listeners hear of the new
        // cooldown before OnAttack runs.
        m_remainTurn = m_coolTurn + 1;
        if (m_onCoolChanged != null) {
            m_onCoolChanged(this);
        }
        return OnAttack(target);
    }

    protected void OnTurnChanged(int turn) {
        // The count never goes below 0, and listeners are notified on every turn, changed or not.
        if (0 < m_remainTurn) {
            m_remainTurn--;
        }
        if (m_onCoolChanged != null) {
            m_onCoolChanged(this);
        }
    }

    public void AddListener(SkillCoolChangedDelegate onCoolChanged) {
        m_onCoolChanged += onCoolChanged;
    }

    /// <summary>
    /// Only the first matching direction is used, checked in the order up, down, right, left; an
    /// offset matching none plays nothing.
    /// </summary>
    protected static void PlayAttackAnimation(ICard caster, CellIndex targetIndex) {
        var offset = targetIndex - caster.Index;
        var type = string.Empty;
        if (offset.HasUp()) {
            type = "AttackUp";
        } else if (offset.HasDown()) {
            type = "AttackDown";
        } else if (offset.HasRight()) {
            type = "AttackRight";
        } else if (offset.HasLeft()) {
            type = "AttackLeft";
        }
        if (0 < type.Length) {
            caster.View.PlayAnimation(type, true);
        }
    }

    protected static void PlayDamagedAnimation(ICard card) {
        card.View.PlayAnimation("Damaged", true);
    }
}

/// <summary>
/// Does nothing beyond stopping, but going through Attack still starts its cooldown.
/// </summary>
class SkillBlocker : SkillBase {
    public SkillBlocker() {
    }

    public override eSkillType Type { get { return eSkillType.Blocker; } }

    protected override SkillResult OnAttack(ICard target) {
        return SkillResult.Stop;
    }
}

/// <summary>
/// Sends the caster to the board edge beyond the target and hits every card in between on that
/// line. With the caster in column 3 and a target to its left, the caster moves to column 0, and
/// columns 0 to 2 of the row are collected. Up moves toward the last row, and down moves toward row
/// 0.
/// </summary>
class SkillDash : SkillBase {
    public SkillDash() {
    }

    public override eSkillType Type { get { return eSkillType.Dash; } }

    protected override SkillResult OnAttack(ICard target) {
        Sound.Get().PlayDash();
        var size = GameInstance.GetGameCellSize();

        var diff = target.Index - m_caster.Index;
        ICard[] targets = null;
        var index = target.Index;
        if (diff.HasLeft()) {
            index = new CellIndex(target.Row, 0);
            targets = m_stage.Cards.GetCardsInRow(target.Row, index.col, m_caster.Col - 1);
        } else if (diff.HasRight()) {
            index = new CellIndex(target.Row, size.col - 1);
            targets = m_stage.Cards.GetCardsInRow(target.Row, m_caster.Col + 1, index.col);
        } else if (diff.HasUp()) {
            index = new CellIndex(size.row - 1, target.Col);
            targets = m_stage.Cards.GetCardsInCol(target.Col, m_caster.Row + 1, index.row);
        } else if (diff.HasDown()) {
            index = new CellIndex(0, target.Col);
            targets = m_stage.Cards.GetCardsInCol(target.Col, index.row, m_caster.Row - 1);
        }

        var result = SkillResult.Stop;
        result.index = index;
        foreach (var card in targets) {
            if (card.IsAlive() && card is CardMonster) {
                // The caster's armor is the dash damage, at least 1. Whatever the target's
                // Armor.Remove reports as taken is subtracted, and only the rest reaches HP: if it
                // reports 1 of 3, HP loses 2.
                var damage = Mathf.Max(1, (int)m_caster.Armor);
                var removed = card.Armor.Remove(damage);
                var remain = damage - removed;
                if (0 < remain) {
                    card.HP.Remove(remain);
                }
                PlayDamagedAnimation(card);
                result.targets.Add(card);
            } else if (card is CardRandom) {
                var skill = card.Skills[0] as SkillRandom;
                var spawned = skill.Transform();
                result.spawned.Add(spawned);
            }
        }
        return result;
    }
}

/// <summary>
/// Returns null for an invalid param or an unlisted type. Only ISkill.Init(SkillInitParam) is
/// called here; the typed Init overloads, such as SkillPotion.Init or SkillRandom.Init, are left to
/// the caller.
/// </summary>
static class SkillFactory {
    public static ISkill Create(SkillInitParam param) {
        if (!param.IsValid()) {
            return null;
        }

        ISkill ret = null;
        var caster = param.caster;
        var obj = caster.GameObject;
        switch (param.data.Type) {
            case eSkillType.None: ret = obj.AddComponent<SkillNone>(); break;
            case eSkillType.SkipTurn: ret = obj.AddComponent<SkillSkipTurn>(); break;
            case eSkillType.HeroAttack: ret = obj.AddComponent<SkillHeroAttack>(); break;
            case eSkillType.MonsterAttack: ret = obj.AddComponent<SkillMonsterAttack>(); break;
            case eSkillType.Heart: ret = obj.AddComponent<SkillHeart>(); break;
            case eSkillType.Poison: ret = obj.AddComponent<SkillPoison>(); break;
            case eSkillType.Antidote: ret = obj.AddComponent<SkillAntidote>(); break;
            case eSkillType.Potion: ret = obj.AddComponent<SkillPotion>(); break;
            case eSkillType.Shield: ret = obj.AddComponent<SkillShield>(); break;
            case eSkillType.Weapon: ret = obj.AddComponent<SkillWeapon>(); break;
            case eSkillType.Random: ret = obj.AddComponent<SkillRandom>(); break;
            case eSkillType.Gold: ret = obj.AddComponent<SkillGold>(); break;
            case eSkillType.Blocker: ret = obj.AddComponent<SkillBlocker>(); break;
            case eSkillType.Trash: ret = obj.AddComponent<SkillTrash>(); break;
            case eSkillType.Throw: ret = obj.AddComponent<SkillThrow>(); break;
            case eSkillType.Dash: ret = obj.AddComponent<SkillDash>(); break;
            default: return null;
        }

        ret.Init(param);
        return ret;
    }
}

class SkillGold : SkillBase {
    public SkillGold() {
    }

    public override eSkillType Type { get { return eSkillType.Gold; } }

    protected override SkillResult OnAttack(ICard target) {
        Sound.Get().PlayCoin();
        // Gold is added to the stage before the caster's gold is reset, so the amount is read
        // first.
        m_stage.Props.AddGold(m_caster.Gold);
        m_caster.Gold.Reset(includeOption: false);

        return SkillResult.Stop;
    }
}

class SkillHeart : SkillBase {
    public SkillHeart() {
    }

    public override eSkillType Type { get { return eSkillType.Heart; } }

    public DataHeart HeartData { get; private set; }

    public void Init(DataHeart heartData) {
        this.HeartData = heartData;
    }

    protected override SkillResult OnAttack(ICard target) {
        Contact(m_caster, target, HeartData);
        return SkillResult.Stop;
    }

    /// <summary>
    /// Raises the target's base HP by the heart's hp and empties the caster's HP.
    /// </summary>
    public static void Contact(ICard caster, ICard target, DataHeart data) {
        Sound.Get().PlayUp1();
        target.HP.AddBase(data.hp);
        caster.HP.Reset(includeOption: false);
    }
}

class SkillHeroAttack : SkillBase {
    public SkillHeroAttack() {
    }

    public override eSkillType Type { get { return eSkillType.HeroAttack; } }

    protected override SkillResult OnAttack(ICard target) {
        Sound.Get().PlayAttack();
        var startHp = (int)target.HP;
        var startArmor = (int)target.Armor;
        // Any armor absorbs the whole hit: armor 2 against damage 5 only calls Armor.Remove(1) and
        // leaves HP alone. Damage reaches HP only at 0 armor.
        if (0 < target.Armor) {
            target.Armor.Remove(1);
        } else {
            target.HP.Remove(m_caster.Damage);
        }

        PlayAttackAnimation(m_caster, target.Index);
        PlayDamagedAnimation(target);

        var log = string.Format(
            "HP {0}->{1}, Armor {2}->{3}",
            startHp, (int)target.HP, startArmor, (int)target.Armor);
        Debug.Log(log);

        return SkillResult.Continue;
    }
}

class SkillMonsterAttack : SkillBase {
    public SkillMonsterAttack() {
    }

    public override eSkillType Type { get { return eSkillType.MonsterAttack; } }

    protected override SkillResult OnAttack(ICard target) {
        // Same armor rule as the hero attack, without sound, animation or log.
        if (0 < target.Armor) {
            target.Armor.Remove(1);
        } else {
            target.HP.Remove(m_caster.Damage);
        }

        return SkillResult.Continue;
    }
}

/// <summary>
/// A skill that is never usable or attackable, with the lowest possible priority and a maximal
/// cooldown; listeners are ignored.
/// </summary>
class SkillNone : MonoBehaviour, ISkill {
    public SkillNone() {
    }

    public int Index { get; private set; }

    public DataSkill Data { get; private set; }

    public eSkillType Type { get; private set; }

    public int Priority { get { return int.MinValue; } }

    public int RemainCool { get { return int.MaxValue; } }

    public int MaxCool { get { return int.MaxValue; } }

    public bool SelfSkill { get { return false; } }

    public bool Init(SkillInitParam param) {
        Index = param.index;
        Data = param.data;
        Type = eSkillType.None;
        return true;
    }

    public SkillResult Attack(ICard target) {
        return SkillResult.None;
    }

    public bool IsAttackable(ICard target) {
        return false;
    }

    public bool IsUsable() {
        return false;
    }

    public void AddListener(SkillCoolChangedDelegate onCoolChanged) {
    }
}

class SkillPoison : SkillBase {
    public SkillPoison() {
    }

    public override eSkillType Type { get { return eSkillType.Poison; } }

    /// <summary>
    /// A new poison replaces the old one only if its total damage is higher. Duration 3 × tick 2 =
    /// 6 does not beat 2 remaining × 3 = 6, so the old one is put back.
    /// </summary>
    protected override SkillResult OnAttack(ICard target) {
        Sound.Get().PlayPoison();
        var poison = m_caster.Data as DataPoison;
        var oldDamage = 0;
        var newDamage = (poison.duration * poison.tick_damage);
        // Any existing poison is removed before the comparison. When it wins or ties, it is
        // re-added with its remaining duration and tick. With no old poison and new damage of 0 or
        // less, nothing is added.
        var buff = target.GetBuff(eBuffType.Poison);
        var poisonBuff = buff as BuffPoison;
        if (poisonBuff != null) {
            oldDamage = (poisonBuff.RemainDuration * poisonBuff.TickDamage);
            target.RemoveBuff(eBuffType.Poison);
        }
        if (oldDamage < newDamage) {
            var newBuff = new BuffPoison(poison.duration, target, poison.tick_damage);
            target.AddBuff(newBuff);
        } else if (poisonBuff != null) {
            var newBuff = new BuffPoison(poisonBuff.RemainDuration, target, poisonBuff.TickDamage);
            target.AddBuff(newBuff);
        }
        target.View.RefreshProp(ePropType.Poison, true);
        // The caster's damage is emptied after every contact.
        m_caster.Damage.Reset(includeOption: false);

        return SkillResult.Stop;
    }
}

class SkillPotion : SkillBase {
    public SkillPotion() {
    }

    public override eSkillType Type { get { return eSkillType.Potion; } }

    public DataPotion PotionData { get; private set; }

    public void Init(DataPotion potionData) {
        this.PotionData = potionData;
    }

    protected override SkillResult OnAttack(ICard target) {
        Contact(m_caster, target, PotionData);
        return SkillResult.Stop;
    }

    public static void Contact(ICard caster, ICard target, DataPotion data) {
        // At full HP the potion goes to the target's inventory; otherwise its HP fills the
        // target's. Either way the potion's HP is emptied, even when the inventory refuses it.
        var potionHp = caster.HP;
        var targetHp = target.HP;
        if (targetHp.IsMax()) {
            if (target.Give(new ConsumePotion(target, data))) {
                Sound.Get().PlayInventory();
            } else {
                Sound.Get().PlayMiss();
            }
        } else {
            Sound.Get().PlayEat();
            targetHp.Fill(potionHp);
        }
        potionHp.Reset(includeOption: false);
    }
}

class SkillRandom : SkillBase {
    private DataRandomGroup m_randomGroup;
    private CardTypeSelector m_selector;

    public SkillRandom() {
    }

    public override eSkillType Type { get { return eSkillType.Random; } }

    /// <summary>
    /// Must run after the base Init, since it reads m_stage. Dice i is set for card type i, and the
    /// last dice is flagged as last.
    /// </summary>
    public void Init() {
        var dic = m_stage.DataLoader.Cards;
        DataCardGroup dataGroup = null;
        if (dic.TryGetValue(eCardType.Random, out dataGroup)) {
            m_randomGroup = dataGroup as DataRandomGroup;
        }

        var dices = m_randomGroup.GetDices(m_stage.Level);
        m_selector = new CardTypeSelector();
        for (int i = 0; i < dices.Length; ++i) {
            var type = (eCardType)i;
            var dice = dices[i];
            var last = (i == dices.Length - 1);
            m_selector.SetDice(type, dice, last);
        }
    }

    protected override SkillResult OnAttack(ICard target) {
        Sound.Get().PlayDoor();
        // The animation plays on the target, aimed at the random card.
        PlayAttackAnimation(target, m_caster.Index);
        var newCard = Transform();
        PlayDamagedAnimation(newCard);
        return SkillResult.Stop;
    }

    public ICard Transform() {
        var index = m_caster.Index;
        // The caster is removed first so the new card can take the same cell; SkillDash also calls
        // this for random cards it passes.
        m_stage.Cards.RemoveCard(m_caster);
        var type = m_selector.Pick();
        var newCard = m_stage.Cards.CreateCard(type, index, visible: true);
        return newCard;
    }
}

class SkillShield : SkillBase {
    public SkillShield() {
    }

    public override eSkillType Type { get { return eSkillType.Shield; } }

    public DataShield ShieldData { get; private set; }

    public void Init(DataShield shieldData) {
        this.ShieldData = shieldData;
    }

    protected override SkillResult OnAttack(ICard target) {
        Contact(m_caster, target, ShieldData);
        return SkillResult.Stop;
    }

    public static void Contact(ICard caster, ICard target, DataShield data) {
        // A shield only replaces a strictly weaker option armor: data armor 3 against option 3
        // misses and leaves the caster's armor as it is.
        if (data.armor <= target.Armor.Option) {
            Sound.Get().PlayMiss();
            return;
        }
        Sound.Get().PlayEquip();
        var equip = new EquipShield(data);
        target.Attach(equip);
        caster.Armor.Reset(false);
    }
}

class SkillSkipTurn : SkillBase {
    public SkillSkipTurn() {
    }

    public override eSkillType Type { get { return eSkillType.SkipTurn; } }

    public override bool SelfSkill { get { return true; } }

    /// <summary>
    /// Only the caster itself is a valid target, and the base cooldown, block, state and adjacency
    /// checks are skipped.
    /// </summary>
    public override bool IsAttackable(ICard target) {
        return (target == m_caster);
    }

    protected override SkillResult OnAttack(ICard target) {
        Sound.Get().PlayAttack();
        // Skipping costs the caster 1 HP.
        m_caster.HP.Remove(1);
        return SkillResult.Stop;
    }
}

class SkillThrow : SkillBase {
    public SkillThrow() {
    }

    public override eSkillType Type { get { return eSkillType.Throw; } }

    public override bool IsAttackable(ICard target) {
        if (!base.IsAttackable(target)) {
            return false;
        }
        // Adds one rule to the base checks: the target must be a monster card.
        return (target is CardMonster);
    }

    protected override SkillResult OnAttack(ICard target) {
        Sound.Get().PlayThrow();
        var damage = (int)m_caster.Damage;
        // Armor absorbs first and only the rest reaches HP, as in the dash, but the caster's
        // damage stat is used without a minimum.
        var removed = target.Armor.Remove(damage);
        var remain = damage - removed;
        if (0 < remain) {
            target.HP.Remove(remain);
        }
        PlayAttackAnimation(m_caster, target.Index);
        PlayDamagedAnimation(target);

        return SkillResult.Stop;
    }
}

class SkillTrash : SkillBase {
    public SkillTrash() {
    }

    public override eSkillType Type { get { return eSkillType.Trash; } }

    /// <summary>
    /// Like the blocker, it only stops, while still starting the cooldown through Attack.
    /// </summary>
    protected override SkillResult OnAttack(ICard target) {
        return SkillResult.Stop;
    }
}

class SkillWeapon : SkillBase {
    public SkillWeapon() {
    }

    public override eSkillType Type { get { return eSkillType.Weapon; } }

    public DataWeapon WeaponData { get; private set; }

    public void Init(DataWeapon weaponData) {
        this.WeaponData = weaponData;
    }

    protected override SkillResult OnAttack(ICard target) {
        Contact(m_caster, target, WeaponData);
        return SkillResult.Stop;
    }

    public static void Contact(ICard caster, ICard target, DataWeapon data) {
        // Same rule as the shield: a weapon at or below the target's option damage misses.
        if (data.damage <= target.Damage.Option) {
            Sound.Get().PlayMiss();
            return;
        }
        Sound.Get().PlayEquip();
        var equip = new EquipWeapon(data);
        target.Attach(equip);
        caster.Damage.Reset(false);
    }
}
#endregion
