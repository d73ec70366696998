/*
 * Drives the in-game HUD: score, points, best score, meteor kills, health icons, play time, FPS
 * and the pause button sprite. A static instance is set in Awake and cleared in OnDestroy, so
 * other code reaches the panel through inst() and pushes values in through the public setters.
 * Start picks which panels are visible from the tutorial flag and the game mode. It then starts
 * coroutines that refresh play time, and FPS if that option is on, once per second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelScore : MonoBehaviour {
	public GameObject m_txtTutorial;
	public Text m_txtChallenge;
	public Text m_txtMeteorKill;

	public GameObject m_panelNormal;
	public GameObject m_panelChallenge;
	public GameObject m_panelCommon;

	public Sprite m_hpEnable;
	public Sprite m_hpDisable;
	public List<Image> m_listHp;
	public Text m_txtHp;
	public Text m_txtFps;
	public Text m_txtPlayTime;
	public Text m_txtBestScore;
	public Text m_txtUpgradePoint;

	public Text m_txtScore;
	public Text m_txtPoint;
	Color m_enableColor = new Color(1f, 1f, 1f, 0.5f);
	Color m_disableColor = new Color(0.5f, 0.5f, 0.5f, 0.25f);

	public Image m_imgPause;
	public Sprite m_sprPlay;
	public Sprite m_sprPause;

	bool m_isFpsOn;

	/// <summary>
	/// Holds the live panel only between Awake and OnDestroy, so inst() returns null outside that
	/// span.
	/// </summary>
	static PanelScore _inst = null;
	public static PanelScore inst(){ return _inst; }
	void OnDestroy(){ _inst = null; }

	void Awake(){
		_inst = this;

		InitHp();
	}

	void Start(){
		SetPointText(0);
		StartCoroutine(crPlayTime());

		m_txtChallenge.text = GameDefine.CHALLENGE_NAME;

		// The tutorial branch hides all three panels and never touches the FPS text or its
		// coroutine, so the FPS label keeps the state it has in the scene.
		if(PlayerData.inst().m_tutorialShow > 0){
			m_txtTutorial.SetActive(true);
			m_panelChallenge.SetActive(false);
			m_panelNormal.SetActive(false);
			m_panelCommon.SetActive(false);
		}else{
			eGameMode egamemode = csSingleton<GlobalData>.inst().GameMode;
			switch(egamemode){
			case eGameMode.Hard:
				m_txtTutorial.SetActive(false);
				m_panelChallenge.SetActive(true);
				m_panelCommon.SetActive(true);
				m_panelNormal.SetActive(false);
				break;
			default:
				m_txtTutorial.SetActive(false);
				m_panelChallenge.SetActive(false);
				m_panelCommon.SetActive(true);
				m_panelNormal.SetActive(true);
				break;
			}

			// The FPS label and its coroutine are enabled only when the option equals exactly 1.
			m_isFpsOn = csSingleton<GlobalData>.inst().m_options.fps == 1;
			m_txtFps.gameObject.SetActive(m_isFpsOn);
			if(m_isFpsOn){
				SetFpsText(0);
				StartCoroutine(crFPS());
			}
		}
	}

	void InitHp(){
		
	}

	public void SetPauseImage(bool _isPause){
		m_imgPause.sprite = _isPause ? m_sprPause : m_sprPlay;
	}

	/// <summary>
	/// Each slot up to the current hp gets the full sprite, slots up to max hp get the empty
	/// sprite, and the rest are hidden. For example, with hp 1, max 3 and five images, slot 0 is
	/// full, slots 1 and 2 are empty and slots 3 and 4 are hidden. Hp beyond the list length is not
	/// shown.
	/// </summary>
	public void SetHpText(int _hp){
		int maxhp = Player.inst().m_maxHp;

		int listcnt = m_listHp.Count;
		for(int i = 0; i < listcnt; ++i){
			Image img = m_listHp[i];
			if(i < _hp){
				img.sprite = m_hpEnable;
				img.gameObject.SetActive(true);
			}else if(i < maxhp){
				img.sprite = m_hpDisable;
				img.gameObject.SetActive(true);
			}else{
				img.gameObject.SetActive(false);
			}
		}
	}

	public void SetBestScoreText(long _bestscore){
		m_txtBestScore.text = string.Format("{0}", _bestscore);
	}

	public void SetScoreText(long _score){
		m_txtScore.text = string.Format("SCORE {0}", _score);
	}

	public void SetMeteorKillText(long _meteorKill){
		m_txtMeteorKill.text = _meteorKill.ToString();
	}

	public void SetPointText(int _point){
		// The value is tinted with a rich-text color tag. The upgrade-point label is read from
		// PlayerData, not taken from the argument.
		m_txtPoint.text = string.Format("POINT <color=#ffff00>{0}</color>", _point);
		m_txtUpgradePoint.text = string.Format("{0}", PlayerData.inst().m_upgradePoint);
	}
		

	void SetFpsText(int _fps){
		m_txtFps.text = string.Format("FPS {0}", _fps);
	}

	/// <summary>
	/// Shows the saved total at once and polls every second until the scene reports playing. After
	/// that, each second it shows the saved total plus the current run's seconds. While the player
	/// is dead the label stops changing.
	/// </summary>
	IEnumerator crPlayTime(){
		WaitForSeconds wfs = new WaitForSeconds(1f);

		int totalplaytime = PlayerData.inst().m_totalPlaySeconds;
		m_txtPlayTime.text = "PLAYTIME " + totalplaytime.ToString() ;
		m_txtPlayTime.gameObject.SetActive(true);

		while(!SceneGame.inst().IsPlaying())
			yield return wfs;
	
		while(true){
			yield return wfs;

			if(Player.inst().IsAlive()){
				int playtime = Player.inst().PlayTimeSeconds;
				// The total is rebuilt from the saved base every tick rather than incremented, so
				// skipped ticks don't drift it.
				totalplaytime = PlayerData.inst().m_totalPlaySeconds + playtime;
				m_txtPlayTime.text = "PLAYTIME " + totalplaytime.ToString();
			}
		}
	}

	/// <summary>
	/// Divides the frames counted since the last tick by the Time.time actually elapsed. For
	/// example, 61 frames over 1.02 s gives 61 × 0.980 ≈ 59.8, which is truncated to 59. Both the
	/// wait and Time.time follow timeScale, so the readout pauses while time is frozen.
	/// </summary>
	IEnumerator crFPS(){
		WaitForSeconds wfs = new WaitForSeconds(1f);

		float fpsCheckTime = Time.time;
		int frameCount = Time.frameCount;

		while(true){
			yield return wfs;

			float time = Time.time;
			float interval = time - fpsCheckTime;
			// A zero interval yields a rate of 0 instead of dividing by zero.
			float rate = interval > 0f ? 1f / interval : 0f;
			int frames = Time.frameCount - frameCount;
			int fps = (int)(frames * rate);

			SetFpsText(fps);

			fpsCheckTime = time;
			frameCount = Time.frameCount;
		}
	}
}
