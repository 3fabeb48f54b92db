// Example of the engine's VR module: prints what reading each VR getter says.
using System;
using UnityEngine.VR;

static class Program
{
    static void Main()
    {
        Read("VRDevice.isPresent", () => VRDevice.isPresent);
        Read("VRSettings.enabled", () => VRSettings.enabled);
    }

    static void Read(string name, Func<bool> getter)
    {
        try
        {
            Console.WriteLine(name + ": " + getter());
        }
        catch (Exception e)
        {
            Console.WriteLine(name + ": " + e.Message);
        }
    }
}
