/*
 * Fills the result screen after a round and sends the player onward. Start shows the challenge
 * panel for Hard mode and the normal panel for every other mode, filling texts from GlobalData
 * results and PlayerData totals, then hides the buttons briefly. The play button saves player data
 * outside Hard mode before loading the game scene, and closing always returns to the lobby.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SceneResult : MonoBehaviour {
	public GameObject m_panelNormal;
	public GameObject m_panelChallenge;

	public Text m_txtBestScore;
	public Text m_txtScore;
	public Text m_txtTotalPoints;
	public Text m_txtPoint;

	public Text m_txtChallengeScoreName;
	public Text m_txtChallengeScore;
	public Text m_txtChallengeMeteorKillName;
	public Text m_txtChallengeMeteorKill;

	public GameObject m_panelButtons;

	private static SceneResult _inst = null;
	public static SceneResult inst() { return _inst; }

	void OnDestroy() {
		_inst = null;
	}

	// Use this for initialization
	void Awake() {
		Logger.Log("scene Result awake", 0);
		_inst = this;
		// Startup runs here, before Start reads GlobalData's game mode and results.
		GlobalData.inst().Startup();

		BackKeyScript.GetManager().Reset();

		Logger.Log("scene Result awake-end", 0);
	}

	// Use this for initialization
	void Start () {
		Logger.Log("scene Result start", 0);

		eGameMode eMode = GlobalData.inst().GameMode;
		switch(eMode) {
		// The default case covers every mode except Hard, so any other mode shows the normal
		// panel.
		default:
			m_panelNormal.SetActive(true);
			m_panelChallenge.SetActive(false);

			var bestScore = PlayerData.inst().m_bestScore;
			var totalPoint = PlayerData.inst().m_totalPoints;
			var score = GlobalData.inst().m_resultScore;
			var point = GlobalData.inst().m_resultPoint;
			var upgradePoint = PlayerData.inst().m_upgradePoint;
			m_txtBestScore.text = bestScore.ToString();
			m_txtTotalPoints.text = string.Format("{0}", totalPoint);
			m_txtScore.text = score.ToString();
			m_txtPoint.text = string.Format("{0}", point);
			break;
		case eGameMode.Hard:
			m_panelNormal.SetActive(false);
			m_panelChallenge.SetActive(true);

			m_txtChallengeScoreName.text = "HARD SCORE";
			m_txtChallengeMeteorKillName.text = GameDefine.CHALLENGE_METEOR_KILL;
			var cscore = GlobalData.inst().m_resultScore;
			m_txtChallengeScore.text = cscore.ToString();
			var meteor = GlobalData.inst().m_resultMeteorKill;
			m_txtChallengeMeteorKill.text = meteor.ToString();
			break;
		}
		
		BackKeyScript.GetManager().SetBack(gameObject);

		StartCoroutine(crWaitButtons());

		Logger.Log("scene Result start-end", 0);
	}

	/// <summary>
	/// Buttons stay hidden for the first 1.5 seconds after Start and reappear when the wait ends.
	/// </summary>
	IEnumerator crWaitButtons() {
		var wfs = new WaitForSeconds(1.5f);
		m_panelButtons.SetActive(false);
		yield return wfs;
		m_panelButtons.SetActive(true);
	}

	/// <summary>
	/// Does the same as the close button.
	/// </summary>
	void OnEscFunc() {
		OnBtnCloseScene();
	}

	public void OnBtnPlay() {
		eGameMode eMode = GlobalData.inst().GameMode;
		switch(eMode) {
		// Hard-mode results are not saved before replaying.
		case eGameMode.Hard:
			break;
		default:
			PlayerData.inst().SaveData();
			break;
		}
		SceneMgr.inst().LoadScene(eScene.SceneGame);
	}

	public void OnBtnCloseScene() {
		eGameMode eMode = GlobalData.inst().GameMode;
		switch(eMode) {
		case eGameMode.Hard:
			break;
		default:
			break;
		}
		SceneMgr.inst().LoadScene(eScene.SceneLobby);
	}
}
