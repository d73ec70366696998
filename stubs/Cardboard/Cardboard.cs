// Stand-in for the Google Cardboard SDK: the SDK object, the device's head (its rotation set by the host from its input) and the gaze reticle.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    static Cardboard s_sdk;

    public static Cardboard SDK
    {
        get
        {
            if (s_sdk == null)
            {
                s_sdk = FindObjectOfType<Cardboard>();
                if (s_sdk == null)
                    s_sdk = new GameObject("Cardboard").AddComponent<Cardboard>();
            }
            return s_sdk;
        }
    }

    public void UpdateState()
    {
    }
}

public class CardboardHead : MonoBehaviour
{
    static CardboardHead s_inst;

    // Head roll in degrees.
    public float m_rotZ;

    public static CardboardHead inst()
    {
        if (s_inst == null)
        {
            s_inst = FindObjectOfType<CardboardHead>();
            if (s_inst == null)
                s_inst = new GameObject("CardboardHead").AddComponent<CardboardHead>();
        }
        return s_inst;
    }
}

public class CardboardReticle : MonoBehaviour
{
    static CardboardReticle s_inst;

    public static CardboardReticle inst()
    {
        if (s_inst == null)
        {
            s_inst = FindObjectOfType<CardboardReticle>();
            if (s_inst == null)
                s_inst = new GameObject("CardboardReticle").AddComponent<CardboardReticle>();
        }
        return s_inst;
    }
}
