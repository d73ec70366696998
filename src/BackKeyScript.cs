using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The back key (Escape) sends "OnEscFunc" to the object on top of the back stack. Scenes register
/// themselves as the bottom entry at Start; popups push themselves when shown and Restore when
/// hidden. One manager lives on a DontDestroyOnLoad object.
/// </summary>
public class BackKeyScript : MonoBehaviour
{
    static BackKeyScript m_manager = null;

    List<GameObject> m_stack = new List<GameObject>();

    public static void Init()
    {
        // Unity's null check: the manager is made again once it was destroyed.
        if (m_manager != null)
            return;

        m_manager = FindObjectOfType<BackKeyScript>();
        if (m_manager == null)
        {
            GameObject go = new GameObject("BackKeyScript");
            m_manager = go.AddComponent<BackKeyScript>();
        }
        DontDestroyOnLoad(m_manager.gameObject);
    }

    public static BackKeyScript GetManager()
    {
        if (m_manager == null)
            Init();
        return m_manager;
    }

    public void Reset()
    {
        m_stack.Clear();
    }

    public void SetBack(GameObject _go)
    {
        SetBack(_go, false);
    }

    /// <summary>
    /// _isBase true: _go becomes the bottom entry (a scene), under any popup already shown.
    /// false: _go goes on top (a popup). An object already registered is moved, not doubled.
    /// </summary>
    public void SetBack(GameObject _go, bool _isBase)
    {
        if (_go == null)
            return;

        m_stack.Remove(_go);
        if (_isBase)
            m_stack.Insert(0, _go);
        else
            m_stack.Add(_go);
    }

    /// <summary>
    /// Removes _go and everything registered above it, so the entry below is on top again.
    /// </summary>
    public void Restore(GameObject _go)
    {
        int index = m_stack.LastIndexOf(_go);
        if (index < 0)
            return;
        m_stack.RemoveRange(index, m_stack.Count - index);
    }

    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;

        // Entries destroyed with their scene are dropped.
        while (m_stack.Count > 0 && m_stack[m_stack.Count - 1] == null)
        {
            m_stack.RemoveAt(m_stack.Count - 1);
        }

        if (m_stack.Count > 0)
        {
            m_stack[m_stack.Count - 1].SendMessage("OnEscFunc");
        }
    }
}
