/*
 * Shows a pause popup, held as a single static instance, that moves itself to m_showPos and hides
 * in Awake; ShowPage pauses the game and registers with the back-key manager, then Yes resumes
 * through a ready countdown while No (and OnEscFunc) resumes play and sets the player dying.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPause : MonoBehaviour
{
 
    RectTransform m_rt = null;
    //보여질 위치
    [SerializeField]
    Vector2 m_showPos = Vector2.zero;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so inst() returns null outside that span.
    /// </summary>
    static PopupPause _inst = null;

    public static PopupPause inst()
    {
        return _inst;
    }
    void OnDestroy()
    {
        _inst = null;
    }
 
    void Awake()
    {
        //inst()를 사용하려면 awake를 사용해야함
        _inst = this;
        m_rt = GetComponent<RectTransform>();
        m_rt.anchoredPosition = m_showPos;
        gameObject.SetActive(false);
    }
  
    public void OnBtnYes()
    {
        InactivePage();
        SceneGame.inst().SetState(eSceneState.ReadyCount);
    }
    public void OnBtnNo()
    {
        InactivePage();
        SceneGame.inst().SetState(eSceneState.Play);
        Player.inst().SetState(Player.eState.Dying);
    }

    private void OnEscFunc()
    {
        OnBtnNo();
    }
    void ActivePage()
    {
        BackKeyScript.GetManager().SetBack(gameObject, false);
        gameObject.SetActive(true);

    }
    void InactivePage()
    {
        gameObject.SetActive(false);
        BackKeyScript.GetManager().Restore(gameObject);
    }
    public void ShowPage()
    {
        // Only acts while playing, so calling it again while paused does nothing.
        if (!SceneGame.inst().IsPlaying())
            return;
        SceneGame.inst().SetState(eSceneState.Pause);
        ActivePage();
    }
}
