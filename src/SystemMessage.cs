using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene object that shows a short message in its child "Text" for ShowSec seconds. The object
/// itself stays active (it is found with FindObjectOfType); only the Text is shown and hidden.
/// </summary>
public class SystemMessage : MonoBehaviour
{
    private const float ShowSec = 3.0f;

    private Text m_text;
    private float m_hideTime;

    void Awake()
    {
        m_text = GameObjectUtil.FindComponentInChildren<Text>(this, "Text");
        m_text.gameObject.SetActive(false);
        m_hideTime = -1.0f;
    }

    public void Show(string text)
    {
        m_text.text = text;
        m_text.gameObject.SetActive(true);
        m_hideTime = Time.realtimeSinceStartup + ShowSec;
    }

    void Update()
    {
        if (m_hideTime < 0.0f || Time.realtimeSinceStartup < m_hideTime)
        {
            return;
        }

        m_hideTime = -1.0f;
        m_text.gameObject.SetActive(false);
    }
}
