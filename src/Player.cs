/*
 * Runs the player ship as a three-state machine (Alive, Dying, Die). In Alive, Update reads head
 * roll into a steering direction, counts down the invincibility and shake timers, fires pooled
 * bullets on a timer and adds score over time; FixedUpdate turns the direction into roll and
 * speed, and LateUpdate keeps the ship inside the camera bounds. Contacts go through
 * CollisionProcess, which awards points, heals or applies meteor damage. When damage takes HP to
 * zero, the invincibility that follows ends by opening PopupContinue, whose answer comes back
 * through OnContinue as either a reset or the fall into Dying and then Die.
 */
using System;
using UnityEngine;

public class Player : csState<Player.eState>
{
    public enum eState
    {
        Alive,
        Dying,
        Die,
    }

    /// <summary>
    /// Rewritten by GetGameLevel on each call with the score ratio, clamped to 1.
    /// </summary>
    [SerializeField][Range(0f, 1f)] float m_gameLevel = 0f; // 0 try - 1 hard

    [SerializeField] float m_fBulletSpeed = 8.0f;
    /// <summary>
    /// Overwritten by SetFire from the ship info, so this default only holds until Start runs.
    /// </summary>
    [SerializeField] float m_fFiringDelay = 1f;

    [SerializeField] bool m_isFire = false;
    /// <summary>
    /// Absolute Time.time at which the next shot may fire; SetNextFireTime moves it one delay
    /// ahead.
    /// </summary>
    float m_fFireTime;

    public csBullet m_prefabBullet;
    public ObjectPool m_poolBullet;
    public GameObject m_bulletParent;
    public ParticleSystem m_spaceParticle;

    [Tooltip("Rolling")]
    [SerializeField] float m_horzRoll;
    [Tooltip("Rolling speed. m_horzAccel*2/3")]
    [SerializeField] float m_horzRollSpeed = 5f;
    [SerializeField] float m_horzRollAngleMax = 40f;

    /// <summary>
    /// Signed speed along world x in units per second, clamped to ±m_horzSpeedMax; it is zeroed by
    /// hits, by Dying and when a screen bound is reached.
    /// </summary>
    [SerializeField] float m_horzSpeed;
    [SerializeField] float m_horzAccel = 10f;
    [SerializeField] float m_horzSpeedMax = 3f;

    [Tooltip("Vert Rolling")]
    [SerializeField] float m_vertRoll;
    [Tooltip("Vert Rolling speed")]
    [SerializeField] float m_vertRollSpeed = 5f;
    [SerializeField] float m_vertRollAngleMax = 10f;

    [SerializeField] float m_vertSpeed;
    [SerializeField] float m_vertAccel = 10f;
    [SerializeField] float m_vertSpeedMax = 1f;

    // quake
    bool m_isQuake;
    /// <summary>
    /// Shake duration in seconds; m_quakeTimer counts up to it and m_quakeSize is the starting
    /// shake radius.
    /// </summary>
    float m_quakeTime;
    float m_quakeTimer;
    float m_quakeSize = 0.1f;
    Vector3 m_quakePos;

    // invincible
    bool m_isInvincible;
    /// <summary>
    /// Invincibility lasts m_invincibleTime seconds, counted by m_invincibleTimer in Update.
    /// </summary>
    float m_invincibleTime;
    float m_invincibleTimer;

    [SerializeField] [Tooltip("normal color")] Color m_colorNormal;
    [SerializeField] [Tooltip("disable color")] Color m_colorInvincible;

    public int m_hp;
    public int m_maxHp = 3;
    /// <summary>
    /// Set from outside through PlayStartTime; if it is never set, PlayTimeSeconds counts from time
    /// zero.
    /// </summary>
    float m_playStartTime;

    [SerializeField] int m_point;
    /// <summary>
    /// Kept as a float so per-frame fractions add up; only the integer part is shown.
    /// </summary>
    [SerializeField] float m_score;
    /// <summary>
    /// Captured once in Start after the mode has set or kept m_score.
    /// </summary>
    [SerializeField] long m_startScore;
    [SerializeField] long m_meteorKill;
    
    [SerializeField]csShip m_ship;
    [SerializeField] PlayerShipData m_currShipData;

    Transform m_tr;
    Rigidbody m_rigidbody;

    float m_dirHorz;    // horz direction
    float m_dirVert;    // vert direction

    Vector3 m_targetPos;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so inst() returns null before Awake and after
    /// destruction.
    /// </summary>
    private static Player _inst = null;
    public static Player inst()
    {
        return _inst;
    }

    void OnDestroy()
    {
        _inst = null;
    }

    public float PlayStartTime { set { m_playStartTime = value; } }
    public int PlayTimeSeconds
    {
        get
        {
            // The cast truncates, so 12.9 seconds of play reports 12.
            return (int)(Time.time - m_playStartTime);
        }
    }

    public int Points { get { return m_point; } }
    public float Score { get { return m_score; } }
    public long StartScore { get { return m_startScore; } }
    /// <summary>
    /// The MeteorKill++ calls in CollisionProcess go through this setter, which is why the panel
    /// updates on each kill.
    /// </summary>
    public long MeteorKill
    {
        get { return m_meteorKill; }
        set
        {
            m_meteorKill = value;
            if (PanelScore.inst())
            {
                PanelScore.inst().SetMeteorKillText(m_meteorKill);
            }
        }
    }

    public PlayerShipData CurrShipData { get { return m_currShipData; } }

    public Vector3 Position { get { return m_tr.position; } }

    void Awake()
    {
        _inst = this;
        m_tr = GetComponent<Transform>();
        m_targetPos = m_tr.localPosition;
    }

    /// <summary>
    /// Start expects the PlayerData, GlobalData, PanelScore and ShipInfoMgr singletons to exist
    /// already.
    /// </summary>
    void Start()
    {
        m_State = eState.Alive;

        m_currShipData = PlayerData.inst().GetSelectedShipData();

        // Scales the background particles by ship speed: at speed 2 the start speed and emission
        // double and the lifetime halves, so each particle still covers the same distance.
        float speed = m_currShipData.refShipInfo.m_fSpeed;
        m_spaceParticle.startSpeed *= speed;
        m_spaceParticle.emissionRate *= speed;
        m_spaceParticle.startLifetime /= speed;

        // Hard mode fires automatically and starts from score 0; other modes do not fire and show
        // the saved best score.
        switch(csSingleton<GlobalData>.inst().GameMode)
        {
            case eGameMode.Hard:
                SetFire(true);
                m_score = 0;
                break;

            default:
                SetFire(false);
                {
                    long bestscore = PlayerData.inst().m_bestScore;
                    PanelScore.inst().SetBestScoreText(bestscore);
                    PanelScore.inst().SetScoreText((long)m_score);
                }
                break;
        }
        m_startScore = (long)m_score;

        // create ship
        int selship = PlayerData.inst().m_selectedShip;
        // Loads the selected ship prefab, clones it under this object and finds its csShip; m_ship
        // must be set before ResetPlayer and SetInvincible use it.
        string shippath = ShipInfoMgr.inst().GetShipPath(selship);
        GameObject objship = HelpUtil.LoadResourceGameObject(shippath, true);
        HelpUtil.CloneGameObject(objship, gameObject);
        m_ship = m_tr.GetComponentInChildren<csShip>();

        m_rigidbody = GetComponent<Rigidbody>();

        // set bullet
        m_prefabBullet.gameObject.SetActive(false);
        // The prefab is deactivated before pooling so clones start inactive and count as free for
        // GetDisabledObject.
        m_poolBullet = new ObjectPool(m_prefabBullet.gameObject, m_bulletParent);
        // Pre-creates three bullets.
        m_poolBullet.CloneObjects(3);

        // ResetPlayer needs both m_ship and m_rigidbody, so it runs after they are found.
        ResetPlayer();
        InScreen();

        // During the tutorial the ship starts centred and stays invincible for an effectively
        // unlimited time without the invincible tint.
        if(PlayerData.inst().m_tutorialShow > 0)
        {
            SetDirHorz(0f);
            SetInvincible(true, 1000000f, false);
        }
    }

    void SetNextFireTime()
    {
        m_fFireTime = Time.time + m_fFiringDelay;
    }

    /// <summary>
    /// Reads m_currShipData, so it can only be called after Start has filled that field.
    /// </summary>
    void SetFire(bool _fire)
    {
        m_isFire = _fire;
        if (csSingleton<GlobalData>.inst().m_isDoublePoint)
        {
            m_fFiringDelay = m_currShipData.refShipInfo.m_upgradeFiringDelay;
        }
        else
        {
            m_fFiringDelay = m_currShipData.refShipInfo.m_stdFiringDelay;
        }
        if (m_isFire)
        {
            SetNextFireTime();
        }
    }

    void OnTween_Value(float _value)
    {
    }

    void OnTween_Completed()
    {
    }

    /// <summary>
    /// Drops the ship to local y -8 and tweens it back to its placed height over 2 seconds with an
    /// ease-out curve.
    /// </summary>
    void InScreen()
    {
        SoundObj.inst().PlaySound(eSounds.Game_ShipFlyIn);

        Vector3 pos = m_tr.localPosition;
        float endy = pos.y;
        pos.y = -8f;
        m_tr.localPosition = pos;

        LTDescr desc = LeanTween.moveLocalY(gameObject, endy, 2.0f);
        desc.setEase(LeanTweenType.easeOutQuad);
        desc.setOnUpdate(OnTween_Value);
        desc.setOnComplete(OnTween_Completed);
    }

    /// <summary>
    /// Example: a score of 9000 gives 0.5; a score of 27000 would give 1.5 and is clamped to 1.
    /// </summary>
    public float GetGameLevel()
    {
        float level;
        switch (csSingleton<GlobalData>.inst().GameMode)
        {
            case eGameMode.Hard:
                // Both modes' divisors are 18000, so the score reaches level 1 at 18000.
                level = m_score / GameDefine.CHALLENGE_MAX_LEVEL_SCORE;
                break;

            default:
                level = m_score / GameDefine.MAX_LEVEL_SCORE;
                break;
        }
        if(level > 1f)
        {
            level = 1f;
        }
        m_gameLevel = level;
        return m_gameLevel;
    }

    /// <summary>
    /// Each stat is the ship's base value plus the bonus for its upgrade points, and HP is refilled
    /// to the new maximum. With acceleration 9, the roll speed becomes 6. FreezeAll stops the
    /// physics from moving the ship; all movement is done by writing the transform.
    /// </summary>
    void ResetPlayer()
    {
        Nozzle_OnOff(true);
        Fires_OnOff(false);

        // set ship data
        PlayerShipData shipdata = m_currShipData;
        m_maxHp = shipdata.refShipInfo.m_minHp + ShipInfoMgr.GetHpPointValue(shipdata.m_hpPoint);
        m_hp = m_maxHp;
        m_horzAccel = shipdata.refShipInfo.m_minHorzAccel + ShipInfoMgr.GetHorzAccelPointValue(shipdata.m_horzAccelPoint);
        m_horzSpeedMax = shipdata.refShipInfo.m_minHorzSpeed + ShipInfoMgr.GetHorzSpeedPointValue(shipdata.m_horzSpeedPoint);
        m_vertAccel = shipdata.refShipInfo.m_minVertAccel;
        m_vertSpeedMax = shipdata.refShipInfo.m_minVertSpeed;
        m_horzRollSpeed = m_horzAccel * (2f / 3f);
        m_vertRollSpeed = m_vertAccel;

        PanelScore.inst().SetHpText(m_hp);

        m_ship.EnableCollider(true);
        m_ship.SetColor(m_colorNormal);

        m_rigidbody.isKinematic = false;
        m_rigidbody.useGravity = false;
        m_rigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }

    /// <summary>
    /// True only in Alive; Dying and Die both count as not alive.
    /// </summary>
    public bool IsAlive()
    {
        bool isalive = (m_State == eState.Alive);
        return isalive;
    }

    /// <summary>
    /// Used as a multiplier on acceleration and roll speed, so -1, 0 and 1 are the working values.
    /// Any other size would scale them.
    /// </summary>
    public void SetDirHorz(float _dir)
    {
        m_dirHorz = _dir;
    }

    public void InverseDirHorz()
    {
        SetDirHorz(-m_dirHorz);
    }

    public void SetDirVert(float _dir)
    {
        m_dirVert = _dir;
    }

    public void InverseDirVert()
    {
        SetDirVert(-m_dirVert);
    }

    /// <summary>
    /// Runs in LateUpdate, after movement. While alive, the position is snapped to the scaled
    /// camera edges on x and z whenever it lies beyond them, and the speed on that axis is zeroed.
    /// While Dying, it switches to Die once the top of the falling ship (y plus radius) is below
    /// -5.
    /// </summary>
    void CheckScreenBound()
    {
        Vector3 pos = m_tr.position;

        // horz
        if (IsAlive())
        {
            // The arguments 0 and 1 give the two opposite edges; PLAYERSHIP_BOUND_RATE shrinks or
            // widens both.
            float boundx = GameCamera.inst().GetWorldBoundX(0f);
            boundx *= GameDefine.PLAYERSHIP_BOUND_RATE;
            if ((pos.x < (boundx + m_ship.m_radius)) && (pos.x < boundx))
            {
                pos.x = boundx;
                m_tr.position = pos;
                m_horzSpeed = 0f;
            }

            boundx = GameCamera.inst().GetWorldBoundX(1f);
            boundx *= GameDefine.PLAYERSHIP_BOUND_RATE;
            if ((pos.x > (boundx - (m_ship.m_radius))) && (pos.x > boundx))
            {
                pos.x = boundx;
                m_tr.position = pos;
                m_horzSpeed = 0f;
            }

            // vert
            float boundy = GameCamera.inst().GetWorldBoundZ(0f);
            boundy *= GameDefine.PLAYERSHIP_BOUND_RATE;
            if ((pos.z < (boundy + (m_ship.m_radius))) && (pos.z < boundy))
            {
                pos.z = boundy;
                m_tr.position = pos;
                m_vertSpeed = 0f;
            }

            boundy = GameCamera.inst().GetWorldBoundZ(1f);
            boundy *= GameDefine.PLAYERSHIP_BOUND_RATE;
            if ((pos.z > (boundy - (m_ship.m_radius))) && (pos.z > boundy))
            {
                pos.z = boundy;
                m_tr.position = pos;
                m_vertSpeed = 0f;
            }
        }
        else if (m_State == eState.Dying)
        {
            if((pos.y + m_ship.m_radius) < -5f)
            {
                SetState(eState.Die);
            }
        }
    }

    /// <summary>
    /// Called only from FixedUpdate in Alive. It does nothing unless the scene is playing or in the
    /// tutorial. With accel 10 and a fixed step of 0.02, speed grows by 0.2 per step and reaches a
    /// maximum of 3 after 15 steps. With no input, roll and speed fall back toward zero at the same
    /// rates and stop exactly at zero.
    /// </summary>
    void UpdateMove(float deltaTime)
    {
        if(!SceneGame.inst().IsPlaying() && !SceneGame.inst().IsState(eSceneState.Tutorial))
        {
            return;
        }

        float dirHorz = m_dirHorz;
        float dirVert = m_dirVert;

        // At zero HP the input is ignored, so the ship coasts to a stop and levels out.
        if (m_hp <= 0)
        {
            dirHorz = 0f;
            dirVert = 0f;
        }

        // roll
        if (dirHorz != 0f)
        {
            m_horzRoll += m_horzRollSpeed * dirHorz * deltaTime;
            if (m_horzRoll > 1f)
            {
                m_horzRoll = 1f;
            }
            if (m_horzRoll < -1f)
            {
                m_horzRoll = -1f;
            }
        }

        if (dirVert != 0f)
        {
            m_vertRoll += m_vertRollSpeed * dirVert * deltaTime;
            if (m_vertRoll > 1f)
            {
                m_vertRoll = 1f;
            }
            if (m_vertRoll < -1f)
            {
                m_vertRoll = -1f;
            }
        }

        if (dirHorz == 0f)
        {
            if (m_horzRoll > 0f)
            {
                m_horzRoll -= m_horzRollSpeed * deltaTime;
                if (m_horzRoll <= 0f)
                {
                    m_horzRoll = 0f;
                }
            }
            else if (m_horzRoll < 0f)
            {
                m_horzRoll += m_horzRollSpeed * deltaTime;
                if (m_horzRoll >= 0f)
                {
                    m_horzRoll = 0f;
                }
            }
        }

        if (dirVert == 0f)
        {
            if (m_vertRoll > 0f)
            {
                m_vertRoll -= m_vertRollSpeed * deltaTime;
                if (m_vertRoll <= 0f)
                {
                    m_vertRoll = 0f;
                }
            }
            else if (m_vertRoll < 0f)
            {
                m_vertRoll += m_vertRollSpeed * deltaTime;
                if (m_vertRoll >= 0f)
                {
                    m_vertRoll = 0f;
                }
            }
        }

        // accel
        if (dirHorz != 0f)
        {
            m_horzSpeed += dirHorz * m_horzAccel * deltaTime;
            if (m_horzSpeed > m_horzSpeedMax)
            {
                m_horzSpeed = m_horzSpeedMax;
            }
            if (m_horzSpeed < -m_horzSpeedMax)
            {
                m_horzSpeed = -m_horzSpeedMax;
            }
        }

        if (dirVert != 0f)
        {
            m_vertSpeed += dirVert * m_vertAccel * deltaTime;
            if (m_vertSpeed > m_vertSpeedMax)
            {
                m_vertSpeed = m_vertSpeedMax;
            }
            if (m_vertSpeed < -m_vertSpeedMax)
            {
                m_vertSpeed = -m_vertSpeedMax;
            }
        }

        // deacel
        if (dirHorz == 0f)
        {
            if (m_horzSpeed > 0f)
            {
                m_horzSpeed -= m_horzAccel * deltaTime;
                if (m_horzSpeed <= 0f)
                {
                    m_horzSpeed = 0f;
                }
            }
            else if (m_horzSpeed < 0f)
            {
                m_horzSpeed += m_horzAccel * deltaTime;
                if (m_horzSpeed >= 0f)
                {
                    m_horzSpeed = 0f;
                }
            }
        }

        if (dirVert == 0f)
        {
            if (m_vertSpeed > 0f)
            {
                m_vertSpeed -= m_vertAccel * deltaTime;
                if (m_vertSpeed <= 0f)
                {
                    m_vertSpeed = 0f;
                }
            }
            else if (m_vertSpeed < 0f)
            {
                m_vertSpeed += m_vertAccel * deltaTime;
                if (m_vertSpeed >= 0f)
                {
                    m_vertSpeed = 0f;
                }
            }
        }

        // The sign flips the horizontal tilt, so a roll of 1 with a maximum of 40 gives -40
        // degrees.
        float rollangleX = -m_horzRollAngleMax * m_horzRoll;
        float rollangleY = m_vertRollAngleMax * m_vertRoll;

        m_ship.RotationXY(rollangleY, rollangleX);

        // apply position
        Vector3 targetPos = m_tr.position;
        if (m_horzSpeed != 0f)
        {
            targetPos = targetPos + (Vector3.right * m_horzSpeed * deltaTime);
        }

        if (m_vertSpeed != 0f)
        {
            targetPos = targetPos + (Vector3.forward * m_vertSpeed * deltaTime);
        }

        m_tr.position = targetPos;
    }

    /// <summary>
    /// Clamps HP to [0, m_maxHp], so overhealing and overkill both stop at the limits, and
    /// refreshes the panel.
    /// </summary>
    void AddHp(int _addhp)
    {
        m_hp += _addhp;
        if(m_hp < 0)
        {
            m_hp = 0;
        }
        if (m_hp > m_maxHp)
        {
            m_hp = m_maxHp;
        }
        PanelScore.inst().SetHpText(m_hp);
    }

    /// <summary>
    /// Dying restores normal time scale, stops horizontal motion, turns on gravity and frees the
    /// constraints so the ship falls and tumbles, then records the result. Die explodes and hides
    /// the model; Update then waits 1.5 seconds before EndGame.
    /// </summary>
    protected override void OnSetState()
    {
        switch(m_State)
        {
            case eState.Dying:
                Time.timeScale = 1f;
                m_horzSpeed = 0f;
                m_horzAccel = 0f;
                SoundObj.inst().PlaySound(eSounds.Game_Shipfall);

                m_ship.EnableCollider(true);
                m_ship.SetColor(m_colorNormal);

                m_rigidbody.isKinematic = false;
                m_rigidbody.useGravity = true;
                m_rigidbody.constraints = RigidbodyConstraints.None;

                Fires_OnOff(true);

                SaveGame();
                break;

            case eState.Die:
                SoundObj.inst().PlaySound(eSounds.Game_Explosion_Small);
                MeteorMgr.inst().CreateExplosion(m_tr.position, 3f, new Vector3(0f, -1f, 0f));
                m_ship.gameObject.SetActive(false);
                break;
        }
    }

    void Nozzle_OnOff(bool _on)
    {
        m_ship.NozzleOnOff(_on);
    }

    void Fires_OnOff(bool _on)
    {
        m_ship.FireOnOff(_on);
    }

    /// <summary>
    /// Called by PopupContinue.Close. Continuing refills HP, grants 2 seconds of tinted
    /// invincibility and moves the scene to ReadyCount. Declining sets the scene back to Play,
    /// since Update returns early unless it is playing and the Die countdown would otherwise never
    /// run, and then starts Dying.
    /// </summary>
    public void OnContinue(bool _continue)
    {
        int pageCount = PopupContinue.inst().m_continueCount;

        if(_continue)
        {
            switch(pageCount)
            {
                case 1:
                    PlayerData.inst().SaveData();
                    break;

                case 2:
                    PlayerData.inst().SaveData();
                    break;
            }

            ResetPlayer();
            SetInvincible(true, 2f, true);
            SceneGame.inst().SetState(eSceneState.ReadyCount);
        }
        else
        {
            switch (pageCount)
            {
                case 0:
                    PlayerData.inst().SaveData();
                    break;

                case 1:
                    PlayerData.inst().SaveData();
                    break;
            }

            SceneGame.inst().SetState(eSceneState.Play);
            SetState(eState.Dying);
        }
    }

    void SetQuake(bool _quake, float _quakesize, float _quaketime)
    {
        m_isQuake = _quake;
        m_quakeSize = _quakesize;
        m_quakeTime = _quaketime;
        m_quakeTimer = 0f;
    }

    /// <summary>
    /// Enabling it turns the collider off and makes the rigidbody kinematic. When it ends at zero
    /// HP, the continue popup opens, which is how the final hit leads to the prompt. Otherwise the
    /// ship model is recentred to undo any leftover shake, and its collider and colour are
    /// restored.
    /// </summary>
    public void SetInvincible(bool _invincible, float _invincibletime, bool _changeColor = true)
    {
        m_isInvincible = _invincible;
        if (m_isInvincible)
        {
            m_invincibleTime = _invincibletime;
            m_invincibleTimer = 0f;
            if (_changeColor)
            {
                m_ship.SetColor(m_colorInvincible);
            }
            m_ship.EnableCollider(false);
            m_rigidbody.isKinematic = true;
        }
        else
        {
            if (m_hp <= 0)
            {
                PopupContinue.inst().ShowPage();
            }
            else
            {
                m_ship.SetLocalPosition(Vector3.zero);
                m_ship.EnableCollider(true);
                m_ship.SetColor(m_colorNormal);
                m_rigidbody.isKinematic = false;
            }
        }
    }

    /// <summary>
    /// Damage sets both the shake and its length: damage 2 gives a radius of 0.3 for 2 seconds. The
    /// 1.5 seconds of invincibility that follow are what later open the continue popup when HP has
    /// reached zero.
    /// </summary>
    void SetCollision(int _damage)
    {
        csSingleton<GlobalData>.inst().Vibrate();

        m_horzSpeed = 0.0f;
        AddHp(-_damage);
        if (m_hp <= 0)
        {
            Fires_OnOff(true);
        }

        SetQuake(true, _damage * 0.15f, _damage);
        SetInvincible(true, 1.5f, true);
    }

    /// <summary>
    /// Points of zero or less are ignored.
    /// </summary>
    void AddPoint(int _addpoint, Vector3 _startpos)
    {
        if (_addpoint > 0)
        {
            if (csSingleton<GlobalData>.inst().m_isDoublePoint)
            {
                // Doubling is applied before the points are stored. Upgrade and total points
                // persist only in Normal mode.
                _addpoint *= 2;
            }
            if (csSingleton<GlobalData>.inst().GameMode == eGameMode.Normal)
            {
                PlayerData.inst().m_upgradePoint += _addpoint;
                PlayerData.inst().m_totalPoints += _addpoint;
            }
            m_point += _addpoint;
            PanelScore.inst().SetPointText(m_point);
            ItemMgr.inst().CreateItemScore(_startpos, _addpoint);
        }
    }

    /// <summary>
    /// Dispatches on the collider's tag and looks the component up in the parents, because the
    /// collider can sit on a child object. Items give points. Energy heals in Hard mode; in other
    /// modes it gives points when HP is already full. Meteors are destroyed on contact, counted,
    /// exploded at scale 2 or 1 by size, and then deal their damage.
    /// </summary>
    void CollisionProcess(Collider _collider)
    {
        switch (_collider.tag)
        {
            case GameDefine.TAG_ITEM:
                {
                    if (!IsAlive())
                    {
                        return;
                    }
                    
                    csItem item = _collider.GetComponentInParent<csItem>();
                    if (item)
                    {
                        Vector3 _startpos = _collider.transform.position;

                        SoundObj.inst().PlaySound(eSounds.Game_Item);
                        item.SetCollision();
                        ItemMgr.inst().CreateItemGetEffect(_startpos);

                        AddPoint(item.m_score, _startpos);
                    }
                    else
                    {
                        Logger.Log("player invalid item: " + _collider.name, 2);
                    }
                }
                break;

            case GameDefine.TAG_ENERGY:
                {
                    if (!IsAlive())
                    {
                        return;
                    }

                    if (m_hp <= 0)
                    {
                        return;
                    }

                    csEnergy _energy = _collider.GetComponentInParent<csEnergy>();
                    if (_energy)
                    {
                        _energy.SetCollision();

                        Vector3 _startpos = _collider.transform.position;

                        SoundObj.inst().PlaySound(eSounds.Game_Energy);
                        ItemMgr.inst().CreateItemGetEffect(_startpos);

                        switch(csSingleton<GlobalData>.inst().GameMode)
                        {
                            case eGameMode.Hard:
                                AddHp(_energy.m_energy);
                                break;

                            default:
                                if (m_hp >= m_maxHp)
                                {
                                    AddPoint(_energy.m_score, _startpos);
                                }
                                else
                                {
                                    AddHp(_energy.m_energy);
                                }
                                break;
                        }
                    }
                    else
                    {
                        Logger.Log("player invalid energy" + _collider.name, 2);
                    }
                }
                break;

            case GameDefine.TAG_BOMB:
                {
                    if (!IsAlive())
                    {
                        return;
                    }

                    csMeteor _meteor = _collider.GetComponentInParent<csMeteor>();
                    if (_meteor)
                    {
                        eSounds sound;
                        if (_meteor.m_isBigSize)
                        {
                            MeteorMgr.inst().CreateMeteorExplosion(_meteor, 2f);
                            _meteor.SetCollision();
                            MeteorKill++;
                            sound = eSounds.Game_Explosion_Big;
                        }
                        else
                        {
                            MeteorMgr.inst().CreateMeteorExplosion(_meteor, 1f);
                            _meteor.SetCollision();
                            MeteorKill++;
                            sound = eSounds.Game_Explosion_Small;
                        }
                        SoundObj.inst().PlaySound(sound);
                        SetCollision(_meteor.m_damage);
                    }
                    else
                    {
                        Logger.Log("player invalid meteor" + _collider.name, 2);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Solid contacts and trigger overlaps take the same path.
    /// </summary>
    void OnCollisionEnter(Collision _collision)
    {
        CollisionProcess(_collision.collider);
    }

    void OnTriggerEnter(Collider _collider)
    {
        CollisionProcess(_collider);
    }

    void LateUpdate()
    {
        CheckScreenBound();
    }

    void SaveGame()
    {
        csSingleton<GlobalData>.inst().SetResult();
    }

    void EndGame()
    {
        SceneMgr.inst().LoadScene(eScene.SceneResult);
    }

    /// <summary>
    /// Steers from head roll with a ±5 degree dead zone: a rotZ of -8 steers right (+1), 8 steers
    /// left (-1), and 3 stops steering. It rewrites m_dirHorz every frame while HP is above zero.
    /// </summary>
    void UpdateInput()
    {
        if(m_hp <= 0)
        {
            return;
        }

        float rotZ = CardboardHead.inst().m_rotZ;

        float rollRightMax = 5f;
        float rollLeftMax = 5f;
        
        if (rotZ < -rollRightMax)
        {
            SetDirHorz(1f);
        }
        else if (rotZ > rollLeftMax)
        {
            SetDirHorz(-1f);
        }
        else
        {
            SetDirHorz(0f);
        }
    }

    void FixedUpdate()
    {
        switch(m_State)
        {
            case eState.Alive:
                {
                    float deltatime = Time.fixedDeltaTime;
                    UpdateMove(deltatime);
                }
                break;
        }
    }

    /// <summary>
    /// Runs nothing unless the scene is playing, which also pauses the timers, firing and scoring.
    /// </summary>
    void Update()
    {
        if(!SceneGame.inst().IsPlaying())
        {
            return;
        }

        float deltaTime = Time.deltaTime;
        float time = Time.time;

        switch (m_State)
        {
            case eState.Alive:
                // invincible
                if (m_isInvincible)
                {
                    m_invincibleTimer += deltaTime;
                    if (m_invincibleTimer >= m_invincibleTime)
                    {
                        SetInvincible(false, 0f, true);
                    }
                }

                // quake
                if (m_isQuake)
                {
                    m_quakeTimer += deltaTime;
                    if (m_quakeTimer >= m_quakeTime)
                    {
                        m_isQuake = false;
                        m_ship.SetLocalPosition(Vector3.zero);
                    }
                    else
                    {
                        // The shake radius shrinks linearly; with a size of 0.3, at half the
                        // duration the offset lies within 0.15.
                        float tt = Mathf.Min(1f, m_quakeTimer / m_quakeTime);
                        Vector2 v2QuakePos = m_quakeSize * (1f - tt) * UnityEngine.Random.insideUnitCircle;
                        m_quakePos.z = 0f;
                        m_quakePos.x = v2QuakePos.x;
                        m_quakePos.y = v2QuakePos.y;
                        m_ship.SetLocalPosition(m_quakePos);
                    }
                }

                UpdateInput();

                if (m_isFire)
                {
                    if(time >= m_fFireTime)
                    {
                        SoundObj.inst().PlaySound(eSounds.Game_PhotonLaser);
                        // Takes an inactive bullet from the pool; one shot fires per firing delay.
                        GameObject bulletobj = m_poolBullet.GetDisabledObject();
                        csBullet csbullet = bulletobj.GetComponent<csBullet>();
                        Vector3 startpos = m_ship.m_gunMuzzle.transform.position;
                        csbullet.Shoot(startpos, m_fBulletSpeed);
                        SetNextFireTime();
                    }
                }

                if (SceneGame.inst().IsPlaying())
                {
                    // Score rate per second is the ship speed times STD_SCORE_ON_SEC. At 10 per
                    // second and 0.016 seconds per frame, the score gains 0.16 per frame, so the
                    // text changes about every 6 to 7 frames.
                    float time_speed = m_currShipData.refShipInfo.m_fSpeed * GameDefine.STD_SCORE_ON_SEC;
                    float deltascore = time_speed * deltaTime;

                    long oldscore = (long)m_score;
                    m_score += deltascore;

                    if(oldscore != (long)m_score)
                    {
                        long score = (long)m_score;

                        switch (csSingleton<GlobalData>.inst().GameMode)
                        {
                            case eGameMode.Normal:
                                // In Normal mode only, the best-score label follows the live score
                                // once it passes the saved best; PlayerData itself is not written
                                // here.
                                if (score > PlayerData.inst().m_bestScore)
                                {
                                    PanelScore.inst().SetBestScoreText(score);
                                }
                                break;
                        }
                        PanelScore.inst().SetScoreText(score);
                    }
                }
                break;

            case eState.Die:
                {
                    // Leaves for the result scene once the state timer reports 1.5 seconds in Die.
                    float deltastate = UpdateStateTimer();
                    if (deltastate >= 1.5f)
                    {
                        EndGame();
                    }
                }
                break;
        }

    }
}
