/*
 * Spawns pickups during play: energy on a level-scaled timer and random items from the item pools
 * once item spawning is switched on, plus score popups and pickup effects on request from other
 * code. Awake registers the instance returned by inst() and builds one pool per prefab. Start
 * reads the game mode from GlobalData, picks the energy settings and schedules the first spawns.
 * Update runs only while SceneGame reports play, and fires each spawn when Time.time reaches its
 * stored time, then draws the next time. Each spawn takes an inactive pooled object, activates it
 * and hands it a position and a negated force.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemMgr : MonoBehaviour {

    // energy
    public csEnergy m_prefabEnergy;
    [SerializeField]
    private ObjectPool m_poolEenergy = null;
    [SerializeField]
    private float m_nextEnergyGenTime = 0f;

    // shield item
    [SerializeField]
    private LevelForce m_itemForce = new LevelForce{ minForceBegin = 70, maxForceBegin = 100, minForceEnd = 150, maxForceEnd = 200 };

    /// <summary>
    /// Base delay between items, before the ship's drop rate divides it; at level 0 it is 1.5 to 2
    /// seconds.
    /// </summary>
    [SerializeField]
    private LevelTime m_itemTime = new LevelTime{ minTimeBegin = 1.5f, maxTimeBegin = 2f, minTimeEnd = 0.5f, maxTimeEnd = 1f };

    public List<csItem> m_prefabItems;

    [SerializeField]
    private MultiObjectPool m_poolItems = null;

    [SerializeField]
    private float m_nexItemGenTime = 0f;

    // item score
    public csItemScore m_prefabScore;
    [SerializeField]
    private ObjectPool m_poolScore = null;

    // item get effect
    public ParticleSystem m_prefabItemGet;
    [SerializeField]
    private ObjectPool m_poolItemGet = null;

    [SerializeField]
    private EnergyInfo m_currEnergy;
    /// <summary>
    /// Normal mode spawns energy every 30 seconds at every level; only the launch force grows with
    /// level.
    /// </summary>
    [SerializeField]
    private EnergyInfo normalEnergy = new EnergyInfo{m_energyForce = new LevelForce{ minForceBegin = 100, maxForceBegin = 120, minForceEnd = 200, maxForceEnd = 250 }, m_energyTime = new LevelTime{ minTimeBegin = 30.0f, maxTimeBegin = 30.0f, minTimeEnd = 30.0f, maxTimeEnd = 30.0f }};
    /// <summary>
    /// Hard mode starts at 30 seconds between energy spawns and shortens toward 10 to 15 seconds as
    /// the level rises to 1.
    /// </summary>
    [SerializeField]
    private EnergyInfo challengeEnergy = new EnergyInfo{m_energyForce = new LevelForce{ minForceBegin = 100, maxForceBegin = 120, minForceEnd = 200, maxForceEnd = 250 }, m_energyTime = new LevelTime{ minTimeBegin = 30.0f, maxTimeBegin = 30.0f, minTimeEnd = 10.0f, maxTimeEnd = 15.0f }};

    private Transform m_tr;

    /// <summary>
    /// Gates item spawning in Update; Start clears it, and Update sets it once Time.time passes
    /// m_onItemGenTime.
    /// </summary>
    [SerializeField]
    private bool m_isGenItem = true;
    [SerializeField]
    private float m_itemGenTimeOffDuration = 10f;
    private float m_onItemGenTime = 0f;


    #region Monobehaviour

    private static ItemMgr _inst = null;
    public static ItemMgr inst()
    {
        return _inst;
    }

    private void OnDestroy()
    {
        _inst = null;
    }

    private void Awake()
    {
        _inst = this;

        m_tr = GetComponent<Transform>();

        m_poolEenergy = new ObjectPool(m_prefabEnergy.gameObject, gameObject);
        m_poolEenergy.CloneObjects(1);

        // Item Pool
        m_poolItems = new MultiObjectPool();

        for (int i = 0; i < m_prefabItems.Count; i++)
        {
            csItem item = m_prefabItems[i];

            // Each item prefab gets its own pool inside the multi-pool, registered together with
            // its m_randomRange.
            ObjectPool pool = m_poolItems.AddPrefab(item.gameObject, gameObject, item.m_randomRange);
            pool.CloneObjects(2);
        }

        // Item Score
        m_poolScore = new ObjectPool(m_prefabScore.gameObject, gameObject);
        m_poolScore.CloneObjects(1);

        //item Effect
        m_poolItemGet = new ObjectPool(m_prefabItemGet.gameObject, gameObject);
        m_poolItemGet.CloneObjects(1);

        // The source prefabs are switched off only after every pool has been built from them.
        m_poolEenergy.DisablePrefab();
        m_poolItems.DisablePrefabs();

        m_prefabScore.gameObject.SetActive(false);
        m_prefabItemGet.gameObject.SetActive(false);

    }

    // Use this for initialization
    void Start () 
    {
        eGameMode currMode = csSingleton<GlobalData>.inst().GameMode;
        switch(currMode)
        {
        // Hard mode never sets m_onItemGenTime, so it stays 0 and Update switches item spawning on
        // during the first playing frame.
        case eGameMode.Hard:
            m_currEnergy = challengeEnergy;
            m_isGenItem = false;
            break;

        case eGameMode.Normal:
        default:
            m_isGenItem = false;
            // Normal mode holds items back for m_itemGenTimeOffDuration seconds after Start, 10 by
            // default.
            m_onItemGenTime = Time.time + m_itemGenTimeOffDuration;
            m_currEnergy = normalEnergy;
            break;
        }

        SetNextEnergyGenTime();
        SetNextItemGenTime();
    }

    #endregion

    private void SetNextEnergyGenTime()
    {
        float rand_time = m_currEnergy.m_energyTime.GetValue();

        float time = Time.time + rand_time;
        m_nextEnergyGenTime = time;
    }
    private void SetNextItemGenTime()
    {
        PlayerShipData selectedShipData = PlayerData.inst().GetSelectedShipData();
        float shipDropRate = selectedShipData.refShipInfo.m_itemDropRate;

        // A higher drop rate shortens the wait: a 2-second draw with a rate of 2 gives 1 second; a
        // rate of 0 makes the delay infinite, so no item would spawn.
        float rand_time = m_itemTime.GetValue() / shipDropRate;

        float time = Time.time + rand_time;
        m_nexItemGenTime = time;
    }

    private void CreateEnergy()
    {
        GameObject obj = m_poolEenergy.GetDisabledObject();
        csEnergy item = obj.GetComponent<csEnergy>();

        obj.SetActive(true);

        Vector3 pos = item.transform.position;
        // Energy enters at the manager's height, centered on x = 0, in the player's z plane.
        pos.y = m_tr.position.y;
        pos.x = 0f;
        pos.z = Player.inst().Position.z;

        float force =  m_currEnergy.m_energyForce.GetValue();
        item.Shoot(pos, -force);
    }

    private void CreateItem()
    {
        GameObject obj = m_poolItems.GetRandomRangeObject();

        csItem comp = obj.GetComponent<csItem>();
        comp.gameObject.SetActive(true);

        float min_gen_x = GameCamera.inst().GetWorldBoundX(0) + comp.m_move.m_radius;
        float max_gen_x = GameCamera.inst().GetWorldBoundX(1) - comp.m_move.m_radius;
        // The x range is the camera's world bounds inset by the item radius, halved here and
        // scaled by 2/3 below, so items land within the middle third; with bounds of ±6 and a
        // radius of 0.5, x falls between about -1.83 and 1.83.
        float x_pos = Random.Range(min_gen_x, max_gen_x) * 0.5f;

        Vector3 newPos = comp.transform.position;
        newPos.y = m_tr.position.y;
        newPos.x = x_pos * 2f / 3f;
        newPos.z = Player.inst().Position.z;

        float rand_force = m_itemForce.GetValue();

        comp.Shoot(newPos, -rand_force);
    }

    /// <summary>
    /// Takes an inactive score object, activates it, then hands SetScore the position and the value
    /// to show.
    /// </summary>
    public void CreateItemScore(Vector3 _pos, int _score)
    {
        GameObject obj = m_poolScore.GetDisabledObject();
        csItemScore comp = obj.GetComponent<csItemScore>();

        comp.gameObject.SetActive(true);

        comp.SetScore(_pos, _score);
    }

    public void CreateItemGetEffect(Vector3 _pos)
    {
        GameObject obj = m_poolItemGet.GetDisabledObject();
        // The position is set before activation so the effect starts at the given point.
        obj.transform.position = _pos;

        obj.gameObject.SetActive(true);
    }

    void Update () 
    {
        if (!SceneGame.inst().IsPlaying())
            return;

        float currTime = Time.time;

        if (!m_isGenItem && currTime > m_onItemGenTime)
        {
            m_isGenItem = true;
        }

        // Energy keeps spawning while items are gated off; each spawn immediately draws the next
        // time from the current level.
        if (currTime >= m_nextEnergyGenTime)
        {
            CreateEnergy();
            SetNextEnergyGenTime();
        }

        if (m_isGenItem && currTime >= m_nexItemGenTime)
        {
            CreateItem();
            SetNextItemGenTime();
        }


    }
}
