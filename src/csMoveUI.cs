/*
 * Slides a UI element between its authored position and that position plus the m_posOut offset. It
 * slides in from the offset on Start, while OutScreen slides it back out and then deactivates it.
 */
using UnityEngine;

public class csMoveUI : MonoBehaviour {

    public Vector2 m_posIn;
    public Vector2 m_posOut;
    public float   m_moveTime = 0.5f;

    private RectTransform   m_rt;
    private Vector2         m_diff;
    private Vector2         m_pos;

    private bool            m_bScreenIn = true;

    void Awake()
    {
        m_rt = GetComponent<RectTransform>();
        m_posIn = m_rt.anchoredPosition;

        // m_posOut acts as an offset rather than an absolute target, and m_posIn is overwritten by
        // the authored anchored position.
        m_pos = m_posIn + m_posOut;
        m_diff = m_posOut;
    }

    // Use this for initialization
    void Start ()
    {
        InScreen();
    }

    void OnTween_Value(float _value)
    {
        // Example: with m_posIn (0,0) and m_posOut (0,-200), a value of 0.5 places the element at
        // (0,-100).
        m_pos = m_posIn + m_diff * _value;
        m_rt.anchoredPosition = m_pos;
    }

    void OnTween_Complete()
    {
        // Only an outward slide deactivates the object; an inward slide leaves it active.
        if (!m_bScreenIn)
        {
            gameObject.SetActive(false);
        }
    }

    public void InScreen()
    {
        m_bScreenIn = true;

        // Placed at m_posIn + m_posOut, where the tween from 1 to 0 starts before easing home.
        m_pos = m_posIn + m_posOut;
        m_rt.anchoredPosition = m_pos;

        var descr = LeanTween.value(gameObject, 1.0f, 0.0f, m_moveTime);
        descr.setOnUpdate(OnTween_Value);
        descr.setEase(LeanTweenType.easeInOutQuad);
    }

    public void OutScreen()
    {
        m_bScreenIn = false;

        m_pos = m_rt.anchoredPosition;

        var descr = LeanTween.value(gameObject, 0.0f, 1.0f, m_moveTime);
        descr.setOnUpdate(OnTween_Value);
        descr.setEase(LeanTweenType.easeInOutQuad);

        descr.setOnComplete(OnTween_Complete);
    }
}
