/*
 * Keeps one camera instance that follows a target while the game scene is in the Ready, ReadyCount
 * or Play state. Awake registers the instance and caches the transform and camera. Start can glide
 * the local z toward the start position, unless the tutorial count is positive. LateUpdate eases
 * roll and z toward the target using unscaled time, then aims just ahead of it, and eases toward
 * the die distance and height once the player is dead. The GetWorldBound methods map a 0 to 1 rate
 * onto the configured axis limits.
 */
using UnityEngine;


public class GameCamera : MonoBehaviour {

    public bool m_originalAspect;

	[SerializeField]
	private Transform		m_target;

    [Tooltip("실사용 화면 영역 width")]
    public float GameWidth;
    [Tooltip("실사용 화면 영역 height")]
    public float GameHeight;
    [Tooltip("실사용 화면 영역밖")]
	[SerializeField]
    private float HorzMargin;

    private Camera m_cam;

    // Cache Processing
    private Transform   m_tr;           // 카메라 
 
    public bool m_isMoveZ;

	// Camera operation parameters
	[SerializeField]
	private float	m_distance = 1.3f;	// from external
	[SerializeField]
	private float	m_height = -0.5f;			// from external
	[SerializeField]
	private float	view_front = 1f;
    [SerializeField]
    private float m_rotationDamping = 1f;
    [SerializeField]
	private float	m_heightDamping = 1f;	

	// DIE CAMERA INFO
	[SerializeField]
	private float	m_dieDistance = 1f;
	[SerializeField]
	private float	m_dieHeight = 1f;

    public Vector3 m_startPosition = new Vector3(0f, 0f, -10f);
    public Vector3 m_startRotation = Vector3.zero;

	[Tooltip ("Element 0:left limit, 1:right limit")]
    [SerializeField]
    private float[] xBounds = { -5f, 5f };
    
	[Tooltip ("Element 0:back, 1:front")]
	[SerializeField]
    private float[] yBounds = { -16f, 16f };

	[Tooltip ("Element 0:bottom, 1:top")]
	[SerializeField]
	private float[] zBounds = { -5f, 5f };
	private Vector3 m_pos;
	// READY CAMERA INFO
	public float m_startZ = -17f;
	public float m_moveZTime = 2f;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so inst() returns null before Awake or after
    /// destruction.
    /// </summary>
    static GameCamera _inst = null;
    public static GameCamera inst() {
        return _inst;
    }

    void OnDestroy()
    {
        _inst = null;
    }

    public Transform CameraTransform
    {
        get { return m_tr; }
    }

	// Use this for initialization
	void Awake () 
    {
        _inst = this;

        m_tr = GetComponent<Transform>();

        GameWidth = Screen.width;
        GameHeight = Screen.height;

        HorzMargin = (Screen.width - GameWidth) / 2f;
 
        m_cam = GetComponent<Camera>();
        // Forces a 16:9 aspect whatever the screen shape is.
        if (m_originalAspect)
        {
            m_cam.aspect = 1920f / 1080f;
        }
    }

    void Start()
    {
		// The tween below rewrites only the z of this cached position, so x and y stay at their
		// Start values.
		m_pos = m_tr.localPosition;
		if (PlayerData.inst ().m_tutorialShow > 0) {
			m_isMoveZ = false;
		}

		if (!m_isMoveZ)
			return;

		// Tweens a 0 to 1 value over m_moveZTime seconds, and OnTween_Value turns each step into a
		// z position.
		LTDescr ltscaleto = LeanTween.value(this.gameObject, 0f, 1f, m_moveZTime);
		ltscaleto.setEase (LeanTweenType.easeOutQuad);
		ltscaleto.setOnUpdate (OnTween_Value);

    }

	void OnTween_Value(float _value)
	{
		// Glides z from m_startZ to m_startPosition.z over m_moveZTime seconds, for example -17 to
		// -10 with ease-out.
		m_pos.z = Mathf.Lerp (m_startZ, m_startPosition.z, _value);
		m_tr.localPosition = m_pos;
	}


	/// <summary>
	/// Rates are clamped to the ends; for example, 0.25 with bounds -16 and 16 gives -16 + 0.25 *
	/// 32 = -8.
	/// </summary>
	public float GetWorldBoundY(float _rate)
    {
		if(_rate <= 0f){
			return yBounds[0];
		}
        if (_rate >= 1f) {
			return yBounds[1];
		}
        
		float pos = yBounds[0] + (_rate * (yBounds[1] - yBounds[0]));
		return pos;
    }

    public float GetWorldBoundX(float _rate)
    {
		if(_rate <=0f){
			return xBounds[0];
		}

        if (_rate >= 1f) {
			return xBounds[1];
		}
           
		float pos = xBounds[0] + (_rate * (xBounds[1] - xBounds[0]));
		return pos;
    }
	
    public float GetWorldBoundZ(float _rate) {

        if (_rate <= 0f) {
            return zBounds[0];
        }

		if (_rate >= 1f) {
			return zBounds[1];
		}

		float pos = Mathf.Lerp(zBounds[0], zBounds[1], _rate);
        return pos;
    }

	public void ResetToStartPosition(){
		// Sets the world position, while the intro tween writes the local position.
		m_tr.position = m_startPosition;
	}

    public void LateUpdate()
    {
        if (SceneMgr.inst().m_Scene != eScene.SceneGame)
        {
            return;
        }

        if (m_target != null)
        {
			switch (SceneGame.inst().GetState())
			{
			case eSceneState.Ready:
			case eSceneState.ReadyCount:
			case eSceneState.Play:
				{
					// Unscaled time keeps the camera easing even when timeScale is 0 or slowed.
					float dt = Time.unscaledDeltaTime;
					if (Player.inst ().IsAlive () == false) {
						// Each frame closes a fraction damping * dt of the gap, about 1.7% at
						// damping 1 and 60 fps. The new values stay in the fields.
						float moveDamp = m_heightDamping * dt;
						m_distance = Mathf.Lerp (m_distance, m_dieDistance, moveDamp);
						m_height = Mathf.Lerp (m_height, m_dieHeight, moveDamp);
					}

					float targetEulerZ = m_target.eulerAngles.z;		// target의 z축 회전값
					float targetZ = m_target.position.z + m_height;		// target의 z단위 거리
					float currentEulerZ = m_tr.eulerAngles.z;
					float currentPosZ = m_tr.position.z;
					// LerpAngle takes the shorter way across the 0/360 wrap.
					currentEulerZ = Mathf.LerpAngle (currentEulerZ, targetEulerZ, m_rotationDamping * dt);
					currentPosZ = Mathf.Lerp (currentPosZ, targetZ, m_heightDamping * dt);
					Quaternion currentRotation = Quaternion.Euler (0, 0, currentEulerZ);
					// The camera starts at the target and steps m_distance back along its rotated
					// up axis; with roll 0 and distance 1.3 it sits 1.3 below in y. Then the eased
					// z replaces z.
					m_tr.position = m_target.position;
					m_tr.position -= currentRotation * Vector3.up * m_distance; 
					m_tr.position = new Vector3 (m_tr.position.x, m_tr.position.y, currentPosZ);
					Vector3 target_pos = m_target.position;
					// Aims view_front units past the target in y rather than at its centre.
					target_pos.y += view_front;
					m_tr.LookAt (target_pos);
				}
				break;
			}
		}
    }
}
