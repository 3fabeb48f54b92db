// Stand-in for the engine's GameObject (the engine cannot be had here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool kept;
    bool active = true;

    public string tag = "Untagged";
    public Transform transform { get; }
    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && !Dead;

    public GameObject(string name) : this(name, true) { }

    internal GameObject(string name, bool inScene)
    {
        this.name = name;
        transform = new Transform();
        Attach(transform);
        if (inScene) EngineHost.objects.Add(this);
    }

    void Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
    }

    public void SetActive(bool value)
    {
        if (active == value) return;
        active = value;
        // Deactivating sends no OnDisable here, unlike Unity, which does. Reactivating sends
        // OnEnable even to disabled scripts, which Unity skips.
        foreach (var c in components.OfType<MonoBehaviour>().ToList())
        {
            if (!value) EngineHost.StopCoroutines(c);
            else if (!c.awoken) EngineHost.Wake(c);
            else EngineHost.Send(c, "OnEnable");
        }
    }

    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
    public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type t)
    {
        foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var need in r.types)
                if (GetComponent(need) == null) AddComponent(need);
        var c = (Component)Activator.CreateInstance(t);
        Attach(c);
        EngineHost.Added(c);
        return c;
    }

    internal GameObject Clone()
    {
        var g = new GameObject(name + "(Clone)") { tag = tag, active = active };
        g.transform.CopyFrom(transform);
        return g;
    }

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    /// <summary>
    /// A tag that is not defined gives an empty result in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        EngineHost.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
}
