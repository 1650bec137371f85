namespace QuanoLix.easySuite.Controllers.IOFunctions
{
	/// <summary>
	/// The name the upgrade data layer uses for FileFunctions.
	/// </summary>
	public class FileFunctions : QuanoLix.easySuite.IOFunctions.FileFunctions
	{
	}
}
