/*
 * Poison card view. Initialize hides every property and shows only the turn property, filled with
 * a new stat built from the poison duration. Data changes just defer to the base view.
 */
using UnityEngine;

class CardPoisonView : CardView
{
    DataPoison m_data;


    public override void Initialize(CardViewCreationParam param)
    {
        base.Initialize(param);

        m_data = param.card.Data as DataPoison;

        // 모두 끈다.
        ShowProps(false);

        // 지속횟수
        CardStat turn = new CardStat(m_data.duration);
        CardProperty durationUI = m_props[(int)ePropType.Turn] as CardProperty;
        durationUI.SetStat(turn);

        durationUI.Show(true);
    }
    protected override void OnDataChanged(ICard card)
    {
        base.OnDataChanged(card);
    }
}
