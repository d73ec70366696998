/*
 * Scrolls the mesh's main texture upward by m_speed texture units per second, so the background
 * moves without end. The offset keeps growing for as long as the object lives.
 */
using UnityEngine;

public class csBg : MonoBehaviour
{
    public float m_speed = 0.1f;

    private MeshRenderer m_img;
    private Vector2 m_offset = Vector2.zero;

    void Awake()
    {
        m_img = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        m_offset.y += m_speed * Time.deltaTime;
        m_img.material.SetTextureOffset("_MainTex", m_offset);
    }
}
