using UnityEngine;

/// <summary>
/// 상태지정 클래스
/// 기본적으로 상태는 State, Subtate 2단계로 지정된다.
/// </summary>
/// <typeparam name="Tstate">상태값 Enum 형식만 가능</typeparam>

public class csState<Tstate> : MonoBehaviour
    where Tstate : struct
{
    [SerializeField]
    protected Tstate m_State;                   // 상태값
    protected float  m_fStateTimer;             // 상태 진행 시간
    [SerializeField]
    protected int    m_SubState;                // 상태가 진행되는 상황별 상태값
    protected float  m_fSubStateTimer;          // 상태 내부의 각 지점별 진행 시간

    /// <summary>
    /// 상태값을 설정한다.
    /// 상태가 설정되면 계속되는 상황에 따라 상속 클래스에 의해 
    /// 지정된 SubState값으로 지속적으로 변화한다
    /// </summary>
    /// <param name="_state">설정할 상태</param>
    public void SetState( Tstate _state )
    {
        // Both timers restart on every call, even when the same state is set again, so re-entering
        // a state restarts its timing.
        m_State = _state;
        m_fStateTimer = 0f;

        // SubState is reset silently here, so OnSetSubState runs only once, after OnSetState,
        // instead of firing before the new state's setup has run.
        this.SetSubState( 0, false );

        this.OnSetState();
        this.OnSetSubState();
    }

    /// <summary>
    /// 현재 상태값을 리턴한다
    /// </summary>
    /// <returns>상태값</returns>
    public Tstate GetState()
    {
        return m_State;
    }

    /// <summary>
    /// 서브 상태값을 지정한다.
    /// </summary>
    /// <param name="_substate">설정할 서브 상태값</param>
    /// <param name="_callOnSetSubState">서브 상태값 설정 후 OnSetSubState를 호출할지 설정</param>
    protected void SetSubState( int _substate, bool _callOnSetSubState = true )
    {
        // Sub-state values are plain ints whose meaning is defined by each subclass; 0 is always
        // the entry sub-state after SetState.
        m_SubState = _substate;
        m_fSubStateTimer = 0f;

        if ( _callOnSetSubState )
        {
            this.OnSetSubState();
        }
    }

    /// <summary>
    /// 상태값 진행시간 갱신
    /// </summary>
    /// <returns>진행시간 리턴.</returns>
    protected float UpdateStateTimer()
    {
        // Accumulates scaled time, so these timers stop while Time.timeScale is zero.
        m_fStateTimer += Time.deltaTime;
        return m_fStateTimer;
    }

    /// <summary>
    /// 서브 상태값 진행시간 갱신
    /// </summary>
    /// <returns>진행시간 리턴.</returns>
    protected float UpdateSubStateTimer()
    {
        m_fSubStateTimer += Time.deltaTime;
        return m_fSubStateTimer;
    }

    // Sub Function interface
    // State, Substate 가 변경될때마다 호출된다.
    // 따라서 서브클래스에서 구현하여 사용
    protected virtual void OnSetState() { }
    /// <summary>
    /// Called after SetState and after each SetSubState unless told not to; subclasses read
    /// m_SubState here.
    /// </summary>
    protected virtual void OnSetSubState() { }
};
