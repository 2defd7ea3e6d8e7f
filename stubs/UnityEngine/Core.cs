// Stand-in of the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour) and of its frame loop: not Unity. Only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { if (!Dead(obj)) Engine.toDestroy.Add(obj); }
        public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.timedDestroy.Add((obj, t)); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child's root is marked instead, unlike Unity, which keeps only root objects and
            // only warns when given a child.
            go.transform.root.gameObject.keepOnLoad = true;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only GameObjects can be cloned: a component passed here throws InvalidCastException,
            // unlike Unity, which clones the component's object and returns the copied component.
            GameObject copy = Engine.Copy((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.AwakeAll(copy);
            return copy;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool selfActive = true, isAsset, keepOnLoad;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.root.gameObject.isAsset;

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            selfActive = value;
            // No OnEnable or OnDisable is ever called, unlike Unity; activating only runs Awake on
            // behaviours not yet awoken.
            if (value && activeInHierarchy) Engine.AwakeAll(this);
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();
        /// <summary>
        /// Inactive children are included, unlike Unity, whose GetComponentsInChildren skips them
        /// unless asked to include inactive ones.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class => transform.SelfAndBelow().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (activeInHierarchy) Engine.AwakeAll(this);
            return c;
        }

        /// <summary>Calls the method, public or not, on every MonoBehaviour that has one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A missing receiver is skipped silently, unlike Unity's default, which logs an error
            // when no script has the method.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == methodName && (x.GetParameters().Length == 0 ||
                        x.GetParameters().Length == 1 && (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value))));
                if (m == null) continue;
                object arg = value;
                // A string argument is parsed into an int parameter, a conversion Unity does not
                // make.
                if (m.GetParameters().Length == 1 && value is string s && m.GetParameters()[0].ParameterType == typeof(int)) arg = int.Parse(s);
                try
                {
                    m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
            }
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() where T : class => owner.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : class => owner.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, time));
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                localPosition = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
            }
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation);

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.name == part);
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Clamp(index, 0, parentTransform.children.Count), this);
        }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 euler) => Rotate(euler.x, euler.y, euler.z);
        public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        internal IEnumerable<Transform> SelfAndBelow() => new[] { this }.Concat(children.ToList().SelectMany(c => c.SelfAndBelow()));
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>The frame loop, the scene's objects and the timers.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<(Object target, float time)> timedDestroy = new List<(Object, float)>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static string sceneName = "", sceneToLoad;
        internal static bool quit;
        internal static int errors;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.InScene && g.activeInHierarchy).ToList();

        static IEnumerable<MonoBehaviour> Running() =>
            Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken).ToList();

        static void Call(object target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                m?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // As Unity does, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Running())
            {
                if (b.started && b.enabled && b.gameObject.InScene && b.gameObject.activeInHierarchy) Call(b, method);
            }
        }

        internal static void AwakeAll(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Transform t in go.transform.SelfAndBelow())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.awoken) continue;
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        internal static void Frame()
        {
            // Each frame lasts a fixed sixtieth of a second times timeScale, unlike Unity, which
            // measures the real time since the last frame.
            Time.deltaTime = Time.timeScale / 60f;
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> fresh = Running().Where(b => !b.started).ToList();
                if (fresh.Count == 0) break;
                foreach (MonoBehaviour b in fresh)
                {
                    if (b.started || !b.enabled || !b.gameObject.activeInHierarchy || !b.gameObject.InScene) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
            Each("Update");
            foreach (Animator a in Live().SelectMany(g => g.components.OfType<Animator>()).Where(a => a.enabled))
            {
                a.normalizedTime += Time.deltaTime * a.speed;
            }
            Each("LateUpdate");
            Event.current = new Event { type = EventType.Repaint };
            Each("OnGUI");

            foreach (var call in invokes.ToList())
            {
                invokes.Remove(call);
                if (call.time - Time.deltaTime > 0) invokes.Add((call.target, call.method, call.time - Time.deltaTime));
                else if (call.target) Call(call.target, call.method);
            }
            foreach (var d in timedDestroy.ToList())
            {
                timedDestroy.Remove(d);
                if (d.time - Time.deltaTime > 0) timedDestroy.Add((d.target, d.time - Time.deltaTime));
                else toDestroy.Add(d.target);
            }
            foreach (Object o in toDestroy.ToList()) Remove(o);
            toDestroy.Clear();
            Input.NextFrame();

            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        internal static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            foreach (GameObject g in objects.Where(g => g.InScene && g.transform.parent == null && !g.keepOnLoad).ToList()) Remove(g);
            sceneName = scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            build();
        }

        internal static void Remove(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                // Destroyed objects and components get no OnDisable or OnDestroy call, unlike
                // Unity.
                foreach (Transform t in g.transform.SelfAndBelow())
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                }
            }
            else if (o is Component c && !(o is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Copies a hierarchy into the scene; references into it point into the copy.</summary>
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyObject(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every field not marked NonSerialized is copied, private ones included,
                        // unlike Unity, which copies only serialized fields, so a private field
                        // such as a one-time flag keeps its value in the clone here.
                        if (f.Attributes.HasFlag(FieldAttributes.NotSerialized)) continue;
                        object value = f.GetValue(from);
                        if (value is Object o && map.TryGetValue(o, out Object inner)) value = inner;
                        else if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                        {
                            Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                            for (int i = 0; i < a.Length; i++)
                            {
                                object e = a.GetValue(i);
                                copy.SetValue(e is Object eo && map.TryGetValue(eo, out Object ei) ? ei : e, i);
                            }
                            value = copy;
                        }
                        // Collections other than arrays of Objects are shared with the original,
                        // and a List of Objects keeps pointing at the original's members, unlike
                        // Unity, which gives the clone its own copies with references into the
                        // clone remapped.
                        f.SetValue(pair.Value, value);
                    }
                }
            }
            return root;
        }

        static GameObject CopyObject(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(from.name) { tag = from.tag, selfActive = from.selfActive };
            map[from] = go;
            map[from.transform] = go.transform;
            go.transform.parentTransform = parent;
            parent?.children.Add(go.transform);
            go.transform.localPosition = from.transform.localPosition;
            go.transform.localRotation = from.transform.localRotation;
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.transform.children) CopyObject(child.gameObject, go.transform, map);
            return go;
        }
    }
}
