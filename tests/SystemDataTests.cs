/*
 * Checks the system data access classes and the encrypted licence file against a freshly installed
 * suite. xUnit builds a new instance for each test, so the constructor reinstalls version 3.0
 * build 150 before every one and each test starts from the same files. The tests read
 * configuration keys, modules, packs, file names and website addresses, then save and reload user
 * details and try to open a corrupt and a missing encrypted file.
 */
using System.IO;
using QuanoLix.easySuite.IOFunctions;
using QuanoLix.easySuite.IOFunctions.EncryptDecrypt;
using QuanoLix.easySuite.SystemDAO;
using Xunit;

namespace UpgradeTests
{
	public class SystemDataTests
	{
		public SystemDataTests()
		{
			Suite.Install();
		}

		[Fact]
		public void ConfigValuesAreReadByKeyName()
		{
			Assert.Equal("Easy Organizer Suite", new Configs().Find("PROGRAMNAME")["KEYVALUE"]);
			// An unknown key name gives null rather than throwing.
			Assert.Null(new Configs().Find("NO_SUCH_KEY"));
			Assert.Contains(new Configs().FindByModuleID(1), row => (string)row["KEYNAME"] == "PROGRAMNAME");
		}

		[Fact]
		public void ModulesAndPacksComeFromTheInstalledSystemDatabase()
		{
			Assert.Equal("3.0", new Modules().Find(1)["MODULEVERSION"]);
			Assert.NotEmpty(new Modules().Find(true));
			Assert.NotEmpty(new Modules().FindByModulePack(1));
			Assert.NotEmpty(new ModulePacks().Find(true));
			Assert.NotEmpty(new BundlePacks().Find(true));
		}

		[Fact]
		public void FileNamesAndWebsiteUrlsAreFoundByName()
		{
			Assert.Equal("Upgrade.exe", new FileNames().Find("Upgrade")["VALUE"]);
			Assert.NotNull(new WebsiteURLs().Find(1));
		}

		[Fact]
		public void UserInfoRoundTripsThroughTheEncryptedLicenceFile()
		{
			UserInfo userInfo = new UserInfo();
			userInfo.UserName = "Pat Smith";
			userInfo.UserEmail = "pat@mail.example";
			userInfo.Licenses = new LicenseInfo[0];
			Assert.True(userInfo.Save());

			string fileText = File.ReadAllText(Suite.UserDataDirectory + "License.eth");
			// The saved text must not hold this plain marker, which shows the details were written
			// encrypted.
			Assert.DoesNotContain("EASYSUITE", fileText);
			UserInfo loaded = new UserInfo().Load();
			Assert.Equal("pat@mail.example", loaded.UserEmail);
			// A licence saved without an activation key reads back as an empty string, not null.
			Assert.Equal("", loaded.ServiceAgreementActivationKey);
		}

		[Fact]
		public void ACorruptEncryptedFileIsRefusedAndAMissingOneIsEmpty()
		{
			string path = Suite.UserDataDirectory + "corrupt.eth";
			File.WriteAllText(path, "plain text, not encrypted");
			// Text that is not valid encrypted content throws InvalidQueryStringException, while a
			// path that does not exist gives an empty string.
			Assert.Throws<InvalidQueryStringException>(() => new FileFunctions().OpenFile(path, true, true));
			Assert.Equal("", new FileFunctions().OpenFile(path + ".missing", true, true));
		}
	}
}
