namespace QuanoLix.easySuite.Controllers.ActivationController
{
	public class ActivationManager
	{
		public int errorCode;
		public string errorMessage = "";

		private int currentModuleID;

		public ActivationManager(int moduleID)
		{
			currentModuleID = moduleID;
		}
	}
}
