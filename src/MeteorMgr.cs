/*
 * Spawns meteors during play and owns the explosion effects. Awake builds pools for warnings,
 * explosions and each small and big meteor prefab, and registers the instance behind inst() only
 * when m_isCollisionLayer is set. Start switches the prefabs off and picks normal or challenge
 * settings from the game mode. On its first playing frame Update schedules the timers; after that
 * it fires big meteors, multi-shot volleys and single small meteors as each comes due, redrawing
 * each timer from the current level. Big meteors show a warning first and launch from a coroutine
 * after a delay that shrinks with level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeteorMgr : MonoBehaviour {

    public float smallMeteorMass = 1.0f;
    public int smallMeteorDamage = 1;

    public float bigMeteorMass = 5.0f;
    public int bigMeteorDamage = 2;

    /// <summary>
    /// Height added to the manager's y where big meteors launch.
    /// </summary>
    public float bigMeteorReletiveGenPos = 2.5f;

    /// <summary>
    /// Small meteors draw their z position between this and maxCreateHeight.
    /// </summary>
    [SerializeField]
    private float minCreateHeight;
    [SerializeField]
    private float maxCreateHeight;

    /// <summary>
    /// Decides whether this instance becomes the one inst() returns, and is passed to every Shoot
    /// call.
    /// </summary>
    [SerializeField]
    private bool m_isCollisionLayer = true;

    [SerializeField]
    private bool m_shotSmall = true;
    [SerializeField]
    private bool m_shotBig = true;

    public csWarning m_prefabWarning;
    public ParticleSystem m_prefabExplosion;

    public List<csMeteor> m_prefabSmallMeteors;
    [SerializeField]
    private ObjectPool m_poolWarning = null;
    [SerializeField]
    private ObjectPool m_poolExplosion = null;

    public List<csMeteor> m_prefabBigMeteors;

    [SerializeField]
    private MultiObjectPool m_poolSmallMeteors = new MultiObjectPool();
    [SerializeField]
    private MultiObjectPool m_poolBigMeteors = new MultiObjectPool();

    private bool bStart = false;
    private float m_nextBigMeteorTime = 0f;
    private float m_nextSmallMeteorTime = 0f;
    private float m_nextSmallMultiShotTime = 0f;
    /// <summary>
    /// Base delay between a big meteor's warning and its launch; CreateBig takes 0.5 per game level
    /// off it.
    /// </summary>
    [SerializeField]
    private float m_warningTime = 2f;


    private MeteorInfo m_currMeteors;
    /// <summary>
    /// minSmallAngle is left at 0 here, so small meteors get a 0 angle at level 0 and spread to ±10
    /// degrees at level 1.
    /// </summary>
    [SerializeField]
    private MeteorInfo normalMeteors = new MeteorInfo{
        maxSmallAngle = 10.0f,
        minSmallMultiCount = 2, maxSmallMultiCount = 3,
        m_smallMultiTime = new LevelTime{ minTimeBegin = 2.0f, maxTimeBegin = 2.0f, minTimeEnd = 1.0f, maxTimeEnd = 1.0f },
        m_smallTime = new LevelTime{ minTimeBegin = 0.6f, maxTimeBegin = 0.7f, minTimeEnd = 0.15f, maxTimeEnd = 0.35f },
        m_smallForce = new LevelForce{ minForceBegin = 130, maxForceBegin = 150, minForceEnd = 250, maxForceEnd = 350 },
        m_smallScale = new LevelScale{ minScaleBegin = 0.7f, maxScaleBegin = 1f, minScaleEnd = 0.7f, maxScaleEnd = 1.1f },

        m_bigTime = new LevelTime{ minTimeBegin = 6f, maxTimeBegin = 8f, minTimeEnd = 2f, maxTimeEnd = 6f },
        m_bigForce = new LevelForce{ minForceBegin = 2200, maxForceBegin = 2700, minForceEnd = 3000, maxForceEnd = 4000 },
        m_bigScale = new LevelScale{ minScaleBegin = 2.0f, maxScaleBegin = 2f, minScaleEnd = 2f, maxScaleEnd = 2.5f },
    };
    [SerializeField]
    private MeteorInfo challengeMeteors = new MeteorInfo{
        minSmallAngle = 5.0f, maxSmallAngle = 15.0f,
        minSmallMultiCount = 2, maxSmallMultiCount= 5,
        m_smallMultiTime = new LevelTime{ minTimeBegin = 1f, maxTimeBegin = 1f, minTimeEnd = 0.7f, maxTimeEnd = 0.9f },
        m_smallTime = new LevelTime{ minTimeBegin = 0.2f, maxTimeBegin = 0.4f, minTimeEnd = 0.15f, maxTimeEnd = 0.3f },
        m_smallForce = new LevelForce{ minForceBegin = 200, maxForceBegin = 300, minForceEnd = 250, maxForceEnd = 400 },
        m_smallScale = new LevelScale{ minScaleBegin = 0.8f, maxScaleBegin = 1f, minScaleEnd = 0.8f, maxScaleEnd = 1.1f },
        
        m_bigTime = new LevelTime{ minTimeBegin = 3f, maxTimeBegin = 6f, minTimeEnd = 2f, maxTimeEnd = 4f },
        m_bigForce = new LevelForce{ minForceBegin = 2500, maxForceBegin = 3000, minForceEnd = 3000, maxForceEnd = 4000 },
        m_bigScale = new LevelScale{ minScaleBegin = 2.0f, maxScaleBegin = 2f, minScaleEnd = 2f, maxScaleEnd = 2.5f },
    };

    private Transform m_tr;

    #region Monobehaviour

    private static MeteorMgr _inst = null;
    public static MeteorMgr inst()
    {
        return _inst;
    }

    private void OnDestroy()
    {
        // Clears the registration only if this instance holds it, so destroying another manager
        // leaves the registered one in place.
        if (_inst == this)
            _inst = null;
    }

    private void Awake()
    {
        if(m_isCollisionLayer)
        {
            // A second collision-layer manager logs an error but still replaces the registered
            // instance.
            if(_inst != null)
                Logger.Log("Meteor Mgr duplicated!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!", Logger.Level.ERROR);
            
            _inst = this;
        }

        m_tr = GetComponent<Transform>();

        m_poolWarning = new ObjectPool(m_prefabWarning.gameObject, gameObject);
        m_poolWarning.CloneObjects(1);

        m_poolExplosion = new ObjectPool(m_prefabExplosion.gameObject, gameObject);
        m_poolExplosion.CloneObjects(6);

        // small meteor
        {
            int kind = m_prefabSmallMeteors.Count;
            for (int i = 0; i < kind; i++)
            {
                csMeteor meteor = m_prefabSmallMeteors[i];
                
                ObjectPool pool = m_poolSmallMeteors.AddPrefab(meteor.gameObject, gameObject, 0);
                pool.CloneObjects(7);
            }
        }

        // big meteor
        {
            int kind = m_prefabBigMeteors.Count;
            for (int i = 0; i < kind; i++)
            {
                csMeteor meteor = m_prefabBigMeteors[i];
                
                ObjectPool pool = m_poolBigMeteors.AddPrefab(meteor.gameObject, gameObject, 0);
                pool.CloneObjects(2);
            }
        }
    }

    // Use this for initialization
    void Start () 
    {
        // The prefabs are switched off in Start, after Awake has built the pools from them.
        m_poolWarning.DisablePrefab();
        m_poolExplosion.DisablePrefab();

        m_poolSmallMeteors.DisablePrefabs();
        m_poolBigMeteors.DisablePrefabs();

        eGameMode currMode = csSingleton<GlobalData>.inst().GameMode;
        switch(currMode)
        {
        case eGameMode.Hard:
            m_currMeteors = challengeMeteors;
            break;

        case eGameMode.Normal:
        default:
            m_currMeteors = normalMeteors;
            break;
        }
    }

    #endregion

    /// <summary>
    /// _addtotime lengthens only the first wait, for Update's easy-start delay.
    /// </summary>
    private void SetNextGenBigTime(float _addtotime = 0f)
    {
        float rand_time = m_currMeteors.m_bigTime.GetValue() + _addtotime;

        float time = Time.time + rand_time;
        m_nextBigMeteorTime = time;
    }
    private void SetNextGenSmallTime(float _addtotime = 0f)
    {
        float rand_time = m_currMeteors.m_smallTime.GetValue() + _addtotime;

        switch(csSingleton<GlobalData>.inst().GameMode) 
        {
            case eGameMode.Hard:
            break;

            default:
                // Outside Hard mode the whole interval, delay included, is doubled: a 0.6 draw
                // plus the 5-second easy start gives 11.2 seconds.
                rand_time *= 2f;
            break;
        }

        float time = Time.time + rand_time;
        m_nextSmallMeteorTime = time;
    }

    private void SetNextGenSmallMultiShotTime(float _addtotime = 0f)
    {
        float rand_time = m_currMeteors.m_smallMultiTime.GetValue() + _addtotime;

        float time = Time.time + rand_time;
        m_nextSmallMultiShotTime = time;
    }

    private float GetRandomAngle()
    {
        float level = Player.inst().GetGameLevel();

        float newForce = m_currMeteors.m_smallForce.GetValue();

        // The spread grows with level and is symmetric: in challenge mode at level 0.5 the limit
        // is 10, so the angle falls between -10 and 10 degrees.
        float max_angle = Mathf.Lerp(m_currMeteors.minSmallAngle, m_currMeteors.maxSmallAngle, level);
        float min_angle = -max_angle;

        float rand_angle = Random.Range(min_angle, max_angle);

        return rand_angle;
    }

    private csMeteor GetActiveSmallMeteor()
    {
        GameObject obj = m_poolSmallMeteors.GetRandomObject();
        
        csMeteor comp = obj.GetComponent<csMeteor>();
        
        obj.SetActive(true);
        
        return comp;
    }


    private void ShotSmallMeteor(csMeteor _meteor, Vector3 _pos, float _scale)
    {
        // Sets the small-meteor flag, damage and mass on each launch, then shoots with a freshly
        // drawn level-based force and angle.
        _meteor.m_isBigSize = false;
        _meteor.m_damage = smallMeteorDamage;

        float newForce = m_currMeteors.m_smallForce.GetValue();
        float angle = GetRandomAngle();

        _meteor.Shoot( _pos, -newForce, angle, _scale, smallMeteorMass, m_isCollisionLayer);
    }

    #region Small Meteor
    // create
    private void CreateSmall()
    {
        if (!m_shotSmall)
            return;

        csMeteor meteor = GetActiveSmallMeteor();

        float rand_scale = m_currMeteors.m_smallScale.GetValue();

        // The radius is scaled first so that the inset from the camera bounds keeps the whole
        // scaled meteor inside them.
        float meteorRadius = meteor.m_move.m_radius * rand_scale;
        
        float min_gen_x = GameCamera.inst().GetWorldBoundX(0) + meteorRadius;
        float max_gen_x = GameCamera.inst().GetWorldBoundX(1) - meteorRadius;

        float x_pos = Random.Range(min_gen_x, max_gen_x);

        float z_pos = Random.Range(minCreateHeight, maxCreateHeight);
        Vector3 newPos = meteor.transform.position;
        newPos.y  = m_tr.position.y;
        newPos.x = x_pos;
        newPos.z  = z_pos;
        
        ShotSmallMeteor(meteor, newPos, rand_scale);

    }

    private void CreateSmallMultiShot()
    {
        if (!m_shotSmall)
            return;
        
        float level = Player.inst().GetGameLevel();

        float min_gen_x = -3.5f;
        float max_gen_x = 3.5f;
        float each_width = max_gen_x - min_gen_x;
        // Meteors sit at least 1.5 apart across a 7-unit width, so up to 5 fit, since 4 gaps take
        // 6 units.
        float each_range = 1.5f;

        int maxCount = m_currMeteors.maxSmallMultiCount;
        int minCount = m_currMeteors.minSmallMultiCount;
        // Truncation lowers the upper bound, and the integer Random.Range excludes its top, hence
        // the +1: in challenge mode at level 0.5, Lerp gives 3.5, truncated to 3, so 2 or 3
        // meteors launch.
        int range_count = (int)Mathf.Lerp(minCount, maxCount, level);
        int rand_count = Random.Range(minCount, range_count+1);

        // Clamps the count back to range_count if the draw ever exceeds it.
        if(rand_count > range_count)
        {
            Logger.Log("MM range overflow: " + rand_count, Logger.Level.ERROR);
            rand_count = range_count;
        }

        float[] pos_x_each = new float[rand_count];

        // Positions are laid out left to right from -3.5; index 0 is written directly, so the
        // count must be at least 1, and both configs use a minimum of 2.
        float prev = min_gen_x;
        pos_x_each[0] = prev;

        for(int i = 1; i < rand_count; ++i)
        {
            float each_min = prev + each_range;
            float min_offset = max_gen_x - each_min;

            int leftRange = rand_count - i - 1;
            // subFree keeps 1.5 of room for every meteor still to place: for 3 meteors the second
            // lands in -2..2 and, if it is 0, the third in 1.5..3.5.
            float subFree = min_offset - (leftRange * each_range);

            float each_max = each_min + subFree;

            prev =  Random.Range(each_min, each_max);

            pos_x_each[i] = prev;
        }

        // The group is shifted right by a random amount no larger than the unused width, so its
        // last meteor never passes 3.5: if the group spans -3.5..2, the shift is 0 to 1.5.
        float rangeMax = pos_x_each[rand_count-1] - pos_x_each[0];

        float freeSpace = each_width - rangeMax;

        float offset = Random.Range(0f, freeSpace);

        for(int i = 0; i < rand_count; ++i)
        {
            float newX = pos_x_each[i] + offset;


            // Each meteor gets its own scale and z; these x positions do not take the meteor
            // radius or the camera bounds into account.
            csMeteor meteor = GetActiveSmallMeteor();

            float rand_scale = m_currMeteors.m_smallScale.GetValue();

            float z_pos = Random.Range(minCreateHeight, maxCreateHeight);
            Vector3 newPos = meteor.transform.position;
            newPos.y  = m_tr.position.y;
            newPos.x = newX;
            newPos.z  = z_pos;
            
            ShotSmallMeteor(meteor, newPos, rand_scale);
        }
    }

    #endregion

    #region Big Meteor
    /// <summary>
    /// Takes an inactive warning object and passes position and scale to its Show.
    /// </summary>
    private void CreateWarning(Vector3 _pos, float _scale)
    {
        GameObject obj = m_poolWarning.GetDisabledObject();
        csWarning comp = obj.GetComponent<csWarning>();
        
        comp.Show(_pos, _scale);
    }

    private void CreateBig()
    {
        if (!m_shotBig)
            return;

        // The prefab is read only for its radius and starting position; the meteor that launches
        // is taken from this same pool after the warning delay.
        ObjectPool pool = m_poolBigMeteors.GetRandomPool();
        GameObject obj = pool.GetPrefabObject();
        
        csMeteor comp = obj.GetComponent<csMeteor>();

        float rand_scale = m_currMeteors.m_bigScale.GetValue();

        float level = Player.inst().GetGameLevel();
        
        // The chance of aiming at the player's x rises with level: 20% at level 0, 40% at 0.5, 60%
        // at 1.
        float percent = 0.2f + level * 0.4f;
        float rand = Random.value;
        bool bPlayerTarget = false;
        if(rand < percent)
            bPlayerTarget = true;

        float x_pos;
        if(bPlayerTarget)
        {
            x_pos = Player.inst().Position.x;
        }
        else
        {
            float meteorRadius = comp.m_move.m_radius * rand_scale;
            float min_gen_x = GameCamera.inst().GetWorldBoundX(0) + meteorRadius;
            float max_gen_x = GameCamera.inst().GetWorldBoundX(1) - meteorRadius;

            // Meteors that are not aimed at the player use half of the inset camera range.
            x_pos = Random.Range(min_gen_x, max_gen_x) * 0.5f;
        }

        Vector3 newPos = comp.transform.position;
        // The warning keeps the warning prefab's y and z and takes only the meteor's x.
        Vector3 warningPos = m_prefabWarning.transform.position;

        newPos.x =  x_pos;
        newPos.y =  m_tr.position.y + bigMeteorReletiveGenPos;
        newPos.z = Player.inst().Position.z;

        warningPos.x = newPos.x;

        float waitTime = m_warningTime;
        float waitOffset = level * 0.5f;
        // With the default 2 seconds, the warning lasts 1.5 seconds at level 1.
        waitTime -= waitOffset;

        CreateWarning(warningPos, rand_scale);

        StartCoroutine( WaitCreateBigMeteor( pool, newPos, waitTime, rand_scale ));
    }

    IEnumerator WaitCreateBigMeteor(ObjectPool _pool, Vector3 _pos, float _waittime, float scale)
    {
        yield return new WaitForSeconds(_waittime);

        GameObject obj = _pool.GetDisabledObject();
        csMeteor comp = obj.GetComponent<csMeteor>();
        
        comp.m_isBigSize = true;
        comp.m_damage = bigMeteorDamage;

        // Force is drawn after the wait, so it reflects the level at launch; big meteors always
        // shoot with an angle of 0.
        float newForce = m_currMeteors.m_bigForce.GetValue();

        comp.Shoot( _pos, -newForce, 0f, scale , bigMeteorMass, m_isCollisionLayer); 
    }

    public void CreateMeteorExplosion(csMeteor _meteor, float _scaleFactor )
    {
        Vector3 pos = _meteor.transform.position;
        float scale = _meteor.GetScale() * _scaleFactor;
        Vector3 velocity = _meteor.rigidbody.velocity;

        // Goes through inst(), so explosions use the registered manager's pool whichever instance
        // is called.
        inst().CreateExplosion(pos, scale, velocity);
    }

    public void CreateExplosion(Vector3 _pos, float _scale, Vector3 _velocity)
    {
        GameObject obj = m_poolExplosion.GetDisabledObject();
        
        obj.transform.position = _pos;

        ParticleSystem comp = obj.GetComponent<ParticleSystem>();
        comp.startSize = _scale;
        // Particle count scales with size: a scale of 1.5 emits 30.
        comp.Emit((int)(20f * _scale));

        Rigidbody part_rigid = obj.GetComponent<Rigidbody>();
        // The effect's rigidbody moves at half the meteor's velocity, reversed.
        part_rigid.velocity = -_velocity / 2f;

        obj.SetActive(true);

    }
    #endregion


    void Update () 
    {
        if (!SceneGame.inst().IsPlaying())
            return;

        // Timers are scheduled on the first playing frame rather than in Start, so the waits count
        // from when play begins.
        if(!bStart)
        {
            bStart = true;

            float waitingTime = 0f;

            // In Normal mode with a score at or below EASY_START_SCORE, the small, multi-shot and
            // big timers get 5 extra seconds; only this branch sets the small timer, so otherwise
            // it stays 0 and one small meteor fires on the first playing frame.
            if(csSingleton<GlobalData>.inst().GameMode == eGameMode.Normal)
            {
                if(Player.inst().Score <= GameDefine.EASY_START_SCORE)
                {
                    waitingTime += 5f;
                    SetNextGenSmallTime(waitingTime);
                }
            }
            

            SetNextGenSmallMultiShotTime(waitingTime);

        	SetNextGenBigTime(waitingTime);
        }

        float currTime = Time.time;

        if (currTime >= m_nextBigMeteorTime)
        {
            CreateBig();

            SetNextGenBigTime();
        }

        // A volley also resets the single-meteor timer, and the else-if allows at most one of the
        // two small spawns per frame.
        if (currTime >= m_nextSmallMultiShotTime)
        {
            CreateSmallMultiShot();

            SetNextGenSmallMultiShotTime();

            // delay small meteor
            SetNextGenSmallTime();
        }
        else if (currTime >= m_nextSmallMeteorTime)
        {
            CreateSmall();

            SetNextGenSmallTime();
        }

    }
}
