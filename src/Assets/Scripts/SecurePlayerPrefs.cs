/*
 * Stores strings, ints and floats in PlayerPrefs under an MD5 hash of the key, passing each value
 * through DESEncryption with a password the caller supplies. Ints and floats are stored in string
 * form, so every getter and setter goes through SetString or GetString. HasKey needs only the key,
 * because the hash does not use the password.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public static class SecurePlayerPrefs
{
	public static void SetString(string key, string value, string password)
	{
		DESEncryption enc = new DESEncryption();

		string encryptedKey = GenerateMD5(key);
		string encryptedData = enc.Encrypt(value, password);

		PlayerPrefs.SetString(encryptedKey, encryptedData);
	}

	/// <summary>
	/// Returns an empty string when no entry exists for the hashed key. Otherwise it returns
	/// whatever TryDecrypt writes to data.
	/// </summary>
	public static string GetString(string key, string password)
	{
		string encryptedKey = GenerateMD5(key);

		if (!PlayerPrefs.HasKey(encryptedKey))
			return string.Empty;

		DESEncryption enc = new DESEncryption();
		string encryptedData = PlayerPrefs.GetString(encryptedKey);

		string data;
		enc.TryDecrypt(encryptedData, password, out data);

		return data;
	}

	public static void SetInt(string key, int value, string password)
	{
		SetString(key, value.ToString(), password);
	}
		
	public static int GetInt(string key, string password)
	{
		string data = GetString(key, password);

		return int.Parse(data);
	}

	public static void SetFloat(string key, float value, string password)
	{
		SetString(key, value.ToString(), password);
	}

	public static float GetFloat(string key, string password)
	{
		string data = GetString(key, password);
		return float.Parse(data);
	}

	public static bool HasKey(string key)
	{
		string encryptedKey = GenerateMD5(key);
		bool exist = PlayerPrefs.HasKey(encryptedKey);

		return exist;
	}

	/// <summary>
	/// Hex-encodes the 16-byte MD5 of the UTF-8 key with two upper-case digits per byte, so 10
	/// becomes "0A" and the result is a 32-character name.
	/// </summary>
	private static string GenerateMD5(string text)
	{
		MD5 md5Hash = MD5.Create();

		byte[] sourceBytes = System.Text.Encoding.UTF8.GetBytes(text);
		byte[] hash = md5Hash.ComputeHash(sourceBytes);

		StringBuilder data = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
			data.Append(hash[i].ToString("X2"));

		return data.ToString();
	}
}
