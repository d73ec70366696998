/*
 * Floating score label. SetScore places it and shows the score with a plus sign. It then drifts
 * up, and along negative z at half that rate, and hides itself one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class csItemScore : MonoBehaviour
{
    public Text m_Text;
    public float m_speed = 1.0f;

    private Transform m_tr;
    private float m_endTime;

    void OnEnable()
    {
        if (!m_tr)
        {
            m_tr = GetComponent<Transform>();
        }
        
    }

    public void SetScore (Vector3 _pos, int _score)
    {
        m_tr.position = _pos;
        m_endTime = Time.time + 1.0f;
        // A score of 5 shows as +5.
        m_Text.text = "+" + _score;
    }

	// Update is called once per frame
	void Update ()
    {
        float len = m_speed * Time.deltaTime;
        // Moves len up and half of len along negative z each frame.
        m_tr.Translate(0, len, -len/2.0f);

        if (Time.time >= m_endTime)
        {
            gameObject.SetActive(false);
        }
	}
}
