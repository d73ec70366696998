// The example host (it plays the part of the Unity editor's scenes and player loop): starts the
// game at SceneLogin and runs the player's commands: wait, gaze, tap, tilt, back, show.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Host
    {
        static float s_tilt;
        static GameObject s_gazed;

        public static void Start(string prefsFile)
        {
            EngineHost.Reset();
            if (prefsFile != null)
                PlayerPrefs.FilePath = prefsFile;
            Random.InitState(1);
            s_tilt = 0f;
            s_gazed = null;
            EngineHost.SceneBuilder = Scenes.Build;
            Prefabs.Register();
            EngineHost.LoadSceneNow("SceneLogin");
        }

        public static string Execute(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "";

            float value;
            switch (words[0])
            {
                case "wait":
                    if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        break;
                    int frames = Mathf.RoundToInt(value * 60f);
                    for (int i = 0; i < frames; i++)
                        Step();
                    return "";

                case "gaze":
                    if (words.Length > 2)
                        break;
                    if (words.Length == 1)
                        LookAway();
                    else if (!Gaze(words[1]))
                        return "no button " + words[1] + "\n";
                    Step();
                    return "";

                case "tap":
                    Input.PressMouseButton(0);
                    Step();
                    return "";

                case "tilt":
                    if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        break;
                    s_tilt = value;
                    return "";

                case "back":
                    Input.PressKey(KeyCode.Escape);
                    Step();
                    return "";

                case "show":
                    return Show();
            }
            return "unknown command\n";
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Scenes.Roots)
            {
                if (root == null)
                    continue;
                GameObject go = Find(root.transform, name, false);
                if (go != null)
                    return go;
            }
            return GameObject.Find(name);
        }

        // One frame, with the head rolled as the player holds it; the gaze leaves a button that
        // is gone or hidden, as the Cardboard pointer does when its ray stops hitting it.
        static void Step()
        {
            if (!ReferenceEquals(s_gazed, null) && s_gazed == null)
                s_gazed = null;
            else if (s_gazed != null && !s_gazed.activeInHierarchy)
                LookAway();

            CardboardHead head = CardboardHead.inst();
            if (head != null)
                head.m_rotZ = s_tilt;
            EngineHost.Frame();
        }

        static void LookAway()
        {
            if (s_gazed != null)
                csSingleton<Reticle>.inst().SetTargetObject(s_gazed, false);
            s_gazed = null;
        }

        // The gaze moves within the next frame, so that frame and a second of waiting click it.
        static bool Gaze(string name)
        {
            GameObject go = null;
            foreach (GameObject root in Scenes.Roots)
            {
                if (root == null)
                    continue;
                go = Find(root.transform, name, true);
                if (go != null)
                    break;
            }
            if (go == null)
                return false;

            LookAway();
            csSingleton<Reticle>.inst().SetTargetObject(go, true);
            s_gazed = go;
            return true;
        }

        // Depth first, in scene order; with onlyButtons, an active object holding a Button or Toggle.
        static GameObject Find(Transform t, string name, bool onlyButtons)
        {
            if (t == null)
                return null;
            GameObject go = t.gameObject;
            if (go.name == name)
            {
                if (!onlyButtons)
                    return go;
                if (go.activeInHierarchy && (go.GetComponent<Button>() != null || go.GetComponent<Toggle>() != null))
                    return go;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject found = Find(t.GetChild(i), name, onlyButtons);
                if (found != null)
                    return found;
            }
            return null;
        }

        static string Show()
        {
            var sb = new StringBuilder();
            sb.Append("scene ").Append(Application.loadedLevelName).Append('\n');
            foreach (GameObject root in Scenes.Roots)
            {
                if (root != null)
                    Show(root.transform, sb);
            }
            return sb.ToString();
        }

        static void Show(Transform t, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy)
                return;

            Text text = go.GetComponent<Text>();
            if (text != null)
                sb.Append("text ").Append(go.name).Append(": ").Append((text.text ?? "").Replace("\n", "\\n")).Append('\n');
            Button button = go.GetComponent<Button>();
            if (button != null)
                sb.Append("button ").Append(go.name).Append(" interactable=").Append(Bool(button.interactable)).Append('\n');
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
                sb.Append("toggle ").Append(go.name).Append(" interactable=").Append(Bool(toggle.interactable))
                    .Append(" isOn=").Append(Bool(toggle.isOn)).Append('\n');

            for (int i = 0; i < t.childCount; i++)
                Show(t.GetChild(i), sb);
        }

        static string Bool(bool b)
        {
            return b ? "true" : "false";
        }
    }
}
