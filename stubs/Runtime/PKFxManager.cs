// Stand-in for the particle runtime's manager (native, not rebuilt): keeps the fx signature callback it is handed, so the runtime side can call it.
using System;
using System.Runtime.InteropServices;

public static class PKFxManager
{
    public static string m_PackPath = ".";

    delegate bool Check(IntPtr path);

    static IntPtr checkSignature;
    static Delegate keptAlive;

    // Keeps the callback (and the delegate behind it, so the pointer stays valid) and answers the mask: 0, no secret here.
    public static byte ShareSecrets(IntPtr callback)
    {
        checkSignature = callback;
        keptAlive = Marshal.GetDelegateForFunctionPointer(callback, typeof(Check));
        return 0;
    }

    // The runtime side: asks the kept callback about an fx file, by its path relative to PackFx.
    public static unsafe bool CheckSignature(string pathRelativeToPackFx)
    {
        if (checkSignature == IntPtr.Zero) throw new InvalidOperationException("No signature callback was shared.");
        IntPtr path = Marshal.StringToHGlobalAnsi(pathRelativeToPackFx);
        try
        {
            return ((delegate* unmanaged<IntPtr, int>)checkSignature)(path) != 0;
        }
        finally
        {
            Marshal.FreeHGlobal(path);
        }
    }
}
