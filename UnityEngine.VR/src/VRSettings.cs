/*
 * Reading the static enabled flag always throws System.Exception carrying the getter's qualified
 * name.
 */
namespace UnityEngine.VR;

public class VRSettings
{
    public static bool enabled
    {
        get => throw new System.Exception($"Error: called non-existent method System.Boolean {nameof(UnityEngine)}.{nameof(VR)}.{nameof(VRSettings)}::get_enabled()");
    }
}
