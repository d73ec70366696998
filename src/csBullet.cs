/*
 * Player bullet that flies straight up and hides itself when it hits a meteor or passes the top of
 * the play area. Components are looked up only on the first enable, so a pooled bullet can be
 * reused. Shoot activates it, places it and prewarms its trail. A meteor hit plays one of two
 * explosion sounds and spawns an explosion. Only small meteors are then counted as kills and
 * removed; big ones survive and just absorb the bullet.
 */
using UnityEngine;

public class csBullet : MonoBehaviour
{
    public float m_speed;

    private Transform m_tr;
    private CapsuleCollider m_collider;
    private ParticleSystem m_ps;
    private float m_radius;

    void OnEnable()
    {
        if (!m_tr)
        {
            m_tr = GetComponent<Transform>();
        }
        if (!m_collider)
        {
            m_collider = GetComponentInChildren<CapsuleCollider>();
            // The radius is cached in the collider's local units and used for the top-edge check.
            m_radius = m_collider.radius;
        }
        if (!m_ps)
        {
            m_ps = GetComponentInChildren<ParticleSystem>();
        }
    }

    public void Shoot(Vector3 _pos, float _speed)
    {
        gameObject.SetActive(true);
        m_tr.position = _pos;
        m_speed = _speed;
        // Prewarms the trail by half a second so it does not start empty; Simulate leaves it
        // paused, so it is played again.
        m_ps.Simulate(0.5f);
        m_ps.Play();
    }

    void OnTriggerEnter(Collider _collider)
    {
        switch (_collider.tag)
        {
            case GameDefine.TAG_BOMB:
                csMeteor meteor = _collider.gameObject.GetComponentInParent<csMeteor>();
                // A bomb-tagged collider with no csMeteor parent is logged and ignored, and the
                // bullet keeps flying.
                if (meteor == null)
                {
                    Logger.LogFormat(2, "invalid meteor: {0}", _collider.name);
                    break;
                }

                // Rolls 0 to 99: 0 to 49 picks the second sound and 50 to 99 the first.
                int r = Random.Range(0, 100);
                eSounds se = eSounds.Game_BulletExplode_1;
                if (r < 50)
                {
                    se = eSounds.Game_BulletExplode_2;
                }
                SoundObj.inst().PlaySound(se);

                MeteorMgr.inst().CreateMeteorExplosion(meteor, 0.5f);

                if (!meteor.m_isBigSize)
                {
                    Player.inst().MeteorKill++;
                    meteor.SetCollision();
                }
                gameObject.SetActive(false);
                break;
        }
    }

    void FixedUpdate()
    {                
        // The bullet moves by a fixed step each physics tick, so its movement stays in step with
        // the trigger checks.
        float delta = Time.fixedDeltaTime;
        Vector3 pos = m_tr.position;
        pos.y += m_speed * delta;

        m_tr.position = pos;

        // The bullet is switched off once its top edge passes y = 16.
        if (pos.y + m_radius > 16.0f)
        {
            gameObject.SetActive(false);
        }
    }
}
