using UnityEngine;

/// <summary>
/// Rows and columns of the board.
/// </summary>
public struct CellCount {
    public int row;
    public int col;

    public CellCount(int row, int col) {
        this.row = row;
        this.col = col;
    }

    public int Size() {
        return row * col;
    }

    /// <summary>
    /// The longer side; a 3x5 board gives 5.
    /// </summary>
    public int MaxAbsElement {
        get { return Mathf.Max(System.Math.Abs(row), System.Math.Abs(col)); }
    }

    // x is the column count and y the row count.
    public static explicit operator Vector2(CellCount count) {
        return new Vector2(count.col, count.row);
    }
}
