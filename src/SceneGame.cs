/*
 * Scene controller that moves the game through its states. It starts in Init in Awake, goes to
 * Tutorial or Ready in Start, and then to Play, Pause or AskContinue as other code calls SetState.
 * Entering a state sets the pause image, starts countdown messages, and sets the time scale and
 * this object's active flag. Pause and AskContinue freeze time and deactivate the object, and Play
 * restores both. A coroutine forces a garbage collection every five seconds.
 */
using UnityEngine;
using System.Collections;

public class SceneGame : csState<eSceneState> {
    private static SceneGame _inst = null;

    public static SceneGame inst()
    {
        return _inst;
    }

    void OnDestroy()
    {
        _inst = null;
    }

    void Awake()
    {
        _inst = this;
        // Global data is started and the back-key stack cleared here in Awake, before any Start
        // method uses them.
        csSingleton<GlobalData>.inst().Startup();
        BackKeyScript.GetManager().Reset();
        // Set on the field directly rather than through SetState; Init has no case in OnSetState.
        m_State = eSceneState.Init;
    }
    void Start()
    {
        BackKeyScript.GetManager().SetBack(this.gameObject, true);

        Analytics.Send_Play_GameStart();

        PlayerData.inst().SaveData();

        // A positive tutorial flag opens the tutorial panel instead of the start message.
        if (PlayerData.inst().m_tutorialShow > 0)
        {
            SetState(eSceneState.Tutorial);
            PanelTutorial.inst().ShowPage();
        }
        else
        {
            SetState(eSceneState.Ready);
        }

        System.GC.Collect();

        StartCoroutine(crGC());
    }

    void OnEscFunc()
    {
        // The back key only acts during play, where it goes through the continue popup's No
        // handler.
        if (m_State == eSceneState.Play)
        {
            PopupContinue.inst().OnBtnNo();
        }
    }

    protected override void OnSetState()
    {
        switch(m_State)
        {
            case eSceneState.Ready:
                PanelScore.inst().SetPauseImage(false);
                StartGame.inst().MsgStartGame();
                break;

            case eSceneState.ReadyCount:
                PanelScore.inst().SetPauseImage(false);
                StartGame.inst().MsgCountGo();
                break;

            case eSceneState.Play:
                // Reactivates the scene object that Pause or AskContinue switched off.
                gameObject.SetActive(true);
                PanelScore.inst().SetPauseImage(false);
                Time.timeScale = 1.0f;
                break;

            case eSceneState.AskContinue:
                GameCamera.inst().ResetToStartPosition();
                gameObject.SetActive(false);
                PanelScore.inst().SetPauseImage(true);
                // A zero time scale freezes scaled time and physics; StartGame counts in unscaled
                // time, so its countdown still runs.
                Time.timeScale = 0.0f;
                break;

            case eSceneState.Pause:
                GameCamera.inst().ResetToStartPosition();
                gameObject.SetActive(false);
                PanelScore.inst().SetPauseImage(true);
                Time.timeScale = 0.0f;
                break;
        }
    }

    public bool IsState(eSceneState _state)
    {
        return m_State.Equals(_state);
    }

    public bool IsReady()
    {
        return m_State == eSceneState.Ready;
    }

    public bool IsPlaying()
    {
        return m_State == eSceneState.Play;
    }

    IEnumerator crGC()
    {
        // One WaitForSeconds object is reused for every wait.
        WaitForSeconds wfs = new WaitForSeconds(5.0f);
        while(true)
        {
            yield return wfs;
            System.GC.Collect();
        }
    }
}
