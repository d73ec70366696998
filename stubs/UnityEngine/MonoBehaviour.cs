// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with coroutines and Invoke, yield instructions, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_enableCalled;
        internal bool m_started;
        internal bool m_startQueued;

        internal override void Sync() { EngineHost.SyncBehaviour(this); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_gameObject == null || !m_gameObject.activeInHierarchy || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            EngineHost.s_coroutines.Add(co);
            co.Step();
            return co;
        }

        // Invoke timers run on scaled time.
        public void Invoke(string methodName, float time)
        {
            EngineHost.s_invokes.Add(new EngineHost.InvokeTimer { owner = this, method = methodName, due = Time.s_time + time, repeat = -1f });
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    // A running coroutine. The wait state (frame, deadline) is kept here, so one WaitForSeconds
    // instance may be yielded many times.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;

        int m_waitFrame;
        double m_deadline = double.NegativeInfinity;
        Coroutine m_child;
        AsyncOperation m_op;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }

        internal void Stop()
        {
            m_done = true;
            EngineHost.s_coroutines.Remove(this);
        }

        internal bool Ready
        {
            get
            {
                if (Time.frameCount <= m_waitFrame)
                {
                    return false;
                }
                if (m_child != null && !m_child.m_done)
                {
                    return false;
                }
                if (m_op != null && !m_op.isDone)
                {
                    return false;
                }
                return Time.s_time + 1e-6 >= m_deadline;
            }
        }

        // Runs the routine up to its next yield.
        internal void Step()
        {
            bool more;
            EngineHost.s_callDepth++;
            try
            {
                more = m_routine.MoveNext();
            }
            catch (Exception e)
            {
                EngineHost.Report(e);
                more = false;
            }
            finally
            {
                EngineHost.EndCall();
            }
            if (!more || m_done)
            {
                Stop();
                return;
            }
            object y = m_routine.Current;
            m_waitFrame = Time.frameCount;
            m_deadline = double.NegativeInfinity;
            m_child = null;
            m_op = null;
            if (y is WaitForSeconds w)
            {
                m_deadline = Time.s_time + w.m_Seconds;
            }
            else if (y is Coroutine c)
            {
                m_child = c;
            }
            else if (y is IEnumerator e)
            {
                m_child = m_owner.StartCoroutine(e);
            }
            else if (y is AsyncOperation op)
            {
                m_op = op;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is ignored in this stub, unlike Unity, whose TooltipAttribute keeps it in its
        /// tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Both bounds are ignored in this stub, unlike Unity, whose RangeAttribute keeps them in
        /// its min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only one required type can be given here, unlike Unity, which also has constructors
        /// taking two and three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
