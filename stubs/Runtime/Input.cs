// Stand-in for the engine's Input, fed by the host (the engine cannot be had here).
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    static HashSet<string> down = new(), up = new(), nextDown = new(), nextUp = new();

    public static Vector3 acceleration { get; private set; }

    /// <summary>
    /// A key name that is not known gives false in this stub, unlike Unity, which throws an
    /// argument exception.
    /// </summary>
    public static bool GetKeyDown(string name) => down.Contains(name);
    public static bool GetKeyUp(string name) => up.Contains(name);

    public static void SetKey(string key, bool isDown) => (isDown ? nextDown : nextUp).Add(key);
    public static void SetAcceleration(Vector3 value) => acceleration = value;

    internal static void BeginFrame()
    {
        (down, nextDown) = (nextDown, down);
        (up, nextUp) = (nextUp, up);
        nextDown.Clear();
        nextUp.Clear();
    }

    internal static void Clear()
    {
        down.Clear();
        up.Clear();
        nextDown.Clear();
        nextUp.Clear();
        acceleration = default;
    }
}
