/*
 * Shared physics mover for meteors, items and energy. On enable it finds its transform, rigidbody,
 * capsule collider and renderer if not set. SetMove launches the body at half its target scale and
 * tweens it to full scale over three seconds. m_radius is kept as the collider radius times the
 * current scale, so callers' off-screen checks follow the growth. While bounding is on, LateUpdate
 * reverses the horizontal speed when the centre crosses the left or right edge moving outward, so
 * the body bounces back into view.
 */
using UnityEngine;

public class csPhysicsMove : MonoBehaviour
{
    public Transform m_tr;
    public CapsuleCollider m_collider;
    public float m_startRadius;
    public float m_radius;

    Rigidbody m_rigidbody;

    [SerializeField]
    Renderer m_renderer;

    [SerializeField]
    bool m_isBoundIn = true;

    public Renderer GetRenderer()
    {
        return m_renderer;
    }
    public bool IsBoundIn
    {
        get { return m_isBoundIn; }
        set { m_isBoundIn = value; }
    }

    void OnEnable()
    {
        if (!m_tr)
        {
            m_tr = GetComponent<Transform>();
        }
        if (!m_rigidbody)
        {            
            m_rigidbody = GetComponentInChildren<Rigidbody>();
        }
        if (!m_collider)
        {
            m_collider = GetComponentInChildren<CapsuleCollider>();
            if(!m_collider)
            {
                Logger.Log("null collider", 2);
            }            
            // Taken only on the first lookup, while the collider's radius is still unscaled.
            m_startRadius = m_collider.radius;            
        }
        // Reset on every enable to the unscaled radius until SetMove scales it.
        m_radius = m_collider.radius;
        if (!m_renderer)
        {
            m_renderer = GetComponentInChildren<Renderer>();            
        }
    }    
    float m_shotScale = 1.0f;
    float m_scale = 1.0f;
    void OnTweenScale(float _value)
    {
        m_scale = _value;
        SetScale(m_scale);
    }
    public void SetScale(float _scale)
    {
        m_tr.localScale = Vector3.one * _scale;
        // Collider radius is in local units, so it is scaled to the world radius.
        m_radius = m_collider.radius * _scale;
    }
    public void SetMove(Vector3 _pos, Vector3 _force, Vector3 _torque, float _scale, float _mass)
    {
        m_shotScale = _scale;
        // A shot scale of 2 starts at 1 and grows to 2 over the tween.
        m_scale = m_shotScale / 2.0f;
        m_tr.position = _pos;
        SetScale(m_scale);

        LTDescr descr = LeanTween.value(gameObject, m_scale, m_shotScale, 3f);
        descr.setOnUpdate(OnTweenScale);

        // A negative mass, as items and energy pass, keeps the rigidbody's current mass.
        if (_mass >= 0)
        {
            m_rigidbody.mass = _mass;
        }

        // Clearing both velocities first makes a reused body start from rest, so only this force
        // and torque move it.
        m_rigidbody.velocity = Vector3.zero;
        m_rigidbody.angularVelocity = Vector3.zero;
        
        m_rigidbody.AddTorque(_torque);
        m_rigidbody.AddForce(_force);
    }

    public bool IsInScreenX(bool _leftside, bool _includeRadius)
    {
        bool r = true;

        float x = m_tr.position.x;
        float radius = 0.0f;
        if (_includeRadius)
        {
            radius = m_radius;
        }

        // The left side is out when even the right edge, x + radius, is past the left bound; the
        // right side works the same way in reverse.
        if (_leftside)
        {
            if (x + radius < GameCamera.inst().GetWorldBoundX(0.0f))
            {
                r = false;
            }
        }
        else
        {
            if (x - radius > GameCamera.inst().GetWorldBoundX(1.0f))
            {
                r = false;
            }
        }

        return r;
    }

    void LateUpdate()
    {
        if (m_isBoundIn)
        {
            //left check
            if (!IsInScreenX(true, false))
            {
                Vector3 v = m_rigidbody.velocity;
                // Only an outward speed is reversed, so a body already heading back is not flipped
                // again each frame while it is still outside.
                if (v.x < 0.0f)
                {
                    v.x = -v.x;
                    m_rigidbody.velocity = v;
                }                
            }

            //right check
            if (!IsInScreenX(false, false))
            {
                Vector3 v = m_rigidbody.velocity;
                if (v.x > 0.0f)
                {
                    v.x = -v.x;
                    m_rigidbody.velocity = v;
                }
            }
        }
    }
}
