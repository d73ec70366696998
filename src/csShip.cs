using UnityEngine;

/// <summary>
/// Script on a ship model: its collision radius, the gun muzzle, and the nozzle, fire and shadow
/// parts switched on and off.
/// </summary>
public class csShip : MonoBehaviour
{
    public float m_radius;
    public GameObject m_gunMuzzle;
    public GameObject m_nozzle;
    public GameObject m_fire;
    public GameObject m_shadow;

    void Awake()
    {
        // The radius comes from the model's capsule unless it was set on the prefab.
        if (m_radius <= 0f)
        {
            CapsuleCollider capsule = GetComponentInChildren<CapsuleCollider>();
            if (capsule)
                m_radius = capsule.radius;
        }
    }

    public void EnableCollider(bool _enable)
    {
        Collider[] colliders = GetComponentsInChildren<Collider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = _enable;
        }
    }

    public void SetColor(Color _color)
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.color = _color;
        }
    }

    // The model's own offset under its holder; Player shakes the ship with it.
    public void SetLocalPosition(Vector3 _pos)
    {
        transform.localPosition = _pos;
    }

    public void RotationXY(float _x, float _y)
    {
        transform.localRotation = Quaternion.Euler(_x, _y, 0f);
    }

    public void NozzleOnOff(bool _on)
    {
        if (m_nozzle)
            m_nozzle.SetActive(_on);
    }

    public void FireOnOff(bool _on)
    {
        if (m_fire)
            m_fire.SetActive(_on);
    }

    public void ShadowOnOff(bool _on)
    {
        if (m_shadow)
            m_shadow.SetActive(_on);
    }

    public void NozzleSize(float _size)
    {
        if (m_nozzle)
            m_nozzle.transform.localScale = Vector3.one * _size;
    }
}
