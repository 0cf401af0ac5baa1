/// <summary>
/// Trash card. It goes straight to the Loot state when its data is set and plays a move sound on
/// loot.
/// </summary>
class CardTrash : CardBase
{
    //! Initialize
    public override void SetData(DataCard data)
    {
        Type = data.Type;
        Data = data;

        ChangeState(eCardState.Loot);
    }


    //! IAction
    public override void OnLoot()
    {
        base.OnLoot();
        Sound.Get().PlayMove();
    }
}
