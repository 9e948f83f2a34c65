// Stand-in for the Unity engine, which cannot run here: objects, components, behaviours and the
// player loop, with only the members that the project, its example and its tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object equals null and is false in a condition, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        public string name;
        public HideFlags hideFlags;

        public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object && this == (Object)other; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }
        /// <summary>
        /// Destroys the object at the end of the current step of the player loop.
        /// </summary>
        public static void Destroy(Object obj) { PlayerLoop.pending.Add(obj); }
        internal virtual void DestroyNow() { destroyed = true; }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject() { scene.Add(this); AddComponent<Transform>(); }
        public Transform transform { get { return GetComponent<Transform>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() where T : Component
        {
            if (destroyed) throw new MissingReferenceException("The GameObject '" + name + "' has been destroyed.");
            return components.OfType<T>().FirstOrDefault();
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeSelf) (component as MonoBehaviour)?.Call("OnEnable");
            return component;
        }
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            SendMessage(value ? "OnEnable" : "OnDisable");
        }
        /// <summary>
        /// Calls the named method, private too, on each behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Call(methodName);
        }
        /// <summary>
        /// Children go first; the behaviours get OnDisable, then OnDestroy.
        /// </summary>
        internal override void DestroyNow()
        {
            foreach (GameObject child in scene.Where(g => g.transform.parent == transform).ToArray()) DestroyImmediate(child);
            if (activeSelf) SendMessage("OnDisable");
            SendMessage("OnDestroy");
            foreach (Component component in components) component.destroyed = true;
            destroyed = true;
            scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles, localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        /// <summary>
        /// Runs the routine to its first yield at once; the player loop resumes it from there.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { PlayerLoop.Resume(this, routine); }
        internal void Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first live, enabled camera.
        /// </summary>
        public static Camera mainCamera { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }
    }

    /// <summary>
    /// The engine's player loop, stepped by hand: the only member here that is not Unity's own.
    /// </summary>
    public static class PlayerLoop
    {
        static float time;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static readonly List<Object> pending = new List<Object>();

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            routines.Add((owner, routine, time + (wait == null ? 0f : wait.seconds)));
        }

        /// <summary>
        /// Starts the behaviours not yet started, moves the clock on, resumes each coroutine whose
        /// wait is over while its behaviour lives, then carries out the pending Destroy calls.
        /// </summary>
        public static void Step(float seconds)
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.started || !behaviour.enabled || !behaviour.gameObject.activeSelf) continue;
                behaviour.started = true;
                behaviour.Call("Start");
            }
            time += seconds;
            var due = routines.Where(r => r.at <= time).ToArray();
            routines.RemoveAll(r => r.at <= time);
            foreach (var r in due) if (r.owner) Resume(r.owner, r.routine);
            while (pending.Count > 0)
            {
                Object obj = pending[0];
                pending.RemoveAt(0);
                Object.DestroyImmediate(obj);
            }
        }
    }
}
