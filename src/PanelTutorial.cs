/*
 * Runs a fixed tutorial script as a small state machine. SetAction loads a step and Update checks
 * each frame whether to advance, using unscaled time so that waits still count while the game is
 * frozen. Touch steps set timeScale to 0 until a click reverses the player's direction. The last
 * step clears the tutorial flag, saves, and reloads the game scene. Awake hides the panel, so
 * nothing runs until ShowPage starts at step 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelTutorial : MonoBehaviour{
	[SerializeField]
	Vector2 m_showPos = Vector2.zero;

	public GameObject m_imgClick;
	public GameObject m_txtEnd;

	public enum eAction{
		Wait		= 0,
		MoveRight,
		WaitTouchForInverse,
		EndTutorial,
	}

	public struct TutoAction{
		public eAction action;
		public float delay;
	}

	/// <summary>
	/// Plain wait steps use only the delay, and action steps default to a delay of 0. Delay matters
	/// only for Wait and EndTutorial.
	/// </summary>
	List<TutoAction> m_listAction = new List<TutoAction>{
		new TutoAction{delay = 2f},
		new TutoAction{action = eAction.MoveRight},
		new TutoAction{delay = 2f},
		new TutoAction{action = eAction.WaitTouchForInverse},
		new TutoAction{delay = 4f},
		new TutoAction{action = eAction.WaitTouchForInverse},
		new TutoAction{delay = 2f},
		new TutoAction{action = eAction.EndTutorial, delay = 2.5f},
	};

	int m_index;
	float m_actionTime;
	TutoAction m_action;

	RectTransform m_rt;

	static PanelTutorial _inst = null;
	public static PanelTutorial inst(){ return _inst; }
	void OnDestroy(){ _inst = null; }

	void Awake(){
		_inst = this;

		m_rt = GetComponent<RectTransform>();
		m_rt.anchoredPosition = m_showPos;

		m_imgClick.SetActive(false);
		m_txtEnd.SetActive(false);

		// The object is deactivated, so Update stays idle until ShowPage reactivates it.
		this.gameObject.SetActive(false);
	}

	void OnEscFunc(){
	}

	void ActivePage(){
		BackKeyScript.GetManager().SetBack(this.gameObject, false);
		this.gameObject.SetActive(true);
	}

	void InactivePage(){
		this.gameObject.SetActive(false);
		BackKeyScript.GetManager().Restore(this.gameObject);
	}

	public void ShowPage(){
		SetAction(0);
		ActivePage();
	}

	void SetAction(int _index){
		m_index = _index;
		m_action = m_listAction[m_index];
		// Unscaled time is used because the touch steps set timeScale to 0.
		m_actionTime = Time.unscaledTime + m_action.delay;

		switch(m_action.action){
		case eAction.WaitTouchForInverse:
			m_imgClick.gameObject.SetActive(true);
			Time.timeScale = 0f;
			break;

		case eAction.EndTutorial:
			m_txtEnd.SetActive(true);
			break;
		}
	}

	void Update(){
		float time = Time.unscaledTime;

		switch(m_action.action){
		case eAction.Wait:
			if(time >= m_actionTime){
				SetAction(m_index + 1);
			}
			break;

		case eAction.MoveRight:
			Player.inst().SetDirHorz(1f);		// MoveRight
			// The move is applied once, and the state advances in the same frame.
			SetAction(m_index + 1);
			break;

		case eAction.WaitTouchForInverse:
			if(Input.GetMouseButtonDown(0)){
				SoundObj.inst().PlaySound(eSounds.Game_Click);
				Player.inst().InverseDirHorz();
				Time.timeScale = 1f;
				m_imgClick.gameObject.SetActive(false);
				SetAction(m_index + 1);
			}
			break;

		case eAction.EndTutorial:
			// EndTutorial never calls SetAction, so the index never runs past the list. After the
			// reload, PanelScore sees the flag at 0 and shows the normal panels.
			if(time >= m_actionTime){
				PlayerData.inst().m_tutorialShow = 0;
				PlayerData.inst().SaveData();
				SceneMgr.inst().LoadScene(eScene.SceneGame);
			}
			break;
		}
	}
}
