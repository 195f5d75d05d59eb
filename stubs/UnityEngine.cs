// Stand-in for Unity's engine (UnityEngine): objects, components, transforms, coroutines and the
// player loop, used so the game's scripts run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    string _name;
    internal bool destroyed;
    public virtual string name { get => _name; set => _name = value; }

    // A destroyed object equals null, as in Unity.
    static bool Dead(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);
    public override bool Equals(object o) => (o is null || o is Object) && this == (Object)o;
    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

    /// <summary>
    /// Destroying a Transform does nothing here and logs nothing; Unity logs an error and leaves
    /// the Transform in place.
    /// </summary>
    public static void Destroy(Object obj) => EngineHost.Destroy(obj);
    public static void DontDestroyOnLoad(Object obj)
    {
        var go = obj as GameObject ?? (obj as Component)?.gameObject;
        // Handed a child, this marks the root of its hierarchy as kept, so the whole hierarchy
        // survives a load; Unity keeps only a root object or a component on one, and for a child
        // it logs a warning and keeps nothing.
        if (go != null) go.transform.root.gameObject.kept = true;
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var copy = Instantiate(original);
        var t = (copy as GameObject ?? ((Component)copy).gameObject).transform;
        (t.localPosition, t.localRotation) = (position, rotation);
        return copy;
    }

    // Copies the object with its components (their fields copied as they are) and children.
    public static Object Instantiate(Object original)
    {
        var src = original as GameObject ?? ((Component)original).gameObject;
        var copy = Clone(src, null);
        copy.name = src.name + "(Clone)";
        EngineHost.Sync(copy);
        return original is Component c ? copy.comps[src.comps.IndexOf(c)] : copy;
    }
    static GameObject Clone(GameObject src, Transform parent)
    {
        var g = (GameObject)src.MemberwiseClone();
        g.asset = g.kept = g.dying = false;
        // Each copied field still points wherever the source's did, even at the source object, its
        // components or its children; Unity's Instantiate points such references inside the copied
        // hierarchy at the matching copies.
        g.comps = src.comps.Select(c => { var k = (Component)c.MemberwiseClone(); k.gameObject = g; k.OnCloned(); return k; }).ToList();
        (g.transform = (Transform)g.comps[0]).parentT = parent;
        parent?.children.Add(g.transform);
        EngineHost.all.Add(g);
        src.transform.children.ForEach(ch => Clone(ch.gameObject, g.transform));
        return g;
    }
}

public class GameObject : Object
{
    internal List<Component> comps = new List<Component>();
    internal bool active = true, asset, kept, dying;
    public string tag = "Untagged";
    public Transform transform { get; internal set; }

    public GameObject(string name) : this(name, false) { }
    GameObject(string name, bool asset)
    {
        (this.name, this.asset) = (name, asset);
        comps.Add(transform = new Transform { gameObject = this });
        if (!asset) EngineHost.all.Add(this);
    }
    // Stand-in only: an object outside the scene, such as a prefab: no messages, not found.
    public static GameObject CreateAsset(string name) => new GameObject(name, true);
    public bool IsAsset => transform.root.gameObject.asset;

    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parentT?.gameObject.activeInHierarchy ?? !asset);
    public void SetActive(bool value)
    {
        if (active == value) return;
        active = value;
        EngineHost.Sync(this);
    }

    // An active scene object by name, or by a path "A/B".
    public static GameObject Find(string name)
    {
        var parts = name.Trim('/').Split('/', 2);
        return EngineHost.SceneObjects.Where(g => !g.dying && g.name == parts[0])
            .Select(g => parts.Length == 1 ? g : g.transform.Find(parts[1])?.gameObject)
            .FirstOrDefault(g => g != null && g.activeInHierarchy);
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
        var c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        comps.Add(c);
        EngineHost.Sync(this, false);
        return c;
    }

    // Active objects only, this one included.
    public T[] GetComponentsInChildren<T>() => !active ? new T[0] :
        comps.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

    // Calls the method, public or private, on every MonoBehaviour of the object.
    public void SendMessage(string methodName, object value = null)
    {
        bool found = false;
        foreach (var m in comps.OfType<MonoBehaviour>().ToList()) found |= !destroyed && EngineHost.Send(m, methodName, value);
        if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject?.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    internal virtual void OnCloned() { }
    internal virtual void Tick() { }
}

public class Behaviour : Component
{
    bool _enabled = true;
    internal bool awoken, started, on;
    public bool enabled
    {
        get => _enabled;
        set { _enabled = value; if (gameObject != null) EngineHost.Sync(gameObject, false); }
    }
    internal override void OnCloned() => awoken = started = on = false;

    // Awake on the first activation, then OnEnable/OnDisable as the behaviour comes and goes.
    internal void Sync()
    {
        if (!awoken && gameObject.activeInHierarchy) { awoken = true; EngineHost.Call(this, "Awake"); }
        bool want = _enabled && !destroyed && gameObject.activeInHierarchy;
        if (want != on) { on = want; EngineHost.Call(this, want ? "OnEnable" : "OnDisable"); }
        if (!gameObject.activeInHierarchy) EngineHost.StopCoroutines(this);
    }
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
}

public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;
    // World position is the parent's world position plus localPosition: the parents' rotation
    // and scale are left out.
    public Vector3 position
    {
        get => parentT == null ? localPosition : parentT.position + localPosition;
        set => localPosition = parentT == null ? value : value - parentT.position;
    }

    public Transform parent => parentT;
    public Transform root => parentT == null ? this : parentT.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public Transform FindChild(string name) => Find(name);
    // A direct child by name, active or not; "A/B" goes down a path.
    public Transform Find(string path) => path.Split('/').Aggregate(this, (t, part) => t?.children.FirstOrDefault(c => c.name == part));

    // Keeps the world position.
    public void SetParent(Transform p)
    {
        var world = position;
        parentT?.children.Remove(this);
        (parentT = p)?.children.Add(this);
        position = world;
        EngineHost.Sync(gameObject);
    }
    public void Translate(Vector3 v) => position += v;
    public void Rotate(float x, float y, float z) => localRotation *= Quaternion.Euler(x, y, z);
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    internal override void OnCloned() => children = new List<Transform>();
}

public class YieldInstruction { }
/// <summary>
/// A coroutine yielding this resumes in the next coroutine pass, which comes after Update and
/// before LateUpdate, and in the same frame if the coroutine was started during Start, FixedUpdate
/// or Update; Unity resumes it only after LateUpdate and rendering.
/// </summary>
public class WaitForEndOfFrame : YieldInstruction { }
public class WaitForSeconds : YieldInstruction
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
/// <summary>
/// Yielding a Coroutine waits only one frame here; Unity waits until that coroutine has finished.
/// </summary>
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal object wait;
    internal int frame;
    internal float until;
    internal bool done;
}

[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;
    /// <summary>
    /// Takes a single type; Unity's RequireComponent also has forms taking two or three types.
    /// </summary>
    public RequireComponent(Type type) { m_Type0 = type; }
}

public static class Time
{
    public static float deltaTime { get; internal set; } = 0.02f;
    public static float timeScale { get; set; } = 1;
    public static float time { get; internal set; }
}

public enum KeyCode { None, A, LeftArrow, RightArrow }

public static class Input
{
    internal static bool tap;
    internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
    public static Vector3 mousePosition { get; internal set; }
    /// <summary>
    /// Only button 0 can read as pressed here; Unity also reports the right and middle buttons, 1
    /// and 2.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && tap;
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    // Unity's key names: "left", "right", "a" ...
    public static bool GetKey(string name) =>
        Enum.TryParse(name + (name is "left" or "right" ? "Arrow" : ""), true, out KeyCode k) && GetKey(k);
}

public static class Debug
{
    public static void Log(object message) => EngineHost.Write(message?.ToString() ?? "Null");
    public static void LogWarning(object message) => EngineHost.Write("Warning: " + message);
    public static void LogError(object message) => EngineHost.Write("Error: " + message);
    public static void LogException(Exception exception) => EngineHost.Write("Error: " + exception);
}

// Stand-in only: what the host uses to run the engine: scene loads, frames and input.
public static class EngineHost
{
    public static Action<string> SceneBuilder;
    public static List<string> Log = new List<string>();
    public static event Action Resetting;

    internal static List<GameObject> all = new List<GameObject>();
    internal static bool building, loading, inFrame;
    internal static string pendingLoad;
    static int frameCount;
    static List<Object> pending = new List<Object>();
    static List<Coroutine> routines = new List<Coroutine>();
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
    static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

    // Every live scene object, roots and children.
    public static IEnumerable<GameObject> SceneObjects => all.Where(g => !g.destroyed && !g.IsAsset).ToList();

    internal static void Write(string line) { Console.WriteLine(line); Log.Add(line); }

    // Carried out now: the old scene goes (but what DontDestroyOnLoad keeps), the builder makes
    // the new one, then each new active object gets Awake and OnEnable, in creation order.
    public static void LoadScene(string name)
    {
        Flush();
        foreach (var g in all.ToList()) if (g.transform.parentT == null && !g.kept) Kill(g);
        Application.loadedLevelName = name;
        loading = building = true;
        try { SceneBuilder?.Invoke(name); }
        finally { building = false; }
        for (int i = 0; i < all.Count; i++) Sync(all[i], false);
        loading = false;
        Flush();
    }

    // One frame of 0.02 s x timeScale: Start, FixedUpdate, triggers, Update, coroutines,
    // LateUpdate, animators and audio, destroys, then a pending scene load.
    public static void Frame()
    {
        frameCount++;
        inFrame = true;
        Time.deltaTime = 0.02f * Time.timeScale;
        Time.time += Time.deltaTime;
        var live = all.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.comps).OfType<Behaviour>().Where(b => b.on).ToList();
        var scripts = live.OfType<MonoBehaviour>().ToList();
        foreach (var m in scripts.Where(m => m.on && !m.started))
        {
            m.started = true;
            if (Call(m, "Start") is IEnumerator e) StartCoroutine(m, e);
        }
        // FixedUpdate and the trigger check run exactly once per frame whenever timeScale is above
        // 0; Unity runs FixedUpdate once per fixed step of scaled time (0.02 s by default), so at
        // a timeScale of 0.5 it would come only every second one of these frames.
        if (Time.timeScale > 0) { Each(scripts, "FixedUpdate"); Triggers(live.OfType<Collider2D>().ToList()); }
        Each(scripts, "Update");
        foreach (var c in routines.ToList())
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
            else if (!c.done && Ready(c)) Step(c);
        routines.RemoveAll(c => c.done);
        Each(scripts, "LateUpdate");
        live.ForEach(b => { if (b.on) b.Tick(); });
        inFrame = Input.tap = false;
        Input.down.Clear();
        Flush();
        var load = pendingLoad;
        pendingLoad = null;
        if (load != null) LoadScene(load);
    }
    static void Each(List<MonoBehaviour> scripts, string message) => scripts.ForEach(m => { if (m.on && m.started) Call(m, message); });

    public static void RunSeconds(float seconds)
    {
        for (int i = (int)Math.Round(seconds / 0.02); i > 0; i--) Frame();
    }

    // One frame with the finger down at (x, y).
    public static void Tap(float x, float y)
    {
        (Input.mousePosition, Input.tap) = (new Vector3(x, y, 0), true);
        Frame();
    }

    public static void HoldKey(KeyCode key, bool down)
    {
        if (!down) Input.held.Remove(key);
        else if (Input.held.Add(key)) Input.down.Add(key);
    }

    // Everything goes at once, with no messages, and every stand-in starts afresh.
    public static void Reset()
    {
        foreach (var o in all.SelectMany(g => g.comps.Append<Object>(g))) o.destroyed = true;
        all.Clear(); pending.Clear(); routines.Clear(); touching.Clear(); Log.Clear();
        Input.held.Clear(); Input.down.Clear(); Gizmos.Lines.Clear(); Resources.cache.Clear(); PlayerPrefs.DeleteAll();
        building = loading = inFrame = Input.tap = false;
        (pendingLoad, frameCount, Input.mousePosition, Gizmos.color) = (null, 0, Vector3.zero, Color.white);
        (Time.timeScale, Time.time, Time.deltaTime) = (1, 0, 0.02f);
        (Application.loadedLevelName, Application.systemLanguage, Application.targetFrameRate) = ("", SystemLanguage.English, -1);
        Social.localUser.authenticated = false;
        Advertisements.Advertisement.NextResult = Advertisements.ShowResult.Finished;
        Random.Seed(0);
        Resetting?.Invoke();
    }

    internal static void Sync(GameObject g, bool children = true)
    {
        if (building || g.destroyed || g.IsAsset) return;
        foreach (var b in g.comps.OfType<Behaviour>().ToList()) if (!g.destroyed) b.Sync();
        if (children) foreach (var t in g.transform.children.ToList()) Sync(t.gameObject);
    }

    // Carried out at the end of the frame or of the scene load; outside both, at once.
    internal static void Destroy(Object obj)
    {
        if (obj is GameObject g) g.dying = true;
        pending.Add(obj);
        if (!inFrame && !loading) Flush();
    }
    static void Flush()
    {
        for (List<Object> list; (list = pending.ToList()).Count > 0;)
        {
            pending.Clear();
            foreach (var o in list)
                if (o is GameObject g) Kill(g);
                else if (o is Component c && !c.destroyed && !(c is Transform) && c.gameObject.comps.Remove(c)) Gone(c);
        }
        all.RemoveAll(g => g.destroyed);
    }
    static void Kill(GameObject g, bool root = true)
    {
        if (g.destroyed) return;
        if (root) g.transform.parentT?.children.Remove(g.transform);
        g.comps.ToList().ForEach(Gone);
        g.destroyed = true;
        g.transform.children.ForEach(t => Kill(t.gameObject, false));
    }
    static void Gone(Component c)
    {
        if (c is Behaviour b)
        {
            if (b.on) { b.on = false; Call(b, "OnDisable"); }
            if (b.awoken) Call(b, "OnDestroy");
        }
        c.destroyed = true;
    }

    // Two colliders closer than their radii added get OnTriggerEnter2D once, on both objects.
    static void Triggers(List<Collider2D> cs)
    {
        // Every pair of enabled colliders on different objects is tested, and only entering is
        // reported; Unity reports a trigger only where a collider is marked as a trigger and one
        // of the pair has a Rigidbody2D, and it also sends OnTriggerStay2D and OnTriggerExit2D.
        var was = touching;
        touching = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < cs.Count; i++)
            for (int j = i + 1; j < cs.Count; j++)
            {
                Collider2D a = cs[i], b = cs[j];
                if (!a.on || !b.on || a.gameObject == b.gameObject
                    || Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                touching.Add((a, b));
                if (!was.Contains((a, b))) { Trigger(a.gameObject, b); Trigger(b.gameObject, a); }
            }
    }
    static void Trigger(GameObject g, Collider2D other)
    {
        if (g.activeInHierarchy) foreach (var m in g.comps.OfType<MonoBehaviour>().ToList()) Send(m, "OnTriggerEnter2D", other);
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (!owner.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
            return null;
        }
        var c = new Coroutine { owner = owner };
        c.stack.Push(routine);
        Step(c);
        routines.Add(c);
        return c;
    }
    internal static void StopCoroutines(Behaviour owner) => routines.ForEach(c => c.done |= ReferenceEquals(c.owner, owner));

    // WaitForSeconds counts scaled time; anything else yielded waits one frame.
    static bool Ready(Coroutine c) => c.wait switch
    {
        WaitForSeconds w => Time.time + 1e-4f >= c.until,
        WaitForEndOfFrame _ => true,
        _ => frameCount > c.frame,
    };

    // Runs the coroutine to its next yield; a yielded IEnumerator runs nested.
    static void Step(Coroutine c)
    {
        try
        {
            while (c.stack.TryPeek(out var top))
                if (!top.MoveNext()) c.stack.Pop();
                else if (top.Current is IEnumerator inner) c.stack.Push(inner);
                else
                {
                    (c.wait, c.frame) = (top.Current, frameCount);
                    if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                    return;
                }
        }
        catch (Exception e) { Debug.LogException(e); }
        c.done = true;
    }

    // Messages are found by reflection, private and inherited ones too.
    static MethodInfo Method(Type type, string name, int args)
    {
        if (methods.TryGetValue((type, name, args), out var m)) return m;
        for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
        return methods[(type, name, args)] = m;
    }

    internal static object Call(Behaviour b, string name) =>
        b is MonoBehaviour m && Method(m.GetType(), name, 0) is MethodInfo mi ? Invoke(m, mi, null) : null;

    // With a value, a method of one parameter is preferred, else one of none; and the reverse.
    // A clip parameter gets the clip named by the value, as the Inspector's reference would.
    internal static bool Send(MonoBehaviour m, string name, object value)
    {
        var mi = Method(m.GetType(), name, value == null ? 0 : 1) ?? Method(m.GetType(), name, value == null ? 1 : 0);
        var p = mi?.GetParameters().FirstOrDefault()?.ParameterType;
        if (mi != null) Invoke(m, mi, p == null ? null : new[] { value == null || p.IsInstanceOfType(value) ? value
            : p == typeof(AudioClip) ? new AudioClip(value.ToString())
            : Convert.ChangeType(value, p, System.Globalization.CultureInfo.InvariantCulture) });
        return mi != null;
    }

    // A script's exception is logged and the loop goes on, as in Unity.
    static object Invoke(MonoBehaviour m, MethodInfo mi, object[] args)
    {
        try { return mi.Invoke(m, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
    }
}
