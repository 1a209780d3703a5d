/*
 * Converts strings into reversible Base64 ciphertext and back, and into lowercase hex MD5 digests.
 * Encrypt and Decrypt each build a fresh Rijndael instance through CreateRijndael. Its fixed seed
 * gives the same key and IV on every call, so text encrypted in one call or process decrypts in
 * any other. Strings become bytes as UTF-16 (Encoding.Unicode) for the cipher and as UTF-8 for the
 * hash.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// Encrypts and decrypts strings
	/// </summary>
	public class Crypt
	{
		/// <summary>
		/// Encrypt string using Rijndael
		/// </summary>
		/// <param name="text">String to encrypt</param>
		/// <returns>Encrypted string</returns>
		public static string Encrypt(string text)
		{
			// Example: "abc" is 6 UTF-16 bytes, which the cipher pads to one 16-byte block that
			// Base64 renders as 24 characters; an empty string still yields one full padding
			// block.
			Rijndael rijndael = CreateRijndael();

			// Transform text to byte-array
			byte[] plainTextBytes = Encoding.Unicode.GetBytes(text);

			// Create memory stream to store the encrypted message
			MemoryStream ms = new MemoryStream();

			// Create a stream that encrypts our message and stores it in the memory stream
			CryptoStream cs = new CryptoStream(ms, rijndael.CreateEncryptor(), CryptoStreamMode.Write);
			cs.Write(plainTextBytes, 0, plainTextBytes.Length);
			// Closing flushes the final padded block into ms; reading ms before this would miss
			// it.
			cs.Close();

			// Return encrypted string
			return Convert.ToBase64String(ms.ToArray());
		}

		/// <summary>
		/// Decrypts string encrypted using Rijndael
		/// </summary>
		/// <param name="text">The text to decrypt</param>
		/// <returns>The decrypted text</returns>
		public static string Decrypt(string text)
		{
			// An empty string is answered directly because it holds no block to decrypt; text that
			// is not valid Base64 or not produced by Encrypt makes FromBase64String or the
			// decryptor throw.
			if (text.Length == 0)
				return "";

			Rijndael rijndael = CreateRijndael();

			// Create an array of bytes that will store the decrypted text, that is the same size as the encrypted text
			byte[] encryptedTextBytes = Convert.FromBase64String(text);

			// Create memory stream to store the decrypted message
			MemoryStream ms = new MemoryStream();

			// Create a stream that decrypts the text 
			CryptoStream cs = new CryptoStream(ms, rijndael.CreateDecryptor(), CryptoStreamMode.Write);
			cs.Write(encryptedTextBytes, 0, encryptedTextBytes.Length);
			// Close processes the last block and strips its padding, so ms then holds exactly the
			// original UTF-16 bytes.
			cs.Close();

			// Return the decrypted text
			return Encoding.Unicode.GetString(ms.ToArray());
		}

		/// <summary>
		/// Create hash using MD5
		/// </summary>
		/// <param name="text">Text to hash</param>
		/// <returns>Hash (MD5) of the text</returns>
		public static string MD5(string text)
		{
			// convert the string to a byte array:
			byte[] textBytes = Encoding.UTF8.GetBytes(text);

			// Perform the MD5 hash on the byte array. 
			MD5 crypto = new MD5CryptoServiceProvider();
			byte[] result = crypto.ComputeHash(textBytes);

			// Convert the hash to a string:
			StringBuilder signature = new StringBuilder();
			int resultLength = result.Length;
			for (int i = 0; i < resultLength; i++)
			{
				// X2 gives two uppercase hex digits per byte, so 0x0A becomes "0A" and the 16-byte
				// digest becomes 32 characters.
				signature.Append( result[i].ToString("X2") );
			}
			string returnValue = signature.ToString();

			// Lowercasing turns "0A" into "0a", so callers comparing digests must use lowercase
			// too.
			return returnValue.ToLower();
		}

		/// <summary>
		/// Create Rijndael crypto instance 
		/// </summary>
		/// <remarks>
		/// Rijndael instances do not have to be disposed of.
		/// </remarks> 
		/// <returns>Rijndael crypto instance</returns>
		private static Rijndael CreateRijndael()
		{
			// Create Rijndael
			Rijndael rijndael = Rijndael.Create();

			// Prepare arrays for byte, key and IV
			byte[] keyBytes = new byte[32];
			byte[] ivBytes = new byte[16];

			// Generate key and IV from seed values
			Random random = new Random(2345453);
			// The second draw overwrites the first, so the key is the second 32 bytes of the
			// seeded sequence and the IV the 16 bytes after it; changing the seed, or the number
			// or order of these calls, changes both and leaves earlier ciphertext undecryptable.
			random.NextBytes(keyBytes);
			random.NextBytes(keyBytes);
			random.NextBytes(ivBytes);

			// Assign IV and key to Rijndael
			rijndael.IV = ivBytes;
			rijndael.Key = keyBytes;

			// Return instance
			return rijndael;
		}
	}
}
