/*
 * Stores named string values and turns them into Base64 text. ToString escapes each name and
 * value, joins them as name=value pairs with '&', encrypts the UTF-8 bytes with AES and
 * Base64-encodes the result; the string constructor undoes those steps in reverse order. Each
 * direction gets a fresh cipher from CreateCipher, whose key and IV are derived every time from
 * the same fixed inputs, so equal values in equal order give equal text.
 */
using System;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;

namespace QuanoLix.easySuite.IOFunctions.EncryptDecrypt
{
	/// <summary>
	/// A bag of named values kept as an encrypted query string: ToString() gives the encrypted text
	/// and the constructor reads it back. The same values always give the same text, so an encrypted
	/// name can be used to find a file again.
	/// </summary>
	public class SecureFileText
	{
		private static readonly byte[] SALT = Encoding.ASCII.GetBytes("QuanoLix.easySuite");
		private readonly NameValueCollection values = new NameValueCollection();

		public SecureFileText()
		{
		}

		/// <summary>
		/// Base64, padding and null-input failures become InvalidQueryStringException with the
		/// cause kept as the inner exception; any other exception is rethrown unchanged.
		/// </summary>
		public SecureFileText(string encryptedText)
		{
			string queryString;
			try
			{
				using (ICryptoTransform decryptor = CreateCipher().CreateDecryptor())
				{
					byte[] data = Convert.FromBase64String(encryptedText);
					queryString = Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
				}
			}
			catch (Exception ex)
			{
				if (ex is FormatException || ex is CryptographicException || ex is ArgumentNullException)
				{
					throw new InvalidQueryStringException("The text is not a valid encrypted query string.", ex);
				}
				throw;
			}
			foreach (string pair in queryString.Split('&'))
			{
				int split = pair.IndexOf('=');
				if (split < 0)
				{
					throw new InvalidQueryStringException("The text is not a valid encrypted query string.", null);
				}
				// A name that appears twice keeps the value of its later pair.
				values[Uri.UnescapeDataString(pair.Substring(0, split))] = Uri.UnescapeDataString(pair.Substring(split + 1));
			}
		}

		public string this[string name]
		{
			// A name that was never set reads as "" rather than null.
			get { return values[name] ?? ""; }
			set { values[name] = value; }
		}

		public override string ToString()
		{
			StringBuilder queryString = new StringBuilder();
			foreach (string name in values.AllKeys)
			{
				if (queryString.Length > 0)
				{
					queryString.Append('&');
				}
				// Escaping turns any '&' or '=' inside a name or value into %26 or %3D, so the
				// constructor's splitting still finds the right pair boundaries.
				queryString.Append(Uri.EscapeDataString(name)).Append('=').Append(Uri.EscapeDataString(values[name]));
			}
			using (ICryptoTransform encryptor = CreateCipher().CreateEncryptor())
			{
				byte[] data = Encoding.UTF8.GetBytes(queryString.ToString());
				return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
			}
		}

		private static SymmetricAlgorithm CreateCipher()
		{
			Aes aes = Aes.Create();
			// Key and IV come from one PBKDF2 stream with 1000 iterations: its first 32 bytes
			// become the AES-256 key and the next 16 the IV.
			using (Rfc2898DeriveBytes keyMaker = new Rfc2898DeriveBytes(typeof(SecureFileText).FullName, SALT, 1000))
			{
				aes.Key = keyMaker.GetBytes(32);
				aes.IV = keyMaker.GetBytes(16);
			}
			return aes;
		}
	}
}
