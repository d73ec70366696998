/*
 * Maps each eScene member to a scene name, and loads or identifies scenes by that name through
 * Unity's level API. The constructor registers the shared instance, fills the map, then stores the
 * scene loaded at that moment in m_Scene. Every name lookup goes through GetSceneName.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneMgr {
	public eScene m_Scene = eScene.Max;
	Dictionary<eScene, string> m_dicScene = new Dictionary<eScene, string>();
	private static SceneMgr _inst = null;

	public SceneMgr() {
		_inst = this;

		// Every value below Max maps to its own member name, e.g. SceneLobby to "SceneLobby", so
		// each scene must be built under exactly that name.
		int iCount = (int)eScene.Max;
		for(int i = 0; i < iCount; i++) {
			eScene es = (eScene)i;
			string str = es.ToString();
			try {
				m_dicScene.Add(es, str);
			} catch(System.Exception e) {
				Logger.Log("invalid scene: " + str + " msg:" + e.Message, 2);
				GlobalData.inst().ApplicationQuit();
			}
		}

		// m_Scene is assigned only here; LoadScene does not change it.
		m_Scene = CurrentScene;
	}
	
	public static SceneMgr inst() { return _inst; }

	public AsyncOperation LoadSceneAsync(eScene _scene) {
		string strSceneName = GetSceneName(_scene);
		Logger.Log("scene async " + strSceneName, 0);
		AsyncOperation ao = Application.LoadLevelAsync(strSceneName);
		return ao;
	}

	public void LoadScene(eScene _scene) {
		string strScene = GetSceneName(_scene);
		HelpUtil.ClearGameObjectCache();
		Logger.Log("scene Clear", 0);
		Application.LoadLevel(strScene);
	}

	public bool IsScene(eScene _scene) {
		string name = Application.loadedLevelName;
		string strSceneName = GetSceneName(_scene);
		if(strSceneName.Equals(name)) {
			return true;
		}
		return false;
	}

	public eScene CurrentScene { get {
			string name = Application.loadedLevelName;

			int iCount = (int)eScene.Max;
			for(int i = 0; i < iCount; i++) {
				eScene es = (eScene)i;
				string strSceneName = GetSceneName(es);
				if (strSceneName == name) {
					return es;
				}
			}

			Logger.Log("current-scene is invalid." + name, 2);
			// Max signals that the loaded level matches no member.
			return eScene.Max;
		}
	}

	string GetSceneName(eScene _scene) {
		string strSceneName = string.Empty;
		// On a miss TryGetValue leaves null, which is returned after the quit request.
		if(false == m_dicScene.TryGetValue(_scene, out strSceneName)) { 
			Logger.Log("invalid scene: " + _scene.ToString(), 2);
			GlobalData.inst().ApplicationQuit();
		}
		return strSceneName;
	}
	
}
