/*
 * Builds a fixed-size dialog in code, centred on screen, with a message that names the program and
 * says the error was logged. Its Close button returns DialogResult.OK and is the accept button, so
 * pressing Enter also closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuanoLix.easySuite.Views.UnhandledExceptionView
{
	/// <summary>
	/// The dialog the last-chance handlers show: the program hit a problem it could not handle.
	/// </summary>
	public class UnhandledException : Form
	{
		public UnhandledException(string title, string exeName)
		{
			Text = title;
			ClientSize = new Size(420, 130);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			Label labelMessage = new Label();
			labelMessage.Name = "labelMessage";
			labelMessage.Text = exeName + " has encountered a problem it could not handle and needs to close. The problem has been written to the error log.";
			labelMessage.SetBounds(12, 12, 396, 60);
			Button buttonClose = new Button();
			buttonClose.Text = "&Close";
			buttonClose.DialogResult = DialogResult.OK;
			buttonClose.SetBounds(320, 90, 88, 28);
			Controls.Add(labelMessage);
			Controls.Add(buttonClose);
			AcceptButton = buttonClose;
		}
	}
}
