using System;

namespace QuanoLix.easySuite.Controllers.EmailController
{
	/// <summary>
	/// Sends one e-mail through the SMTP server that CONFIG EMAIL_SMTPSERVER names.
	/// </summary>
	public class EmailManager
	{
		public string To;
		public string From;
		public string Subject;
		public string Body;

		public void Send()
		{
			throw new NotImplementedException();
		}
	}
}
