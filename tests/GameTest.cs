// Base of the tests: each test starts the example host with its own PlayerPrefs file, drives it
// with the example's commands and reads the game's log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> Log = new List<string>();
        readonly string m_prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".prefs");

        protected GameTest()
        {
            Debug.LogWritten += Log.Add;
        }

        public void Dispose()
        {
            Debug.LogWritten -= Log.Add;
            File.Delete(m_prefs);
            Assert.Empty(EngineHost.Exceptions);
        }

        // Starts the game at the login scene; a second call is a restart on the same saved data.
        // Each start is a new process on a device, so no static callback keeps a handler of an
        // object from the run before.
        protected void Start()
        {
            foreach (Type type in typeof(GlobalData).Assembly.GetTypes())
            {
                if (type.Namespace != null || type.ContainsGenericParameters)
                    continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Delegate callbacks = field.FieldType.IsSubclassOf(typeof(Delegate)) ? (Delegate)field.GetValue(null) : null;
                    if (callbacks == null)
                        continue;
                    foreach (Delegate handler in callbacks.GetInvocationList())
                    {
                        if (handler.Target is UnityEngine.Object)
                            callbacks = Delegate.Remove(callbacks, handler);
                    }
                    field.SetValue(null, callbacks);
                }
            }
            Host.Start(m_prefs);
        }

        protected string Run(params string[] commands)
        {
            string output = "";
            foreach (string command in commands)
                output += Host.Execute(command);
            return output;
        }

        // Rests the gaze on a button or toggle until it clicks, then looks away.
        protected void Click(string name)
        {
            string r = Run("gaze " + name, "wait 1", "gaze");
            Assert.True(r == "", r + string.Join("\n", Log.GetRange(Math.Max(0, Log.Count - 40), Math.Min(40, Log.Count))));
        }

        protected static string Scene { get { return Application.loadedLevelName; } }

        protected static string TextOf(string name)
        {
            return Host.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        }

        protected static bool Shown(string name)
        {
            return Host.Find(name).activeInHierarchy;
        }

        protected void ToLobby()
        {
            Start();
            Run("wait 4");
            Click("m_btnStartGame");
            Assert.Equal("SceneLobby", Scene);
        }

        // From the lobby into the game scene's start countdown.
        protected void ToCountdown()
        {
            ToLobby();
            Run("wait 2");
            Click("m_btnStart");
            Run("wait 1.2");
            Assert.Equal("SceneGame", Scene);
        }

        // From the lobby through the countdown, into a playing run.
        protected void ToRun()
        {
            ToCountdown();
            Run("wait 4.5");
            Assert.True(SceneGame.inst().IsPlaying());
        }
    }
}
