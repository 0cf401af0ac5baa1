using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dialog with a subject, a message and Yes / No buttons; either button hides the dialog and
/// then calls its delegate. Children by name: "Subject" (Text), "Message" (Text), "Yes" and "No"
/// (Button), each button with a "Text" label.
/// </summary>
public class YesNoDialog : MonoBehaviour
{
    private Text m_subject;
    private Text m_text;
    private Button m_yes;
    private Button m_no;
    private Text m_yesText;
    private Text m_noText;

    private YesNoDialogDelegate m_onYes;
    private YesNoDialogDelegate m_onNo;

    protected virtual void Awake()
    {
        FindParts();
    }

    /// <summary>
    /// A dialog that starts hidden has not woken when it is first set up, so Initialize finds the
    /// parts too; this runs once.
    /// </summary>
    private void FindParts()
    {
        if (m_yes != null)
        {
            return;
        }

        m_subject = GameObjectUtil.FindComponentInChildren<Text>(this, "Subject");
        m_text = GameObjectUtil.FindComponentInChildren<Text>(this, "Message");
        m_yes = GameObjectUtil.FindComponentInChildren<Button>(this, "Yes");
        m_no = GameObjectUtil.FindComponentInChildren<Button>(this, "No");
        m_yesText = GameObjectUtil.FindComponentInChildren<Text>(m_yes.gameObject, "Text");
        m_noText = GameObjectUtil.FindComponentInChildren<Text>(m_no.gameObject, "Text");

        m_yes.onClick.AddListener(OnYes);
        m_no.onClick.AddListener(OnNo);
    }

    /// <summary>
    /// Clears the texts and the handlers.
    /// </summary>
    protected virtual void Initialize()
    {
        FindParts();

        SetSubject(string.Empty);
        SetText(string.Empty);
        SetYesText(string.Empty);
        SetNoText(string.Empty);
        m_onYes = null;
        m_onNo = null;
    }

    protected void SetSubject(string subject)
    {
        m_subject.text = subject;
    }

    protected void SetText(string text)
    {
        m_text.text = text;
    }

    protected void SetYesText(string text)
    {
        m_yesText.text = text;
    }

    protected void SetNoText(string text)
    {
        m_noText.text = text;
    }

    protected void SetYesDelegate(YesNoDialogDelegate onYes)
    {
        m_onYes = onYes;
    }

    protected void SetNoDelegate(YesNoDialogDelegate onNo)
    {
        m_onNo = onNo;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    private void OnYes()
    {
        gameObject.SetActive(false);
        if (m_onYes != null)
        {
            m_onYes();
        }
    }

    private void OnNo()
    {
        gameObject.SetActive(false);
        if (m_onNo != null)
        {
            m_onNo();
        }
    }
}
