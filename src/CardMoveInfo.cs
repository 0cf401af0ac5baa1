/*
 * Value bundle of a card, its move direction given as a CellIndex, and the move's duration.
 */
using UnityEngine;

public struct CardMoveInfo {
    public ICard card;
    public CellIndex direction;
    public float duration;

    public CardMoveInfo(ICard card, CellIndex direction, float duration) {
        this.card = card;
        this.direction = direction;
        this.duration = duration;
    }
}
