/*
 * On enable and every LateUpdate, aims the object at the main camera, then copies that camera's
 * local rotation.
 */
using UnityEngine;

public class csLookAtCamera : MonoBehaviour {
	Transform m_tr;

	void Awake() { 
		m_tr = GetComponent<Transform>();
	}

	void OnEnable() { 
		LookAtCamera();
	}

	void LookAtCamera() { 
		Transform trCam = Camera.main.transform;
		m_tr.LookAt(trCam);
		m_tr.localRotation = trCam.localRotation;
	}

	void LateUpdate() { 
		LookAtCamera();
	}
}
