/*
 * Returns the sign of an integer, so Sign(-5) is -1.
 */
using UnityEngine;

static class MathUtil
{
    /// <summary>
    /// 符号
    /// </summary>
    public static int Sign(int v) {
        return v == 0 ? 0 : (0 < v ? 1 : -1);
    }
}
