// Stand-in for LeanTween (tweening library): a small replacement that really tweens, driven by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub knows only these four easings; LeanTween itself defines many more, such as cubic,
/// elastic and bounce.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInQuad,
    easeInOutQuad
}

public class LeanTween : MonoBehaviour
{
    static LeanTween s_inst;

    List<LTDescr> m_tweens = new List<LTDescr>();

    public static void init()
    {
        if (s_inst != null)
            return;
        GameObject go = new GameObject("~LeanTween");
        DontDestroyOnLoad(go);
        s_inst = go.AddComponent<LeanTween>();
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, from, to, time, false));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Add(new LTDescr(gameObject, gameObject.transform.localPosition.y, to, time, true));
    }

    public static void cancel(GameObject gameObject)
    {
        if (s_inst == null)
            return;
        foreach (LTDescr tween in s_inst.m_tweens)
        {
            if (tween.m_go == gameObject)
                tween.m_done = true;
        }
        s_inst.m_tweens.RemoveAll(t => t.m_done);
    }

    static LTDescr Add(LTDescr tween)
    {
        init();
        s_inst.m_tweens.Add(tween);
        return tween;
    }

    // A tween started by a callback during this loop first moves next frame.
    void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr tween in m_tweens.ToArray())
        {
            if (tween.m_done)
                continue;
            if (tween.m_go == null)
                tween.m_done = true;
            else
                tween.Advance(dt);
        }
        m_tweens.RemoveAll(t => t.m_done);
    }
}

public class LTDescr
{
    internal GameObject m_go;
    internal bool m_done;
    bool m_moveLocalY;
    float m_from;
    float m_to;
    float m_time;
    float m_passed;
    LeanTweenType m_ease = LeanTweenType.linear;
    Action<float> m_onUpdate;
    Action<float, object> m_onUpdateParam;
    object m_updateParam;
    Action m_onComplete;
    Action<object> m_onCompleteParam;
    object m_completeParam;

    internal LTDescr(GameObject go, float from, float to, float time, bool moveLocalY)
    {
        m_go = go;
        m_from = from;
        m_to = to;
        m_time = time;
        m_moveLocalY = moveLocalY;
    }

    public LTDescr setEase(LeanTweenType ease)
    {
        m_ease = ease;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        m_onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<float, object> onUpdate, object param)
    {
        m_onUpdateParam = onUpdate;
        m_updateParam = param;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        m_onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete, object param)
    {
        m_onCompleteParam = onComplete;
        m_completeParam = param;
        return this;
    }

    internal void Advance(float dt)
    {
        m_passed += dt;
        bool finished = m_passed >= m_time;
        float value = finished ? m_to : m_from + (m_to - m_from) * Ease(m_passed / m_time);

        if (m_moveLocalY)
        {
            Vector3 pos = m_go.transform.localPosition;
            pos.y = value;
            m_go.transform.localPosition = pos;
        }
        if (m_onUpdate != null)
            m_onUpdate(value);
        if (m_onUpdateParam != null)
            m_onUpdateParam(value, m_updateParam);

        if (finished && !m_done)
        {
            m_done = true;
            if (m_onComplete != null)
                m_onComplete();
            if (m_onCompleteParam != null)
                m_onCompleteParam(m_completeParam);
        }
    }

    float Ease(float t)
    {
        switch (m_ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            default: return t;
        }
    }
}
