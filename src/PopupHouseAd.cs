/*
 * A popup that promotes another app in the store. ShowPage records in SmartPlayerPrefs that the
 * popup has been shown, and the store button records a click; IsFirst and IsClicked read those
 * flags. Closing by either button hides the page, restores the back key and calls
 * PopupContinue.Close(true).
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupHouseAd : MonoBehaviour
{
    #region [0] Static Manager
    private static PopupHouseAd _inst = null;

    public static PopupHouseAd inst()
    {
        return _inst;
    }
    #endregion

    #region [1] Type Variables

    /// <summary>
    /// Set to 1 once the store button is pressed; IsClicked is true for any value above 0.
    /// </summary>
    private const string            m_houseadClickKey = "dodge_mdz_clk";
    
    /// <summary>
    /// Set to 1 by ShowPage; IsFirst is true only while the stored value is 0 or unset.
    /// </summary>
    private const string            m_houseadFirstKey = "dodge_haf";

    public const string             m_storePackage = "com.zensalio.medaldozer";

    #endregion
    
    private RectTransform           m_rt;

    [SerializeField]
    private Vector2                 m_showPos = new Vector2(0, 0);
    
    void OnDestroy()
    {
        _inst = null;
    }

    void Awake()
    {
        _inst = this;

        m_rt = GetComponent<RectTransform>();
        m_rt.anchoredPosition = m_showPos;
        gameObject.SetActive(false);
    }

    // BackService need this method.
    void OnEscFunc()
    {
        OnBtnClose();
    }

    void ActivePage() {
        BackKeyScript.GetManager ().SetBack (this.gameObject);
        gameObject.SetActive (true);
    }
    void InactivePage() {
        gameObject.SetActive (false);
        BackKeyScript.GetManager ().Restore (gameObject);
    }

    public bool IsClicked()
    {
        int clicked = SmartPlayerPrefs.GetInt(m_houseadClickKey, 0);
        if (clicked > 0)
        {
            return true;
        }
        return false;
    }

    public void ShowPage()
    {
        // Recorded before the page opens, so IsFirst is false from now on, even if the page is
        // closed at once.
        SmartPlayerPrefs.SetInt(m_houseadFirstKey, 1);
        ActivePage();
    }

    public bool IsFirst()
    {
        int first = SmartPlayerPrefs.GetInt(m_houseadFirstKey, 0);
        return (first == 0);
    }
    

    public void OnBtnClose()
    {
        InactivePage();
        PopupContinue.inst().Close(true);
    }

    public void OnBtnHouseAd()
    {
        var url = "market://details?id=" + m_storePackage; //store link
        Application.OpenURL(url);
        
        SmartPlayerPrefs.SetInt(m_houseadClickKey, 1);
        InactivePage();
        PopupContinue.inst().Close(true);
    }
}
