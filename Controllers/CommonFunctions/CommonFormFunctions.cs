using System.Windows.Forms;

namespace QuanoLix.easySuite.Controllers.CommonFunctions
{
	/// <summary>
	/// Message boxes for classes that have no form of their own.
	/// </summary>
	public class CommonFormFunctions
	{
		public DialogResult MsgBox(IWin32Window window, string message, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK)
		{
			return MessageBox.Show(window, message, caption, buttons);
		}
	}
}
