namespace QuanoLix.easySuite.Controllers.ActivationController
{
	public class ConfirmationCodeManager
	{
		private int currentModuleID;

		public ConfirmationCodeManager(int moduleID)
		{
			currentModuleID = moduleID;
		}
	}
}
