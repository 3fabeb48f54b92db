/*
 * Verifies FX files against detached RSA signatures: GetHash computes a SHA1 digest of the file,
 * and CheckHash checks it against the matching .sign file using a public key rebuilt from a masked
 * modulus. SetupCrypto hands CheckSignature to the native side as a callback and stores the
 * returned byte as the mask that later checks use.
 */
using UnityEngine;

using System;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using AOT;

public static class PKFxCrypto
{
	private static bool CheckHash(string fxFilePath, byte[] hash)
	{
		// A missing file makes GetHash return null, so verification fails here.
		if (hash == null)
			return false;

		string signFile = fxFilePath + ".sign";
		if (!File.Exists(signFile))
		{
			Debug.LogError("[PKFX] No suitable signature file for fx " + Path.GetFileName(fxFilePath));
			return false;
		}
		byte[] sign = File.ReadAllBytes(signFile);

		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
		RSAParameters r = new RSAParameters();
		byte[] key = new byte[_PubKey.Length];
		// Each modulus byte is XORed with _XorVal to recover the key.
		for (int i = 0; i < _PubKey.Length; ++i)
			key[i] = (byte)(_PubKey[i] ^ _XorVal);
		r.Modulus = key;
		r.Exponent = _Exp;

		rsa.ImportParameters(r);
		return rsa.VerifyHash(hash, CryptoConfig.MapNameToOID("SHA1"), sign);
	}

	private static byte[] GetHash(string filePath)
	{
		byte[] hash = null;

		if (File.Exists(filePath))
		{
			var fileContent = File.ReadAllBytes(filePath);
			using (var crypt = new SHA1CryptoServiceProvider())
			{
				hash = crypt.ComputeHash(fileContent);
				return hash;
			}
		}
		else
		{
			Debug.LogError("[PKFX] Can't find " + filePath);
			return null;
		}		
	}

	[MonoPInvokeCallback(typeof(CryptoCallback))]
	private static bool CheckSignature(IntPtr pathPtr)
	{
		string fxFile = Marshal.PtrToStringAnsi(pathPtr);
		// The native side passes a path relative to the PackFx folder under the pack path.
		string fxPath = PKFxManager.m_PackPath + "/PackFx/" + fxFile;
		if (!CheckHash(fxPath, GetHash(fxPath)))
		{
			Debug.LogError("[PKFX] Signature verification failed for fx " + Path.GetFileName(fxPath));
			return false;
		}
		return true;
	}

	public static void SetupCrypto()
	{
		_XorVal = PKFxManager.ShareSecrets(Marshal.GetFunctionPointerForDelegate(new CryptoCallback(CheckSignature)));
	}

	public static bool VerifyFx(string filePath)
	{
		return CheckHash(filePath, GetHash(filePath));
	}

	private delegate bool CryptoCallback(IntPtr pathPtr);

	// Public key modulus, XOR-masked with _XorVal (placeholder).
	private static byte[] _PubKey = { 0x00 };
	/// <summary>
	/// Bytes 1, 0, 1 form exponent 65537 in big-endian order.
	/// </summary>
	private static byte[] _Exp = {0x01, 0x00, 0x01};
	private static byte _XorVal = 0x00;
}
