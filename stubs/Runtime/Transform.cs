// Stand-in for the engine's Transform, without parenting: local values are the world ones (the engine cannot be had here).
namespace UnityEngine;

public sealed class Transform : Component
{
    Quaternion rot = Quaternion.identity;

    public Vector3 position { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;
    public Quaternion rotation { get => rot; set => rot = value.normalized; }

    public Vector3 localPosition { get => position; set => position = value; }
    public Quaternion localRotation { get => rotation; set => rotation = value; }
    public Vector3 eulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }

    public Vector3 forward => rot * Vector3.forward;

    public void Rotate(Vector3 eulers) => rotation = rot * Quaternion.Euler(eulers);

    internal void CopyFrom(Transform t)
    {
        position = t.position;
        rot = t.rot;
        localScale = t.localScale;
    }
}
