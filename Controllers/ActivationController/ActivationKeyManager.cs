using System.Data;
using QuanoLix.easySuite.SystemDAO;

namespace QuanoLix.easySuite.Controllers.ActivationController
{
	/// <summary>
	/// Checks the form of Service Agreement activation keys against the key formats the system
	/// database holds (CONFIG LICENSEFORMAT_GOLD, _SILVER and _BRONZE, where X stands for a letter or
	/// digit and any other character stands for itself). A key of the right form may still be
	/// refused: only the activation website activates it.
	/// </summary>
	public class ActivationKeyManager
	{
		/// <summary>
		/// In the order of the wizard's ServiceAgreementType: Gold 1, Silver 2, Bronze 3 (None 0).
		/// </summary>
		private static readonly string[] KEYNAMES_LICENSEFORMAT = { "LICENSEFORMAT_GOLD", "LICENSEFORMAT_SILVER", "LICENSEFORMAT_BRONZE" };

		private int currentModuleID;

		public ActivationKeyManager(int moduleID)
		{
			currentModuleID = moduleID;
		}

		public bool IsValidKey(string activationKey)
		{
			return GetPackage(activationKey) != 0;
		}

		/// <summary>
		/// The Service Agreement package whose key format the key has, the first that fits; 0 when
		/// the key fits none.
		/// </summary>
		public int GetPackage(string activationKey)
		{
			for (int i = 0; i < KEYNAMES_LICENSEFORMAT.Length; i++)
			{
				DataRow formatRow = new Configs().Find(KEYNAMES_LICENSEFORMAT[i]);
				if (formatRow != null && IsOfFormat(activationKey, formatRow["KEYVALUE"].ToString()))
				{
					return i + 1;
				}
			}
			return 0;
		}

		private bool IsOfFormat(string activationKey, string format)
		{
			if (format == "" || activationKey.Length != format.Length)
			{
				return false;
			}
			for (int i = 0; i < format.Length; i++)
			{
				if (format[i] == 'X' ? !char.IsLetterOrDigit(activationKey[i]) : activationKey[i] != format[i])
				{
					return false;
				}
			}
			return true;
		}
	}
}
