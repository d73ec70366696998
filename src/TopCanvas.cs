/*
 * Shows upgrade points and best score in the top bar, skipping any update whose Text isn't
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopCanvas : MonoBehaviour {
	public Text m_txtUpgradePoint;
	public Text m_txtBestScore;

	// Singleton
	private static TopCanvas _inst = null;
	public static TopCanvas inst() { return _inst; }

	void OnDestroy() {
		_inst = null;
	}
	
	// Use this for initialization
	void Awake() {
		_inst = this;
	}

	// Use this for initialization
	void Start () {
	}

	public void SetUpgradePointText(int _upgradepoint) {
		if (m_txtUpgradePoint) { 
			// n0 groups digits with no decimals, e.g. 12345 becomes "12,345p" where commas
			// separate thousands.
			m_txtUpgradePoint.text = string.Format("{0:n0}p", _upgradepoint);
		}	
	}

	public void SetBestScoreText(int _bestscore) {
		if (m_txtBestScore) { 	
			m_txtBestScore.text = string.Format("{0}", _bestscore);
		}
	}
}
