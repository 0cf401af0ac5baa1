/*
 * Holds one stage's card spawn weights and background sprites. Each card type has a base dice
 * weight and a percent bonus that compounds once per count given for that type in the waiting map;
 * PickRandom turns the adjusted weights into running totals and rolls a type against them.
 * PostSerialize must run before IsValid or PickRandom, since it builds both weight tables and
 * loads the sprites.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class DataStage : IData
{
    public int level = 0;
    public int score = 0;

    public int monster_dice;
    public int monster_dice_mult = 0; //배율은 퍼센트 단위. 10은 110%. 백분율과 다름.
    public int potion_dice = 0;
    public int potion_dice_mult = 0;
    public int poison_dice = 0;
    public int poison_dice_mult = 0;
    public int antidote_dice = 0;
    public int antidote_dice_mult = 0;
    public int shield_dice = 0;
    public int shield_dice_mult = 0;
    public int weapon_dice = 0;
    public int weapon_dice_mult = 0;
    public int heart_dice = 0;
    public int heart_dice_mult = 0;
    public int random_dice = 0;
    public int random_dice_mult = 0;
    public int blocker_dice = 0;
    public int blocker_dice_mult = 0;

    public int boss_turn;

    public string top_bg_path;
    public string main_bg_path;

    Dictionary<eCardType, int> m_dices = null;
    Dictionary<eCardType, float> m_dicesMult = null;

    public Sprite TopSprite { get; protected set; }
    public Sprite MainSprite { get; protected set; }

    public void PostSerialize()
    {
        m_dices = new Dictionary<eCardType, int>();
        m_dices[eCardType.Monster] = monster_dice;
        m_dices[eCardType.Potion] = potion_dice;
        m_dices[eCardType.Poison] = poison_dice;
        m_dices[eCardType.Antidote] = antidote_dice;
        m_dices[eCardType.Shield] = shield_dice;
        m_dices[eCardType.Weapon] = weapon_dice;
        m_dices[eCardType.Heart] = heart_dice;
        m_dices[eCardType.Random] = random_dice;
        m_dices[eCardType.Blocker] = blocker_dice;

        m_dicesMult = new Dictionary<eCardType, float>();
        // The multiplier is (100 + mult) / 100: 10 gives 1.1, 0 gives 1, and -50 gives 0.5.
        m_dicesMult[eCardType.Monster] = (100 + monster_dice_mult) * 0.01f;
        m_dicesMult[eCardType.Potion] = (100 + potion_dice_mult) * 0.01f;
        m_dicesMult[eCardType.Poison] = (100 + poison_dice_mult) * 0.01f;
        m_dicesMult[eCardType.Antidote] = (100 + antidote_dice_mult) * 0.01f;
        m_dicesMult[eCardType.Shield] = (100 + shield_dice_mult) * 0.01f;
        m_dicesMult[eCardType.Weapon] = (100 + weapon_dice_mult) * 0.01f;
        m_dicesMult[eCardType.Heart] = (100 + heart_dice_mult) * 0.01f;
        m_dicesMult[eCardType.Random] = (100 + random_dice_mult) * 0.01f;
        m_dicesMult[eCardType.Blocker] = (100 + blocker_dice_mult) * 0.01f;

        // 스프라이트 불러오기
        this.TopSprite = Resources.Load<Sprite>(top_bg_path);
        this.MainSprite = Resources.Load<Sprite>(main_bg_path);
    }

    public bool IsValid()
    {
        // boss_turn must be positive and both background sprites must have loaded.
        return (0 < m_dices.Count && 0 < boss_turn && this.TopSprite != null && this.MainSprite != null);
    }

    /// <summary>
    /// pick is in [0, total) and compared with &lt;, so a pick equal to a running total goes to
    /// the next type. Types with zero running total are skipped.
    /// </summary>
    public eCardType PickRandom(Dictionary<eCardType, int> waiting)
    {
        // 등장 주사위 비율 가져오기
        var accumulatedDices = GetAccumulated(waiting);
        if(accumulatedDices.Count <= 0)
        {
            return eCardType.None;
        }

        int dices = accumulatedDices.Values.Last();

        // 주사위 굴림
        int pick = Random.Range(0, dices);
        foreach(var pair in accumulatedDices)
        {
            if(0 < pair.Value && pick < pair.Value)
            {
                return pair.Key;
            }
        }

        // Reached when the total is 0, for example when every weight is 0, because Random.Range(0,
        // 0) returns 0 and no running total is positive.
        return eCardType.None;
    }

    // 누적된 주사위 값 반환
    Dictionary<eCardType, int> GetAccumulated(Dictionary<eCardType, int> exist)
    {
        Dictionary<eCardType, int> accumulatedDices = new Dictionary<eCardType, int>();

        int accumulated = 0;

        foreach(var pair in m_dices)
        {
            var type = pair.Key;
            int dices = pair.Value;

            float mult = 1f;
            if(m_dicesMult.TryGetValue(type, out mult))
            {
                int count = 1;
                // TryGetValue writes 0 to count when the type is absent, so a type with no waiting
                // entry keeps factor 1 and its base weight.
                exist.TryGetValue(type, out count);

                // E.g. base 20, mult 10 and 2 waiting: 20 × 1.1² = 24.2, rounded up to 25.
                double factor = Mathf.Pow(mult, count);
                double weighted = dices * factor;

                int max = 153391689;
                // The weight is capped at max before the float conversion and rounding.
                if(max <= weighted)
                {
                    weighted = max;
                }

                // 배율 적용
                dices = Mathf.CeilToInt((float)weighted);
            }

            // Running totals follow m_dices enumeration; with Monster at 25 and Potion at 10 next,
            // the totals are 25 and 35, and a pick of 30 yields Potion.
            accumulated += dices;
            accumulatedDices[type] = accumulated;
        }

        return accumulatedDices;
    }
}

/// <summary>
/// Balance adjustment entry; every field defaults to -1, so IsValid fails unless the JSON sets all
/// five to 0 or more.
/// </summary>
[System.Serializable]
public class DataStageBalance
{
    public int turn = -1;
    public int monster_hp_inc = -1;
    public int monster_damage_inc = -1;
    public int monster_exp_inc = -1;
    public int poison_turn_inc = -1;

    public bool IsValid()
    {
        return (0 <= turn && 0 <= monster_hp_inc && 0 <= monster_damage_inc && 0 <= monster_exp_inc && 0 <= poison_turn_inc);
    }
}
