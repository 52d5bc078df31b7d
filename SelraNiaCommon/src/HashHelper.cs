/*
 * Hashes a string or a byte array with SHA-1 and returns the digest as Base64. The string overload
 * encodes as UTF-8 first, and both overloads reject null or empty input. The 20-byte digest always
 * becomes a 28-character Base64 string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using SelraNia.Common.Logging;

namespace SelraNia.Common
{
	public class HashHelper
	{
		#region [Compute Hash]

		public static string ComputeHash(string str)
		{
			ExceptionHelper.ThrowIfArgumentNullOrEmpty(str, "str");

			// Hash the original string using SHA1
			// Convert the string to byte array
			byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(str);
			return ComputeHash(byteArray);
		}

		public static string ComputeHash(byte[] data)
		{
			ExceptionHelper.ThrowIfArgumentNullOrEmpty(data, "data");
			// Create a new instance of the SHA1 object.
			SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();

			// Compute the hash of the data
			byte[] hash = sha1.ComputeHash(data);

			// Convert hash to string
			string result = Convert.ToBase64String(hash);

			sha1.Clear();
			return result;
		}

		#endregion [Compute Hash]
	}
}
