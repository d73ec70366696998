/*
 * Gaze-driven button for a Cardboard view. The renderer found on Awake is tinted half grey while
 * gazed at and white when gaze leaves. Gaze clicks are only logged, and every LateUpdate asks the
 * Cardboard SDK to update its state.
 */
using UnityEngine;

public class csButton : MonoBehaviour
{

    void Awake()
    {
        m_renderer = GetComponent<Renderer>();
    }

    void Update()
    {
    }

    public void OnGazeAt(bool _gazeAt)
    {

        Debug.Log("GazeAt: " + _gazeAt);


        m_renderer.material.color = (_gazeAt) ? m_colDown : m_colNormal;
    }

    public void OnGazeClick()
    {
        Debug.Log("Click");
    }



    // click process
    public delegate void Callback();
    public System.Action actionClick = delegate { };

    [SerializeField]
    private MonoBehaviour m_target;
    [SerializeField]
    private string m_method = "OnClick";

    public void OnEnter()
    {
    }

    public void OnExit()
    {
    }

    public void OnClick()
    {
    }


    Renderer m_renderer;
    Color m_colNormal = new Color(1, 1, 1);
    Color m_colDown = new Color(0.5f, 0.5f, 0.5f);

    static System.Action tm = null;

    void LateUpdate()
    {
        Cardboard.SDK.UpdateState();
    }
}
