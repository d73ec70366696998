/*
 * Warning marker that bobs up and down around the point given to Show and hides itself after two
 * seconds.
 */
using UnityEngine;

public class csWarning : MonoBehaviour
{
    private Transform m_tr;
    private Vector3   m_pos;
    private Vector3   m_orgPos;
    private float     m_timer;

    void OnEnable()
    {
        if (!m_tr)
        {
            m_tr = GetComponent<Transform>();
        }
    }

    public void Show(Vector3 _pos, float _scale)
    {
        gameObject.SetActive(true);
        // The start point is kept apart from the moving position, so the bob stays centred on it.
        m_tr.position = m_pos = m_orgPos = _pos;
        m_timer = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        m_timer += Time.deltaTime;
        // A sine bob of 0.25 units at 5 radians per second, one cycle about every 1.26 seconds.
        m_pos.y = m_orgPos.y + 0.25f * Mathf.Sin(m_timer * 5);
        m_tr.position = m_pos;

        if (m_timer >= 2.0f)
        {
            gameObject.SetActive(false);
        }
    }
}
