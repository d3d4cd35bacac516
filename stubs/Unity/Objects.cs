// Stand-in for Unity's object model and frame loop (UnityEngine): Object, GameObject, Component,
// Behaviour, Transform, MonoBehaviour with its messages, Invoke and coroutines, Time, Application,
// PlayerPrefs, Debug, Gizmos and the attributes the scripts use. Written for these scripts, not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return other is Object o && this == o;
        }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static Object Instantiate(Object original)
        {
            Transform t = original is GameObject g ? g.transform : ((Component)original).transform;
            return Instantiate(original, t.position, t.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Object clone in map.Values)
            {
                if (clone is Component c && !(clone is Transform)) RemapFields(c, map);
            }
            foreach (GameObject go in map.Values.OfType<GameObject>().ToList())
            {
                foreach (Component c in go.components.ToList()) Engine.Awaken(c);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParentLocal(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component clone = (Component)c.MemberwiseClone();
                clone.destroyed = false;
                clone.gameObject = go;
                clone.OnCloned();
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) is Object value && map.TryGetValue(value, out Object clone)) f.SetValue(c, clone);
                }
            }
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.SceneComponents().Where(c => type.IsInstanceOfType(c)).Cast<Object>().ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Engine.objects.Where(g => !g.destroyed).SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c)).Cast<Object>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool isPrefab;
        internal List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        internal bool inScene
        {
            get
            {
                Transform t = transform;
                while (t.parent != null) t = t.parent;
                return !destroyed && !t.gameObject.isPrefab;
            }
        }


        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.type) == null) AddComponent(r.type);
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (inScene) Engine.Awaken(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type);
            return all.Length > 0 ? all[0] : null;
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = new List<Component>();
            Collect(transform, type, found);
            return found.ToArray();
        }

        static void Collect(Transform t, Type type, List<Component> found)
        {
            foreach (Component c in t.gameObject.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            foreach (Transform child in t.children) Collect(child, type, found);
        }

        public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
        public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
        public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
        public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
        public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
        public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
        public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
        public Light light { get { return (Light)GetComponent(typeof(Light)); } }

        public static GameObject Find(string name)
        {
            // Only an exact name matches here, while Unity's GameObject.Find also accepts a path
            // of names split by slashes.
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that no object carries gives null here, while Unity throws when the tag is not
            // defined in the project.
            return Engine.SceneObjects().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().Where(g => g.tag == tag).ToArray();
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.Send(components, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void BroadcastMessage(string methodName, object value)
        {
            if (!Engine.Send(GetComponentsInChildren(typeof(Component)), methodName, value))
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal virtual void OnCloned() { }

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
        public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }

        public Renderer renderer { get { return gameObject.renderer; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public Camera camera { get { return gameObject.camera; } }
        public Animation animation { get { return gameObject.animation; } }
        public GUITexture guiTexture { get { return gameObject.guiTexture; } }
        public Light light { get { return gameObject.light; } }

        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value) { gameObject.BroadcastMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void SetParentLocal(Transform p)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                SetParentLocal(value);
                position = pos;
                // World scale is not kept: localScale stays as it was, while Unity's parent setter
                // also adjusts the local scale so the world scale stays the same.
                rotation = rot;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScale;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToList()) child.parent = null;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool atEndOfFrame;
        internal Coroutine waitFor;

        internal bool Ready(bool endOfFrame)
        {
            if (atEndOfFrame != endOfFrame) return false;
            if (waitFor != null) return waitFor.done;
            return Time.frameCount >= resumeFrame && Time.time >= resumeTime;
        }

        internal void Step()
        {
            waitFor = null;
            atEndOfFrame = false;
            if (!routine.MoveNext()) { done = true; return; }
            object y = routine.Current;
            // Unless a case below applies, the routine resumes on the next frame, so any other
            // yielded value, a WWW included, gets no special wait, whereas Unity holds a routine
            // that yields a WWW until its download finishes.
            resumeFrame = Time.frameCount + 1;
            resumeTime = 0;
            if (y is WaitForSeconds w) { resumeTime = Time.time + w.seconds; resumeFrame = 0; }
            else if (y is WaitForEndOfFrame) { atEndOfFrame = true; resumeFrame = 0; }
            else if (y is Coroutine c) { waitFor = c; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate = -1;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invocations.Add(new Invocation { owner = this, method = methodName, time = Time.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invocations.Add(new Invocation { owner = this, method = methodName, time = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke() { Engine.invocations.RemoveAll(i => i.owner == (object)this); }

        public void CancelInvoke(string methodName)
        {
            Engine.invocations.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            c.Step();
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }

        public static void print(object message) { Debug.Log(message); }
    }

    // The scene registry and the frame loop that the host drives through Host.
    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> pendingStart = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<MonoBehaviour.Invocation> invocations = new List<MonoBehaviour.Invocation>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static int levelToLoad = -1;
        static List<Component> loading;
        internal static Action<int> sceneBuilder;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.inScene).ToList(); }

        internal static IEnumerable<Component> SceneComponents()
        {
            return SceneObjects().SelectMany(g => g.components.Where(c => !c.destroyed)).ToList();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[(type, name)] = m;
            return m;
        }

        internal static object Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException e)
            {
                // Like the engine: a script's exception is logged and the frame goes on.
                LogException(e.InnerException, c.GetType().Name + "." + name);
                return null;
            }
        }

        internal static void LogException(Exception e, string where)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
        }

        internal static bool Send(IEnumerable<Component> targets, string name, object arg)
        {
            bool received = false;
            foreach (Component c in targets.ToList())
            {
                if (c.destroyed || !(c is MonoBehaviour) || FindMethod(c.GetType(), name) == null) continue;
                received = true;
                Call(c, name, arg);
            }
            return received;
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            if (loading != null) { loading.Add(c); return; }
            // Only Awake is called here and OnEnable is never sent, while Unity calls OnEnable
            // right after Awake for an enabled behaviour.
            Call(c, "Awake");
            pendingStart.Add(c);
        }

        static List<MonoBehaviour> Active()
        {
            return SceneComponents().OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        internal static void Broadcast(string message)
        {
            // Start comes before the first Update: one made during this frame waits for the next.
            foreach (MonoBehaviour b in Active())
                if (!b.destroyed && b.enabled && b.gameObject.inScene && !pendingStart.Contains(b)) Call(b, message);
        }

        internal static void Reset()
        {
            objects.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invocations.Clear();
            destroyQueue.Clear();
            levelToLoad = -1;
            fixedAccumulator = 0;
            Physics.Reset();
        }

        internal static void LoadNow(int level)
        {
            // The old scene's objects go, and with them their components.
            foreach (GameObject g in objects) foreach (Component c in g.components) c.destroyed = true;
            foreach (GameObject g in objects) g.destroyed = true;
            Reset();
            // Like a scene file: every object is built with its fields set before any Awake runs.
            loading = new List<Component>();
            sceneBuilder(level);
            List<Component> built = loading;
            loading = null;
            foreach (Component c in built) Awaken(c);
        }

        internal static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            if (Input.GetKeyDown("mouse 0")) Physics.SendMouseDown();
            Broadcast("Update");
            RunInvocations();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            GUI.BeginFrame();
            foreach (MonoBehaviour b in Active())
            {
                if (b.destroyed || !b.enabled || FindMethod(b.GetType(), "OnGUI") == null) continue;
                GUI.BeginCall();
                // OnGUI runs once per frame here, while Unity calls it several times a frame, once
                // for each GUI event such as layout and repaint.
                Call(b, "OnGUI");
            }
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
            if (levelToLoad >= 0) LoadNow(levelToLoad);
        }

        static void RunStarts()
        {
            while (true)
            {
                List<Component> ready = pendingStart.Where(c => c.destroyed || !(c is Behaviour b) || b.enabled || !c.gameObject.inScene).ToList();
                if (ready.Count == 0) return;
                pendingStart.RemoveAll(ready.Contains);
                foreach (Component c in ready)
                    if (!c.destroyed && c.gameObject.inScene) Call(c, "Start");
            }
        }

        static void RunInvocations()
        {
            foreach (MonoBehaviour.Invocation i in invocations.ToList())
            {
                for (int n = 0; n < 1000 && invocations.Contains(i) && i.time <= Time.time; n++)
                {
                    if (i.owner.destroyed || !i.owner.gameObject.inScene) { invocations.Remove(i); break; }
                    if (i.rate < 0) invocations.Remove(i);
                    else i.time += Math.Max(i.rate, 0.0001f);
                    Call(i.owner, i.method);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.inScene) { c.done = true; coroutines.Remove(c); continue; }
                if (!c.Ready(endOfFrame)) continue;
                try { c.Step(); }
                catch (Exception e) { c.done = true; LogException(e, c.owner.GetType().Name + " coroutine"); }
                if (c.done) coroutines.Remove(c);
            }
        }

        /// <summary>
        /// Neither OnDisable nor OnDestroy is sent to behaviours removed here, in DestroyTree or by
        /// LoadNow, though Unity sends both when a behaviour is destroyed.
        /// </summary>
        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToList())
            {
                if (d.Value > Time.time) continue;
                destroyQueue.Remove(d);
                if (d.Key is GameObject g) DestroyTree(g.transform);
                else if (d.Key is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void DestroyTree(Transform t)
        {
            foreach (Transform child in t.children.ToList()) DestroyTree(child);
            if (t.parent != null) t.SetParentLocal(null);
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.components) c.destroyed = true;
            objects.Remove(t.gameObject);
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            // No upper limit is put on the step, while Unity caps deltaTime at
            // Time.maximumDeltaTime, which also bounds how many FixedUpdate steps one frame can
            // run.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Engine.levelToLoad = index; }
    }

    // Kept in a plain key=value file whose path the host sets, so progress survives a restart.
    public static class PlayerPrefs
    {
        internal static string path;
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (path != null && File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                    }
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static void Save()
        {
            if (path != null) File.WriteAllLines(path, Values.Select(kv => kv.Key + "=" + kv.Value));
        }

        public static int GetInt(string key) { return Values.TryGetValue(key, out int v) ? v : 0; }
        /// <summary>
        /// Each SetInt and DeleteAll writes the whole file at once, while Unity keeps changes in
        /// memory until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Debug
    {
        internal static List<string> lines = new List<string>();
        internal static Action<string> listener;

        static void Write(string line)
        {
            lines.Add(line);
            listener?.Invoke(line);
        }

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        /// <summary>
        /// Both draw calls have empty bodies, while Unity draws the line or ray in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// These draw calls do nothing, while Unity draws the gizmo in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
