using UnityEngine;

/// <summary>
/// A value kept between 0 and max. A class, so an equipment and the stat that holds it share one.
/// </summary>
public class ClampedInt {
    public int value { get; private set; }
    public int max { get; private set; }

    /// <summary>
    /// Starts full: new ClampedInt(3) is 3 of 3.
    /// </summary>
    public ClampedInt(int n) {
        Reset0N(n);
    }

    public ClampedInt(int value, int max) {
        this.max = Mathf.Max(0, max);
        this.value = Mathf.Min(Mathf.Max(0, value), this.max);
    }

    /// <summary>
    /// The range becomes 0..n and the value n.
    /// </summary>
    public void Reset0N(int n) {
        max = Mathf.Max(0, n);
        value = max;
    }

    /// <summary>
    /// Takes up to n, never below 0, and returns how much it took.
    /// </summary>
    public int Remove(int n) {
        int taken = Mathf.Min(Mathf.Max(0, n), value);
        value -= taken;
        return taken;
    }

    /// <summary>
    /// Adds n, never above max.
    /// </summary>
    public void Add(int n) {
        value = Mathf.Min(value + Mathf.Max(0, n), max);
    }

    public static implicit operator int(ClampedInt clamped) {
        return clamped.value;
    }
}
