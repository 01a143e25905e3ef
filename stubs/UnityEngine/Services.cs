// Stand-in for the Unity engine's services, which are not rebuilt here: input set by the host, the
// application, the log, PlayerPrefs kept in a file, cameras, audio sources and animators.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }

    /// <summary>The host sets what the player does: keys pressed this frame, axes, touches.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static int touchCount { get; set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only logs the address here; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            if (quitting != null) quitting();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Log("Error: " + message); }

        public static void LogException(Exception e)
        {
            string trace = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Log(e.GetType().Name + ": " + e.Message + " " + trace);
        }
    }

    /// <summary>Kept in the file named by PLAYERPREFS_FILE (else PlayerPrefs.txt), one "key TAB value" a line.</summary>
    public static class PlayerPrefs
    {
        internal static string loadedFrom;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            if (string.IsNullOrEmpty(path)) path = "PlayerPrefs.txt";
            if (path == loadedFrom) return values;
            loadedFrom = path;
            values = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            return values;
        }

        static void Set(string key, string value)
        {
            // Each Set rewrites the whole file at once in this stub; Unity keeps changes in memory
            // until PlayerPrefs.Save or the application quits.
            Values()[key] = value;
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(loadedFrom, lines);
        }

        static string Get(string key)
        {
            string value;
            return Values().TryGetValue(key, out value) ? value : null;
        }

        public static int GetInt(string key, int defaultValue) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The active, enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>A perspective projection onto Screen.width × Screen.height; z is the depth.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float focal = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(Screen.width / 2f + p.x * focal / p.z, Screen.height / 2f + p.y * focal / p.z, p.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop here, while in Unity it turns false when a clip that
        /// does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Plays nothing in this stub; Unity plays the clip once alongside what is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Float and trigger parameters; a trigger enters the state of its name.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] public string state = "Idle";

        /// <summary>The controller the scene gives it: the behaviours attached to each state.</summary>
        public Dictionary<string, StateMachineBehaviour[]> behaviours = new Dictionary<string, StateMachineBehaviour[]>();

        public void SetFloat(string name, float value) { floats[name] = value; }

        public void SetTrigger(string name)
        {
            // The stub enters the named state at once and calls OnStateEnter before returning,
            // with no controller transitions; Unity only sets the trigger, and the state changes
            // during its own update.
            state = name;
            StateMachineBehaviour[] attached;
            if (behaviours.TryGetValue(name, out attached))
                foreach (StateMachineBehaviour b in attached) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }
    }

    public class Sprite : Object { }
}
