using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// Settings kept in PlayerPrefs, the save files' cipher, and the play-time counters that unlock the video ads.
public static class csKey
{
	public enum VIDETIMELIST
	{
		MoneyMul,
		StartReset,
	}

	static readonly byte[] AppKey = Encoding.UTF8.GetBytes("ZStory.DeadRain.csKey.2017.Save!");

	public static void SetInt(string _key, int _value)
	{
		PlayerPrefs.SetInt(_key, _value);
		PlayerPrefs.Save();
	}

	public static int GetInt(string _key)
	{
		return PlayerPrefs.GetInt(_key);
	}

	public static bool HasKey(string _key)
	{
		return PlayerPrefs.HasKey(_key);
	}

	// seconds played since each counter was last zeroed (by watching its ad)
	public static void AddVideoTime(int _sec)
	{
		foreach (VIDETIMELIST type in Enum.GetValues(typeof(VIDETIMELIST)))
		{
			SetInt(GetVideoKey(type), GetVideoTime(type) + _sec);
		}
	}

	public static int GetVideoTime(VIDETIMELIST _type)
	{
		return GetInt(GetVideoKey(_type));
	}

	public static void ZeroVideoTime(VIDETIMELIST _type)
	{
		SetInt(GetVideoKey(_type), 0);
	}

	static string GetVideoKey(VIDETIMELIST _type)
	{
		return "VIDEOTIME_" + _type;
	}

	// AES with the app key; a random IV goes in front of the cipher text, all in Base64
	public static string encrypt(string _text)
	{
		if (_text == null)
			return null;

		using (Aes aes = Aes.Create())
		{
			aes.Key = AppKey;
			byte[] data = Encoding.UTF8.GetBytes(_text);
			byte[] cipher = aes.EncryptCbc(data, aes.IV);
			byte[] result = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(result, 0);
			cipher.CopyTo(result, aes.IV.Length);
			return Convert.ToBase64String(result);
		}
	}

	public static string decrypt(string _text)
	{
		if (_text == null)
			return null;

		using (Aes aes = Aes.Create())
		{
			aes.Key = AppKey;
			byte[] data = Convert.FromBase64String(_text);
			byte[] iv = new byte[16];
			Array.Copy(data, iv, iv.Length);
			byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
			return Encoding.UTF8.GetString(plain);
		}
	}
}
