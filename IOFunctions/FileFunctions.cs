using System;
using System.IO;
using QuanoLix.easySuite.IOFunctions.EncryptDecrypt;

namespace QuanoLix.easySuite.IOFunctions
{
	/// <summary>
	/// Reads and writes text files, encrypted through SecureFileText when asked.
	/// </summary>
	public class FileFunctions
	{
		private const string FIELD_TEXT = "Text";

		public bool IsExistingFile(string filePath)
		{
			return File.Exists(filePath);
		}

		/// <summary>
		/// Returns "" for a missing or empty file. An encrypted file that does not decrypt throws
		/// InvalidQueryStringException.
		/// </summary>
		public string OpenFile(string filePath, bool isEncrypted, bool warnOfWrite)
		{
			if (!IsExistingFile(filePath))
			{
				return "";
			}
			string fileText = File.ReadAllText(filePath);
			if (isEncrypted && fileText != "")
			{
				fileText = new SecureFileText(fileText)[FIELD_TEXT];
			}
			return fileText;
		}

		public bool SaveFile(string filePath, string fileText, bool isEncrypted)
		{
			if (isEncrypted)
			{
				SecureFileText secureText = new SecureFileText();
				secureText[FIELD_TEXT] = fileText;
				fileText = secureText.ToString();
			}
			try
			{
				File.WriteAllText(filePath, fileText);
				return true;
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
			{
				return false;
			}
		}
	}
}
