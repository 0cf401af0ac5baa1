using UnityEngine;

/// <summary>
/// View for blocker cards. Initialize hides every property except the turn counter, and once the
/// card is in the Loot state the picture becomes the blocker data's ground sprite.
/// </summary>
class CardBlockerView : CardView
{
    DataBlocker m_data;


    public override void Initialize(CardViewCreationParam param)
    {
        base.Initialize(param);

        m_data = param.card.Data as DataBlocker;

        // 모두 끈다.
        ShowProps(false);

        m_props[(int)ePropType.Turn].Show(true);
    }
    protected override void OnDataChanged(ICard card)
    {
        base.OnDataChanged(card);

        switch (card.State)
        {
            case eCardState.Loot:    SetSprite(m_data.GroundSprite);  break;
        }
    }
}
