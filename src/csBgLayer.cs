/*
 * Scrolls a UI layer down at m_speed units per second, and each time it has moved 720 units it
 * jumps back up and reuses its two nebula images. On each jump the first nebula takes the second's
 * x position, rotation and, when sizing is on, its scale. The second then gets a new random x,
 * rotation and scale. Awake gives both nebulas a random x and rotation to start.
 */
using UnityEngine;

public class csBgLayer : MonoBehaviour
{
    public float m_speed = 10.0f;
    public RectTransform m_rtNebula_2;
    public RectTransform m_rtNebula_1;
    public bool m_isSizing = false;

    private RectTransform m_rtLayer;
    private Vector2 m_pos = Vector2.zero;

    void Awake()
    {
        m_rtLayer = GetComponent<RectTransform>();
        NebulaTranslateX(m_rtNebula_1);
        NebulaRotation(m_rtNebula_1);
        NebulaTranslateX(m_rtNebula_2);
        NebulaRotation(m_rtNebula_2);
    }

    void NebulaRotation(RectTransform _rt)
    {
        float random_z = Random.Range(0.0f, 360.0f);
        Quaternion q = Quaternion.Euler(new Vector3(0.0f, 0.0f, random_z));
        _rt.localRotation = q;
    }

    void NebulaTranslateX(RectTransform _rt)
    {
        Vector2 p = _rt.anchoredPosition;
        // Keeps the offset within half the image's width either way: a width of 400 gives an x
        // between -200 and 200.
        p.x = Random.Range(-0.5f, 0.5f) * _rt.sizeDelta.x;
        _rt.anchoredPosition = p;
    }

    void NebulaScale(RectTransform _rt)
    {
        if (!m_isSizing)
            return;

        Vector3 s = _rt.localScale;
        float scale = Random.Range(1.0f, 1.5f);
        s.x = scale;
        s.y = scale;

        _rt.localScale = s;
    }

    void Update()
    {
        m_pos = m_rtLayer.anchoredPosition;
        m_pos.y -= m_speed * Time.deltaTime;

        if (m_pos.y < -720.0f)
        {
            // Adding 720 instead of resetting to zero keeps the overshoot, so -725 becomes -5 and
            // the scroll does not stutter.
            m_pos.y = m_pos.y + 720.0f;

            Vector2 p = m_rtNebula_1.anchoredPosition;
            Quaternion q = m_rtNebula_2.localRotation;

            p.x = m_rtNebula_2.anchoredPosition.x;
            m_rtNebula_1.anchoredPosition = p;
            m_rtNebula_1.localRotation = q;

            if (m_isSizing)
            {
                Vector3 s = m_rtNebula_2.localScale;
                m_rtNebula_1.localScale = s;
            }

            NebulaScale (m_rtNebula_2);
            NebulaTranslateX(m_rtNebula_2);
            NebulaRotation(m_rtNebula_2);
        }

        m_rtLayer.anchoredPosition = m_pos;
    }
}
