// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, written from the game's calls to them. The work behind them is in EngineHost.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        static int _lastId;
        internal readonly int id = ++_lastId;
        internal bool destroyed;
        string _name;

        public HideFlags hideFlags;

        public virtual string name {
            get { return _name; }
            set { _name = value; }
        }

        public static Object Instantiate(Object original)
        {
            return EngineHost.Copy(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return EngineHost.Copy(original, position, rotation);
        }

        /// <summary>Done at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineHost.DestroyNow(obj);
        }

        /// <summary>Components of type T on active objects of the scene (prefabs left out).</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject gameObject in EngineHost.objects) {
                if (gameObject.Live && gameObject.activeInHierarchy) {
                    if (gameObject is T self) found.Add(self);
                    foreach (Component component in gameObject.components) {
                        if (component is T match && !component.destroyed) found.Add(match);
                    }
                }
            }
            return found.ToArray();
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            transform.owner = this;
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy {
            get {
                for (Transform t = transform; t != null; t = t.parentTransform) {
                    if (!t.owner.active) return false;
                }
                return true;
            }
        }

        /// <summary>In the scene: not destroyed, and not a prefab nor under one.</summary>
        internal bool Live {
            get {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parentTransform) {
                    if (t.owner.prefab) return false;
                }
                return true;
            }
        }

        /// <summary>Scripts never woken get Awake when their object first becomes active.</summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) EngineHost.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)EngineHost.AddComponent(this, typeof(T));
        }

        /// <summary>A component of type T or of a subclass; default when none.</summary>
        public T GetComponent<T>()
        {
            foreach (Component component in components) {
                if (component is T match && !component.destroyed) return match;
            }
            return default;
        }

        /// <summary>On this object and its children, skipping inactive ones.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject gameObject, List<T> found)
        {
            if (!gameObject.active) return;
            foreach (Component component in gameObject.components) {
                if (component is T match && !component.destroyed) found.Add(match);
            }
            foreach (Transform child in gameObject.transform.children) {
                Collect(child.owner, found);
            }
        }

        /// <summary>Calls the method by name on every script of this object.</summary>
        public void SendMessage(string methodName)
        {
            EngineHost.SendToScripts(this, methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            EngineHost.SendToScripts(this, methodName, value);
        }

        /// <summary>The first active object of the scene with this name, or null.</summary>
        public static GameObject Find(string name)
        {
            return EngineHost.objects.Find(o => o.name == name && o.Live && o.activeInHierarchy);
        }

        /// <summary>The first active object of the scene with this tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineHost.objects.Find(o => o.tag == tag && o.Live && o.activeInHierarchy);
        }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public string tag {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public override string name {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }

        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    }

    /// <summary>A disabled script gets no Start, Update or FixedUpdate; a disabled collider no
    /// contacts.</summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Messages (Awake, Start, Update, FixedUpdate, OnTriggerEnter2D, ...) and invoked methods are
    /// found by name, whatever their access, in the class or its bases.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Calls the method after time seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            EngineHost.invocations.Add(new EngineHost.Invocation { target = this, method = methodName, due = EngineHost.now + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.invocations.Add(new EngineHost.Invocation { target = this, method = methodName, due = EngineHost.now + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            EngineHost.invocations.RemoveAll(i => i.target == this);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.invocations.RemoveAll(i => i.target == this && i.method == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineHost.invocations.Exists(i => i.target == this && i.method == methodName);
        }

        /// <summary>
        /// Runs the routine to its first yield now; then `yield return null` resumes it next
        /// frame and `new WaitForSeconds(s)` after s seconds of game time.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            EngineHost.Resume(new EngineHost.Routine { owner = this, body = routine });
            return new Coroutine();
        }
    }

    /// <summary>
    /// World position follows the parent's position and scale; rotation is kept as given and
    /// does not turn positions.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        internal Vector3 lossyScale {
            get { return parentTransform == null ? localScale : Multiply(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.position + Multiply(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale); }
        }

        /// <summary>Setting it keeps the world position and scale.</summary>
        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays) {
                position = worldPosition;
                localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        /// <summary>A child by name; "a/b" walks down through children.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/')) {
                current = current.children.Find(child => child.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        /// <summary>Moves in world space.</summary>
        public void Translate(Vector3 translation)
        {
            position += translation;
        }

        /// <summary>The children at the time of the call, so destroying them meanwhile is safe.</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }
}
