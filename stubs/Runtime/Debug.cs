// Stand-in for the engine's Debug log: one line per call, handed to the host (the engine cannot be had here).
namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => EngineHost.Log(message?.ToString() ?? "Null");
    public static void LogError(object message) => Log(message);
}
