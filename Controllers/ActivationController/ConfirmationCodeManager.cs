namespace QuanoLix.easySuite.Controllers.ActivationController
{
	/// <summary>
	/// Checks Service Agreement confirmation codes. Only the maker can confirm a code, so the code is
	/// sent with its activation key to the activation website, which answers as it does for an
	/// activation.
	/// </summary>
	public class ConfirmationCodeManager
	{
		public int errorCode;
		public string errorMessage = "";

		private int currentModuleID;

		public ConfirmationCodeManager(int moduleID)
		{
			currentModuleID = moduleID;
		}

		public bool Verify(string activationKey, string confirmationCode)
		{
			ActivationManager activationManager = new ActivationManager(currentModuleID);
			bool verified = activationManager.Send("CONFIRM", activationKey, confirmationCode);
			errorCode = activationManager.errorCode;
			errorMessage = activationManager.errorMessage;
			return verified;
		}
	}
}
