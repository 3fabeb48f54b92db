// Stand-in for the engine's Time: game time, advanced by the host's frames (the engine cannot be had here).
namespace UnityEngine;

public static class Time
{
    internal const float frameStep = 0.02f;
    internal static double now;

    public static float timeScale = 1;
    public static float fixedDeltaTime = 0.02f;
    public static int frameCount { get; private set; }
    public static float deltaTime => frameStep * timeScale;

    internal static void BeginFrame()
    {
        frameCount++;
        now += frameStep * timeScale;
    }

    internal static void Reset()
    {
        now = 0;
        frameCount = 0;
        timeScale = 1;
        fixedDeltaTime = 0.02f;
    }
}
