// Stand-in for the Unity engine: EngineHost, the stand-in's own host API (not an engine member).
// The start plays the engine's part through it: scenes, prefabs, frames, renders. It also does the
// work behind Object: messages, copies, destruction and the plain 2D physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double due;
        }

        /// <summary>Every GameObject not destroyed, prefabs included, in creation order.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(int, int)> contacts = new HashSet<(int, int)>();
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>Leeway for float rounding when a delay is compared with the time gone by.</summary>
        const double Slack = 1e-5;

        internal static double now;
        internal static int loadedLevel;
        internal static int pendingLoad = -1;
        static bool building;
        static int frameCount;
        static double fixedTime;
        static string playerPrefsPath = "PlayerPrefs.json";

        /// <summary>Name of the scene loaded last.</summary>
        public static string SceneName { get; private set; }

        /// <summary>The address Application.OpenURL was given last.</summary>
        public static string OpenedURL { get; internal set; }

        /// <summary>The file PlayerPrefs are kept in; setting it drops what was read, so the next
        /// read comes from the new file.</summary>
        public static string PlayerPrefsPath {
            get { return playerPrefsPath; }
            set {
                playerPrefsPath = value;
                PlayerPrefs.store = null;
            }
        }

        /// <summary>Registers a scene; its index is its place in the order of registration.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Loads scene 0 now.</summary>
        public static void LoadFirstScene()
        {
            Load(0);
        }

        /// <summary>
        /// Keeps the object, its children and components, present and future, out of the scene:
        /// no messages, no physics, not found by Find; Instantiate of it makes a live copy. Call it
        /// inside a scene's build, or before adding scripts, so that they get no Awake.
        /// </summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            return gameObject;
        }

        /// <summary>
        /// One frame: Start for scripts not started yet; fixed steps of Time.fixedDeltaTime
        /// (FixedUpdate, then physics) for the scaled time gone by; Update; due Invokes and
        /// coroutines; then due Destroys and a pending scene load.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            now += Time.deltaTime;

            StartScripts();

            fixedTime += Time.deltaTime;
            while (fixedTime + Slack >= Time.fixedDeltaTime) {
                fixedTime -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour script in Scripts()) {
                    if (script.started && Runs(script)) Call(script, "FixedUpdate");
                }
                PhysicsStep(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }

            foreach (MonoBehaviour script in Scripts()) {
                if (script.started && Runs(script)) Call(script, "Update");
            }

            foreach (Invocation invocation in invocations.ToArray()) {
                if (!invocations.Contains(invocation) || invocation.due > now + Slack) continue;
                if (invocation.target.destroyed) {
                    invocations.Remove(invocation);
                    continue;
                }
                if (invocation.rate < 0) invocations.Remove(invocation);
                else invocation.due += invocation.rate;
                Call(invocation.target, invocation.method);
            }

            foreach (Routine routine in routines.ToArray()) {
                if (routine.owner.destroyed || !routine.owner.gameObject.Live || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (routine.frame < frameCount && routine.due <= now + Slack) {
                    routines.Remove(routine);
                    Resume(routine);
                }
            }

            foreach (var pending in pendingDestroys.ToArray()) {
                if (pending.Value <= now + Slack) {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }

            if (pendingLoad >= 0) Load(pendingLoad);
        }

        /// <summary>Start for the scripts not started yet, as the engine does before a frame is
        /// drawn; no time passes.</summary>
        public static void StartScripts()
        {
            foreach (MonoBehaviour script in Scripts()) {
                if (!script.started && Runs(script)) {
                    script.started = true;
                    Call(script, "Start");
                }
            }
        }

        /// <summary>
        /// Renders the camera: its enabled scripts get OnRenderImage(source, destination) with
        /// screen-sized textures; returns the destination.
        /// </summary>
        public static RenderTexture Render(Camera camera)
        {
            var source = new RenderTexture(Screen.width, Screen.height, 24);
            var destination = new RenderTexture(Screen.width, Screen.height, 24);
            foreach (Component component in camera.gameObject.components.ToArray()) {
                if (component is MonoBehaviour script && script.enabled) Call(script, "OnRenderImage", source, destination);
            }
            return destination;
        }

        /// <summary>Destroys every object (prefabs too), forgets the scenes, puts time back to 0
        /// and timeScale to 1.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToArray()) {
                if (gameObject.transform.parent == null) DestroyNow(gameObject);
            }
            scenes.Clear();
            invocations.Clear();
            routines.Clear();
            pendingDestroys.Clear();
            contacts.Clear();
            pendingLoad = -1;
            loadedLevel = 0;
            SceneName = null;
            OpenedURL = null;
            building = false;
            now = 0;
            fixedTime = 0;
            frameCount = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(scene => scene.Key == name);
        }

        /// <summary>Destroys every scene object, builds the scene, then wakes its active scripts
        /// in the order their objects were made.</summary>
        static void Load(int index)
        {
            pendingLoad = -1;
            foreach (GameObject gameObject in objects.ToArray()) {
                if (gameObject.transform.parent == null && !gameObject.prefab) DestroyNow(gameObject);
            }
            pendingDestroys.Clear();
            contacts.Clear();
            loadedLevel = index;
            SceneName = scenes[index].Key;
            building = true;
            try {
                scenes[index].Value();
            } finally {
                building = false;
            }
            foreach (GameObject gameObject in objects.ToArray()) {
                if (gameObject.Live && gameObject.activeInHierarchy) AwakeScripts(gameObject);
            }
        }

        static List<MonoBehaviour> Scripts()
        {
            var scripts = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects) {
                if (gameObject.Live && gameObject.activeInHierarchy) {
                    foreach (Component component in gameObject.components) {
                        if (component is MonoBehaviour script && script.awoken) scripts.Add(script);
                    }
                }
            }
            return scripts;
        }

        static bool Runs(MonoBehaviour script)
        {
            return !script.destroyed && script.enabled && script.owner.Live && script.owner.activeInHierarchy;
        }

        static void AwakeScripts(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray()) {
                if (component is MonoBehaviour script && !script.awoken && !script.destroyed) {
                    script.awoken = true;
                    Call(script, "Awake");
                }
            }
        }

        /// <summary>Wakes the scripts of an object and its children that are active, unless a
        /// scene is being built or the object is out of the scene.</summary>
        internal static void AwakeTree(GameObject gameObject)
        {
            if (building || !gameObject.Live || !gameObject.activeInHierarchy) return;
            AwakeActive(gameObject);
        }

        static void AwakeActive(GameObject gameObject)
        {
            if (!gameObject.active) return;
            AwakeScripts(gameObject);
            foreach (Transform child in gameObject.transform.children.ToArray()) {
                AwakeActive(child.owner);
            }
        }

        internal static Component AddComponent(GameObject gameObject, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = gameObject;
            gameObject.components.Add(component);
            if (component is MonoBehaviour script && !building && gameObject.Live && gameObject.activeInHierarchy) {
                script.awoken = true;
                Call(script, "Awake");
            }
            return component;
        }

        internal static void SendToScripts(GameObject gameObject, string method, params object[] args)
        {
            foreach (Component component in gameObject.components.ToArray()) {
                if (component is MonoBehaviour script && !script.destroyed) Call(script, method, args);
            }
        }

        /// <summary>
        /// Calls the method by name (any access, in the class or its bases); a method taking no
        /// arguments is called without them. An exception is logged, as the engine does, and the
        /// frame goes on. A returned IEnumerator runs as a coroutine.
        /// </summary>
        internal static void Call(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo found = FindMethod(target.GetType(), method, args.Length);
            if (found == null && args.Length > 0) {
                found = FindMethod(target.GetType(), method, 0);
                args = new object[0];
            }
            if (found == null) return;
            ParameterInfo[] parameters = found.GetParameters();
            var values = new object[parameters.Length];
            for (int i = 0; i < values.Length; i++) {
                values[i] = i < args.Length ? args[i] : parameters[i].DefaultValue;
            }
            try {
                if (found.Invoke(target, values) is IEnumerator routine) target.StartCoroutine(routine);
            } catch (TargetInvocationException e) {
                Debug.LogError(e.InnerException);
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argumentCount)
        {
            var key = (type, name, argumentCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType) {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (method.Name == name && Fits(method, argumentCount)) {
                        found = method;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        static bool Fits(MethodInfo method, int argumentCount)
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length < argumentCount) return false;
            for (int i = argumentCount; i < parameters.Length; i++) {
                if (!parameters[i].IsOptional) return false;
            }
            return true;
        }

        internal static void Resume(Routine routine)
        {
            bool more;
            try {
                more = routine.body.MoveNext();
            } catch (Exception e) {
                Debug.LogError(e);
                return;
            }
            if (!more) return;
            routine.frame = frameCount;
            routine.due = routine.body.Current is WaitForSeconds wait ? now + wait.seconds : 0;
            routines.Add(routine);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) pendingDestroys.Add(new KeyValuePair<Object, double>(obj, now + t));
        }

        /// <summary>A GameObject goes with its children and components; a component leaves its
        /// object.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj is Transform) return;
            if (obj is GameObject gameObject) {
                foreach (Transform child in gameObject.transform.children.ToArray()) {
                    DestroyNow(child.owner);
                }
                foreach (Component component in gameObject.components) {
                    component.destroyed = true;
                }
                gameObject.transform.parentTransform?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
            } else if (obj is Component component) {
                component.owner.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Instantiate: copies the whole hierarchy of a GameObject (or of a component's object),
        /// every component made with its constructor and then given the serialized fields of its
        /// original; references into the copied hierarchy point at the copies.
        /// </summary>
        internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, null, copies);
            root.name = source.name + "(Clone)";
            root.transform.position = position ?? source.transform.position;
            root.transform.rotation = rotation ?? source.transform.rotation;
            foreach (var pair in copies) {
                if (pair.Key is Component component && !(component is Transform)) {
                    CopyFields(component.GetType(), component, pair.Value, copies);
                }
            }
            AwakeTree(root);
            return copies[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component component in source.components) {
                if (component is Transform || component.destroyed) continue;
                var made = (Component)Activator.CreateInstance(component.GetType(), true);
                made.owner = copy;
                copy.components.Add(made);
                copies[component] = made;
            }
            foreach (Transform child in source.transform.children) {
                CopyTree(child.owner, copy.transform, copies);
            }
            return copy;
        }

        static void CopyFields(Type type, object source, object target, Dictionary<Object, Object> copies)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (field.IsDefined(typeof(NonSerializedAttribute)) || field.IsInitOnly || !Serializable(field.FieldType)) continue;
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                    field.SetValue(target, CopyValue(field.GetValue(source), copies));
                }
            }
        }

        /// <summary>Primitives, strings, enums, the stand-in's structs, engine objects,
        /// [Serializable] classes, and lists or arrays of those.</summary>
        static bool Serializable(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 && Element(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Element(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string)
                || type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4)
                || type == typeof(Color) || type == typeof(Quaternion)
                || typeof(Object).IsAssignableFrom(type)
                || type.IsClass && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type)
                    && type.IsDefined(typeof(SerializableAttribute), false)
                    && !(type.Namespace ?? "").StartsWith("System");
        }

        static bool Element(Type type)
        {
            return !type.IsArray && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(type);
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            switch (value) {
            case null:
                return null;
            case Object obj:
                return copies.TryGetValue(obj, out Object copy) ? copy : obj;
            case string _:
            case ValueType _:
                return value;
            case Array array:
                var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), copies), i);
                return newArray;
            case IList list:
                var newList = (IList)Activator.CreateInstance(list.GetType());
                foreach (object item in list) newList.Add(CopyValue(item, copies));
                return newList;
            default:
                Type type = value.GetType();
                object made = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(type, value, made, copies);
                return made;
            }
        }

        /// <summary>
        /// One physics step: bodies gain gravity and their forces and move; a body moving down onto
        /// the top of a solid collider that has no body stops there with velocity.y 0. Then every
        /// pair of enabled colliders whose boxes began to overlap or touch gets its messages.
        /// </summary>
        static void PhysicsStep(float dt)
        {
            var bodies = new List<Rigidbody2D>();
            var colliders = new List<Collider2D>();
            foreach (GameObject gameObject in objects) {
                if (!gameObject.Live || !gameObject.activeInHierarchy) continue;
                foreach (Component component in gameObject.components) {
                    if (component is Rigidbody2D body) bodies.Add(body);
                    else if (component is Collider2D collider && collider.enabled) colliders.Add(collider);
                }
            }

            List<Rigidbody2D> attached = colliders.ConvertAll(AttachedBody);

            foreach (Rigidbody2D body in bodies) {
                body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
                body.force = Vector2.zero;
                Collider2D own = body.gameObject.components.Find(c => c is Collider2D collider && collider.enabled && !collider.isTrigger) as Collider2D;
                float bottomBefore = own != null ? own.bounds.min.y : 0;
                body.transform.position += (Vector3)(body.velocity * dt);
                if (own == null || body.velocity.y > 0) continue;
                Bounds box = own.bounds;
                float top = float.NegativeInfinity;
                for (int i = 0; i < colliders.Count; i++) {
                    if (colliders[i].isTrigger || attached[i] != null) continue;
                    Bounds groundBox = colliders[i].bounds;
                    if (box.min.x <= groundBox.max.x && box.max.x >= groundBox.min.x
                        && bottomBefore >= groundBox.max.y - 1e-4f && box.min.y <= groundBox.max.y && groundBox.max.y > top) {
                        top = groundBox.max.y;
                    }
                }
                if (top > float.NegativeInfinity) {
                    Vector3 position = body.transform.position;
                    position.y += top - box.min.y;
                    body.transform.position = position;
                    body.velocity = new Vector2(body.velocity.x, 0);
                }
            }

            var touching = new HashSet<(int, int)>();
            var began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                Bounds a = colliders[i].bounds;
                for (int j = i + 1; j < colliders.Count; j++) {
                    if (colliders[i].gameObject == colliders[j].gameObject) continue;
                    if (attached[i] != null && attached[i] == attached[j]) continue;
                    Bounds b = colliders[j].bounds;
                    if (a.min.x > b.max.x || a.max.x < b.min.x || a.min.y > b.max.y || a.max.y < b.min.y) continue;
                    var key = (Math.Min(colliders[i].id, colliders[j].id), Math.Max(colliders[i].id, colliders[j].id));
                    touching.Add(key);
                    if (!contacts.Contains(key)) began.Add((colliders[i], colliders[j]));
                }
            }
            contacts = touching;

            foreach (var (first, second) in began) {
                if (first.isTrigger || second.isTrigger) {
                    SendToScripts(first.gameObject, "OnTriggerEnter2D", second);
                    SendToScripts(second.gameObject, "OnTriggerEnter2D", first);
                } else {
                    SendToScripts(first.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = second.gameObject, collider = second });
                    SendToScripts(second.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = first.gameObject, collider = first });
                }
            }
        }

        /// <summary>The body on the collider's object or on the nearest parent that has one.</summary>
        static Rigidbody2D AttachedBody(Collider2D collider)
        {
            for (Transform t = collider.transform; t != null; t = t.parentTransform) {
                Rigidbody2D body = t.owner.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }
    }
}
