// Stand-in for the Unity engine (UnityEngine), not the engine itself: objects, GameObjects,
// components, behaviours and coroutines, enough for the scripts in src/ to run outside it.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public string name;
        internal bool destroyed;

        internal virtual bool IsDestroyed => destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDestroyed, bNull = b is null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>
        /// Copies the GameObject of the original with its components and children; for a
        /// component, returns the same component on the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = Holder(original);
            GameObject copy = source.Copy(null);
            if (original is GameObject)
            {
                return copy as T;
            }
            return copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform transform = Holder(copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        // The GameObject itself, or the one a component is on.
        static GameObject Holder(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

        /// <summary>
        /// Destroys the object at the end of the step that is t seconds of scaled time away.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            EngineLoop.Destroy(obj, t);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Components of this object and its active descendants, through the transform hierarchy.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!active)
            {
                return;
            }
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found);
            }
        }

        public bool CompareTag(string value) => tag == value;

        /// <summary>
        /// Calls the named method on each behaviour of this object, with the value when the method
        /// takes one. The host delivers physics and mouse messages this way.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component is MonoBehaviour ? component.GetType().GetMethod(methodName, Members) : null;
                method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(parent is null ? name + "(Clone)" : name) { tag = tag, active = active };
            if (parent is null)
            {
                copy.transform.position = transform.position;
                copy.transform.rotation = transform.rotation;
            }
            else
            {
                copy.transform.SetParent(parent);
                copy.transform.localPosition = transform.localPosition;
                copy.transform.localRotation = transform.localRotation;
            }
            foreach (Component component in components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var clone = (Component)component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                    EngineLoop.Add(behaviour);
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Transform child in transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        internal override bool IsDestroyed => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string value) => gameObject.CompareTag(value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield; the loop resumes it when it is due.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Members).Invoke(this, null));

        /// <summary>
        /// Stops the coroutine running this very routine object; any other does nothing.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.StopCoroutines(coroutine => coroutine.routine == routine);
        }

        /// <summary>
        /// Stops every coroutine that this behaviour started.
        /// </summary>
        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(coroutine => coroutine.owner == this);
        }

        /// <summary>
        /// Cancels what Invoke scheduled by that name. Nothing here schedules with Invoke, so there
        /// is never anything to cancel.
        /// </summary>
        public void CancelInvoke(string methodName)
        {
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
