/*
 * Hosts the wizard form on its own STA thread with its own message loop, and lets tests call into
 * the form through Invoke. The constructor blocks until the form's Shown event fires or 30 seconds
 * pass. On that thread a WinForms timer closes every other visible form every 100 ms, storing its
 * text in Messages and giving it Answer as its result. Dispose closes the form through Invoke and
 * waits up to 10 seconds for the thread to end.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuanoLix.easySuite.Views.UpgradeWizard;

namespace UpgradeTests
{
	/// <summary>
	/// Runs the real wizard form on its own UI thread, as Main does, and answers the message boxes and
	/// dialogs it opens, recording their text.
	/// </summary>
	public sealed class WizardRun : IDisposable
	{
		public UpgradeWizardForm Form;
		public readonly List<string> Messages = new List<string>();
		/// <summary>
		/// Applied to whichever dialog the timer closes next, so set it before the action that
		/// opens the dialog.
		/// </summary>
		public DialogResult Answer = DialogResult.OK;
		private readonly Thread thread;

		public WizardRun()
		{
			ManualResetEvent shown = new ManualResetEvent(false);
			thread = new Thread(() =>
			{
				Form = new UpgradeWizardForm();
				Form.Shown += (s, e) => shown.Set();
				// A WinForms timer raises Tick on the UI thread, where the dialogs can be touched.
				System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
				closer.Tick += (s, e) => CloseDialogs();
				closer.Start();
				Application.Run(Form);
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// If Shown doesn't arrive within 30 seconds the constructor returns anyway, and Form
			// may still be null.
			shown.WaitOne(30000);
		}

		/// <summary>Runs the action on the UI thread and returns what it gives.</summary>
		public T Do<T>(Func<UpgradeWizardForm, T> action)
		{
			return (T)Form.Invoke(action, Form);
		}

		public void Do(Action<UpgradeWizardForm> action)
		{
			Form.Invoke(action, Form);
		}

		public string Title { get { return Do(f => f.labelTitle.Text); } }
		public string Description { get { return Do(f => f.labelDescription.Text); } }
		public IUpgradeWizard Page { get { return Do(f => f.upgradeWizard); } }

		private void CloseDialogs()
		{
			// The forms are copied first because closing one changes OpenForms while it is being
			// walked.
			foreach (Form dialog in new List<Form>(Application.OpenForms.Cast()))
			{
				if (dialog == Form || !dialog.Visible)
				{
					continue;
				}
				// A form with a private msgbox_text field gives that text; any other dialog gives
				// the text of its first control.
				FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Messages.Add(text != null ? (string)text.GetValue(dialog) : dialog.Controls[0].Text);
				dialog.DialogResult = Answer;
				dialog.Close();
			}
		}

		public void Dispose()
		{
			if (thread.IsAlive)
			{
				// An InvalidOperationException from Invoke is ignored, so Dispose still goes on to
				// the Join.
				try { Form.Invoke((Action)(() => Form.Close())); } catch (InvalidOperationException) { }
			}
			thread.Join(10000);
		}
	}

	/// <summary>
	/// FormCollection is not generic, so this yields each item as a Form for the List&lt;Form&gt;
	/// constructor.
	/// </summary>
	internal static class FormCollectionExtension
	{
		public static IEnumerable<Form> Cast(this FormCollection forms)
		{
			foreach (Form form in forms) yield return form;
		}
	}
}
