// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform, ScriptableObject and Coroutine. Only the members that the
// scripts and MainScene call; the lifecycle itself is driven by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string object_name;
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get => this is Component component ? component.gameObject.name : object_name;
            set { if (this is Component component) component.gameObject.name = value; else object_name = value; }
        }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = a is null || a.destroyed;
            bool b_null = b is null || b.destroyed;
            return a_null || b_null ? a_null && b_null : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Copy(original, parent);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float seconds)
        {
            // Only a GameObject is queued here, so destroying a component does nothing in this
            // stub, unlike Unity, which removes that component from its object.
            if (obj is GameObject game_object && !game_object.destroyed)
                Engine.destroys.Add((game_object, Engine.time + seconds));
        }

        public static void DestroyImmediate(Object obj)
        {
            // A component passed here is ignored in this stub, unlike Unity, which removes it at
            // once.
            if (obj is GameObject game_object) Engine.DestroyNow(game_object);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject game_object = target as GameObject ?? (target as Component)?.gameObject;
            if (!(game_object is null)) game_object.kept = true;
        }

        /// <summary>
        /// The first T on an object active in the scene; prefabs sit under an inactive holder.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject game_object in Engine.objects)
            {
                if (!game_object.activeInHierarchy) continue;
                T found = game_object.GetComponent<T>();
                if (!(found is null)) return found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool kept;

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                behaviour.SetLive(activeInHierarchy);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found) return found;
            return default;
        }

        /// <summary>
        /// Itself, then its active children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (!(found is null)) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (!(found is null)) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, live, started;

        /// <summary>
        /// Awake once, then OnEnable, when the object becomes active in the hierarchy; OnDisable
        /// when it stops being so.
        /// </summary>
        internal void SetLive(bool on)
        {
            if (on == live) return;
            live = on;
            if (on)
            {
                if (!awoken)
                {
                    awoken = true;
                    Engine.Send(this, "Awake");
                }
                Engine.Send(this, "OnEnable");
            }
            else Engine.Send(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (Engine.Step(coroutine)) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });

        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(invoke => invoke.owner == this && invoke.method == methodName);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parent_transform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;

        public Transform parent
        {
            get => parent_transform;
            set
            {
                SetParentQuietly(value);
                Engine.Refresh(gameObject);
            }
        }

        public Vector3 position
        {
            // The parent's position is simply added, unlike Unity, where the parent's rotation and
            // scale also shape the world position.
            get => parent_transform is null ? localPosition : parent_transform.position + localPosition;
            set => localPosition = parent_transform is null ? value : value - parent_transform.position;
        }

        internal void SetParentQuietly(Transform value)
        {
            parent_transform?.children.Remove(this);
            parent_transform = value;
            value?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is sent to the new instance in this stub, unlike Unity, which calls
        /// both when a ScriptableObject is created.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
