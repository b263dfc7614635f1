// Small working replacement for the SecurePlayerPrefs plugin: a value is kept in PlayerPrefs,
// encrypted with AES-GCM under a key made from the password.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SecurePlayerPrefs
{
	private const int NonceSize = 12;
	private const int TagSize = 16;

	public static void SetString(string key, string value, string password)
	{
		byte[] plain = Encoding.UTF8.GetBytes(value);
		byte[] data = new byte[NonceSize + TagSize + plain.Length];
		RandomNumberGenerator.Fill(data.AsSpan(0, NonceSize));
		using (AesGcm aes = new AesGcm(Key(password), TagSize))
		{
			aes.Encrypt(data.AsSpan(0, NonceSize), plain, data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize));
		}
		PlayerPrefs.SetString(key, Convert.ToBase64String(data));
	}

	/// <summary>
	/// A missing key, or one written with another password, gives the default.
	/// </summary>
	public static string GetString(string key, string defaultValue, string password)
	{
		string stored = PlayerPrefs.GetString(key, null);
		if (stored == null)
		{
			return defaultValue;
		}
		byte[] data = Convert.FromBase64String(stored);
		byte[] plain = new byte[data.Length - NonceSize - TagSize];
		try
		{
			using (AesGcm aes = new AesGcm(Key(password), TagSize))
			{
				aes.Decrypt(data.AsSpan(0, NonceSize), data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize), plain);
			}
		}
		catch (CryptographicException)
		{
			return defaultValue;
		}
		return Encoding.UTF8.GetString(plain);
	}

	private static byte[] Key(string password)
	{
		return SHA256.HashData(Encoding.UTF8.GetBytes(password));
	}
}
