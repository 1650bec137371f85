/*
 * Reads per-module license records from an XML license file in the user data directory into
 * LicenseInfo objects and looks them up by module id. Load turns each LICENSE element's attributes
 * into a new instance, derives its mode and mode name from which activation keys are filled, and
 * stores the array in the calling instance's licenseInfos field. Find fills that cache through
 * Load on first use and then scans it. A LicenseInfo therefore acts both as one record, through
 * its properties, and as the loader holding the records. A missing or unconvertible attribute
 * stops Load with a MissingFieldException that names the field.
 */
using System;
using System.Windows.Forms;
using QuanoLix.easySuite.CommonFunctions;
using QuanoLix.easySuite.IOFunctions;
using System.Xml;

namespace QuanoLix.easySuite.SystemDAO
{
	#region License Info Class
	/// <summary>
	/// Summary description for LicenseInfo.
	/// </summary>
	public class LicenseInfo
	{
		/// <summary>
		/// Values for Modes.
		/// </summary>
		public enum Modes
		{ 
			/// <summary>
			/// Default numbering gives Trial 0, Standard 1, Pro 2 and Demo 3; currentMode holds
			/// these integers, not the enum type.
			/// </summary>
			Trial,
			Standard,
			Pro,
			Demo
		};

		/// <summary>
		/// Values for Packages.
		/// </summary>
		public enum Packages
		{
			/// <summary>
			/// Standard is 0 and Pro is 1 here. These values differ from Modes, so Packages.Pro (1)
			/// and Modes.Pro (2) are not interchangeable.
			/// </summary>
			Standard,
			Pro
		};

		/// <summary>
		/// Each field from moduleID through file_TrialBegin is filled from the attribute of the
		/// same name by Load. currentMode and currentModeName are computed and not read from the
		/// file.
		/// </summary>
		private int moduleID;
		private string productActivationKey;
		private string productActivationDate;
		private string productConfirmationCode;
		private string editionPackage;
		private string editionActivationKey;
		private string editionActivationDate;
		private string editionConfirmationCode;
		private string editionUpgradePackage;
		private string editionUpgradeActivationKey;
		private string editionUpgradeActivationDate;
		private string editionUpgradeConfirmationCode;
		private int numberOfTrialDaysLeft;
		private bool isTrialExpired;
		private string file_TrialBegin;
		private int currentMode;
		private string currentModeName;

		/// <summary>
		/// Database Constants
		/// </summary>
		public readonly string LICENSE_FILE_NAME = "License.eth";
		/// <summary>
		/// Absolute path: only LICENSE elements directly under a root EASYSUITE and its LICENSEINFO
		/// child are selected.
		/// </summary>
		public readonly string XPATH_LICENSE = "/EASYSUITE/LICENSEINFO/LICENSE";
		public readonly string TABLE_NAME = "LICENSE";
		public readonly string PLURAL_TABLE_NAME = "LICENSEINFO";      
		public readonly string FIELD_MODULEID = "MODULEID";     
		public readonly string FIELD_PRODUCTACTIVATIONKEY = "PRODUCTACTIVATIONKEY";    
		public readonly string FIELD_PRODUCTACTIVATIONDATE = "PRODUCTACTIVATIONDATE";    
		public readonly string FIELD_PRODUCTCONFIRMATIONCODE = "PRODUCTCONFIRMATIONCODE";
		public readonly string FIELD_EDITIONPACKAGE = "EDITIONPACKAGE";    
		public readonly string FIELD_EDITIONACTIVATIONKEY = "EDITIONACTIVATIONKEY";    
		public readonly string FIELD_EDITIONACTIVATIONDATE = "EDITIONACTIVATIONDATE";    
		public readonly string FIELD_EDITIONCONFIRMATIONCODE = "EDITIONCONFIRMATIONCODE";
		public readonly string FIELD_EDITIONUPGRADEPACKAGE = "EDITIONUPGRADEPACKAGE";    
		public readonly string FIELD_EDITIONUPGRADEACTIVATIONKEY = "EDITIONUPGRADEACTIVATIONKEY";    
		public readonly string FIELD_EDITIONUPGRADEACTIVATIONDATE = "EDITIONUPGRADEACTIVATIONDATE";    
		public readonly string FIELD_EDITIONUPGRADECONFIRMATIONCODE = "EDITIONUPGRADECONFIRMATIONCODE";
		public readonly string FIELD_NUMBEROFTRIALDAYSLEFT = "NUMBEROFTRIALDAYSLEFT";    
		public readonly string FIELD_ISTRIALEXPIRED = "ISTRIALEXPIRED";    
		public readonly string FIELD_FILE_TRIALBEGIN = "FILE_TRIALBEGIN";    

		/// <summary>
		/// Cache of the records parsed by Load on this instance; Find reads it and calls Load only
		/// while it is still null.
		/// </summary>
		private LicenseInfo[] licenseInfos = null;

		/// <summary>
		/// Object constructor.
		/// </summary>
		public LicenseInfo()
		{

		}

		/// <summary>
		/// Module ID.
		/// </summary>
		public int ModuleID
		{
			get
			{
				return moduleID;
			}
			set	
			{
				moduleID = value;
			}
		}

		/// <summary>
		/// Product Activation Key.
		/// </summary>
		public string ProductActivationKey
		{
			get
			{
				return productActivationKey;
			}
			set	
			{
				productActivationKey = value;
			}
		}

		/// <summary>
		/// Product Activation Date.
		/// </summary>
		public string ProductActivationDate
		{
			get
			{
				return productActivationDate;
			}
			set	
			{
				productActivationDate = value;
			}
		}

		/// <summary>
		/// Product Confirmation Code.
		/// </summary>
		public string ProductConfirmationCode
		{
			get
			{
				return productConfirmationCode;
			}
			set	
			{
				productConfirmationCode = value;
			}
		}

		/// <summary>
		/// Edition Package.
		/// </summary>
		public string EditionPackage
		{
			get
			{
				return editionPackage;
			}
			set	
			{
				editionPackage = value;
			}
		}

		/// <summary>
		/// Edition Activation Key.
		/// </summary>
		public string EditionActivationKey
		{
			get
			{
				return editionActivationKey;
			}
			set	
			{
				editionActivationKey = value;
			}
		}

		/// <summary>
		/// Edition Activation Date.
		/// </summary>
		public string EditionActivationDate
		{
			get
			{
				return editionActivationDate;
			}
			set	
			{
				editionActivationDate = value;
			}
		}

		/// <summary>
		/// Edition Confirmation Code.
		/// </summary>
		public string EditionConfirmationCode
		{
			get
			{
				return editionConfirmationCode;
			}
			set	
			{
				editionConfirmationCode = value;
			}
		}

		/// <summary>
		/// Edition Upgrade Package.
		/// </summary>
		public string EditionUpgradePackage
		{
			get
			{
				return editionUpgradePackage;
			}
			set	
			{
				editionUpgradePackage = value;
			}
		}

		/// <summary>
		/// Edition Upgrade Activation Key.
		/// </summary>
		public string EditionUpgradeActivationKey
		{
			get
			{
				return editionUpgradeActivationKey;
			}
			set	
			{
				editionUpgradeActivationKey = value;
			}
		}

		/// <summary>
		/// Edition Upgrade Activation Date.
		/// </summary>
		public string EditionUpgradeActivationDate
		{
			get
			{
				return editionUpgradeActivationDate;
			}
			set	
			{
				editionUpgradeActivationDate = value;
			}
		}

		/// <summary>
		/// Edition Upgrade Confirmation Code.
		/// </summary>
		public string EditionUpgradeConfirmationCode
		{
			get
			{
				return editionUpgradeConfirmationCode;
			}
			set	
			{
				editionUpgradeConfirmationCode = value;
			}
		}

		/// <summary>
		/// NumberOfTrialDaysLeft.
		/// </summary>
		public int NumberOfTrialDaysLeft
		{
			get
			{
				return numberOfTrialDaysLeft;
			}
			set	
			{
				numberOfTrialDaysLeft = value;
			}
		}

		/// <summary>
		/// IsTrialExpired.
		/// </summary>
		public bool IsTrialExpired
		{
			get
			{
				return isTrialExpired;
			}
			set	
			{
				isTrialExpired = value;
			}
		}

		/// <summary>
		/// File_TrialBegin.
		/// </summary>
		public string File_TrialBegin
		{
			get
			{
				return file_TrialBegin;
			}
			set	
			{
				file_TrialBegin = value;
			}
		}

		/// <summary>
		/// Current Mode based on Trial, Standard, or Pro.
		/// </summary>
		public int CurrentMode
		{   
			get
			{ 
				return currentMode;
			}
			set	
			{ 
				currentMode = value;
			}
		}   

		/// <summary>
		/// Current Mode Name based on Trial, Standard, or Pro.
		/// </summary>
		public string CurrentModeName
		{
			get
			{
				return currentModeName;
			}
			set	
			{ 
				currentModeName = value;
			}
		}
		
		/// <summary>
		/// Load the easySuite license information.
		/// </summary>        
		public LicenseInfo[] Load()
		{ 
			easySuiteSQLDAO_Handler objeasySuiteSQLDAO_Handler = new easySuiteSQLDAO_Handler();
			FileFunctions objFileFunctions = new FileFunctions();
			LicenseInfo objLicenseInfo;

			// The path is built by plain concatenation, with no separator added here.
			string xmlFileContents = objFileFunctions.OpenFile(objeasySuiteSQLDAO_Handler.UserDataDirectory + LICENSE_FILE_NAME, true, true);

			// For empty contents nothing is parsed, and licenseInfos keeps whatever value it
			// already had, null on a fresh instance.
			if (xmlFileContents != "") 
			{
				XmlDocument xmlDoc = new XmlDocument();      
				// With no resolver, the parser does not fetch external resources such as DTDs or
				// entities referenced by the document.
				xmlDoc.XmlResolver = null;
				// LoadXml parses the output of the handler's FormatStringForDisplay, not the raw
				// file text.
				xmlDoc.LoadXml(objeasySuiteSQLDAO_Handler.FormatStringForDisplay(xmlFileContents));

				XmlNodeList xmlNodeList;
				xmlNodeList = xmlDoc.SelectNodes(XPATH_LICENSE);

				// The cache is replaced before any node is parsed. With no matching elements it
				// becomes an empty array, and Find then returns null for every id.
				licenseInfos = new LicenseInfo[xmlNodeList.Count];

				int count=0;
				foreach (XmlNode xmlLicenseNode in xmlNodeList)
				{ 
					objLicenseInfo = new LicenseInfo();

					// Records which attribute is being read, so the catch block can name it in the
					// error message.
					string tempFieldName = "";
					try
					{
						tempFieldName = FIELD_MODULEID;
						// A missing attribute makes the indexer return null, so .Value throws; a
						// non-numeric value makes Convert.ToInt32 throw a FormatException. The
						// catch below wraps both.
						objLicenseInfo.moduleID = Convert.ToInt32(xmlLicenseNode.Attributes[FIELD_MODULEID].Value);
						tempFieldName = FIELD_PRODUCTACTIVATIONKEY;
						objLicenseInfo.productActivationKey = Convert.ToString(xmlLicenseNode.Attributes[FIELD_PRODUCTACTIVATIONKEY].Value);
						tempFieldName = FIELD_PRODUCTACTIVATIONDATE;
						objLicenseInfo.productActivationDate = Convert.ToString(xmlLicenseNode.Attributes[FIELD_PRODUCTACTIVATIONDATE].Value);
						tempFieldName = FIELD_PRODUCTCONFIRMATIONCODE;
						objLicenseInfo.productConfirmationCode = Convert.ToString(xmlLicenseNode.Attributes[FIELD_PRODUCTCONFIRMATIONCODE].Value);
						tempFieldName = FIELD_EDITIONPACKAGE;
						objLicenseInfo.editionPackage = Convert.ToString(xmlLicenseNode.Attributes[FIELD_EDITIONPACKAGE].Value);
						tempFieldName = FIELD_EDITIONACTIVATIONKEY;
						objLicenseInfo.editionActivationKey = Convert.ToString(xmlLicenseNode.Attributes[FIELD_EDITIONACTIVATIONKEY].Value);
						tempFieldName = FIELD_EDITIONACTIVATIONDATE;
						objLicenseInfo.editionActivationDate = Convert.ToString(xmlLicenseNode.Attributes[FIELD_EDITIONACTIVATIONDATE].Value);
						tempFieldName = FIELD_EDITIONCONFIRMATIONCODE;
						objLicenseInfo.editionConfirmationCode = Convert.ToString(xmlLicenseNode.Attributes[FIELD_EDITIONCONFIRMATIONCODE].Value);
						tempFieldName = FIELD_EDITIONUPGRADEPACKAGE;
						objLicenseInfo.editionUpgradePackage = Convert.ToString(xmlLicenseNode.Attributes[FIELD_EDITIONUPGRADEPACKAGE].Value);
						tempFieldName = FIELD_EDITIONUPGRADEACTIVATIONKEY;
						objLicenseInfo.editionUpgradeActivationKey = Convert.ToString(xmlLicenseNode.Attributes[FIELD_EDITIONUPGRADEACTIVATIONKEY].Value);
						tempFieldName = FIELD_EDITIONUPGRADEACTIVATIONDATE;
						objLicenseInfo.editionUpgradeActivationDate = Convert.ToString(xmlLicenseNode.Attributes[FIELD_EDITIONUPGRADEACTIVATIONDATE].Value);
						tempFieldName = FIELD_EDITIONUPGRADECONFIRMATIONCODE;
						objLicenseInfo.editionUpgradeConfirmationCode = Convert.ToString(xmlLicenseNode.Attributes[FIELD_EDITIONUPGRADECONFIRMATIONCODE].Value);
						tempFieldName = FIELD_NUMBEROFTRIALDAYSLEFT;
						objLicenseInfo.numberOfTrialDaysLeft = Convert.ToInt32(xmlLicenseNode.Attributes[FIELD_NUMBEROFTRIALDAYSLEFT].Value);
						tempFieldName = FIELD_ISTRIALEXPIRED;
						// The text is turned into a bool by the handler's ConvertStringToBoolean,
						// not by Convert.
						objLicenseInfo.isTrialExpired = objeasySuiteSQLDAO_Handler.ConvertStringToBoolean(xmlLicenseNode.Attributes[FIELD_ISTRIALEXPIRED].Value);
						tempFieldName = FIELD_FILE_TRIALBEGIN;
						objLicenseInfo.file_TrialBegin = Convert.ToString(xmlLicenseNode.Attributes[FIELD_FILE_TRIALBEGIN].Value);

						// This is not a stored field in the file.
						tempFieldName = "MODE";
						// Runs after every key has been read, because setMode checks all three
						// activation keys. Example: product key "A", edition key "", upgrade key
						// "" gives 1 (Standard).
						objLicenseInfo.currentMode = setMode(objLicenseInfo);
						tempFieldName = "MODE_NAME";
						// The "g" format gives the member name, for example 1 becomes "Standard".
						// A value outside the enum would come out as its digits.
						objLicenseInfo.currentModeName = Enum.Format(typeof(Modes), objLicenseInfo.currentMode, "g");
					}
					catch (Exception exception)
					{
						// Both missing and badly formatted attributes end up here, with the
						// original exception kept as the inner one. Because the array was assigned
						// already, licenseInfos keeps the records parsed before the failing node
						// and null in the slots after it.
						throw new MissingFieldException("Missing field (" + tempFieldName + ") in System License file (" + LICENSE_FILE_NAME + ").", exception);
					}       

					licenseInfos[count] = objLicenseInfo;        
					count++;
				}

				xmlNodeList = null;
				xmlDoc = null;
				objFileFunctions = null;
			}

			objeasySuiteSQLDAO_Handler = null;

			return licenseInfos;
		}

		/// <summary>
		/// Returns the LicenseInfo that matches moduleid.
		/// </summary>  
		public LicenseInfo Find(int moduleid)
		{
			LicenseInfo licenseInfo = null;
            
			if (licenseInfos == null)
			{
				// The return value is not needed, since Load stores the array in licenseInfos.
				// Later calls reuse that array and do not reread the file.
				Load();
			}

			// Linear scan: with duplicate module ids the first record in file order wins, and no
			// match leaves the result null.
			for(int i=0; i<licenseInfos.Length; i++)
			{
				if (licenseInfos[i].ModuleID == moduleid)
				{
					licenseInfo = licenseInfos[i];
					break;
				}
			}

			return licenseInfo;
		}

		/// <summary>
		/// Set the Product Mode based on Trial, Standard, or Pro.
		/// </summary>
		private int setMode()
		{
			// Fallback when editionPackage is null, or is neither Pro nor paired with a product
			// key.
			int result = Convert.ToInt32(Modes.Trial);

			if (editionPackage != null)
			{
				// editionPackage is a numeric string: "1" equals Packages.Pro and gives Modes.Pro
				// (2). Text that is not numeric makes Convert.ToInt32 throw a FormatException.
				if (Convert.ToInt32(editionPackage) == Convert.ToInt32(Packages.Pro))
				{
					result = Convert.ToInt32(Modes.Pro);
				}
				else if (ProductActivationKey != "")
				{
					result = Convert.ToInt32(Modes.Standard);
				}
			}

			return result;
		}   

		/// <summary>
		/// Set the Product Mode based on Trial, Standard, or Pro.
		/// </summary>
		private int setMode(LicenseInfo licenseinfo)
		{
			int result;

			// Parsing the name of Modes.Trial gives its value, 0, as the starting mode.
			result = (int)Enum.Parse(typeof(Modes), Modes.Trial.ToString());

			// The checks run in order and later ones overwrite earlier ones, so the highest
			// applicable mode wins. A null key differs from "" and counts as present.
			if (licenseinfo.ProductActivationKey != "")
			{
				result = (int)Enum.Parse(typeof(Modes), Modes.Standard.ToString());
			}

			// Any non-empty edition key gives Pro, whatever the product key holds.
			if (licenseinfo.EditionActivationKey != "")
			{
				result = (int)Enum.Parse(typeof(Modes), Modes.Pro.ToString());
			}

			// An upgrade key alone also gives Pro. Example: product "", edition "", upgrade "B"
			// gives 2.
			if (licenseinfo.EditionUpgradeActivationKey != "")
			{
				result = (int)Enum.Parse(typeof(Modes), Modes.Pro.ToString());
			}

			return result;
		} 

		/// <summary>
		/// Set the Product Mode Name based on Trial, Standard, or Pro.
		/// </summary>
		private string setModeName()
		{
			// Follows the same branches as the parameterless setMode but returns the mode's name.
			// Example: editionPackage "0" with a product key gives "Standard".
			string result = "Trial";

			if (editionPackage != null)
			{
				// As in setMode, a non-numeric editionPackage makes Convert.ToInt32 throw a
				// FormatException.
				if (Convert.ToInt32(editionPackage) == Convert.ToInt32(Packages.Pro))
				{
					result = "Pro";
				}
				else if (ProductActivationKey != "")
				{
					result = "Standard";
				}
			}

			return result;
		}    
	}
	#endregion        
}
