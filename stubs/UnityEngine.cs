// Stand-in for the Unity engine (UnityEngine), which can't run here: the members that src/ calls, the
// state that they change, and PlayerLoop, through which the host (example/ or a test) runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // False for null or destroyed, as Unity's own test of an object.
        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        // The object is destroyed at the end of the frame.
        public static void DestroyObject(Object obj)
        {
            if (obj)
                PlayerLoop.toDestroy.Add(obj);
        }

        internal virtual void Destroy()
        {
            // This only marks the object; unlike Unity, which calls OnDestroy on a destroyed
            // script, no OnDestroy is called here.
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Resume(routine);
        }
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // This only sets the flag: unlike Unity, no OnEnable or OnDisable is called, and
            // activeInHierarchy is not modelled.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // Awake waits for the next RunFrame here, while Unity calls Awake inside AddComponent
            // when the object is active.
            if (component is MonoBehaviour script)
                PlayerLoop.scripts.Add(script);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeSelf)
            {
                foreach (Component component in components)
                    if (component is T t)
                        found.Add(t);
                foreach (Transform child in transform.children)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            // Only the object's own flag is checked, so an active object under an inactive parent
            // is found here, unlike Unity, which finds only objects active in the hierarchy.
            return PlayerLoop.objects.Find(o => o.name == name && o.activeSelf);
        }

        // Calls the method on every script of this object; the host delivers clicks (OnMouseDown) so.
        public void SendMessage(string methodName)
        {
            // A method that no script has is skipped silently, while Unity's SendMessage by
            // default logs an error when nothing receives it.
            foreach (Component component in components.ToArray())
                if (component is MonoBehaviour script)
                    PlayerLoop.Call(script, methodName);
        }

        internal override void Destroy()
        {
            base.Destroy();
            foreach (Component component in components)
                component.Destroy();
            foreach (Transform child in transform.children)
                child.gameObject.Destroy();
            PlayerLoop.objects.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 position, localPosition, localScale = Vector3.one;
        public Quaternion rotation, localRotation;

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent)
        {
            // This relinks the hierarchy only; position and localPosition stay unrelated fields,
            // whereas Unity keeps the world position by default and recomputes the local one.
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }

    // Keeps the angles that it was made from.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public class Material : Object
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public Material[] materials;
    }

    public class MeshFilter : Component
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        // The state that Play was last asked for.
        public string stateName;

        public void Play(string stateName)
        {
            this.stateName = stateName;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public float spatialBlend, volume = 1, time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        // Stop also rewinds to the start.
        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }
    }

    public enum ScreenOrientation
    {
        Portrait,
        Landscape
    }

    public static class Screen
    {
        public static ScreenOrientation orientation;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
    }

    public static class Application
    {
        /// <summary>
        /// This is a settable temp folder, so tests can point it elsewhere; Unity's
        /// persistentDataPath is read-only.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistentDataPath");
        // The scene that the host has built, and the one last asked for, which the host builds next.
        public static int loadedLevel;
        public static string levelToLoad;

        public static void LoadLevel(string name)
        {
            levelToLoad = name;
        }

        public static void LoadLevel(int index)
        {
            levelToLoad = index.ToString();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForEndOfFrame
    {
    }

    // Host side: RunFrame runs one frame as Unity's player loop does; UnloadScene destroys every object of
    // the scene before the host builds the next one.
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static List<IEnumerator> waiting = new List<IEnumerator>();

        public static void RunFrame()
        {
            List<IEnumerator> due = waiting;
            waiting = new List<IEnumerator>();
            foreach (MonoBehaviour script in Active())
                if (!script.awoken)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
            foreach (MonoBehaviour script in Active())
                if (script.enabled && !script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            foreach (MonoBehaviour script in Active())
                if (script.enabled && script.started)
                    Call(script, "Update");
            foreach (MonoBehaviour script in Active())
                if (script.enabled && script.started)
                    Call(script, "LateUpdate");
            // Every waiting coroutine resumes after LateUpdate here; in Unity a routine that
            // yielded null resumes after Update and before LateUpdate.
            foreach (IEnumerator routine in due)
                Resume(routine);
            foreach (Object obj in toDestroy)
                obj.Destroy();
            toDestroy.Clear();
            scripts.RemoveAll(script => script.destroyed);
        }

        // Whether a coroutine is still waiting for a later frame.
        public static bool coroutinesRunning
        {
            get { return waiting.Count > 0; }
        }

        public static void UnloadScene()
        {
            foreach (GameObject obj in objects.ToArray())
                obj.Destroy();
            scripts.Clear();
            toDestroy.Clear();
            waiting.Clear();
        }

        static List<MonoBehaviour> Active()
        {
            return scripts.FindAll(script => script && script.gameObject.activeSelf);
        }

        // Runs a coroutine to its next yield; what it yields, null or WaitForEndOfFrame, waits a frame.
        internal static void Resume(IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                    waiting.Add(routine);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }

        // An exception that a script throws is logged and ends that call, as in Unity.
        internal static void Call(MonoBehaviour script, string method)
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                m?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
