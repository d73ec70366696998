/*
 * Physics-launched item with two states. Shoot puts it in Play, and SetCollision or leaving the
 * play area moves it to Die, which deactivates it for reuse. Shoot resets its rotation and
 * launches it through csPhysicsMove at scale 1 with the mass unchanged.
 */
using UnityEngine;

public class csItem : csState<csItem.eState>
{
    public enum eState
    {
        Die = 0,
        Play,
    }
    public int m_score = 1;
    public float m_randomRange;
    public csPhysicsMove m_move;
    private Transform m_tr;

    Vector3 m_force = Vector3.zero;
    void OnEnable()
    {
        if (!m_tr)
        {
            m_tr = GetComponent<Transform>();
        }
        if (!m_move)
        {
            m_move = GetComponent<csPhysicsMove>();
        }
    }

    public void Shoot (Vector3 _startpos, float _force)
    {
        gameObject.SetActive(true);
        m_force.y = _force;

        m_move.SetMove(_startpos, m_force, Vector3.zero, 1.0f, -1.0f);
        // Clears any rotation left over from the pooled object's last use.
        m_tr.localRotation = Quaternion.identity;
        SetState(eState.Play);
    }

    public void SetCollision()
    {
        SetState(eState.Die);
    }

    protected override void OnSetState()
    {
        switch (m_State)
        {
            case eState.Play:
                break;

            case eState.Die:
                gameObject.SetActive(false);
                break;
        }
    }

    void LateUpdate()
    {
        Vector3 p = m_move.m_tr.position;
        // The bounds are checked only in Play, so a dead item does not set Die again.
        switch (m_State)
        {
            case eState.Play:
                // Counts as out once the whole body, using its scaled radius, is below the
                // camera's bottom edge or above y = 50.
                if (p.y + m_move.m_radius < GameCamera.inst().GetWorldBoundY(0.0f))
                {
                    SetState(eState.Die);
                }
                if (p.y - m_move.m_radius > 50.0f)
                {
                    SetState(eState.Die);
                }
                break;
        }
    }
}
