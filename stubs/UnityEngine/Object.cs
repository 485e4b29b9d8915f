// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform): the members this project calls, run by Host in Unity's frame order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool Gone => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.Gone, bNull = (object)b == null || b.Gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object o) => o == null ? Gone : o is Object other && this == other;

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0f) => Host.Destroy(obj, t);

        /// <summary>
        /// Marks the root even when target is a child, whereas Unity keeps only root objects and
        /// warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            ((target as GameObject) ?? ((Component)target).gameObject).transform.root.gameObject.kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = Host.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            Array result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }

        /// <summary>
        /// Both overloads cast original to GameObject, so a component throws here, while Unity
        /// clones its GameObject and returns the copy's matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Clone((GameObject)(Object)original, null, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)(Object)Clone((GameObject)(Object)original, position, rotation);

        private static GameObject Clone(GameObject original, Vector3? position, Quaternion rotation)
        {
            var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, map);
            foreach (Component c in map.Values.OfType<MonoBehaviour>())
                Remap(c, map);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            Host.Awaken(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, Object> map)
        {
            var copy = new GameObject(source.name + (parent == null ? "(Clone)" : ""), source.transform.GetType()) { tag = source.tag, activeSelf = source.activeSelf };
            Transform from = source.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.rotation = from.rotation;
            to.localScale = from.localScale;
            if (from is RectTransform rect)
                ((RectTransform)to).sizeDelta = rect.sizeDelta;
            if (parent != null)
            {
                to.parentTransform = parent;
                parent.children.Add(to);
            }
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components.Skip(1))
            {
                // MemberwiseClone copies private unserialized fields too, which Unity's
                // Instantiate does not carry over.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in from.children)
                CopyTree(child.gameObject, to, map);
            return copy;
        }

        private static void Remap(Component target, Dictionary<object, Object> map)
        {
            for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(target);
                    if (value is Object o && map.TryGetValue(o, out Object copy))
                        f.SetValue(target, copy);
                    else if (value is Object[] items)
                    {
                        var remapped = (Object[])items.Clone();
                        for (int i = 0; i < items.Length; i++)
                            if (items[i] is object item && map.TryGetValue(item, out Object itemCopy))
                                remapped[i] = itemCopy;
                        f.SetValue(target, remapped);
                    }
                }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool prefab = Host.MakingPrefab;
        internal bool kept;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            if (!prefab)
                Host.scene.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public Transform transform { get; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                Host.Awaken(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            Host.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            T own = GetComponent<T>();
            return own != null ? own : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool Gone => destroyed || gameObject.Gone;

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (gameObject.activeInHierarchy)
                foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToArray())
                    Host.Send(b, methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName);

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName);
            foreach (Transform child in transform.children.ToArray())
                child.BroadcastMessage(methodName, options);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here, whereas in Unity changing it calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(new Host.Routine { owner = this, body = routine });

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = Host.Method(GetType(), methodName);
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            return Host.StartRoutine(new Host.Routine { owner = this, name = methodName, body = (IEnumerator)method.Invoke(this, args) });
        }

        public void StopCoroutine(string methodName) => Host.StopRoutines(this, r => r.name == methodName && r.body != null);

        public void StopAllCoroutines() => Host.StopRoutines(this, r => r.body != null);

        public void Invoke(string methodName, float time) =>
            Host.routines.Add(new Host.Routine { owner = this, name = methodName, wakeAt = Time.time + time, frame = Host.frameCount });

        public void CancelInvoke(string methodName) => Host.StopRoutines(this, r => r.name == methodName && r.body == null);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            // Adds only the parent's position, ignoring the parent rotation and scale that Unity
            // applies; rotation below is stored per object and not inherited.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Finds direct children by exact name only, whereas Unity's Find also takes
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        /// <summary>
        /// Roots give 0 here and SetAsLastSibling ignores them, whereas Unity orders roots within
        /// the scene.
        /// </summary>
        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        public void SetAsLastSibling()
        {
            if (parentTransform == null)
                return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Maps straight to localPosition, ignoring the anchors and pivot that Unity measures
        /// anchoredPosition from.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

        public Vector2 sizeDelta { get; set; }
    }
}
