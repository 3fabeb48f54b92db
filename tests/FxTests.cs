/*
 * Checks how effect files are verified against their signature files. Each test gets its own
 * temporary pack folder with a PackFx subfolder and sends the engine log into a list, which the
 * assertions search for the expected messages. Fx writes an effect file and, when asked, a
 * three-byte .sign file beside it. Parallel test runs are off for the whole assembly, since these
 * tests and GameTest set statics such as EngineHost.Log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FxTests : IDisposable
{
    readonly string pack = Directory.CreateTempSubdirectory("pack").FullName;
    readonly List<string> log = new List<string>();

    public FxTests()
    {
        Directory.CreateDirectory(Path.Combine(pack, "PackFx"));
        EngineHost.Log = log.Add;
    }

    /// <summary>
    /// Console logging is put back so that nothing written after this test lands in its list.
    /// </summary>
    public void Dispose()
    {
        EngineHost.Log = Console.WriteLine;
        Directory.Delete(pack, true);
    }

    string Fx(string name, bool signed)
    {
        string path = Path.Combine(pack, "PackFx", name);
        File.WriteAllText(path, "fx");
        if (signed)
            File.WriteAllBytes(path + ".sign", new byte[] { 1, 2, 3 });
        return path;
    }

    [Fact]
    public void RuntimeCallsTheHandedCheckWithAPathUnderPackFx()
    {
        PKFxManager.m_PackPath = pack;
        PKFxCrypto.SetupCrypto();
        // Forces a full collection and runs finalizers first, so the call below checks that the
        // check set up by SetupCrypto still works after a garbage collection.
        GC.Collect();
        GC.WaitForPendingFinalizers();

        // A bare file name is looked up under PackFx in the pack path, and a missing file logs its
        // full path before the failure line.
        Assert.False(PKFxManager.CheckSignature("missing.pkfx"));
        Assert.Contains(log, l => l.StartsWith("[PKFX] Can't find ") && l.EndsWith(Path.Combine("PackFx", "missing.pkfx")));
        Assert.Contains("[PKFX] Signature verification failed for fx missing.pkfx", log);
    }

    [Fact]
    public void VerifyFxRefusesAMissingFileAMissingSignatureAndThePlaceholderKey()
    {
        Assert.False(PKFxCrypto.VerifyFx(Path.Combine(pack, "none.pkfx")));
        Assert.Contains(log, l => l.StartsWith("[PKFX] Can't find "));

        Assert.False(PKFxCrypto.VerifyFx(Fx("unsigned.pkfx", false)));
        Assert.Contains("[PKFX] No suitable signature file for fx unsigned.pkfx", log);

        // A three-byte signature file passes both existence checks, so verification goes on to the
        // cryptographic step, which throws here instead of returning false.
        Assert.ThrowsAny<CryptographicException>(() => PKFxCrypto.VerifyFx(Fx("signed.pkfx", true)));
    }
}
