/*
 * Reads and writes the registered user's details and the module licenses, kept as XML in
 * License.eth in the user data directory. The user fields are stored as attributes of one
 * LICENSEINFO element. Load reads the file through FileFunctions, parses it and copies each
 * attribute into a new UserInfo. It then asks a new LicenseInfo to load the module licenses,
 * without changing the instance it is called on. FindLicense fills the licenses array from Load on
 * first use and searches it by module id. Save builds the XML text by hand from the current fields
 * and every license, and writes it back to the same file.
 */
using System;
using System.Data.OleDb;
using System.Xml;
using QuanoLix.easySuite.CommonFunctions;

namespace QuanoLix.easySuite.SystemDAO
{
	/// <summary>
	/// Summary description for UserInfo.
	/// </summary>
	public class UserInfo
	{
		/// <summary>
		/// Leaves every field null; Load returns a separate filled instance rather than filling
		/// this one.
		/// </summary>
		public UserInfo()
		{
		}
		/* Static Field Declaration -------------------------------------------------------*/
		private static readonly string LICENSE_FILE_NAME					= "License.eth";
		/// <summary>
		/// Element whose attributes carry the user fields; Save writes the same EASYSUITE then
		/// LICENSEINFO nesting.
		/// </summary>
		private static readonly string XPATH_USERINFO						= "/EASYSUITE/LICENSEINFO";
		/// <summary>
		/// Attribute names shared by Load and Save. Renaming one changes the file format, and files
		/// written with the old name then fail Load with a MissingFieldException.
		/// </summary>
		private static readonly string FIELD_USERNAME						= "USERNAME";
		private static readonly string FIELD_USEREMAIL						= "USEREMAIL";
		private static readonly string FIELD_USERCOMPANY					= "USERCOMPANY";
		private static readonly string FIELD_USERADDRESS					= "USERADDRESS";
		private static readonly string FIELD_USERCITY						= "USERCITY";
		private static readonly string FIELD_USERSTATE						= "USERSTATE";
		private static readonly string FIELD_USERZIP						= "USERZIP";
		private static readonly string FIELD_USERCOUNTRY					= "USERCOUNTRY";
		private static readonly string FIELD_USERPHONE						= "USERPHONE";
		private static readonly string FIELD_USERPURCHASEDFROM				= "USERPURCHASEDFROM";
		private static readonly string FIELD_SERVICEAGREEMENTPACKAGE			= "SERVICEAGREEMENTPACKAGE";
		private static readonly string FIELD_SERVICEAGREEMENTACTIVATIONKEY	= "SERVICEAGREEMENTACTIVATIONKEY";
		private static readonly string FIELD_SERVICEAGREEMENTACTIVATIONDATE	= "SERVICEAGREEMENTACTIVATIONDATE";
		private static readonly string FIELD_SERVICEAGREEMENTCONFIRMATIONCODE = "SERVICEAGREEMENTCONFIRMATIONCODE";

		/* Instance Field Declaration -----------------------------------------------------*/
		private string userName;
		/// <summary>
		/// User and service agreement values are kept as the raw attribute strings; none is parsed
		/// or checked here.
		/// </summary>
		private string userEmail;
		private string userCompany;
		private string userAddress;
		private string userCity;
		private string userState;
		private string userZip;
		private string userCountry;
		private string userPhone;
		private string userPurchasedFrom;
		private string serviceAgreementPackage;
		private string serviceAgreementActivationKey;
		private string serviceAgreementActivationDate;
		private string serviceAgreementConfirmationCode;
		/// <summary>
		/// Null until set through Licenses or filled by FindLicense; Save enumerates it directly.
		/// </summary>
		private LicenseInfo[] licenses;



		/* Public Properties --------------------------------------------------------------*/
		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}
		public string UserEmail
		{
			get
			{
				return userEmail;
			}
			set
			{
				userEmail = value;
			}
		}
		public string UserCompany
		{
			get
			{
				return userCompany;
			}
			set
			{
				userCompany = value;
			}
		}
		public string UserAddress
		{
			get
			{
				return userAddress;
			}
			set
			{
				userAddress = value;
			}
		}
		public string UserCity
		{
			get
			{
				return userCity;
			}
			set
			{
				userCity = value;
			}
		}
		public string UserState
		{
			get
			{
				return userState;
			}
			set
			{
				userState = value;
			}
		}
		public string UserZip
		{
			get
			{
				return userZip;
			}
			set
			{
				userZip = value;
			}
		}
		public string UserCountry
		{
			get
			{
				return userCountry;
			}
			set
			{
				userCountry = value;
			}
		}
		public string UserPhone
		{
			get
			{
				return userPhone;
			}
			set
			{
				userPhone = value;
			}
		}
		public string UserPurchasedFrom
		{
			get
			{
				return userPurchasedFrom;
			}
			set
			{
				userPurchasedFrom = value;
			}
		}
		public string ServiceAgreementPackage
		{
			get
			{
				return serviceAgreementPackage;
			}
			set
			{
				serviceAgreementPackage = value;
			}
		}
		public string ServiceAgreementActivationKey
		{
			get
			{
				return serviceAgreementActivationKey;
			}
			set
			{
				serviceAgreementActivationKey = value;
			}
		}
		public string ServiceAgreementActivationDate
		{
			get
			{
				return serviceAgreementActivationDate;
			}
			set
			{
				serviceAgreementActivationDate = value;
			}
		}
		public string ServiceAgreementConfirmationCode
		{
			get
			{
				return serviceAgreementConfirmationCode;
			}
			set
			{
				serviceAgreementConfirmationCode = value;
			}
		}
		/// <summary>
		/// Setting this to null makes the next FindLicense read the file again.
		/// </summary>
		public LicenseInfo[] Licenses
		{
			get
			{
				return licenses;
			}
			set
			{
				licenses = value;
			}
		}

		/* Public Methods -----------------------------------------------------------------*/
		public LicenseInfo FindLicense(int moduleid)
		{
			// Stays null when no module id matches.
			LicenseInfo license = null;
			// Load builds a separate UserInfo, and only its licenses array is kept, so this
			// instance's user fields are untouched. If the file text is empty, Load leaves
			// licenses null and every later call reads the file again.
			if (licenses == null)
			{
				licenses = Load().Licenses;
			}

			// The null test keeps the loop from failing when Load found no data. The first match
			// wins: with module ids 1, 3, 3 and moduleid 3, index 1 is returned and the loop
			// stops.
			for (int i=0; licenses != null && i < licenses.Length; i++)
			{
				if (licenses[i].ModuleID == moduleid)
				{
					license = licenses[i];
					break;
				}
			}

			return license;
		}

		public UserInfo Load()
		{
			// A fresh instance is returned with all fields null when the file text is empty.
			UserInfo license = new UserInfo();

			/*
			 * STEP 1:  Retrieve the user information from the license file
			 */
			easySuiteSQLDAO_Handler dbHandler = new easySuiteSQLDAO_Handler();
			QuanoLix.easySuite.IOFunctions.FileFunctions fileFunctions = new QuanoLix.easySuite.IOFunctions.FileFunctions();
			string licenseData = fileFunctions.OpenFile(dbHandler.UserDataDirectory + LICENSE_FILE_NAME, true, true);
			// An empty string skips all parsing, so no exception is raised and the blank instance
			// is returned.
			if (licenseData != "")
			{
				XmlDocument xmlDoc = new XmlDocument();
				// The raw text goes through FormatStringForDisplay before parsing. LoadXml sits
				// outside the try, so malformed XML surfaces as an XmlException rather than a
				// MissingFieldException.
				xmlDoc.LoadXml(dbHandler.FormatStringForDisplay(licenseData));
				// SelectSingleNode returns null when the path is absent. The first attribute
				// access then throws inside the try and is reported as a missing USERNAME.
				XmlNode userNode = xmlDoc.SelectSingleNode(XPATH_USERINFO);
				// Holds the attribute being read so the catch can name it in the message.
				string fieldRequested = "";
				try
				{
					fieldRequested = FIELD_USERNAME;
					// An absent attribute makes the indexer return null and .Value throw. Each
					// read must therefore come after its fieldRequested assignment for the error
					// to name the right field.
					license.userName = userNode.Attributes[FIELD_USERNAME].Value;

					fieldRequested = FIELD_USEREMAIL;
					license.userEmail = userNode.Attributes[FIELD_USEREMAIL].Value;
						
					fieldRequested = FIELD_USERCOMPANY;
					license.userCompany = userNode.Attributes[FIELD_USERCOMPANY].Value;
					
					fieldRequested = FIELD_USERADDRESS;
					license.userAddress = userNode.Attributes[FIELD_USERADDRESS].Value;
					
					fieldRequested = FIELD_USERCITY;
					license.userCity = userNode.Attributes[FIELD_USERCITY].Value;
					
					fieldRequested = FIELD_USERSTATE;
					license.userState = userNode.Attributes[FIELD_USERSTATE].Value;
					
					fieldRequested = FIELD_USERZIP;
					license.userZip = userNode.Attributes[FIELD_USERZIP].Value;
					
					fieldRequested = FIELD_USERCOUNTRY;
					license.userCountry = userNode.Attributes[FIELD_USERCOUNTRY].Value;
					
					fieldRequested = FIELD_USERPHONE;
					license.userPhone = userNode.Attributes[FIELD_USERPHONE].Value;
					
					fieldRequested = FIELD_USERPURCHASEDFROM;
					license.userPurchasedFrom = userNode.Attributes[FIELD_USERPURCHASEDFROM].Value;
					
					fieldRequested = FIELD_SERVICEAGREEMENTPACKAGE;
					license.serviceAgreementPackage = userNode.Attributes[FIELD_SERVICEAGREEMENTPACKAGE].Value;
					
					fieldRequested = FIELD_SERVICEAGREEMENTACTIVATIONKEY;
					license.serviceAgreementActivationKey = userNode.Attributes[FIELD_SERVICEAGREEMENTACTIVATIONKEY].Value;
						
					fieldRequested = FIELD_SERVICEAGREEMENTACTIVATIONDATE;
					license.serviceAgreementActivationDate = userNode.Attributes[FIELD_SERVICEAGREEMENTACTIVATIONDATE].Value;

					fieldRequested = FIELD_SERVICEAGREEMENTCONFIRMATIONCODE;
					license.serviceAgreementConfirmationCode = userNode.Attributes[FIELD_SERVICEAGREEMENTCONFIRMATIONCODE].Value;
				}
				catch (Exception ex)
				{
					// Adds the field and file name and keeps the original exception as
					// InnerException. Values already read are lost, since the partial instance is
					// never returned.
					throw new MissingFieldException("Missing field (" + fieldRequested + ") in System User file (" + LICENSE_FILE_NAME + ").", ex);
				}

				/*
				 * STEP 2:  Load the individual Module Licenses
				 */
				LicenseInfo licenseInfo = new LicenseInfo();
				// The module licenses come from LicenseInfo.Load, not from the XML parsed above.
				license.licenses = licenseInfo.Load();
				licenseInfo = null;

				userNode = null;
				xmlDoc = null;
			}
			fileFunctions = null;
			dbHandler = null;

			return license;
		}
		public bool Save()
		{
			// Stays false unless SaveFile reports success.
			bool saveOK = false;

			/*
			 * STEP 1:  Construct the XML to write to file
			 */
			string xmlData = "";
			// Built by concatenation in the shape Load expects: one LICENSEINFO element under
			// EASYSUITE, with each user field as a single-quoted attribute. A userName of abc, for
			// example, becomes USERNAME='abc'.
			xmlData += ("<EASYSUITE> ");
			xmlData += ("<LICENSEINFO ");
			xmlData += (FIELD_USERNAME + "='" + userName + "' ");
			xmlData += (FIELD_USEREMAIL + "='" + userEmail + "' ");
			xmlData += (FIELD_USERCOMPANY + "='" + userCompany + "' ");
			xmlData += (FIELD_USERADDRESS + "='" + userAddress + "' ");
			xmlData += (FIELD_USERCITY + "='" + userCity + "' ");
			xmlData += (FIELD_USERSTATE + "='" + userState + "' ");
			xmlData += (FIELD_USERZIP + "='" + userZip + "' ");
			xmlData += (FIELD_USERCOUNTRY + "='" + userCountry + "' ");
			xmlData += (FIELD_USERPHONE + "='" + userPhone + "' ");
			xmlData += (FIELD_USERPURCHASEDFROM + "='" + userPurchasedFrom + "' ");
			xmlData += (FIELD_SERVICEAGREEMENTPACKAGE + "='" + serviceAgreementPackage + "' ");
			xmlData += (FIELD_SERVICEAGREEMENTACTIVATIONKEY + "='" + serviceAgreementActivationKey + "' ");
			xmlData += (FIELD_SERVICEAGREEMENTACTIVATIONDATE + "='" + serviceAgreementActivationDate + "' ");
			xmlData += (FIELD_SERVICEAGREEMENTCONFIRMATIONCODE + "='" + serviceAgreementConfirmationCode + "' ");
			// Closes the LICENSEINFO start tag, so each license that follows becomes a child
			// element.
			xmlData += (" > ");
			// Licenses must already be set, through the Licenses property or by FindLicense,
			// because foreach enumerates the array directly.
			foreach (LicenseInfo currentLicense in licenses)
			{
				// Element and attribute names come from the LicenseInfo instance's own members, so
				// the per-module layout is defined there; each license is written as one
				// self-closing element.
				xmlData += ("<" + currentLicense.TABLE_NAME + " ");
				xmlData += (currentLicense.FIELD_MODULEID + "='" + currentLicense.ModuleID + "' ");
				xmlData += (currentLicense.FIELD_PRODUCTACTIVATIONKEY + "='" + currentLicense.ProductActivationKey + "' ");
				xmlData += (currentLicense.FIELD_PRODUCTACTIVATIONDATE + "='" + currentLicense.ProductActivationDate + "' ");
				xmlData += (currentLicense.FIELD_PRODUCTCONFIRMATIONCODE + "='" + currentLicense.ProductConfirmationCode + "' ");
				xmlData += (currentLicense.FIELD_EDITIONPACKAGE + "='" + currentLicense.EditionPackage + "' ");
				xmlData += (currentLicense.FIELD_EDITIONACTIVATIONKEY + "='" + currentLicense.EditionActivationKey + "' ");
				xmlData += (currentLicense.FIELD_EDITIONACTIVATIONDATE + "='" + currentLicense.EditionActivationDate + "' ");
				xmlData += (currentLicense.FIELD_EDITIONCONFIRMATIONCODE + "='" + currentLicense.EditionConfirmationCode + "' ");
				xmlData += (currentLicense.FIELD_EDITIONUPGRADEPACKAGE + "='" + currentLicense.EditionUpgradePackage + "' ");
				xmlData += (currentLicense.FIELD_EDITIONUPGRADEACTIVATIONKEY + "='" + currentLicense.EditionUpgradeActivationKey + "' ");
				xmlData += (currentLicense.FIELD_EDITIONUPGRADEACTIVATIONDATE + "='" + currentLicense.EditionUpgradeActivationDate + "' ");
				xmlData += (currentLicense.FIELD_EDITIONUPGRADECONFIRMATIONCODE + "='" + currentLicense.EditionUpgradeConfirmationCode + "' ");
				xmlData += (currentLicense.FIELD_NUMBEROFTRIALDAYSLEFT + "='" + currentLicense.NumberOfTrialDaysLeft + "' ");
				xmlData += (currentLicense.FIELD_ISTRIALEXPIRED + "='" + currentLicense.IsTrialExpired + "' ");
				xmlData += (currentLicense.FIELD_FILE_TRIALBEGIN + "='" + currentLicense.File_TrialBegin + "' ");
				xmlData += (" />");
			}
			xmlData += ("</LICENSEINFO> ");
			xmlData += ("</EASYSUITE> ");
		
			/*
			 * STEP 2:  Save the XML to file
			 */
			easySuiteSQLDAO_Handler dbHandler = new easySuiteSQLDAO_Handler();
			QuanoLix.easySuite.IOFunctions.FileFunctions fileFunctions = new QuanoLix.easySuite.IOFunctions.FileFunctions();
			if (xmlData != "")
			{
				// Writes to the same path Load reads, so a later Load picks up these user fields;
				// the method returns whatever SaveFile reports.
				saveOK = fileFunctions.SaveFile(dbHandler.UserDataDirectory + LICENSE_FILE_NAME, xmlData, true);
			}
			dbHandler = null;
			fileFunctions = null;

			return saveOK;
		}
	}
}
