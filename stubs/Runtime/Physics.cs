// Stand-in for the engine's physics parts: a body moved by its velocity each fixed step (no collisions, no gravity) and trigger colliders (the engine cannot be had here).
namespace UnityEngine;

public sealed class Rigidbody : Component
{
    public Vector3 velocity { get; set; }
    public Vector3 angularVelocity { get; set; }
    public bool isKinematic { get; set; }

    internal void Move(float dt)
    {
        if (isKinematic) return;
        transform.position += velocity * dt;
        float w = angularVelocity.magnitude;
        if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * 180 / System.MathF.PI, angularVelocity) * transform.rotation;
    }
}

public class Collider : Component { }
