/*
 * Static helpers for elliptical range and cone tests, a mailto launcher, a no-internet dialog,
 * password-based Rijndael string encryption and decryption, a string-to-stream conversion, and a
 * grayscale shader swap. Encrypt and Decrypt round-trip only when called with the same password,
 * salt, hash, iteration count, initial vector and key size.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Common.XorMembers;
using UnityEngine;

public class Utils
{

	/// <summary>
	/// The ellipse has a horizontal semi-axis equal to radius and a vertical one of
	/// radius*elipsCoefficient. A bounding-box check rejects early, then the ellipse equation
	/// decides. Example: radius 10, coefficient 0.7, (6,5) gives 0.36+0.51=0.87 and is inside,
	/// while (8,5) gives 1.15 and is outside.
	/// </summary>
	public static bool IsInElips(Vector2 vectorFromCenter, float radius, float elipsCoefficient = 0.7f)
	{
		var a = radius;
		var b = radius * elipsCoefficient;
		
		if (Math.Abs(vectorFromCenter.x) > a || Math.Abs(vectorFromCenter.y) > b)
			return false;

		return Math.Pow(vectorFromCenter.x / a, 2) + Math.Pow(vectorFromCenter.y / b, 2) <= 1;
	}

	public static bool IsInCone(Vector2 vectorFromCenter, float radius, Vector2 attackDirrection, float coneSize,
		float elipsCoefficient = 0.7f)
	{
		if (!IsInElips(vectorFromCenter, radius, elipsCoefficient))
			return false;

		// Angles lie in 0 to 2π, with 0 pointing along -y and increasing toward +x. For example,
		// (0,-1) gives 0, (1,0) gives π/2, (0,1) gives π and (-1,0) gives 3π/2.
		var rotation = (float) Math.Atan(attackDirrection.y/attackDirrection.x) + Mathf.PI/2;
		if (attackDirrection.x < 0)
			rotation += Mathf.PI;

		var vectorRotation = (float) Math.Atan(vectorFromCenter.y/vectorFromCenter.x) + Mathf.PI/2;
		if (vectorFromCenter.x < 0)
			vectorRotation += Mathf.PI;

		// The cone wraps past 2π. Example: rotation 6.0 with coneSize 1 accepts angles above 5.5
		// or below 0.217.
		if (rotation + coneSize/2 > 2 * Math.PI)
			if (vectorRotation > rotation - coneSize/2 || vectorRotation < rotation + coneSize/2 - 2 * Math.PI)
				return true;
			else
				return false;
			
		// The cone wraps below 0. Example: rotation 0.2 with coneSize 1 accepts angles below 0.7
		// or above about 5.98.
		if (rotation - coneSize/2 < 0)
			if (vectorRotation < rotation + coneSize/2 ||
			    vectorRotation > rotation - coneSize/2 + 2 * Math.PI)
				return true;
			else
				return false;
			
		// In the plain case both bounds are strict, so a point exactly on a cone edge is rejected.
		if (vectorRotation < rotation + coneSize/2 && vectorRotation > rotation - coneSize/2)
			return true;

		return false;
	}

	/// <summary>
	/// The subject and body use EscapeDataString so that characters such as &amp; or ? cannot break
	/// the query string. The defaults are single spaces.
	/// </summary>
	public static void SendEmail(string receiver = " ", string subject = " ", string body = " ")
	{
		Application.OpenURL("mailto:" + Uri.EscapeUriString(receiver) +
		                    "?subject=" + Uri.EscapeDataString(subject) +
		                    "&body=" + Uri.EscapeDataString(body));
	}

	/// <summary>
	/// Only NotReachable counts as offline. A true result means the dialog was opened, so the
	/// caller can stop its action.
	/// </summary>
	public static bool TryShowNoInternetDialog()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			(WindowManager.instance.OpenWindow(WindowTypes.OneButtonDialog).mainWindowScript as Dialog).InitAsOneButton(
				null, null, DialogTextTypes.NoInternet);
			return true;
		}

		return false;
	}

    /// <summary>
    /// The key is keySize/8 derived bytes, 32 for the default. initialVector must give as many
    /// ASCII bytes as the cipher block size, which is 16 for the default. Empty or null input
    /// returns an empty string without encrypting, and Decrypt maps that back to empty.
    /// </summary>
    public static string Encrypt (string plainText, string password, string salt = "Kosher", string hashAlgorithm = "SHA1", 
		int passwordIterations = 2, string initialVector = "OFRna73m*aze01xY", int keySize = 256)
    {
        if (string.IsNullOrEmpty(plainText)) return string.Empty;

        var initialVectorBytes = Encoding.ASCII.GetBytes(initialVector);
        var saltValueBytes = Encoding.ASCII.GetBytes(salt);
        var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

        var derivedPassword = new PasswordDeriveBytes(password, saltValueBytes, hashAlgorithm, passwordIterations);

        var keyBytes = derivedPassword.GetBytes(keySize / 8);
        var symmetricKey = new RijndaelManaged();
        symmetricKey.Mode = CipherMode.CBC;

        byte[] cipherTextBytes = null;

        using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, initialVectorBytes))
        {
	        using (var memStream = new MemoryStream())
	        {
		        using (var cryptoStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write))
		        {
			        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
			        cryptoStream.FlushFinalBlock();
			        // The array is read after FlushFinalBlock, so the padded last block is
			        // included.
			        cipherTextBytes = memStream.ToArray();
			        memStream.Close();
			        cryptoStream.Close();
		        }
	        }
        }

        symmetricKey.Clear();

        return Convert.ToBase64String(cipherTextBytes);
    }

    /// <summary>
    /// Every parameter must match those used by Encrypt. Input that is not valid base64 throws from
    /// Convert.FromBase64String.
    /// </summary>
    public static string Decrypt (string cipherText, string password, string salt = "Kosher", string hashAlgorithm = "SHA1", 
	    int passwordIterations = 2, string initialVector = "OFRna73m*aze01xY", int keySize = 256)
    {
        if (string.IsNullOrEmpty(cipherText)) return string.Empty;

        var initialVectorBytes = Encoding.ASCII.GetBytes(initialVector);
        var saltValueBytes = Encoding.ASCII.GetBytes(salt);
        var cipherTextBytes = Convert.FromBase64String(cipherText);
        var derivedPassword = new PasswordDeriveBytes(password, saltValueBytes, hashAlgorithm, passwordIterations);

        var keyBytes = derivedPassword.GetBytes(keySize / 8);
        var symmetricKey = new RijndaelManaged();
        symmetricKey.Mode = CipherMode.CBC;

        // The buffer matches the ciphertext length because padding keeps the plaintext no longer
        // than that.
        var plainTextBytes = new byte[cipherTextBytes.Length];
        var byteCount = 0;

        using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, initialVectorBytes))
        {
	        using (var memStream = new MemoryStream(cipherTextBytes))
	        {
		        using (var cryptoStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read))
		        {
			        // Reads to the end of the stream; only byteCount bytes are decoded as UTF-8.
			        byteCount = cryptoStream.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);
			        memStream.Close();
			        cryptoStream.Close();
		        }
	        }
        }

        symmetricKey.Clear();
        return Encoding.UTF8.GetString(plainTextBytes, 0, byteCount);

    }

    /// <summary>
    /// Text is written with StreamWriter's default UTF-8 encoding, and the position is rewound so
    /// readers start at the beginning. Disposing the writer would also close the stream, so it is
    /// only flushed.
    /// </summary>
    public static Stream GenerateStreamFromString(string s)
    {
        var stream = new MemoryStream();
        var writer = new StreamWriter(stream);
        writer.Write(s);
        writer.Flush();
        stream.Position = 0;
        return stream;
    }


    /// <summary>
    /// The shader is swapped on renderer.material. If the wanted shader cannot be found, an error
    /// is logged and the material is left as it was.
    /// </summary>
    public static void SetGrayscale (Renderer renderer, bool gray, string defaultShader = "tk2d/BlendVertexColor")
    {
		var shader = gray ? Shader.Find("Custom/GrayscaleHalfAlpha") : Shader.Find(defaultShader);

		if (shader == null)
		{ 
			Debug.LogError("can't find shader " + (gray ? "Custom/GrayscaleHalfAlpha" : defaultShader));
			return;
		}
		renderer.material.shader = shader;
	}
}
