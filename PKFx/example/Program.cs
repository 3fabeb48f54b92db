// Example of the fx signature check: sets it up with the runtime stand-in, then verifies the fx
// file named on the command line, directly and as the runtime would (a path relative to PackFx).
using System;
using System.IO;

static class Program
{
    static void Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("usage: FxExample <fx file under a PackFx folder>");
            return;
        }
        string fx = Path.GetFullPath(args[0]);
        string packFx = Path.GetDirectoryName(fx);
        while (packFx != null && Path.GetFileName(packFx) != "PackFx")
            packFx = Path.GetDirectoryName(packFx);
        PKFxManager.m_PackPath = Path.GetDirectoryName(packFx ?? Path.GetDirectoryName(fx));
        PKFxCrypto.SetupCrypto();
        Ask("VerifyFx", () => PKFxCrypto.VerifyFx(fx));
        string relative = Path.GetRelativePath(PKFxManager.m_PackPath + "/PackFx", fx);
        Ask("runtime check of " + relative, () => PKFxManager.CheckSignature(relative));
    }

    static void Ask(string what, Func<bool> check)
    {
        try
        {
            Console.WriteLine(what + ": " + (check() ? "accepted" : "refused"));
        }
        catch (Exception e)
        {
            Console.WriteLine(what + ": refused (" + e.Message + ")");
        }
    }
}
