/*
 * A single-instance popup that shows either a message with one verify button or a Yes/No quit
 * question. ShowPageVerify and ShowPage set m_popType, switch the buttons, fill in the text, show
 * the page and register it with BackKeyScript. OnBtnYes acts according to m_popType, and every
 * button closes the page and restores the back key. Awake records the instance and hides the page.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupCommon : MonoBehaviour
{
    #region [0] Static Manager
    private static PopupCommon _inst = null;

    /// <summary>
    /// Null until Awake runs and again after OnDestroy.
    /// </summary>
    public static PopupCommon inst()
    {
        return _inst;
    }
    #endregion

    public ePopType     m_popType;

    public Button       m_btnYes;
    public Button       m_btnNo;
    public Button       m_btnVerify;
    public Text         m_txtMsg;

    private bool        m_bApplicationQuit = false;

    private RectTransform m_rt;

    [SerializeField]
    private Vector2     m_showPos = Vector2.zero;


    void OnDestroy()
    {
        _inst = null;
    }

    void Awake()
    {
        _inst = this;
        m_popType = ePopType.None;

        m_rt = GetComponent<RectTransform>();
        // The position is applied once here, from the serialized m_showPos.
        m_rt.anchoredPosition = m_showPos;

        // Starts hidden; ActivePage shows it again.
        gameObject.SetActive(false);
    }


    /// <summary>
    /// The back key acts as the verify button on a verify popup and as No on the quit question, so
    /// escape never quits from the question.
    /// </summary>
    void OnEscFunc()
    {
        if (m_btnVerify.gameObject.activeSelf)
        {
            OnBtnYes();
        }
        else
        {
            OnBtnNo();
        }
    }

    void ActivePage()
    {
        gameObject.SetActive(true);
        BackKeyScript.GetManager().SetBack(this.gameObject);
    }

    void InactivePage()
    {
        BackKeyScript.GetManager().Restore(gameObject);
        gameObject.SetActive(false);
    }

    void SetButtonType(bool _isVerify)
    {
        if (_isVerify)
        {
            m_btnYes.gameObject.SetActive(false);
            m_btnNo.gameObject.SetActive(false);
            m_btnVerify.gameObject.SetActive(true);
        }
        else
        {
            m_btnYes.gameObject.SetActive(true);
            m_btnNo.gameObject.SetActive(true);
            m_btnVerify.gameObject.SetActive(false);
        }
    }

    public void ShowPageVerify(string _msg, bool _isApplicationQuit = false)
    {
        m_popType = ePopType.Verify;
        SetButtonType(_isVerify: true);
        m_txtMsg.text = _msg;
        // Read by OnBtnYes: a verify Yes then quits the application as well as closing the popup.
        m_bApplicationQuit = _isApplicationQuit;
        ActivePage();
    }

    public void ShowPage(ePopType _poptype)
    {
        m_popType = _poptype;
        switch (m_popType)
        {
        case ePopType.QuestionQuit:
            m_txtMsg.text = "Game Exit?";
            SetButtonType(_isVerify: false);
            break;
        // Unknown types are logged and not shown, but m_popType keeps the value passed in.
        default:
            Logger.Log("Invalid pop-type: " + _poptype);
            return;
        } // switch

        ActivePage();
    }

    // Button Yes : 종료 기능.
    public void OnBtnYes()
    {
        // Verify quits only when its flag was set, while QuestionQuit always quits. The page is
        // closed in every case.
        switch (m_popType)
        {
        case ePopType.Verify:
            if (m_bApplicationQuit)
                csSingleton<GlobalData>.inst().ApplicationQuit();
            break;
        case ePopType.QuestionQuit:
            csSingleton<GlobalData>.inst().ApplicationQuit();
            break;
        }

        InactivePage();
    }


    // Button No : 선택지 없음.
    public void OnBtnNo()
    {
        InactivePage();
    }
}
