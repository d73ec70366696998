/*
 * Makes a UI Text fade in and out on a loop. OnEnable caches the Text and its color and starts it
 * fully transparent. Update ramps the alpha over m_fadeTime seconds, then flips the direction and
 * restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class csTextFlicker : MonoBehaviour {


    public float m_fadeTime = 0.5f;

	Color m_textColor;

	float m_timer = 0;

	bool m_isFadeIn = true;

	Text m_text;

	// Use this for initialization

	void OnEnable () {

		m_text = this.GetComponent<Text> ();
		m_textColor = m_text.color;
		m_timer = 0;
		m_isFadeIn = true;

		SetTextAlpha (0);
	}

	void SetTextAlpha(float  rate){


		if (m_isFadeIn) {

			m_textColor.a = rate;

		}else{

			m_textColor.a = 1-rate;
		}

		m_text.color = m_textColor;
	}
	// Update is called once per frame
	void Update () {

		m_timer += Time.deltaTime;

		float rate = m_timer / m_fadeTime;

		if(rate >=1){

			rate = 1;
		}

		SetTextAlpha (rate);

		if(rate >= 1){

			m_isFadeIn = !m_isFadeIn;
			m_timer = 0;
		}
	}
}
