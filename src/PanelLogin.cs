/*
 * Login panel that registers itself as the static instance on Awake and starts with its connect
 * button, start-game button and message box hidden. Callers then toggle each one through its own
 * method, or both buttons together through ShowButtons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLogin : MonoBehaviour {

    //message
    public Image        m_imgMsg;
    public Text         m_txtMsg;

    public Button       m_btnConnect;

    public Button       m_btnStartGame;

    private static PanelLogin _inst = null;
    public static PanelLogin inst()
    {
        return _inst;
    }

    void OnDestroy()
    {
        _inst = null;
    }

    // Use this for initialization
    void Awake ()
    {
        _inst = this;

        ShowLoginBtn(false);
        ShowStartButton(false);
        ShowMsg(false);
	}

    /// <summary>
    /// Only the text changes here; the message box stays hidden until ShowMsg(true) activates the
    /// image that holds it.
    /// </summary>
    public void SetMsg(string _msg)
    {
        m_txtMsg.text = _msg;
    }

    public void ShowMsg(bool _show)
    {
        m_imgMsg.gameObject.SetActive(_show);
    }

    public void ShowLoginBtn(bool _show)
    {
        m_btnConnect.gameObject.SetActive(_show);
    }

    public void ShowStartButton(bool _show)
    {
        m_btnStartGame.gameObject.SetActive(_show);
    }

    /// <summary>
    /// Convenience for showing or hiding the connect and start-game buttons together with one flag.
    /// </summary>
    public void ShowButtons(bool _show)
    {
        ShowLoginBtn(_show);
        ShowStartButton(_show);
    }
}
