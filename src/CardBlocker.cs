/// <summary>
/// Blocker card whose Block stat starts at the data's turn count. Each turn change lowers it by one
/// and refreshes the view while it stays positive. When it reaches zero the card switches to Loot,
/// and looting plays a move sound.
/// </summary>
class CardBlocker : CardBase
{
    DataBlocker m_data;


    //! Initialize
    public override void SetData(DataCard data)
    {
        Type = data.Type;
        Data = data;

        m_data = data as DataBlocker;
        Block = new CardStat(m_data.turn);

        NotifyDataChange();
    }
    protected override ICardView CreateView()
    {
        return gameObject.AddComponent<CardBlockerView>();
    }


    //! IAction
    public override void OnLoot()
    {
        base.OnLoot();
        Sound.Get().PlayMove();
    }


    //! Turn
    public override void OnTurnChanged(int turn)
    {
        base.OnTurnChanged(turn);

        // Stat 감소
        if (0 < Block)
        {
            Block.Remove(1);

            // Example: with turn 2 the first change leaves 1 and refreshes; the second change
            // reaches 0 and moves the card to Loot.
            if (0 < Block)
                NotifyDataChange();
            else
                ChangeState(eCardState.Loot);
        }
    }
}
