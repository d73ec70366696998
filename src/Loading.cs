/*
 * Spinning loading indicator. Each instance registers itself as the static instance and hides
 * itself on Awake. While active, it turns its RectTransform clockwise.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

    private static Loading _inst = null;
    public static Loading inst()
    {
        return _inst;
    }

    void OnDestroy() 
    { 
        _inst = null;
    }

    private RectTransform m_rt;

    private Vector3 m_rot = Vector3.zero;

    void Awake()
    {
        _inst = this;

        m_rt = GetComponent<RectTransform>();

        gameObject.SetActive(false);
    }

	// Update is called once per frame
    void Update ()
    {
        // Subtracting from z turns the indicator clockwise at 90 degrees per second.
        m_rot.z -= Time.deltaTime * 90.0f;
        m_rt.localRotation = Quaternion.Euler(m_rot); 
	}
}
