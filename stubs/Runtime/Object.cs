// Stand-in for the engine's base Object (the engine cannot be had here).
namespace UnityEngine;

public class Object
{
    string _name;
    internal bool destroyed;

    public virtual string name { get => _name; set => _name = value; }

    internal virtual bool Dead => destroyed;

    public static void Destroy(Object obj)
    {
        if (obj != null) EngineHost.toDestroy.Add(obj);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        if (target is Component c) target = c.gameObject;
        if (target is GameObject g) g.kept = true;
    }

    // The one object the scripts instantiate is a bundle's blank main object.
    public static Object Instantiate(Object original) => ((GameObject)original).Clone();

    public static bool operator ==(Object a, Object b) =>
        a is null ? b is null || b.Dead : b is null ? a.Dead : ReferenceEquals(a, b);

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static implicit operator bool(Object o) => o != null;

    public override bool Equals(object o) => o is Object x ? this == x : o is null && Dead;

    public override int GetHashCode() => base.GetHashCode();
}
