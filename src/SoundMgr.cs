/*
 * Plays and stops AudioSources from an object kept across scene loads, following the saved
 * options. Effects play only when the soundFx option is On and music only when the bgm option is
 * On, while stopping is never gated. Lookups by object name return false or do nothing when no
 * object or AudioSource is found.
 */
using UnityEngine;

public class SoundMgr : csSingleton<SoundMgr>{

	public override void Startup()
	{
		// Repeated Startup calls return early, so DontDestroyOnLoad runs once.
		if (m_bStartup) {
			return;
		}
		
		m_bStartup = true;
		
		DontDestroyOnLoad(this);
	}

	public bool IsPlaying(AudioSource _audio) {
		if (_audio) {
			return _audio.isPlaying;
		}
		return false;
	}

	public bool IsPlaying(string _objname) {
		GameObject go = GameObject.Find(_objname);
		if (go) {
			AudioSource audio = go.GetComponent<AudioSource>();
			return IsPlaying(audio);
		}
		return false;
	}

	public void PlaySoundObject(string _objname) {
		GameObject go = GameObject.Find(_objname);
		if (go) { 
			AudioSource audio = go.GetComponent<AudioSource>();
			PlaySound(audio);
		}
	}

	public void PlaySound(AudioSource _audio) {
		if (GlobalData.inst().m_options.soundFx != (int)eOptionsOnOff.On) {
			return;
		}

		if (_audio) {
			_audio.Play();
		}
	}

	public void StopBgm(AudioSource _audio) {
		if (_audio) { 
			_audio.Stop();
		}
	}

	public void PlayBgm(AudioSource _audio) {
		if (GlobalData.inst().m_options.bgm != (int)eOptionsOnOff.On) {
			return;
		}

		if (_audio) { 
			_audio.Play();
		}
	}

	public void StopSoundObject(string _objname) {
		GameObject go = GameObject.Find(_objname);
		if (go) {
			AudioSource audio = go.GetComponent<AudioSource>();
			if (audio) {
				if (audio.isPlaying) {
					audio.Stop();
				}
			}
		}
	}

}
