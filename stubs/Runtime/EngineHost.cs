// Stand-in for the engine's player loop, the part the host drives (the engine cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class EngineHost
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<Object> toDestroy = new();
    internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> loads = new();
    static readonly List<(GameObject a, GameObject b)> contacts = new();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    static List<MonoBehaviour> building;
    static double fixedAcc;
    static int fixedSteps;

    public static event Action<string> SceneLoaded;
    public static bool QuitRequested { get; set; }
    public static Action<string> Log = Console.WriteLine;
    public static IReadOnlyList<GameObject> Objects => objects;

    public static void Reset()
    {
        foreach (var g in objects) g.destroyed = true;
        objects.Clear();
        coroutines.Clear();
        toDestroy.Clear();
        loads.Clear();
        contacts.Clear();
        building = null;
        fixedAcc = 0;
        fixedSteps = 0;
        Input.Clear();
        Time.Reset();
        QuitRequested = false;
        Advertisement.TestResult = ShowResult.Finished;
    }

    public static void BuildScene(Action build)
    {
        var outer = building;
        var made = building = new List<MonoBehaviour>();
        build();
        building = outer;
        foreach (var m in made)
        {
            m.deferred = false;
            if (!m.Dead && m.gameObject.activeInHierarchy) Wake(m);
        }
    }

    public static void Frame()
    {
        Time.BeginFrame();
        Input.BeginFrame();
        while (loads.Count > 0)
        {
            var (name, mode, op) = loads[0];
            loads.RemoveAt(0);
            if (mode == LoadSceneMode.Single)
                foreach (var g in objects.Where(g => !g.kept).ToList()) Kill(g);
            SceneLoaded?.Invoke(name);
            op.isDone = true;
        }
        foreach (var m in Scripts())
            if (Live(m) && !m.started)
            {
                m.started = true;
                Send(m, "Start");
            }
        for (fixedAcc += Time.frameStep * Time.timeScale; fixedAcc >= Time.fixedDeltaTime - 1e-7; fixedAcc -= Time.fixedDeltaTime)
        {
            fixedSteps++;
            // Coroutines waiting on WaitForFixedUpdate resume here, before FixedUpdate and the
            // step's movement. Unity resumes them after FixedUpdate, physics and the trigger
            // messages.
            foreach (var c in coroutines.ToList())
                if (!c.done && c.wait is WaitForFixedUpdate && c.fixedStep < fixedSteps) Step(c);
            Each("FixedUpdate");
            foreach (var g in objects.ToList())
                if (g.activeInHierarchy) g.GetComponent<Rigidbody>()?.Move(Time.fixedDeltaTime);
            foreach (var (a, b) in contacts.ToList()) Trigger(a, b, "OnTriggerStay");
        }
        Each("Update");
        foreach (var c in coroutines.ToList())
            if (!c.done && Ready(c)) Step(c);
        Each("LateUpdate");
        foreach (var o in toDestroy.ToList()) Kill(o);
        toDestroy.Clear();
        coroutines.RemoveAll(c => c.done);
    }

    public static void Run(float seconds)
    {
        for (int n = (int)Math.Ceiling(seconds / Time.frameStep - 1e-4); n > 0; n--) Frame();
    }

    public static void Touch(GameObject a, GameObject b)
    {
        if (!a.activeInHierarchy || !b.activeInHierarchy) return;
        contacts.Add((a, b));
        Trigger(a, b, "OnTriggerEnter");
    }

    public static void Leave(GameObject a, GameObject b)
    {
        if (contacts.RemoveAll(p => p.a == a && p.b == b) > 0) Trigger(a, b, "OnTriggerExit");
    }

    static void Trigger(GameObject a, GameObject b, string message)
    {
        if (!a.activeInHierarchy || !b.activeInHierarchy) return;
        Collider ca = Collider(a), cb = Collider(b);
        foreach (var m in a.GetComponents<MonoBehaviour>()) Send(m, message, cb);
        foreach (var m in b.GetComponents<MonoBehaviour>()) Send(m, message, ca);
    }

    /// <summary>
    /// A game object without a Collider is given one, so the trigger message has a collider to
    /// pass. Unity sends no trigger messages to objects that lack a collider.
    /// </summary>
    static Collider Collider(GameObject g) => g.GetComponent<Collider>() ?? g.AddComponent<Collider>();

    static List<MonoBehaviour> Scripts() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

    static bool Live(MonoBehaviour m) => m.awoken && m.enabled && m.gameObject.activeInHierarchy;

    static void Each(string message)
    {
        foreach (var m in Scripts())
            if (m.started && Live(m)) Send(m, message);
    }

    internal static void Added(Component c)
    {
        if (c is not MonoBehaviour m) return;
        if (building != null)
        {
            m.deferred = true;
            building.Add(m);
        }
        else if (m.gameObject.activeInHierarchy) Wake(m);
    }

    internal static void Wake(MonoBehaviour m)
    {
        if (m.awoken || m.deferred) return;
        m.awoken = true;
        Send(m, "Awake");
        if (m.enabled) Send(m, "OnEnable");
    }

    internal static void Send(MonoBehaviour m, string message, object arg = null)
    {
        var key = (m.GetType(), message);
        if (!methods.TryGetValue(key, out var mi))
        {
            for (var t = key.Item1; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == (arg == null ? 0 : 1));
            methods[key] = mi;
        }
        if (mi == null) return;
        try
        {
            if (mi.Invoke(m, arg == null ? null : new[] { arg }) is IEnumerator e) m.StartCoroutine(e);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    internal static void Step(Coroutine c)
    {
        bool more;
        try
        {
            more = c.routine.MoveNext();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            more = false;
        }
        if (!more)
        {
            c.done = true;
            return;
        }
        var y = c.routine.Current;
        if (y is IEnumerator e2) y = c.owner.StartCoroutine(e2);
        c.wait = y;
        c.frame = Time.frameCount;
        c.fixedStep = fixedSteps;
        if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
    }

    static bool Ready(Coroutine c) => c.frame < Time.frameCount && c.wait switch
    {
        WaitForFixedUpdate => false,
        WaitForSeconds => Time.now >= c.until - 1e-6,
        Coroutine k => k.done,
        AsyncOperation a => a.isDone,
        WWW w => w.isDone,
        _ => true,
    };

    internal static void StopCoroutines(MonoBehaviour m)
    {
        foreach (var c in coroutines)
            if (ReferenceEquals(c.owner, m)) c.done = true;
    }

    /// <summary>
    /// Destroying here only marks the object, drops it from the lists and ends its scripts'
    /// coroutines. No OnDisable or OnDestroy is sent, unlike Unity, which sends both.
    /// </summary>
    static void Kill(Object o)
    {
        if (o.destroyed) return;
        o.destroyed = true;
        if (o is GameObject g)
        {
            objects.Remove(g);
            contacts.RemoveAll(p => ReferenceEquals(p.a, g) || ReferenceEquals(p.b, g));
            foreach (var m in g.components.OfType<MonoBehaviour>()) StopCoroutines(m);
        }
        else if (o is Component c)
        {
            c.gameObject.components.Remove(c);
            if (c is MonoBehaviour m) StopCoroutines(m);
        }
    }
}
