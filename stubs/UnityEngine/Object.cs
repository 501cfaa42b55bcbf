// A stand-in for Unity's objects (Unity is not rebuilt): GameObjects, components and the messages and coroutines of behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null && !(o is GameObject g ? g.destroyed : o is Component c && c.gameObject.destroyed);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.transform.position = position;
            // The copy is always made active, while Unity's Instantiate keeps the original's
            // active state, so copies of inactive prefabs come out active here.
            copy.SetActive(true);
            return copy;
        }

        /// <summary>
        /// Destruction is immediate, and a component passed in is ignored. Unity removes such a
        /// component and delays destruction until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.Destroy();

        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, kept;
        public bool activeSelf { get; private set; } = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) Each(g => g.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.StopAllCoroutines()));
        }

        void Each(Action<GameObject> act)
        {
            act(this);
            transform.children.ToList().ForEach(c => c.gameObject.Each(act));
        }

        internal void Destroy()
        {
            SetActive(false);
            transform.SetParent(null);
            Each(g => { g.destroyed = true; Host.objects.Remove(g); });
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.SetParent(parent);
            foreach (Component c in components.Skip(1)) copy.Attach(c.CloneFor(copy));
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }

        Component Attach(Component c)
        {
            components.Add(c);
            Host.Message(c, "Awake");
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            Type type = typeof(T);
            T c = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance<T>() : (T)RuntimeHelpers.GetUninitializedObject(type);
            // What Unity's serializer does for a new component: strings, arrays and lists start empty, not null.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
            {
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            c.gameObject = this;
            return (T)Attach(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        internal virtual Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position { get; set; }
        public Transform parent { get; private set; }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public class Behaviour : Component
    {
        bool disabled;
        public bool enabled { get => !disabled; set => disabled = !value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Host.Routine> routines;
        internal bool started;

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour m = (MonoBehaviour)base.CloneFor(owner);
            m.routines = null;
            m.started = false;
            return m;
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return;
            }
            Host.Routine r = new Host.Routine { it = routine };
            (routines ??= new List<Host.Routine>()).Add(r);
            Host.Advance(this, r);
        }

        public void StopCoroutine(IEnumerator routine) => routines?.Where(r => r.it == routine).ToList().ForEach(r => r.done = true);

        public void StopAllCoroutines() => routines?.ForEach(r => r.done = true);
    }
}
