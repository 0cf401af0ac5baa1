using System;
using UnityEngine;

/// <summary>
/// A cell or an offset on the board. Row grows upward (row 0 is the bottom edge) and col grows to
/// the right.
/// </summary>
public struct CellIndex {
    public int row;
    public int col;

    /// <summary>
    /// No real cell; a skill result without a move keeps this index.
    /// </summary>
    public static readonly CellIndex invalid = new CellIndex(int.MinValue, int.MinValue);
    public static readonly CellIndex left = new CellIndex(0, -1);
    public static readonly CellIndex right = new CellIndex(0, 1);
    public static readonly CellIndex down = new CellIndex(-1, 0);
    public static readonly CellIndex up = new CellIndex(1, 0);

    public CellIndex(int row, int col) {
        this.row = row;
        this.col = col;
    }

    public CellIndex(CellCount count) {
        this.row = count.row;
        this.col = count.col;
    }

    public static CellIndex operator +(CellIndex a, CellIndex b) {
        return new CellIndex(a.row + b.row, a.col + b.col);
    }

    public static CellIndex operator -(CellIndex a, CellIndex b) {
        return new CellIndex(a.row - b.row, a.col - b.col);
    }

    // Both fields at once: (3,4) - 1 gives (2,3).
    public static CellIndex operator -(CellIndex a, int n) {
        return new CellIndex(a.row - n, a.col - n);
    }

    public static CellIndex operator *(CellIndex a, int n) {
        return new CellIndex(a.row * n, a.col * n);
    }

    public static bool operator ==(CellIndex a, CellIndex b) {
        return a.row == b.row && a.col == b.col;
    }

    public static bool operator !=(CellIndex a, CellIndex b) {
        return !(a == b);
    }

    public override bool Equals(object obj) {
        return obj is CellIndex && this == (CellIndex)obj;
    }

    public override int GetHashCode() {
        return HashCode.Combine(row, col);
    }

    public bool IsZero() {
        return row == 0 && col == 0;
    }

    /// <summary>
    /// Exactly one step along a row or a column; a diagonal step is not a unit.
    /// </summary>
    public bool IsUnit() {
        return (row == 0 && (col == 1 || col == -1)) || (col == 0 && (row == 1 || row == -1));
    }

    public CellIndex UnitDirection() {
        return new CellIndex(MathUtil.Sign(row), MathUtil.Sign(col));
    }

    public CellIndex Invert() {
        return new CellIndex(-row, -col);
    }

    // A quarter turn clockwise: up to right, right to down, down to left, left to up.
    public CellIndex GetCW90() {
        return new CellIndex(-col, row);
    }

    // A quarter turn counterclockwise: up to left, left to down, down to right, right to up.
    public CellIndex GetCCW90() {
        return new CellIndex(col, -row);
    }

    public bool HasUp() {
        return 0 < row;
    }

    public bool HasDown() {
        return row < 0;
    }

    public bool HasRight() {
        return 0 < col;
    }

    public bool HasLeft() {
        return col < 0;
    }
}
