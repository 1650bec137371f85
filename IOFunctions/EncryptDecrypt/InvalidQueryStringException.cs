using System;

namespace QuanoLix.easySuite.IOFunctions.EncryptDecrypt
{
	/// <summary>
	/// Thrown when encrypted text does not decrypt to a query string, as when a file was corrupted.
	/// </summary>
	public class InvalidQueryStringException : Exception
	{
		public InvalidQueryStringException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
