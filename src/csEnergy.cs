/*
 * Energy pickup launched by physics that makes its HP marker pulse while it is alive. Shoot
 * activates it and gives csPhysicsMove an upward force at scale 1, leaving the mass unchanged. On
 * each enable any running tween on the marker is cancelled and a loop starts: scale 1 to 1.2 over
 * 0.5 s, then back over 0.3 s. Each time a tween finishes it flips direction and starts the next
 * one. LateUpdate hides the pickup below the camera's bottom edge or above y = 50.
 */
using UnityEngine;

[RequireComponent(typeof(csPhysicsMove))]
public class csEnergy : MonoBehaviour
{
    public int m_energy = 1;
    public int m_score = 2;
    public float m_radius;
    public Transform m_trHp;

    private csPhysicsMove m_move;
    private CapsuleCollider m_collider;

    Vector3 m_force = Vector3.zero;
    bool m_ScaleUp = true;
    Vector3 m_hpScale = Vector3.one;
    
    void OnEnable()
    {
        if (!m_move){ m_move = GetComponent<csPhysicsMove>(); }
        if (!m_collider)
        {
            m_collider = GetComponentInChildren<CapsuleCollider>();
            m_radius = m_collider.radius;
        }

        // Cancelling first keeps a reused pickup from running two pulse loops on the same marker.
        LeanTween.cancel(m_trHp.gameObject);
        StartTween();
    }

    public void SetCollision()
    {
        gameObject.SetActive(false);
    }

    public void Shoot(Vector3 _pos, float _force)
    {
        gameObject.SetActive(true);
        m_force.y = _force;
        // A mass of -1 leaves the rigidbody's mass as it was.
        m_move.SetMove(_pos, m_force, Vector3.zero, 1.0f, -1.0f);
    }

    void OnTween_Value(float _value)
    {
        m_hpScale.x = _value;
        m_hpScale.y = _value;
        m_hpScale.z = _value;

        m_trHp.localScale = m_hpScale;
    }
    void OnTween_Complete()
    {
        m_ScaleUp = !m_ScaleUp;
        StartTween();
    }

    void StartTween()
    {
        LTDescr descr;
        if (m_ScaleUp)
        {
            descr = LeanTween.value(m_trHp.gameObject, 1.0f, 1.2f, 0.5f);
        }
        else 
        {
            descr = LeanTween.value(m_trHp.gameObject, 1.2f, 1.0f, 0.3f);
        }
        descr.setOnUpdate(OnTween_Value);
        descr.setEase(LeanTweenType.easeInOutQuad);
        descr.setOnComplete(OnTween_Complete);
    }

    void LateUpdate()
    {
        Vector3 p = m_move.m_tr.position;
        // The bottom check uses the cached local collider radius, while the top check uses the
        // mover's scaled radius.
        if (p.y + m_radius < GameCamera.inst().GetWorldBoundY(0.0f))
        {
            gameObject.SetActive(false);
        }
        if (p.y - m_move.m_radius > 50.0f)
        {
            gameObject.SetActive(false);
        }
    }
}
