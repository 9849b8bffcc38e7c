// A stand-in for the Unity engine: time, keys, saved values and scene loading, as the scripts in
// src/ call them. The host (Engine) sets the time and the keys held in each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The frame's length times timeScale.</summary>
        public static float deltaTime { get; internal set; }

        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Space,
        Return,
        Escape,
        UpArrow,
        LeftArrow,
        RightArrow,
        A,
        D,
        M,
        P,
        W,
        X,
        Z,
        Mouse0
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);

        /// <summary>Button 0 is the left button, held as KeyCode.Mouse0.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && GetKeyDown(KeyCode.Mouse0);
    }

    /// <summary>Saved values, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public class AsyncOperation
    {
        internal bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A scene loads at the end of the frame, through the builder registered for its name.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadAtEndOfFrame(sceneName, null);

        public static void LoadScene(int sceneBuildIndex) => Engine.LoadAtEndOfFrame(Engine.SceneName(sceneBuildIndex), null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.LoadAtEndOfFrame(sceneName, operation);
            return operation;
        }
    }
}
