// Stand-in for the Unity engine (UnityEngine): Camera, Renderer/MeshRenderer, ParticleSystem and AudioSource (logged, not drawn or heard).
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

    // Keeps the settings; nothing is simulated.
    public class ParticleSystem : Component
    {
        public float startSpeed = 5f;
        public float startLifetime = 5f;
        public float startSize = 1f;
        public float emissionRate = 10f;

        // Nothing is simulated, so emitted particles, a fast-forward and a play have nothing to change.
        public void Emit(int count) { }
        public void Simulate(float t) { }
        public void Play() { }
    }

    public class AudioSource : Behaviour
    {
        bool m_playing;

        public bool mute;

        // A sound plays until stopped.
        public bool isPlaying
        {
            get { return m_playing; }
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
            if (!mute)
            {
                Debug.Log("sound: " + gameObject.name);
            }
        }

        public void Stop() { m_playing = false; }

        internal override void OnEngineDisable() { m_playing = false; }

        internal override void OnCloned() { m_playing = false; }
    }
}
