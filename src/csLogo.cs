/*
 * Pulses the object's uniform scale forever with LeanTween value tweens. Start grows it from 0 to
 * 1.3 in 0.6 seconds. Each completion flips m_ScaleUp and starts the next tween, so the scale
 * shrinks from 1.3 to 1 over one second, then grows from 1 to 1.3 over half a second, and repeats.
 */
using UnityEngine;

public class csLogo : MonoBehaviour {
	Transform m_tr;
	public LeanTweenType m_tweenUp = LeanTweenType.easeInQuad;
	public LeanTweenType m_tweenDown = LeanTweenType.easeOutQuad;
	Vector3 m_scale = Vector3.one;
	bool m_ScaleUp = true;
	float m_upScale = 1.3f;


	void Awake() {
		m_tr = GetComponent<Transform>();
	}

	void Start() {
		LTDescr ltd = LeanTween.value(gameObject, 0, m_upScale, 0.6f);
		ltd.setEase(m_tweenUp);
		ltd.setOnUpdate(OnTween_Value);
		ltd.setOnComplete(OnTween_Complete);
	}
	
	void OnTween_Value(float _value) {
		m_scale.x = _value;
		m_scale.y = _value;
		m_scale.z = _value;
		m_tr.localScale = m_scale;
	}

	void OnTween_Complete() {
		m_ScaleUp = !m_ScaleUp;
		StartTween();
	}

	void StartTween() {
		LTDescr ltd;
		if (m_ScaleUp) {
			ltd = LeanTween.value(gameObject, 1, m_upScale, 0.5f);
			ltd.setEase(m_tweenUp);
		} else {
			ltd = LeanTween.value(gameObject, m_upScale, 1, 1);
			ltd.setEase(m_tweenDown);
		}
		ltd.setOnUpdate(OnTween_Value);
		ltd.setOnComplete(OnTween_Complete);
	}

}
