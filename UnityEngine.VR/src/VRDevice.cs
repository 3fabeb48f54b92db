/*
 * Reading the static isPresent flag always throws System.Exception instead of returning a
 * device-presence value.
 */
namespace UnityEngine.VR;

public class VRDevice
{
    public static bool isPresent
    {
        get => throw new System.Exception($"Error: called non-existent method System.Boolean {nameof(UnityEngine)}.{nameof(VR)}.{nameof(VRDevice)}::get_isPresent()");
    }
}
