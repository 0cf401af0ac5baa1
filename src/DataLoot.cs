/*
 * Loot tables: entries sharing a group number form a weighted roll in which each entry's dice is
 * its weight, and the chosen entry then draws one card from each of its linked item lists.
 * DataLootGroup.PostSerialize buckets entries by group and stores running dice totals, and its
 * Link overloads fill every entry's item arrays from the card groups; both must happen before
 * IsValid or PickRandom. The outcome comes back as a LootResult holding at most one card per item
 * kind.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Outcome of one loot draw: at most one card per item kind, with kinds that were not drawn left
/// null.
/// </summary>
public struct LootResult
{
    public DataBlocker blocker;
    public DataWeapon weapon;
    public DataShield shield;
    public DataHeart heart;
    public DataAntidote antidote;
    public DataPotion potion;
    public DataGold gold;

    /// <summary>
    /// Returns the first non-null card's sprite in the fixed order blocker, weapon, shield, heart,
    /// antidote, potion, gold, or null when nothing was drawn.
    /// </summary>
    public Sprite GetSprite()
    {
        if (blocker != null)
        {
            return blocker.Sprite;
        }
        else if (weapon != null)
        {
            return weapon.Sprite;
        }
        else if (shield != null)
        {
            return shield.Sprite;
        }
        else if (heart != null)
        {
            return heart.Sprite;
        }
        else if (antidote != null)
        {
            return antidote.Sprite;
        }
        else if (potion != null)
        {
            return potion.Sprite;
        }
        else if (gold != null)
        {
            return gold.Sprite;
        }

        return null;
    }

    /// <summary>
    /// True when at least one kind was drawn; the empty struct returned by DataLootGroup.PickRandom
    /// gives false.
    /// </summary>
    public bool IsValid()
    {
        return (blocker != null || weapon != null || shield != null || heart != null || antidote != null || potion != null || gold != null);
    }
}

[System.Serializable]
public class DataLoot : IData
{
    // 굴림판의 그룹 번호
    public int group = 0;
    // 굴림판에서 차지하는 주사위 비율
    public int dice = 0;

    /// <summary>
    /// Group numbers passed to each card group's Find by the Link overloads of DataLootGroup.
    /// </summary>
    public int gold_group = 0;
    public int weapon_group = 0;
    public int shield_group = 0;
    public int heart_group = 0;
    public int potion_group = 0;
    public int antidote_group = 0;
    public int blocker_group = 0;

    public string path;

    /// <summary>
    /// Running dice total of this entry and the ones before it in the same group, set by
    /// DataLootGroup.PostSerialize; entries with dice 3 then 5 get 3 and 8.
    /// </summary>
    public int AccumulatedDice { get; private set; }

    /// <summary>
    /// The card arrays stay null until the matching Link runs; IsValid and PickRandom read Length
    /// on all seven, so every Link must be called first.
    /// </summary>
    public DataBlocker[] Blockers { get; private set; }

    public DataWeapon[] Weapons { get; private set; }
    public DataShield[] Shields { get; private set; }

    public DataHeart[] Hearts { get; private set; }

    public DataAntidote[] Antidotes { get; private set; }
    public DataPotion[] Potions { get; private set; }
    public DataGold[] Golds { get; private set; }

    public void PostSerialize()
    {
    }

    public bool IsValid()
    {
        return (0 < group && 0 < dice &&
            (Golds.Length > 0 || Weapons.Length > 0 || Shields.Length > 0 || Hearts.Length > 0 || Potions.Length > 0 || Antidotes.Length > 0 || Blockers.Length > 0));
    }

    public void SetAccumulatedDice(int dice)
    {
        AccumulatedDice = dice;
    }

    public void SetGolds(DataGold[] golds)
    {
        Golds = golds;
    }

    public void SetWeapon(DataWeapon[] weapons)
    {
        Weapons = weapons;
    }
    public void SetShield(DataShield[] shields)
    {
        Shields = shields;
    }

    public void SetHeart(DataHeart[] hearts)
    {
        Hearts = hearts;
    }

    public void SetPotion(DataPotion[] potions)
    {
        Potions = potions;
    }

    public void SetAntidote(DataAntidote[] antidotes)
    {

        Antidotes = antidotes;
    }

    public void SetBlocker(DataBlocker[] blockers)
    {
        Blockers = blockers;
    }

    /// <summary>
    /// Draws independently from each non-empty array, so a single result can hold, for example,
    /// both a weapon and gold.
    /// </summary>
    public LootResult PickRandom()
    {
        LootResult result = new LootResult();

        if (Blockers.Length > 0)
        {
            result.blocker = PickAs<DataBlocker>(Blockers);
        }
        if (Weapons.Length > 0)
        {
            result.weapon = PickAs<DataWeapon>(Weapons);
        }
        if (Shields.Length > 0)
        {
            result.shield = PickAs<DataShield>(Shields);
        }
        if (Hearts.Length > 0)
        {
            result.heart = PickAs<DataHeart>(Hearts);
        }
        if (Antidotes.Length > 0)
        {
            result.antidote = PickAs<DataAntidote>(Antidotes);
        }
        if (Potions.Length > 0)
        {
            result.potion = PickAs<DataPotion>(Potions);
        }
        if (Golds.Length > 0)
        {
            result.gold = PickAs<DataGold>(Golds);
        }

        return result;
    }

    /// <summary>
    /// The roll uses the last card's AccumulatedDice as the range; pick is in [0, total) and
    /// compared with &lt;, so with totals 3, 8 a pick of 3 falls to the second card. A total of 0
    /// makes Random.Range return 0 and the first card with positive dice is chosen.
    /// </summary>
    T PickAs<T>(DataCard[] cards) where T : DataCard
    {
        if (cards.Length > 0)
        {
            DataCard last_card = cards[cards.Length - 1];
            int pick = Random.Range(0, last_card.AccumulatedDice);

            for (int i = 0; i < cards.Length; ++i)
            {
                var card = cards[i];
                if (card.dice > 0 && pick < card.AccumulatedDice)
                {
                    // The as cast gives null if the chosen card is not a T.
                    return card as T;
                }
            }
        }

        return null;
    }
}

[System.Serializable]
public class DataLootGroup : IDataGroup
{
    public List<DataLoot> data = null;

    HashSet<eCardType> m_types = null;
    /// <summary>
    /// Group number to its entries in JSON order; built by PostSerialize and read by PickRandom.
    /// </summary>
    Dictionary<int, List<DataLoot>> m_groups = null;

    public void PostSerialize()
    {
        m_groups = new Dictionary<int, List<DataLoot>>();

        foreach (var loot in data)
        {
            loot.PostSerialize();

            List<DataLoot> group = null;
            if (m_groups.TryGetValue(loot.group, out group) == false)
            {
                group = new List<DataLoot>();
                m_groups.Add(loot.group, group);
            }
            group.Add(loot);
        }

        foreach (var pair in m_groups)
        {
            int total = 0;

            var list = pair.Value;
            // Totals restart at zero for each group, e.g. dice 2, 0, 4 become 2, 2, 6, and the
            // zero-dice entry can never be picked.
            foreach (var loot in list)
            {
                total += loot.dice;
                loot.SetAccumulatedDice(total);
            }
        }
    }

    public bool IsValid()
    {
        // m_groups is filled by PostSerialize and the item arrays by the Link calls, so this must
        // run after both.
        return (data.Count > 0 && data.All(x => x.IsValid()) && m_groups.Count > 0);
    }

    public IData[] GetJson()
    {
        return data.ToArray();
    }

    /// <summary>
    /// Each Link overload sets one item array on every entry to the cards whose group matches that
    /// entry's group field, here gold_group.
    /// </summary>
    public void Link(DataGoldGroup golds)
    {
        foreach (var loot in data)
        {
            loot.SetGolds(golds.Find(loot.gold_group));
        }
    }

    public void Link(DataWeaponGroup weapons)
    {
        foreach (var loot in data)
        {
            loot.SetWeapon(weapons.Find(loot.weapon_group));
        }
    }

    public void Link(DataShieldGroup shields)
    {
        foreach (var loot in data)
        {
            loot.SetShield(shields.Find(loot.shield_group));
        }
    }

    public void Link(DataHeartGroup hearts)
    {
        foreach (var loot in data)
        {
            loot.SetHeart(hearts.Find(loot.heart_group));
        }
    }

    public void Link(DataPotionGroup potions)
    {
        foreach (var loot in data)
        {
            loot.SetPotion(potions.Find(loot.potion_group));
        }
    }

    public void Link(DataAntidoteGroup antidotes)
    {
        foreach (var loot in data)
        {
            loot.SetAntidote(antidotes.Find(loot.antidote_group));
        }
    }

    public void Link(DataBlockerGroup blocker)
    {
        foreach (var loot in data)
        {
            loot.SetBlocker(blocker.Find(loot.blocker_group));
        }
    }

    public LootResult PickRandom(int group)
    {
        // Walks down from the requested group to 1 and rolls in the first group number that
        // exists; asking for 5 with groups 1 and 3 defined rolls group 3.
        for (int g = group; g > 0; --g)
        {
            List<DataLoot> loots = null;
            if (m_groups.TryGetValue(g, out loots))
            {
                // A bucket is created together with its first entry, so the last entry exists and
                // its total is the group's sum.
                var last_loot = loots[loots.Count - 1];

                int pick = Random.Range(0, last_loot.AccumulatedDice);
                for (int i = 0; i < loots.Count; ++i)
                {
                    var loot = loots[i];
                    // When every entry's dice is 0, Random.Range(0, 0) returns 0, no entry passes,
                    // and the walk moves on to the next lower group.
                    if (loot.dice > 0 && pick < loot.AccumulatedDice)
                    {
                        return loot.PickRandom();
                    }
                }
            }
        }

        // Reached for a group number of 0 or below, or when no group down to 1 can be rolled; the
        // empty result's IsValid is false.
        return new LootResult();
    }
}
