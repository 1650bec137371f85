namespace QuanoLix.easySuite.Controllers.ActivationController
{
	public class ActivationKeyManager
	{
		private int currentModuleID;

		public ActivationKeyManager(int moduleID)
		{
			currentModuleID = moduleID;
		}
	}
}
