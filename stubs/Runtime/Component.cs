// Stand-in for the engine's Component and Behaviour (the engine cannot be had here).
namespace UnityEngine;

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }

    internal override bool Dead => destroyed || gameObject is null || gameObject.destroyed;

    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}
