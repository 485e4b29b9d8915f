using System;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Common
{
	/// <summary>
	/// AES in CBC mode for the save data: the key is derived from passPhrase and salt with PBKDF2
	/// (keySize bits), the IV is initVector's bytes and the cipher text is Base64.
	/// </summary>
	public static class Crypto
	{
		public static string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm,
		                             int passwordIterations, string initVector, int keySize)
		{
			using (Aes aes = CreateAes(passPhrase, saltValue, hashAlgorithm, passwordIterations, keySize))
			{
				return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), Encoding.ASCII.GetBytes(initVector)));
			}
		}

		public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm,
		                             int passwordIterations, string initVector, int keySize)
		{
			using (Aes aes = CreateAes(passPhrase, saltValue, hashAlgorithm, passwordIterations, keySize))
			{
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), Encoding.ASCII.GetBytes(initVector)));
			}
		}

		private static Aes CreateAes(string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, int keySize)
		{
			Aes aes = Aes.Create();
			aes.Key = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(passPhrase), Encoding.ASCII.GetBytes(saltValue),
			                                    passwordIterations, new HashAlgorithmName(hashAlgorithm), keySize / 8);
			return aes;
		}
	}
}
