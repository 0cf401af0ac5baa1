/*
 * View for the random card; it hides all properties after every data change.
 */
using UnityEngine;

class CardRandomView : CardView
{
    public override void Initialize(CardViewCreationParam param)
    {
        base.Initialize(param);
    }
    protected override void OnDataChanged(ICard card)
    {
        base.OnDataChanged(card);
        ShowProps(false);
    }
}
