/*
 * Picks a random card type, weighted by per-type dice values and lowered for types already common
 * on the board. SetDice and SetExist change the inputs and by default rebuild the cumulative table
 * at once. Pass refresh false to batch several changes, and the last call rebuilds the table. Pick
 * then draws against that table.
 */
using System.Linq;
using UnityEngine;

public class CardTypeSelector {
    private static readonly int N = (int)eCardType.Count;
    int[] m_dices;
    int[] m_accumulated;
    int[] m_exist;

    public CardTypeSelector() {
        m_dices = new int[N];
        m_accumulated = new int[N];
        m_exist = new int[N];

        for (int i=0; i<N; ++i) {
            m_dices[i] = 0;
            m_accumulated[i] = 0;
            m_exist[i] = 0;
        }
    }

    public void SetDice(eCardType type, int dice, bool refresh = true) {
        m_dices[(int)type] = dice;
        if (refresh) {
            Accumulate();
        }
    }

    public void SetExist(eCardType type, int count, bool refresh = true) {
        m_exist[(int)type] = count;
        if (refresh) {
            Accumulate();
        }
    }

    private void Accumulate() {
        for (int i=0, length = m_dices.Length; i<length; ++i) {
            // The first pass is a plain running sum of the dice, used only to get the total.
            var accm = 0 < i ? m_accumulated[i-1] : 0;
            m_accumulated[i] = accm + m_dices[i];
        }

        // 現在出現しているモンスターの割合を出して
        // もともと設定した割合から引く
        var cellSize = GameInstance.GetGameCellSize().Size();
        var total = m_accumulated[N-1];
        var current = Mathf.Max(m_exist.Sum(), cellSize);

        for (int i=0; i<N; ++i) {
            var dice = m_dices[i];
            var diceRate = 0 < total ? (float)dice / (float)total : 0f;

            var exist = m_exist[i];
            var existRate = 0 < current ? (float)exist / (float)current : 0f;

            var diff = Mathf.Max(0f, diceRate - existRate);

            // Example with four cells: dice 2 and 2 (total 4) and exist 3 and 0 give a current of
            // 4. The rates 0.5 against 0.75 and 0.5 against 0 give weights 0 and 2, so the table
            // is 0, 2.
            var ceiled = Mathf.CeilToInt(total * diff);
            var accm = 0 < i ? m_accumulated[i-1] : 0;
            m_accumulated[i] = accm + ceiled;
        }
    }

    public eCardType Pick() {
        if (m_accumulated.Length <= 0) {
            return eCardType.None;
        }

        var total = m_accumulated[m_accumulated.Length - 1];
        var rand = Random.Range(0, total);
        for (int i=0; i<m_accumulated.Length; ++i) {
            var prev = 0 < i ? m_accumulated[i-1] : 0;
            var cur = m_accumulated[i];

            var diff = (cur-prev);
            // Zero-weight types are skipped, so with every weight zero None is returned; with the
            // table 0, 2 the draw is 0 or 1 and type 1 is picked.
            if (diff <= 0) {
                continue;
            }

            if (rand < m_accumulated[i]) {
                return (eCardType)i;
            }
        }

        return eCardType.None;
    }
}
