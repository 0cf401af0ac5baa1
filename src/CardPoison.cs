/// <summary>
/// Poison card whose Damage stat holds the data's tick damage. It uses CardPoisonView for display
/// and replaces any state other than Normal with Destroy.
/// </summary>
class CardPoison : CardBase
{
    DataPoison m_data;


    //! Initialize
    public override void SetData(DataCard data)
    {
        m_data = data as DataPoison;

        Type = m_data.Type;

        Damage = new CardStat(m_data.tick_damage);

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
    protected override ICardView CreateView()
    {
        return gameObject.AddComponent<CardPoisonView>();
    }
}
