/*
 * Turns gazing at a UI control into clicks. SetTargetObject, called on enter and on exit, finds
 * the Button or Toggle above the given object and tints its Image with the pressed or normal
 * color. On enter it starts a dwell timer on that control; on exit, or when no control is found,
 * it clears all target fields. While a target is held, Update adds unscaled frame time and, after
 * each full second, invokes the button's onClick or flips the toggle, if it is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

// retical focus cross
public class Reticle : csSingleton<Reticle>
{
    public GameObject m_targetObj = null;
    public float m_targetTime = 0f;

    private Button m_targetBtn = null;
    private csButton m_targetButton = null;
    private Toggle m_targetTgl = null;
    private Image m_targetImg = null;

    /// <summary>
    /// Guarded by m_bStartup, so repeated calls do nothing.
    /// </summary>
    public override void Startup()
    {
        if (m_bStartup)
            return;

        m_bStartup = true;
    }

    #region Reticle On Tile
    public void SetTargetButton(csButton _btn)
    {
        m_targetButton = _btn;
    }

    public void EnterObject(GameObject _go)
    {
        csButton btn = _go.GetComponent<csButton>();
        if (!btn)
            return;
    }
    public void ExitObject(GameObject _go)
    {
        if(_go != null)
        {
            if (_go == m_targetBtn)
            {

            }
        }

        m_targetBtn = null;
    }
    public void ClickObject(GameObject _go)
    {

    }

    public void SetTargetObject(GameObject _go, bool _isEnter)
    {
        // The button is searched first; a toggle is looked for only when no button is found, and
        // the image comes from whichever control matched.
        m_targetBtn = _go.GetComponentInParent<Button>();

        if (m_targetBtn != null)
            m_targetImg = m_targetBtn.gameObject.GetComponent<Image>();
        else
        {
            m_targetTgl = _go.GetComponentInParent<Toggle>();
            if(m_targetTgl != null)
                m_targetImg = m_targetTgl.gameObject.GetComponent<Image>();
        }

        if(m_targetBtn != null && m_targetBtn.interactable)
        {
            if (_isEnter)
                m_targetImg.color = m_targetBtn.colors.pressedColor;
            else
                m_targetImg.color = m_targetBtn.colors.normalColor;
        }

        if(m_targetTgl != null && m_targetTgl.interactable)
        {
            if (_isEnter)
                m_targetImg.color = m_targetTgl.colors.pressedColor;
            else
                m_targetImg.color = m_targetTgl.colors.normalColor;
        }

        bool bEmpty = false;
        if (_isEnter)
        {
            if (m_targetBtn != null)
            {
                m_targetTime = 0f;
                m_targetObj = m_targetBtn.gameObject;
            }
            else if (m_targetTgl != null)
            {
                m_targetTime = 0f;
                m_targetObj = m_targetTgl.gameObject;
            }
            else
                bEmpty = true;

        }
        else
            bEmpty = true;

        if (bEmpty )
        {
            m_targetTime = 0f;
            m_targetObj = null;
            m_targetBtn = null;
            m_targetTgl = null;
            m_targetImg = null;
        }
    }
    #endregion

    void Update()
    {
        if (m_targetObj != null)
        {
            // Unscaled time keeps the dwell timer running when Time.timeScale is 0.
            m_targetTime += Time.unscaledDeltaTime;

            if(m_targetTime >= 1f)
            {
                Logger.Log("Click Time");
                // Resetting the timer instead of clearing the target repeats the click every
                // second while the gaze stays.
                m_targetTime = 0f;
                if (m_targetBtn != null && m_targetBtn.interactable)
                {
                    m_targetBtn.onClick.Invoke();
                }
                if(m_targetTgl != null && m_targetTgl.interactable)
                {
                    m_targetTgl.isOn = !m_targetTgl.isOn;
                    Logger.Log("Toggle Button");
                }
            }
        }
    }
}
