using System;
using System.Collections.Specialized;
using System.Data;
using System.Net;
using System.Text;
using QuanoLix.easySuite.SystemDAO;

namespace QuanoLix.easySuite.Controllers.ActivationController
{
	/// <summary>
	/// Activates Service Agreements with the activation website (CONFIG WEBSITE_ACTIVATE). A request
	/// is posted as REQUEST, MODULEID, ACTIVATIONKEY and CONFIRMATIONCODE; the website answers in
	/// NAME=value lines: CONFIRMATIONCODE when it activates, or ERRORCODE and ERRORMESSAGE when it
	/// refuses (error code 200: too many activations). A website that can't be reached gives error
	/// code 404.
	/// </summary>
	public class ActivationManager
	{
		public int errorCode;
		public string errorMessage = "";
		/// <summary>
		/// The code the website sent with its last activation.
		/// </summary>
		public string confirmationCode = "";

		private int currentModuleID;

		public ActivationManager(int moduleID)
		{
			currentModuleID = moduleID;
		}

		public bool Activate(string activationKey, string confirmationCode)
		{
			return Send("ACTIVATE", activationKey, confirmationCode);
		}

		/// <summary>
		/// Posts one request to the activation website and reads its answer into errorCode,
		/// errorMessage and confirmationCode. True only when the website sent a confirmation code
		/// and no error.
		/// </summary>
		public bool Send(string request, string activationKey, string confirmationCode)
		{
			errorCode = 0;
			errorMessage = "";
			this.confirmationCode = "";

			DataRow websiteRow = new Configs().Find("WEBSITE_ACTIVATE");
			string website = websiteRow == null ? "" : websiteRow["KEYVALUE"].ToString();
			NameValueCollection values = new NameValueCollection();
			values["REQUEST"] = request;
			values["MODULEID"] = currentModuleID.ToString();
			values["ACTIVATIONKEY"] = activationKey;
			values["CONFIRMATIONCODE"] = confirmationCode;

			string answer;
			try
			{
				using (WebClient webClient = new WebClient())
				{
					answer = Encoding.UTF8.GetString(webClient.UploadValues(website, values));
				}
			}
			catch (WebException ex)
			{
				errorCode = 404;
				errorMessage = "The activation website (" + website + ") could not be reached: " + ex.Message;
				return false;
			}

			foreach (string line in answer.Split('\n'))
			{
				int split = line.IndexOf('=');
				if (split < 0)
				{
					continue;
				}
				string name = line.Substring(0, split).Trim();
				string value = line.Substring(split + 1).Trim();
				if (name == "ERRORCODE")
				{
					errorCode = Convert.ToInt32(value);
				}
				else if (name == "ERRORMESSAGE")
				{
					errorMessage = value;
				}
				else if (name == "CONFIRMATIONCODE")
				{
					this.confirmationCode = value;
				}
			}
			return errorCode == 0 && this.confirmationCode != "";
		}
	}
}
