// Stand-in for the Android native plugin: SA_Singleton<T>, the base of its MonoBehaviour singletons.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>();
                if (s_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<T>();
                }
            }
            return s_instance;
        }
    }

    // True once the instance was made and then destroyed; false before one was ever made.
    public static bool IsDestroyed
    {
        get { return !ReferenceEquals(s_instance, null) && s_instance == null; }
    }
}
