using UnityEngine;

/// <summary>
/// Gold card. Its Gold stat is rolled once from the data's min–max range when the data is set. Any
/// state other than Normal is replaced by Destroy.
/// </summary>
class CardGold : CardBase
{
    DataGold m_data;


    //! Initialize
    public override void SetData(DataCard data)
    {
        m_data = data as DataGold;

        Type = data.Type;

        Gold = new CardStat(m_data.GetRandom());

        Data = m_data;


        NotifyDataChange();
    }
    public override void ChangeState(eCardState state)
    {
        if (state != eCardState.Normal)
        {
            state = eCardState.Destroy;
        }

        base.ChangeState(state);
    }
}
