// Stands in for the Unity engine (not a rebuilt Unity): sprites, camera, sound, time, input, the
// application and scenes, as far as the scripts call them. Nothing is drawn and nothing is heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        // Blank placeholder art: every sprite is one unit square.
        public Bounds bounds = new Bounds { extents = new Vector3(0.5f, 0.5f, 0f) };
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioSource : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        // The project ships no Resources folder.
        public static Object Load(string path) => null;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode
    {
        R,
        Escape
    }

    // Every input is a name that the host holds in a frame, with a value for an axis.
    public static class Input
    {
        internal static Dictionary<string, float> held = new Dictionary<string, float>();
        internal static Dictionary<string, float> before = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => held.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => held.ContainsKey(buttonName) && !before.ContainsKey(buttonName);
        public static bool GetButtonUp(string buttonName) => !held.ContainsKey(buttonName) && before.ContainsKey(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool anyKeyDown => held.Keys.Any(GetButtonDown);
    }

    public static class Application
    {
        public static void Quit() => Engine.Quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
