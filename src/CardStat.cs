using UnityEngine;

/// <summary>
/// A card's stat: a base part and an Option part (the equipment's share). As an int it is Total's
/// value.
/// </summary>
public class CardStat {
    ClampedInt m_base;
    ClampedInt m_option;
    bool m_includeOption;

    /// <summary>
    /// Starts full at n with no option; with includeOption false the option never counts.
    /// </summary>
    public CardStat(int n, bool includeOption = true) {
        m_base = new ClampedInt(n);
        m_option = new ClampedInt(0);
        m_includeOption = includeOption;
    }

    /// <summary>
    /// The equipment's share. It is the equipment's own value, so wear on one shows on the other.
    /// </summary>
    public ClampedInt Option {
        get { return m_option; }
    }

    /// <summary>
    /// Base plus option (the option left out when it does not count), built anew on each read.
    /// </summary>
    public ClampedInt Total {
        get {
            if (!m_includeOption) {
                return new ClampedInt(m_base.value, m_base.max);
            }
            return new ClampedInt(m_base.value + m_option.value, m_base.max + m_option.max);
        }
    }

    /// <summary>
    /// A null option means none.
    /// </summary>
    public void SetOption(ClampedInt option) {
        m_option = (option != null) ? option : new ClampedInt(0);
    }

    /// <summary>
    /// Takes up to n, from the option first, then the base, and returns how much it took: armor 1
    /// hit for 3 takes 1 and returns 1.
    /// </summary>
    public int Remove(int n) {
        int taken = 0;
        if (m_includeOption) {
            taken += m_option.Remove(n);
        }
        taken += m_base.Remove(n - taken);
        return taken;
    }

    /// <summary>
    /// Adds other's value to the base, up to its maximum.
    /// </summary>
    public void Fill(CardStat other) {
        m_base.Add(other);
    }

    /// <summary>
    /// Raises the base's maximum and value by n.
    /// </summary>
    public void AddBase(int n) {
        m_base = new ClampedInt(m_base.value + n, m_base.max + n);
    }

    public bool IsMax() {
        var total = Total;
        return total.max <= total.value;
    }

    /// <summary>
    /// Empties the base, and the option too when includeOption is true; the maximums stay.
    /// </summary>
    public void Reset(bool includeOption) {
        m_base.Remove(m_base.value);
        if (includeOption) {
            m_option.Remove(m_option.value);
        }
    }

    public static implicit operator int(CardStat stat) {
        return stat.Total.value;
    }
}
