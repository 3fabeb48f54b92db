// Stand-in for the engine's Screen (the engine cannot be had here).
namespace UnityEngine;

public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

public static class Screen
{
    public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
}
