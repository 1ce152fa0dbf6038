// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI), which can't run here: plain objects,
// the player loop (Awake, Start, Update, LateUpdate, coroutines), scenes by build index and PlayerPrefs kept in a file.
// Only what the scripts call, plus the host's part: Application.scenes and Application.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// Only a null reference tests false here; in Unity, an object that has been destroyed also
        /// tests false.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        // Clones a GameObject with a copy of each component's fields; a clone that is active wakes at once.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var clone = new GameObject(source.name + "(Clone)");
            clone.activeSelf = source.activeSelf;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // Only the root object's components are copied; Unity's Instantiate also clones the
            // original's children.
            foreach (var c in source.components)
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                copy.awoken = copy.started = false;
                clone.components.Add(copy);
            }
            Application.Wake();
            return clone;
        }
    }

    public class GameObject : Object
    {
        public bool activeSelf { get; internal set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Application.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            bool waking = value && !activeSelf;
            activeSelf = value;
            if (waking) Application.Wake();
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        // The first object of that name that is active in hierarchy, as Unity's GameObject.Find.
        public static GameObject Find(string name) => Application.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, where Unity's StartCoroutine returns a Coroutine. In both, the routine
        /// runs to its first yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Application.Step(routine);
    }

    public class Transform : Component, IEnumerable<Transform>
    {
        public Vector3 position;
        public Quaternion rotation;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);
        /// <summary>
        /// Only the turn about the vertical axis is kept and x and z are ignored, whereas Unity
        /// rotates about all three axes.
        /// </summary>
        public void Rotate(float x, float y, float z) => rotation = Quaternion.Euler(0, rotation.eulerAngles.y + y, 0);
        public IEnumerator<Transform> GetEnumerator() => children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt(Dot(a - b, a - b));
    }

    // Cars drive on flat ground: a rotation here is a turn about the vertical axis, in degrees.
    public struct Quaternion
    {
        private float yaw;
        /// <summary>
        /// Only the y angle is kept, brought into 0 to 360 degrees, so −30 becomes 330; Unity's
        /// Quaternion holds a full 3D rotation.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { yaw = ((y % 360) + 360) % 360 };
        public Vector3 eulerAngles => new Vector3(0, yaw, 0);
        public static Quaternion LookRotation(Vector3 forward) => Euler(0, (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float turn = ((b.yaw - a.yaw + 540) % 360) - 180;
            return Euler(0, a.yaw + turn * Math.Clamp(t, 0, 1), 0);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = q.yaw * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) + v.z * Math.Sin(r)), v.y, (float)(v.z * Math.Cos(r) - v.x * Math.Sin(r)));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class Sprite : Object { }
    public class AudioSource : Behaviour { public bool mute; }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Picks the first active object that has a Camera component, where Unity's Camera.main
        /// looks for an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Application.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.gameObject.activeInHierarchy);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        // A power of two, so game time adds up exactly.
        public const float frameTime = 1f / 32;
        public static float timeScale = 1, deltaTime, time;
        public static int frameCount;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug { public static void ClearDeveloperConsole() { } }
    public static class Screen { public static int sleepTimeout; }
    public static class SleepTimeout { public const int NeverSleep = -1; }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public static class SystemInfo { public static DeviceType deviceType = DeviceType.Desktop; }

    // Kept in a file in the working folder, so money, unlocks and settings outlast a run, as on a phone.
    public static class PlayerPrefs
    {
        private const string file = "playerprefs.txt";
        private static readonly Dictionary<string, string> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out var value) ? int.Parse(value) : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static string GetString(string key) => prefs.TryGetValue(key, out var value) ? value : "";
        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
        }
        public static void DeleteAll() { prefs.Clear(); File.Delete(file); }
    }

    public static class Application
    {
        // The host registers each scene's builder here by build index.
        public static List<Action> scenes = new List<Action>();
        public static int loadedLevel = -1;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(IEnumerator routine, float until, int frame)> routines = new List<(IEnumerator, float, int)>();
        private static int levelToLoad = -1;
        private static bool building;

        public static void LoadLevel(int index) => levelToLoad = index;
        public static void LoadLevelAsync(int index) => levelToLoad = index;
        public static void Quit() => Send("OnApplicationQuit");

        // One frame: a pending scene load, then Start, Update, coroutines and LateUpdate.
        public static void Frame()
        {
            if (levelToLoad >= 0)
            {
                objects.Clear();
                routines.Clear();
                loadedLevel = levelToLoad;
                levelToLoad = -1;
                building = true;
                scenes[loadedLevel]();
                building = false;
                Wake();
            }
            Time.frameCount++;
            // deltaTime is the fixed 1/32 s scaled by timeScale, unlike Unity, where it is the
            // measured length of the last frame.
            Time.deltaTime = Time.frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var c in Live().Where(c => !c.started)) { c.started = true; Call(c, "Start"); }
            Send("Update");
            foreach (var r in routines.ToArray().Where(r => r.frame < Time.frameCount && r.until <= Time.time))
            {
                routines.Remove(r);
                Step(r.routine);
            }
            Send("LateUpdate");
        }

        // Awake, in creation order, for each component whose object is active in hierarchy and has not woken.
        internal static void Wake()
        {
            if (building) return;
            foreach (var c in Active().Where(c => !c.awoken))
            {
                c.awoken = true;
                Call(c, "Awake");
            }
        }

        // Runs a coroutine to its next yield and keeps it until its wait has passed.
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0), Time.frameCount));
        }

        // The components of the objects active in hierarchy, in creation order; Live is those enabled.
        private static IEnumerable<Component> Active() => objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.ToArray());
        private static IEnumerable<Component> Live() => Active().Where(c => !(c is Behaviour b) || b.enabled);

        private static void Send(string message) { foreach (var c in Live().Where(c => c.started)) Call(c, message); }

        private static void Call(Component c, string message) =>
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }
    public class Button : MonoBehaviour { }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    // Setting isOn to a new value sends onValueChanged, as the scene wires it.
    public class Toggle : MonoBehaviour
    {
        private bool on = true;
        public Action<bool> onValueChanged;
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged?.Invoke(value); }
        }
    }
}
