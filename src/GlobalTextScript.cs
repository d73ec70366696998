/*
 * Fills the Text on the same object with the localised string at TextIndex, and registers with
 * LangManager so the text is set again on a language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalTextScript : MonoBehaviour
{
    [HideInInspector]
    public Text mLabel;
    public int TextIndex = -1;
    void Awake()
    {
        mLabel = GetComponent<Text>();
    }

    void Start()
    {
        // A negative TextIndex means no string, and the script does nothing.
        if (mLabel && TextIndex >= 0)
        {
            LangManager.Manager.AddLangChangeEvent(this, "OnSetText");
            OnSetText();
        }

        // Disabled after setup. Later updates arrive through the language event or SetTextIndex.
        this.enabled = false;
    }

    void OnSetText()
    {
        if (mLabel != null)
        {
            mLabel.text = LangManager.GetString(TextIndex);
        }
    }

    public void SetTextIndex(int _textindex)
    {
        TextIndex = _textindex;
        OnSetText();
    }            
}
