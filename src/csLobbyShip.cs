/*
 * Wrapper around one lobby ship model. init finds the csShip beneath it, sets the name label and
 * puts the ship in its idle display state, with nozzle and fire off and shadow on. ShipRollout
 * hides the name, plays the launch sound and tweens a factor from 0 to 1 that moves the wrapper
 * from its starting pose toward m_rotRollout and m_posRollout.
 */
using UnityEngine;
using UnityEngine.UI;

public class csLobbyShip : MonoBehaviour {

    //----------------------------------------------------------------------
    public Text m_txtShipName;
    public Image m_imgLock;

    //----------------------------------------------------------------------
    public csShip ShipScript { get { return m_ship; } }

    //----------------------------------------------------------------------
    public Transform m_tr;



    private csShip m_ship;

    private Vector3 m_rotDiff;
    private Vector3 m_posDiff;

    //----------------------------------------------------------------------
    public Vector3 m_rotRollout = new Vector3(50.0f, 0.0f, 270.0f);
    public Vector3 m_posRollout = new Vector3(0.0f, 0.5f, 0.0f);

    //----------------------------------------------------------------------
    private Vector3 m_startRotation = new Vector3(60.0f, 0.0f, 180.0f);
    private Vector3 m_startPosition = new Vector3(0, 0, 0);
    // Use this for initialization
    void Awake()
    {
        m_tr = GetComponent<Transform>();

        // The field initializers are replaced by the pose the wrapper has on Awake, so the rollout
        // starts from where the object sits.
        m_startRotation = m_tr.localRotation.eulerAngles;
        m_startPosition = m_tr.localPosition;

        m_rotDiff = m_rotRollout - m_startRotation;
        m_posDiff = m_posRollout - m_startPosition;
    }

    public void init(string _shipName)
    {
        m_ship = gameObject.GetComponentInChildren<csShip>();
        m_txtShipName.text = _shipName;

        m_ship.NozzleOnOff(false);
        m_ship.FireOnOff(false);
        m_ship.ShadowOnOff(true);
    }

    public void SetLock(bool _isLock)
    {
        m_imgLock.gameObject.SetActive(_isLock);
    }

    /// <summary>
    /// Euler angles blend component by component. Example: from (60,0,180) toward the default
    /// (50,0,270), a factor of 0.5 gives (55,0,225).
    /// </summary>
    void OnTween_Rollout(float _value)
    {
        Vector3 currentRot = m_startRotation + m_rotDiff * _value;
        Vector3 currentPos = m_startPosition + m_posDiff * _value;

        m_tr.localRotation = Quaternion.Euler(currentRot);
        m_tr.localPosition = currentPos;
    }

    public void ShipRollout(float _time)
    {
        m_txtShipName.gameObject.SetActive(false);

        SoundObj.inst().PlaySound(eSounds.Lobby_Launch);
        var descr = LeanTween.value(gameObject, 0.0f, 1.0f, _time);
        descr.setEase(LeanTweenType.easeInOutQuad);
        descr.setOnUpdate(OnTween_Rollout);
    }
}
