/*
 * Saves an int as Base64 of a 16-byte IV followed by the AES ciphertext of the number's decimal
 * text, and GetIntData splits that layout back apart under the same key.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Ints kept in PlayerPrefs encrypted with AES under secretKey (the MD5 the loading scripts set). A missing
/// or unreadable value reads 0.
/// </summary>
public static class EncryptIO {
	public static byte[] secretKey;

	public static int GetIntData(string key, byte[] secretKey) {
		try {
			byte[] data = Convert.FromBase64String(PlayerPrefs.GetString(key, ""));
			using (Aes aes = Aes.Create()) {
				aes.Key = secretKey;
				byte[] iv = new byte[16];
				// The first 16 bytes are the IV that SetIntData wrote ahead of the ciphertext;
				// data shorter than that throws and reads 0.
				Array.Copy(data, iv, 16);
				aes.IV = iv;
				byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16);
				return int.Parse(Encoding.UTF8.GetString(plain));
			}
		} catch (Exception) {
			return 0;
		}
	}

	public static void SetIntData(string key, int value, byte[] secretKey) {
		using (Aes aes = Aes.Create()) {
			aes.Key = secretKey;
			// A fresh IV on each write, so saving 5 twice stores two different strings.
			aes.GenerateIV();
			byte[] plain = Encoding.UTF8.GetBytes(value.ToString());
			byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
			byte[] data = new byte[16 + cipher.Length];
			Array.Copy(aes.IV, data, 16);
			Array.Copy(cipher, 0, data, 16, cipher.Length);
			PlayerPrefs.SetString(key, Convert.ToBase64String(data));
		}
	}
}
