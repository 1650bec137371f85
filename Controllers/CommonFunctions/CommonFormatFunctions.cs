namespace QuanoLix.easySuite.Controllers.CommonFunctions
{
	/// <summary>
	/// The name the controllers and the upgrade data layer use for CommonFormatFunctions.
	/// </summary>
	public class CommonFormatFunctions : QuanoLix.easySuite.CommonFunctions.CommonFormatFunctions
	{
	}
}
