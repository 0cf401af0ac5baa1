/*
 * Animates groups of card moves on the grid and reports once the whole group has landed. MoveCells
 * changes each card's index at once, starts its view animation and records the destination cell in
 * a set. Each view's moved callback removes its cell from that set, and when the set is empty the
 * caller's finish callback runs. The moved indices also go to the stage's card registry in one
 * batch. The row, column and Zip helpers build the move lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CardMove {
    Stage m_stage;
    /// <summary>
    /// Destination cells of cards whose view has not yet reported its move; Moving is true while
    /// any remain.
    /// </summary>
    HashSet<CellIndex> m_moving;
    CardMovedDelegate m_onMoved;
    CardMoveFinishedDelegate m_onMoveFinished;

    public CardMove(Stage stage) {
        m_stage = stage;
        m_moving = new HashSet<CellIndex>();
        // One delegate instance is made here, and that same object is added to and removed from
        // each view.
        m_onMoved = new CardMovedDelegate(OnMoveFinished);
        m_onMoveFinished = null;
    }

    public bool Moving {
        get {
            return 0 < m_moving.Count;
        }
    }

    public void MoveCells(CardMoveInfo[] moveInfos, CardMoveFinishedDelegate onMoveFinished) {
        // No view will report back, so the group is finished at once.
        if (moveInfos.Length <= 0) {
            onMoveFinished.Invoke();
            return;
        }

        // 移動前と後のインデックスを貯めて
        // 後でまとめて変更します
        List<KeyValuePair<CellIndex,CellIndex>> movedIndex = new List<KeyValuePair<CellIndex, CellIndex>>();

        foreach (var moveInfo in moveInfos) {
            var card = moveInfo.card;
            var direction = moveInfo.direction;
            var duration = moveInfo.duration;

            var from = card.Index;
            var dest = card.Index + direction;
            movedIndex.Add(new KeyValuePair<CellIndex, CellIndex>(from, dest));

            // The index changes before the animation, so lookups during the move already find the
            // card at its destination.
            card.SetIndex(dest);
            card.View.Move(dest, duration);
            card.View.AddMovedListener(m_onMoved);
            m_moving.Add(dest);
        }

        // この時点(移動完了時点)で拘束に登録されているカードが
        // バラバラの状態です。
        // まとめて変更しないとまきこまれた時にフリーズします。
        m_stage.Cards.ChangeRegisterdCardIndex(movedIndex);

        // Kept for OnMoveFinished, which clears it after calling it, so one group fires it once.
        m_onMoveFinished = onMoveFinished;
    }

    void OnMoveFinished(ICard card) {
        // card.Index is the destination that MoveCells set, so this removes the entry MoveCells
        // added.
        m_moving.Remove(card.Index);
        card.View.RemoveMovedListener(m_onMoved);

        if (m_moving.Count <= 0) {
            m_onMoveFinished.Invoke();
            m_onMoveFinished = null;
        }
    }

    public CardMoveInfo CreateCardMove(ICard card, CellIndex diff, float duration) {
        return new CardMoveInfo(card, diff, duration);
    }

    public CardMoveInfo[] CreateCardMovesToLeft(int row, int startCol, int endCol, float duration) {
        var cards = m_stage.Cards.GetCardsInRow(row, startCol, endCol);
        return Zip(cards, CellIndex.left, duration);
    }
    public CardMoveInfo[] CreateCellMovesToRight(int row, int startCol, int endCol, float duration) {
        var cards = m_stage.Cards.GetCardsInRow(row, startCol, endCol);
        return Zip(cards, CellIndex.right, duration);
    }

    public CardMoveInfo[] CreateCellMovesToUp(int col, int startRow, int endRow, float duration) {
        var cards = m_stage.Cards.GetCardsInCol(col, startRow, endRow);
        return Zip(cards, CellIndex.up, duration);
    }

    public CardMoveInfo[] CreateCellMovesToDown(int col, int startRow, int endRow, float duration) {
        var cards = m_stage.Cards.GetCardsInCol(col, startRow, endRow);
        return Zip(cards, CellIndex.down, duration);
    }


    /// <summary>
    /// Pairs each card, in order, with the same direction and duration; an empty card array gives
    /// an empty result.
    /// </summary>
    public CardMoveInfo[] Zip(ICard[] cards, CellIndex direction, float duration) {
        var moves = new CardMoveInfo[cards.Length];
        for (int i=0; i<moves.Length; ++i) {
            moves[i] = new CardMoveInfo(cards[i], direction, duration);
        }

        return moves;
    }
}
