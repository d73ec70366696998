using UnityEngine;

/// <summary>
/// One component of T reached through inst(): the live one, else one found in the scene, else a new
/// GameObject named after T. After the old one is destroyed with its scene, inst() makes a new one.
/// </summary>
public class csSingleton<T> : MonoBehaviour where T : csSingleton<T>
{
    private static T _inst = null;

    protected bool m_bStartup = false;

    public static T inst()
    {
        // Unity's null check: a destroyed component compares equal to null.
        if (_inst == null)
        {
            _inst = FindObjectOfType<T>();
            if (_inst == null)
            {
                _inst = new GameObject(typeof(T).Name).AddComponent<T>();
            }
        }
        return _inst;
    }

    public virtual void Startup()
    {
    }

    protected virtual void OnDestroy()
    {
        if (ReferenceEquals(_inst, this))
        {
            _inst = null;
        }
    }
}
