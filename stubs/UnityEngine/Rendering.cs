// Stand-in for the Unity engine (UnityEngine): Camera, Renderer/MeshRenderer, ParticleSystem and AudioSource (logged, not drawn or heard).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float m_aspect = -1f;

        public float aspect
        {
            get { return m_aspect > 0f ? m_aspect : (float)Screen.width / Screen.height; }
            set { m_aspect = value; }
        }

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                    first = first ?? (c.enabled ? c : null);
                }
                return first;
            }
        }
    }

    public class Renderer : Component
    {
        Material m_material;
        bool m_instanced;

        public bool enabled = true;

        // The renderer's own copy of its material, made on first use.
        public Material material
        {
            get
            {
                if (!m_instanced)
                {
                    Material source = m_material ?? new Material { name = "Default-Material" };
                    m_material = new Material(source) { name = source.name + " (Instance)" };
                    m_instanced = true;
                }
                return m_material;
            }
            set
            {
                m_material = value;
                m_instanced = true;
            }
        }

        // A clone refers to the original's material until it asks for its own copy.
        internal override void OnCloned() { m_instanced = false; }
    }

    public class MeshRenderer : Renderer
    {
    }

    // Keeps the settings and a particle count; nothing is simulated.
    public class ParticleSystem : Component
    {
        bool m_playing;

        public float startSpeed = 5f;
        public float startLifetime = 5f;
        public float startSize = 1f;
        public float emissionRate = 10f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float time;
        public int particleCount { get; private set; }

        public bool isPlaying { get { return m_playing; } }

        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
        public void Clear() { particleCount = 0; }
        public void Emit(int count) { particleCount += Math.Max(0, count); }

        // Fast-forwards by t seconds and leaves the system paused, as Unity does.
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
            m_playing = false;
        }

        internal override void OnEngineEnable() { m_playing = playOnAwake || m_playing; }
        internal override void OnEngineDisable()
        {
            m_playing = false;
            particleCount = 0;
        }

        internal override void OnCloned()
        {
            m_playing = false;
            particleCount = 0;
        }
    }

    public class AudioSource : Behaviour
    {
        bool m_playing;
        double m_startTime;

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        // Without a clip a sound plays until stopped; with one, for the clip's length unless it loops.
        public bool isPlaying
        {
            get
            {
                if (!m_playing || loop || clip == null || clip.length <= 0f)
                {
                    return m_playing;
                }
                return Time.s_unscaledTime - m_startTime < clip.length;
            }
        }

        // What a device would sound is logged as "sound: <object name>".
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_playing = true;
            m_startTime = Time.s_unscaledTime;
            if (!mute)
            {
                Debug.Log("sound: " + gameObject.name);
            }
        }

        public void Stop() { m_playing = false; }

        internal override void OnEngineEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        internal override void OnEngineDisable() { m_playing = false; }

        internal override void OnCloned() { m_playing = false; }
    }
}
