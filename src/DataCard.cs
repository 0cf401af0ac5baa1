/*
 * Base card data and card groups loaded from JSON. A group's PostSerialize buckets entries by
 * group number, post-serializes each one and stores a running dice total on it, which PickRandom
 * uses for a weighted pick. Link then attaches tooltips, and IsValid checks the result. PickCards
 * falls back to the nearest lower group number when the requested one is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[Serializable]
public class DataCard
{
    public int group;
    public string path;
    /// <summary>
    /// This is the weight in the weighted pick. Entries with dice 0 or less are never returned by
    /// PickRandom, but their value still adds to the running total.
    /// </summary>
    public int dice = -1;
    public string tooltip = string.Empty;


    public eCardType Type { get; protected set; }
    public Sprite Sprite { get; protected set; }

    public List<DataSkill> Skills { get; protected set; }
    public int AccumulatedDice { get; private set; }
    public DataTooltip Tooltip { get; private set; }


    public DataCard()
    {
        Type = eCardType.None;
        Sprite = null;
        Skills = new List<DataSkill>();
        // Stays -1 until a group sets it, so IsValid fails for a card that no group has
        // post-serialized.
        AccumulatedDice = -1;
    }


    public virtual void PostSerialize(eCardType type)
    {
        Type = type;
        Sprite = Resources.Load<Sprite>(path);
    }
    public virtual bool IsValid()
    {
        return (0 < group)
            && (0 < path.Length)
            && (0 <= AccumulatedDice)
            && (Type != eCardType.None)
            && (Sprite != null)
            && (Skills != null && 0 < Skills.Count)
            && (Tooltip != null);
    }
    public void SetAccumulatedDice(int dice)
    {
        AccumulatedDice = dice;
    }
    public void SetTooltip(DataTooltip tooltip)
    {
        Tooltip = tooltip;
    }


    //! 다른 [DataCard] 타입 인스턴스에 내 값을 채워넣는다
    public virtual void Fill(DataCard data)
    {
        data.group = group;
        data.path = path;
        data.dice = dice;
        data.tooltip = tooltip;
        data.Type = Type;
        data.Sprite = Sprite;
        // Skills and Tooltip are copied as references, so the target shares this instance's skill
        // list and a change through either one shows in both.
        data.Skills = Skills;
        data.AccumulatedDice = AccumulatedDice;
        data.Tooltip = Tooltip;
    }
}


public abstract class DataCardGroup
{
    /// <summary>
    /// Entries keyed by group number, each list in JSON order. PostSerialize builds it; PickCards
    /// and Link expect it to exist, while IsValid returns false when it is null or empty.
    /// </summary>
    protected Dictionary<int, List<DataCard>> m_data;

    //! Json에서 읽어오기
    public abstract DataCard[] GetJson();


    public virtual void PostSerialize(eCardType type)
    {
        // 데이터 채워넣기
        m_data = new Dictionary<int, List<DataCard>>();
        DataCard[] array = GetJson();
        foreach (DataCard subData in array)
        {
            List<DataCard> cards = null;
            if (!m_data.TryGetValue(subData.group, out cards))
            {
                cards = new List<DataCard>();
                m_data[subData.group] = cards;
            }

            cards.Add(subData);
        }
        foreach (var keyValue in m_data)
        {
            List<DataCard> cards = keyValue.Value;
            int accumulatedDice = 0;
            foreach (DataCard card in cards)
            {
                // Each card is post-serialized before its dice is read, so overrides that set
                // dice, such as gold forcing 1, count in the total.
                card.PostSerialize(type);
                // Example: dice 3, 1 and 2 in one group give AccumulatedDice 3, 4 and 6.
                accumulatedDice += card.dice;
                card.SetAccumulatedDice(accumulatedDice);
            }
        }
    }
    public virtual bool IsValid()
    {
        if (m_data == null || m_data.Count == 0) return false;

        foreach (List<DataCard> cards in m_data.Values)
        {
            // Every group list must hold at least one entry and every entry must be valid, or the
            // whole group is invalid.
            if (cards.Count == 0) return false;
            if (cards.Any(x => { return !x.IsValid(); })) return false;
        }

        return true;
    }
    public List<DataCard> PickCards(int group)
    {
        // Example: asking for group 5 when only groups 1 and 3 exist returns group 3's list. The
        // search stops at 0 and otherwise returns a new empty list.
        for (int i = group; 0 <= i; --i)
        {
            List<DataCard> cards = null;
            if (m_data.TryGetValue(i, out cards))
                return cards;
        }

        return new List<DataCard>();
    }


    //! [group]에 해당하는 카드를 주사위로 가중치를 두고 산출하여 반환한다
    public virtual DataCard PickRandom(int group)
    {
        // [group]에 해당하는 리스트
        List<DataCard> cards = PickCards(group);

        if (0 < cards.Count)
        {
            // [AccumulatedDice] -> X축값을 제어하는 누적값
            DataCard last = cards[cards.Count - 1];
            // The range excludes its upper end. With totals 3, 4 and 6 the roll is 0–5: 0–2 picks
            // the first card, 3 the second and 4–5 the third.
            int dice = UnityEngine.Random.Range(0, last.AccumulatedDice);
            for (int i = 0; i < cards.Count; ++i)
            {
                DataCard card = cards[i];
                // [Continue Wall]과 같이 특수 처리가 필요한 경우, [dice == 0]과 같은 예외처리를 해준다.
                if (0 < card.dice && dice < card.AccumulatedDice)
                {
                    return card;
                }
            }
        }

        return null;
    }


    public void Link(DataTooltipGroup tooltips)
    {
        foreach (List<DataCard> cardList in m_data.Values)
        {
            foreach (DataCard card in cardList)
            {
                // Whatever Find returns is stored as is, and IsValid later requires it to be
                // non-null.
                DataTooltip data = tooltips.Find(card.tooltip);
                card.SetTooltip(data);
            }
        }
    }
}
