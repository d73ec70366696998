/*
 * Keeps a store page that moves itself to m_showPos and hides in Awake. ShowPage activates it and
 * registers it with BackKeyScript, and OnEscFunc reverses this by restoring the back-key state
 * before deactivating the page.
 */
using UnityEngine;

public class PopupStore : MonoBehaviour {

    private static PopupStore _inst = null;
    public static PopupStore inst()
    {
        return _inst;
    }

    private void OnDestroy()
    {
        _inst = null;
    }

    private RectTransform m_rt;

    [SerializeField]
    private Vector2 m_showPos = Vector2.zero;

    private void Awake()
    {
        _inst = this;

        m_rt = GetComponent<RectTransform>();
        m_rt.anchoredPosition = m_showPos;

        gameObject.SetActive(false);
    }

    private void OnEscFunc()
    {
        InactivePage();
    }

    private void ActivePage()
    {
        gameObject.SetActive(true);
        BackKeyScript.GetManager().SetBack(gameObject, false);

    }

    private void InactivePage()
    {
        BackKeyScript.GetManager().Restore(gameObject);
        gameObject.SetActive(false);
    }

    public void ShowPage()
    {
        ActivePage();
    }
}
