using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One number on a card (HP, Damage, Armor, Gold, Turn, Poison), drawn into the Text on its own
/// object.
/// </summary>
public class CardProperty : MonoBehaviour, IPropertyView
{
    Text m_text;
    CardStat m_stat;
    /// <summary>
    /// The number on screen; int.MinValue until the first draw.
    /// </summary>
    int m_shown = int.MinValue;


    void Awake()
    {
        m_text = GetComponent<Text>();
    }

    public void SetStat(CardStat stat)
    {
        m_stat = stat;
        Refresh(true);
    }

    public void Show(bool on)
    {
        gameObject.SetActive(on);
    }

    /// <summary>
    /// Redraws the stat's number when it changed, or always when forced.
    /// </summary>
    public void Refresh(bool force = false)
    {
        if (m_stat == null)
        {
            return;
        }

        int number = m_stat;
        if (!force && number == m_shown)
        {
            return;
        }

        if (m_text == null)
        {
            m_text = GetComponent<Text>();
        }
        if (m_text != null)
        {
            m_text.text = number.ToString();
        }
        m_shown = number;
    }
}
