/*
 * Holds a scene's sounds keyed by eSounds value and plays them through SoundMgr. Awake indexes the
 * child AudioSources by name, and Start plays the music chosen for the scene SceneMgr recorded.
 * The button and music helpers pick one sound per scene and play nothing where a scene has none.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundObj : MonoBehaviour {
	[SerializeField] Dictionary<int, AudioSource> m_soundList = new Dictionary<int, AudioSource>();

	private static SoundObj _inst = null;

	public static SoundObj inst() { return _inst; }

	void OnDestroy() {
		_inst = null;
	}
	
	// Use this for initialization
	void Awake() {
		_inst = this;

		 AudioSource[] aslist = gameObject.GetComponentsInChildren<AudioSource>();
		 int iCount = aslist.Length;
		 for(int i = 0; i < iCount; i++) {
		 	AudioSource asSound = aslist[i];
		 	// A child counts only if its GameObject name equals an eSounds member; two children
		 	// with the same matching name make Add throw.
		 	int iIndex = GetNameToInt(asSound.name);
		 	if (iIndex >= 0) {
		 		m_soundList.Add(iIndex, asSound);
		 	}
		 }
	}

	// Use this for initialization
	void Start () {
		PlayBgm();
	}

	int GetNameToInt(string _name) {
		int iCount = (int)eSounds.Max;
		for(int i = 0; i < iCount; i++) {
			eSounds s = (eSounds)i;
			string str = s.ToString();
			if (str.Equals(_name)) {
				return i;
			}
		}
		return -1;
	}

	public bool IsPlaying(eSounds _sound) {
		int iIndex = (int)_sound;
		// The indexer throws when no child matched this sound; the check below only catches a
		// destroyed source.
		AudioSource asSound = m_soundList[iIndex];
		if (false == asSound) {
			Logger.Log("invalid sound: " + iIndex, 0);
			return false;
		}

		return SoundMgr.inst().IsPlaying(asSound);
	}

	public void PlaySound(eSounds _sound) {
		int iIndex = (int)_sound;
		PlaySound(iIndex);
	}

	public void PlaySound(int _index) {
		AudioSource asSound = m_soundList[_index];
		if (false == asSound) {
			Logger.Log("invalid sound: " + _index, 0);
			return;
		}

		SoundMgr.inst().PlaySound(asSound);
	}

	AudioSource GetSceneBgm() {
		eScene es = SceneMgr.inst().m_Scene;
		eSounds eSound = eSounds.Max;
		// Scenes other than Lobby and Game keep Max, which is never a key, so TryGetValue yields
		// null and no music plays.
		switch(es) {
		case eScene.SceneLobby:
			eSound = eSounds.Lobby_Bgm;
			break;
		case eScene.SceneGame:
			eSound = eSounds.Game_Bgm;
			break;
		}
		int iIndex = (int)eSound;
		AudioSource as1;
		m_soundList.TryGetValue(iIndex, out as1);
		return as1;
	}


	void PlayBgm() {
		AudioSource as1 = GetSceneBgm();
		if (as1) { 
			SoundMgr.inst().PlayBgm(as1);
		}
	}

	void StopBgm() {
		AudioSource as1 = GetSceneBgm();
		// A null source can be passed on here; SoundMgr.StopBgm ignores it.
		SoundMgr.inst().StopBgm(as1);
	}

	public void BgmOnOff(bool _on) {
		if (_on) {
			PlayBgm();
		} else {
			StopBgm();
		}
	}

	AudioSource GetSceneButton() {
		eScene es = SceneMgr.inst().m_Scene;
		eSounds eSound = eSounds.Max;
		switch(es) {
		case eScene.SceneLobby:
			eSound = eSounds.Lobby_Button;
			break;
		case eScene.SceneGame:
			eSound = eSounds.Game_Button;
			break;
		case eScene.SceneResult:
			eSound = eSounds.Result_Button;
			break;
		}
		int iIndex = (int)eSound;
		AudioSource as1;
		m_soundList.TryGetValue(iIndex, out as1);
		return as1;
	}

	public void PlayButtonSound() {
		AudioSource as1 = GetSceneButton();
		if (as1) { 
			SoundMgr.inst().PlaySound(as1);
		}
	}
}
