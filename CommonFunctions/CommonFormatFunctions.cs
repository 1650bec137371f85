using QuanoLix.easySuite.SystemDAO;

namespace QuanoLix.easySuite.CommonFunctions
{
	/// <summary>
	/// Turns text into the stored form that can sit inside quotes in SQL and XML, and back, as the
	/// system data handler does.
	/// </summary>
	public class CommonFormatFunctions
	{
		public string FormatStringForSave(string text)
		{
			return new easySuiteSQLDAO_Handler().FormatStringForSave(text);
		}

		public string FormatStringForDisplay(string text)
		{
			return new easySuiteSQLDAO_Handler().FormatStringForDisplay(text);
		}
	}
}
