using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// AES for the files the game keeps on the device. The AES key is the SHA-256 of the key string;
/// the random IV is written before the encrypted bytes.
/// </summary>
public static class Crypto
{
	public static byte[] Encrypt(string plainText, string key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = KeyBytes(key);
			aes.GenerateIV();
			using (ICryptoTransform encryptor = aes.CreateEncryptor())
			{
				byte[] plain = Encoding.UTF8.GetBytes(plainText);
				byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
				byte[] result = new byte[aes.IV.Length + cipher.Length];
				Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
				Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
				return result;
			}
		}
	}

	/// <summary>
	/// Throws on a missing file or on bytes that were not written with this key.
	/// </summary>
	public static string Decrypt(byte[] data, string key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = KeyBytes(key);
			byte[] iv = new byte[aes.BlockSize / 8];
			Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
			aes.IV = iv;
			using (ICryptoTransform decryptor = aes.CreateDecryptor())
			{
				byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
				return Encoding.UTF8.GetString(plain);
			}
		}
	}

	public static string DecryptFile(string path, string key)
	{
		return Decrypt(File.ReadAllBytes(path), key);
	}

	static byte[] KeyBytes(string key)
	{
		using (SHA256 sha = SHA256.Create())
		{
			return sha.ComputeHash(Encoding.UTF8.GetBytes(key));
		}
	}
}
