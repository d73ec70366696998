/*
 * Full-screen message sequence shown before play: it shows a list of sprites one per second, then
 * switches the scene to Play. MsgStartGame uses the start-game sprites and MsgCountGo the continue
 * countdown sprites. Both reset the index, show the first sprite and activate the object so that
 * Update runs. The timing uses unscaled time, so the sequence keeps going while the time scale is
 * zero. When the list runs out it sets Play, records the play start time only for the start-game
 * sequence, and deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartGame:csState<StartGame.eState>
{
    public enum eState
    {
        None = 0,
        StartGame,
        CountGo,
    }

    public Image m_Image;
    public Sprite[] m_lstImgStartGame;
    public Sprite[] m_lstImgContinueGo;

    private int m_index;
    private float m_nextTime;

    private static StartGame _inst = null;

    public static StartGame inst()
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
        m_index = 0;
        // The image child stays active, and this object's own active flag controls whether the
        // message is seen.
        m_Image.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
    public void MsgStartGame()
    {
        SetState(eState.StartGame);
        m_index = 0;
        SetCurrentMsg();
        gameObject.SetActive(true);
    }
    public void MsgCountGo()
    {
        // Reactivates the scene object, which Pause and AskContinue deactivate.
        SceneGame.inst().gameObject.SetActive(true);
        SetState(eState.CountGo);
        m_index = 0;
        SetCurrentMsg();
        gameObject.SetActive(true);
        Logger.Log("startgame count");
    }
    void SetCurrentMsg()
    {
        float interval = 1.0f;
        float now = Time.unscaledTime;
        switch(m_State)
        {
            case eState.StartGame:
                m_Image.sprite = m_lstImgStartGame[m_index];
                // Each sprite stays up one second: at now = 10.0 the next one is due at 11.0.
                m_nextTime = now + interval;
                break;

            case eState.CountGo:
                m_Image.sprite = m_lstImgContinueGo[m_index];
                m_nextTime = now + interval;
                break;
        }
    }

    void Update()
    {
        float now = Time.unscaledTime;
        Sprite[] sprs = null;

        switch(m_State)
        {
            case eState.StartGame:
                sprs = m_lstImgStartGame;
                break;

            case eState.CountGo:
                sprs = m_lstImgContinueGo;
                break;
        }

        if (sprs != null && now >= m_nextTime)
        {
            // With three sprites, indexes 0, 1 and 2 each show for a second, and reaching 3 ends
            // the sequence.
            m_index++;
            if (m_index < sprs.Length)
            {
                SetCurrentMsg();
            }
            else
            {
                SceneGame.inst().SetState(eSceneState.Play);

                switch (m_State)
                {
                    case eState.StartGame:
                        // Scaled game time, which starts running again once Play sets the time
                        // scale back to 1.
                        Player.inst().PlayStartTime = Time.time;
                        break;

                    case eState.CountGo:
                        break;
                }

                gameObject.SetActive(false);
            }
        }
    }
}
