// Stand-in for the host side of the engine, which has no counterpart in the scripts: the example
// and the tests use this one class to reset the world, build and load scenes, run frames, feed keys,
// axes and the mouse, and read back the GUI draws and log lines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public static List<GuiDraw> Draws { get { return GUI.draws; } }
        public static List<string> Log { get { return Debug.lines; } }
        public static Action<string> OnLog { set { Debug.listener = value; } }
        public static Action<int> SceneBuilder { set { Engine.sceneBuilder = value; } }

        // Clears every object, timer, input and record; the next run starts at time 0.
        public static void Reset(string prefsPath)
        {
            foreach (GameObject g in Engine.objects) g.destroyed = true;
            Engine.Reset();
            Input.Reset();
            Debug.lines.Clear();
            GUI.draws.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            PlayerPrefs.path = prefsPath;
            PlayerPrefs.Reload();
            Random.InitState(1);
        }

        public static void LoadScene(int level) { Engine.LoadNow(level); }

        // A template object outside the scene, as a prefab is: no messages, not found, only cloned.
        public static GameObject Prefab(string name) { return new GameObject(name) { isPrefab = true }; }

        public static void Frame(float seconds) { Engine.Frame(seconds); }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) Engine.Frame(1 / 60f);
        }

        public static void Hold(string key) { Input.held.Add(key); }
        public static void Release(string key) { Input.held.Remove(key); }

        // Holds the key for one frame and lets it go on the next.
        public static void Press(string key)
        {
            Hold(key);
            Engine.Frame(1 / 60f);
            Release(key);
            Engine.Frame(1 / 60f);
        }

        public static void Axis(string name, float value) { Input.axes[name] = value; }

        // x from the left, y from the top, as GUI rectangles are.
        public static void Mouse(float x, float y) { Input.mousePosition = new Vector3(x, Screen.height - y, 0); }

        public static void Click(float x, float y)
        {
            Mouse(x, y);
            Press("mouse 0");
        }
    }
}
