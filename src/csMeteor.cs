/*
 * Meteor hazard launched through csPhysicsMove, with two states; Die deactivates it so it can be
 * reused. Shoot makes a random spin and a force of the given strength turned by the angle around
 * z. It switches the collider on or off, tints meteors that have no collision, and then starts the
 * move with the given scale and mass. Big meteors play sounds when they hit bomb, item or energy
 * colliders; small ones make no collision sound. It dies below the camera's bottom edge or above y
 * = 50.
 */
using UnityEngine;

[RequireComponent(typeof(csPhysicsMove))]
public class csMeteor : csState<csMeteor.eState>
{
    public enum eState
    {
        Die = 0,
        Play,
    }
    public int m_damage = 1;
    public csPhysicsMove m_move;

    Vector3 m_force = Vector3.zero;
    Vector3 m_torque = Vector3.zero;

    void OnEnable()
    {
        if (!m_move)
        {
            m_move = GetComponent<csPhysicsMove>();            
        }
    }

    protected override void OnSetState()
    {
        switch (m_State)
        {
            case eState.Die:
                gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// csBullet also reads this: a big meteor survives bullet hits and is not counted as a kill.
    /// </summary>
    public bool m_isBigSize = false;
    public float GetScale()
    {
        // A big meteor reports a scale of 2 and any other meteor 1.
        float scale = 1.0f;

        if (m_isBigSize)
        {
            scale = 2.0f;
        }

        return scale;
    }

    float GetRandomRot()
    {
        float min = 0f;
        float max = 180f;
        int cond = Random.value < 0.5 ? 1 : -1;
        // Each axis gets a size from 0 to 180 with a random sign, so the torque ranges from -180
        // to 180.
        float rot = cond * Random.Range(min, max);
        return rot;
    }
    Color m_color;
    // The material's red before the no-collision tint, or -1 while the meteor is not tinted.
    float m_untintedRed = -1f;
    public void Shoot(Vector3 _pos, float _force, float _angle, float _scale, float _mass, bool _isCollision)
    {
        gameObject.SetActive(true);

        m_torque.x = GetRandomRot();
        m_torque.y = GetRandomRot();
        m_torque.z = GetRandomRot();

        m_force.x = 0f;
        m_force.y = _force;
        m_force.z = 0f;

        Quaternion q = Quaternion.Euler(0f, 0f, _angle);
        // Turns the upward force around z: with _force 100 and _angle 90 the force becomes about
        // (-100, 0, 0).
        m_force = q * m_force;

        // Meteors spawned without collision are tinted by forcing red to full; the red it had is
        // put back when the pooled meteor is next shot with collision.
        m_move.m_collider.enabled = _isCollision;

        if (!_isCollision)
        {
            Color color = m_move.GetRenderer().material.color;
            // Only the first tint records the red, so shooting without collision twice in a row
            // still keeps the original value.
            if (m_untintedRed < 0f)
                m_untintedRed = color.r;
            color.r = 1f;
            m_move.GetRenderer().material.color = color;
        }
        else if (m_untintedRed >= 0f)
        {
            Color color = m_move.GetRenderer().material.color;
            color.r = m_untintedRed;
            m_move.GetRenderer().material.color = color;
            m_untintedRed = -1f;
        }
        

        m_move.SetMove(_pos, m_force, m_torque, _scale, _mass);
    }

    void OnTweenAlpha(float _value)
    {
        SetAlpha(_value);
    }

    void SetAlpha(float _a)
    {
        m_color.a = _a;
        m_move.GetRenderer().material.color = m_color;
    }

    public void SetCollision()
    {
        SetState(eState.Die);
    }

    void OnCollisionEnter(Collision _collision)
    {
        // Small meteors make no collision sound at all.
        if (!m_isBigSize)
            return;

        Collider c = _collision.collider;
        switch (c.tag)
        {
            case GameDefine.TAG_BOMB:
                int sound = Random.Range(0, 100);
                int add_snd = 0;
                if (sound < 50)
                {
                    add_snd = 1;
                }
                // Picks one of the two meteor collision sounds at even odds; in eSounds the second
                // must stay right after the first.
                int key = (int)eSounds.Game_Meteor_Collision_1 + add_snd;
                SoundObj.inst().PlaySound((eSounds)key);
                break;
            case GameDefine.TAG_ITEM:
            case GameDefine.TAG_ENERGY:
                // Item and energy hits share one sound.
                SoundObj.inst().PlaySound(eSounds.Game_Meteor_Collision_Items);
                break;
        }        
    }

    void LateUpdate()
    {
        Vector3 p = m_move.m_tr.position;
        // Uses the mover's radius, which grows as the scale tween runs.
        if (p.y + m_move.m_radius < GameCamera.inst().GetWorldBoundY(0.0f))
        {
            SetState(eState.Die);
        }
        if (p.y - m_move.m_radius > 50.0f)
        {
            SetState(eState.Die);
        }
    }
}
