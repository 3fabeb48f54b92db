// Stand-in for the engine's Application: data folders and quitting (the engine cannot be had here).
using System;
using System.IO;

namespace UnityEngine;

public static class Application
{
    public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
    public static string persistentDataPath { get; set; } =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Car");

    public static void Quit() => EngineHost.QuitRequested = true;
}
