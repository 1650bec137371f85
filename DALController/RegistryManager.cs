using QuanoLix.easySuite.SystemDAO;

namespace QuanoLix.easySuite.DALController
{
	/// <summary>
	/// Reads values under the suite's registry key, the one Config_System names.
	/// </summary>
	public class RegistryManager
	{
		public string GetRegistryKeyValue(string valueName)
		{
			return new easySuiteSQLDAO_Handler().GetRegistryKeyValue(Config_System.SUBKEY_EOS, valueName);
		}
	}
}

namespace QuanoLix.easySuite.Controllers.DALController
{
}
