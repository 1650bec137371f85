using System;
using System.Data;
using System.Net.Mail;
using QuanoLix.easySuite.SystemDAO;

namespace QuanoLix.easySuite.Controllers.EmailController
{
	/// <summary>
	/// Sends one e-mail through the SMTP server that CONFIG EMAIL_SMTPSERVER names ("host:port").
	/// A mail with no sender goes out from CONFIG EMAIL_UNKNOWN.
	/// </summary>
	public class EmailManager
	{
		public string To;
		public string From;
		public string Subject;
		public string Body;

		/// <summary>
		/// Throws when the mail can't be sent.
		/// </summary>
		public void Send()
		{
			string[] server = GetConfigValue("EMAIL_SMTPSERVER").Split(':');
			string from = String.IsNullOrEmpty(From) ? GetConfigValue("EMAIL_UNKNOWN") : From;
			using (SmtpClient smtpClient = new SmtpClient(server[0], server.Length > 1 ? Convert.ToInt32(server[1]) : 25))
			using (MailMessage mailMessage = new MailMessage(from, To, Subject, Body))
			{
				smtpClient.Send(mailMessage);
			}
		}

		private string GetConfigValue(string keyName)
		{
			DataRow configRow = new Configs().Find(keyName);
			return configRow == null ? "" : configRow["KEYVALUE"].ToString();
		}
	}
}
