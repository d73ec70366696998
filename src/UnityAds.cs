/*
 * Initializes the ads SDK once, on an object kept across scene loads, and funnels every show
 * attempt into HandleShowResult.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Persistent wrapper around Unity Ads; every outcome is reported through cbActionShowResult.
/// </summary>
public class UnityAds : csSingleton<UnityAds> {
	const string strReward = "rewardedVideo";

	ShowOptions m_showOption;

	/// <summary>
	/// Starting with an empty lambda lets the event be invoked with no subscribers without a null
	/// check.
	/// </summary>
	public static System.Action<bool> cbActionShowResult = (bool a) => {};

	public override void Startup()
	{
		if (m_bStartup) {
			return;
		}
		
		m_bStartup = true;
		
		DontDestroyOnLoad(gameObject);

		// The callback option is built once and reused for every show.
		m_showOption = new ShowOptions {
			resultCallback = HandleShowResult
		};

		Initialize();
	}

	public void Initialize() { 
		string gameId = "YOUR_UNITY_ADS_GAME_ID";
		Advertisement.Initialize (gameId);
	}

	public bool IsInitialized { get { return Advertisement.isInitialized; } }

	public bool IsReadyAd() {
		return Advertisement.IsReady ();
	}

	public bool IsReadyRewardedAd() { 
		return Advertisement.IsReady (strReward);
	}
	
	public void ShowAd() {
		if (IsReadyAd ()) {
			Advertisement.Show (null, m_showOption);
		} else {
			// When no ad is ready, a Failed result is reported at once, so listeners get an answer
			// either way.
			HandleShowResult(ShowResult.Failed);
		}
	}

	public void ShowRewardedAd () {
		if (IsReadyRewardedAd()) {
			Advertisement.Show (strReward, m_showOption);
		} 
		else {
			HandleShowResult(ShowResult.Failed);
		}
	}

	void HandleShowResult (ShowResult result)
	{
		// Only Finished reports true; Skipped and Failed both report false after logging and
		// sending analytics.
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("unityAd was successfully shown.");
			Analytics.Send_UnityAds_Finish();
			cbActionShowResult(true);
			break;
		case ShowResult.Skipped:
			Debug.Log ("unityAd was skipped before reaching the end.");
			Analytics.Send_UnityAds_Skip();
			cbActionShowResult(false);
			break;
		case ShowResult.Failed:
			Debug.LogError ("unityAd failed to be shown.");
			Analytics.Send_UnityAds_Fail();
			cbActionShowResult(false);
			break;
		}
	}
}
