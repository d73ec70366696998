/*
 * Moves an object along its own y axis at m_speed units per second and can spin its first child
 * renderer around z. The default speed is negative, so the object moves down unless SetMove gives
 * another speed. It never deactivates itself.
 */
using UnityEngine;

public class csCodeMove : MonoBehaviour
{
    public int m_score = 1;
    public float m_speed = -5.0f;
    public float m_speedRot;

    public Transform m_tr;
    private Renderer m_childRenderer;

    void OnEnable()
    {
        if (!m_tr)
        {
            m_tr = GetComponent<Transform>();
        }
        if (!m_childRenderer)
        {
            m_childRenderer = GetComponentInChildren<Renderer>();
        }
    }
	
    public void SetMove (Vector3 _startpos, float _speed)
    {
        m_tr.position = _startpos;
        m_speed = _speed;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        float len = m_speed * dt;
        // Translate works in local space, so a rotated object moves along its own y axis.
        m_tr.Translate(0, len, 0);

        // No spin happens at zero rotation speed, and the child renderer is only used for
        // spinning.
        if (m_speedRot != 0.0f)
        {
            float rotLen = m_speedRot * dt;
            m_childRenderer.transform.Rotate(0, 0, rotLen);
        }
    }
}
