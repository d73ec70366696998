using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// scene login state controller
/// </summary>
public class SceneLogin : csState<SceneLogin.eState>
{
	[SerializeField] GameObject m_loading;

	public enum eState {
		None,
		Init,
		ConnectGoogle,
		PackageInfo,
		LeaderBoard,
		WaitTime,
		Ads,
		WaitForStart,
		NextScene,
	}

	private static SceneLogin _inst = null;
	public static SceneLogin inst() { return _inst; }


	void OnDestroy() {
		GooglePlaySystem.cbActionConnectionResultReceived -= cbActionGooglePlayConnectionResult;
		GooglePlaySystem.cbActionPackageInfoLoaded -= cbActionPackageInfoLoaded;
		UnityAds.cbActionShowResult -= OnVideoEnd;
		GoogleAdMob.cbActionInterstitialClosed -= cbActionInterstitialClosed;
		
		_inst = null;
	}

	// Use this for initialization
	void Awake() {
		_inst = this;
		GlobalData.inst().Startup();

		GooglePlaySystem.cbActionConnectionResultReceived += cbActionGooglePlayConnectionResult;
		GooglePlaySystem.cbActionPackageInfoLoaded += cbActionPackageInfoLoaded;
		UnityAds.cbActionShowResult += OnVideoEnd;
		GoogleAdMob.cbActionInterstitialClosed += cbActionInterstitialClosed;

		BackKeyScript.GetManager().Reset();

	}
	
	// Use this for initialization
	void Start () {
		BackKeyScript.GetManager().SetBack(gameObject);
		m_loading.SetActive(true);

		SetState(SceneLogin.eState.WaitTime);
	}

	void OnEscFunc() {
		GlobalData.inst().ApplicationQuit();
	}

	protected override void OnSetState ()
	{
		Logger.Log("gps login-state: " + m_State, 0);
		switch(m_State) {
		case eState.Init:
			SetState(eState.ConnectGoogle);
			break;
		case eState.ConnectGoogle:
			PanelLogin.inst().ShowButtons(false);
			GooglePlaySystem.inst().Connect();
			break;
		case eState.PackageInfo:
			SetState(eState.LeaderBoard);
			break;
		case eState.LeaderBoard:
			SetState(eState.NextScene);
			break;
		case eState.WaitTime:
			Invoke("WaitTime", 2);
			break;
		case eState.Ads:
			bool isVideo = false;
			int intShowAd = Random.Range(0, 5000);
			{
				if (intShowAd < 1000) { 
					isVideo = true;
				}

				if (isVideo) {
					if (false == UnityAds.inst().IsReadyRewardedAd()) {
						isVideo = false;
					}
				} else {
					if (false == GoogleAdMob.inst().IsInterstitialAdReady) {
						isVideo = true;
					}
				}
			}

			bool isShowAd = true;
			{
				if (isVideo) {
					if (false == UnityAds.inst().IsReadyRewardedAd()) {
						isShowAd = false;
					}
					else { 
						UnityAds.inst().ShowRewardedAd();
					}
				} else {
					if (false == GoogleAdMob.inst().IsInterstitialAdReady) {
						isShowAd = false;
					}
					else {
						GoogleAdMob.inst().ShowInterstitialAd();
					}
				}
			}
			if (isShowAd) {
			} else {
				StartCoroutine(crWaitAds());
			}
			break;
		case eState.WaitForStart:
			m_loading.SetActive(false);
			PanelLogin.inst().ShowStartButton(true);
			break;
		case eState.NextScene:
			PanelLogin.inst().ShowButtons(false);
			PanelLogin.inst().ShowMsg(false);

			SceneMgr.inst().LoadScene(eScene.SceneLobby);
			break;
		}
	}

	void WaitTime() {
		SetState(SceneLogin.eState.Ads);
	}

	IEnumerator crWaitAds() { 
		WaitForSeconds wfs = new WaitForSeconds(1);
		yield return wfs;
		SetState(eState.Ads);
	}
	
	public void OnBtnStartGame() {
		SetState(eState.NextScene);
	}

	public void OnBtnGooglePlayLogin() {
		SetState(eState.ConnectGoogle);
	}

	void cbActionInterstitialClosed() {
		SetState(eState.WaitForStart);
	}

	void OnVideoEnd(bool _isVideoSuccess) {
		if (_isVideoSuccess) {
			SetState(SceneLogin.eState.WaitForStart);
		} else {
			SetState(SceneLogin.eState.Ads);
		}
	}

	void cbActionGooglePlayConnectionResult(bool _isSuccess) { 
		SetState(eState.WaitForStart);
	}

	void cbActionPackageInfoLoaded(PackageAppInfo _info) { 
		Logger.Log("gps login pi loaded", 0);
		SetState(eState.LeaderBoard);
	}

	void cbActionLeaderboardsLoaded(bool _isSuccess) {
		if(_isSuccess) {

			string strMyID = GooglePlaySystem.inst().GetCurrentPlayerId();

			List<GPLeaderBoard> listLb = SA_Singleton<GooglePlayManager>.Instance.LeaderBoards;
			int iLbCount = listLb.Count;
			Logger.Log("gps lb count: " + iLbCount, 0);
			for(int i = 0; i < iLbCount; i++) {
				GPLeaderBoard lb = listLb[i];
				GPScore score = lb.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);

				if (strMyID != score.PlayerId) {
					Logger.Log("gps not this player", 0);
					continue;
				}

				long lScore = score.LongScore;
				switch (score.LeaderboardId) {
				case "YOUR_HIGHSCORE_LEADERBOARD_ID":
					if (lScore > PlayerData.inst().m_bestScore) {
						PlayerData.inst().m_bestScore = lScore;
					}
					Logger.LogFormat(0, "gps {0} lb hs {1} {2}", i, lScore, PlayerData.inst().m_bestScore);
					break;
				}
			}
			SetState(eState.WaitForStart);
		} else {
			PanelLogin.inst().SetMsg("Data Load failed");
			PanelLogin.inst().ShowLoginBtn(true);
		}
	}

	void cbActionBillingSetupFinished(bool _isSuccess) { 
		if(_isSuccess) {
		} else {
			PanelLogin.inst().SetMsg("Data Load failed");
			PanelLogin.inst().ShowLoginBtn(true);
		}
	}

	void cbActionRetrieveProductDetails(bool _isSuccess) { 
		if(_isSuccess) {
			SetState(eState.WaitForStart);
		} else {
			PanelLogin.inst().SetMsg("Data Load failed");
			PanelLogin.inst().ShowLoginBtn(true);
		}
	}
}
