using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpgradeTests
{
	/// <summary>
	/// Lays out an installed suite through the installer stand-in. Every test shares one folder,
	/// since Mono keeps the registry it has read for the life of the process.
	/// </summary>
	public static class Suite
	{
		public static readonly string Root = Path.Combine(Path.GetTempPath(), "upgrade-tests-" + Process.GetCurrentProcess().Id);
		public static string ProgramDirectory { get { return Path.Combine(Root, "program") + "/"; } }
		public static string UserDataDirectory { get { return Path.Combine(Root, "userdata") + "/"; } }

		/// <summary>
		/// The pages run tools from BaseDirectory + name, as in the program, where it ends with a
		/// separator; the test host's application base doesn't.
		/// </summary>
		static Suite()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
			AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
			setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
		}

		public static string RepositoryFile(string name)
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(folder, "Upgrade.csproj")))
			{
				folder = Path.GetDirectoryName(folder.TrimEnd('/'));
			}
			return Path.Combine(folder, name);
		}

		/// <summary>Installs the suite at the given version and build.</summary>
		public static void Install(string version = "3.0", string build = "150")
		{
			Run("bash", "\"" + RepositoryFile("stubs/install-suite.sh") + "\" \"" + Root + "\" " + version + " " + build);
		}

		public static void Run(string program, string arguments)
		{
			using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
			{
				process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				Assert.Equal(0, process.ExitCode);
			}
		}

		/// <summary>Runs SQL with the values @0, @1 … on a database; each row comes back as its values joined by spaces.</summary>
		public static string[] Sql(string database, string sql, params string[] values)
		{
			List<string> rows = new List<string>();
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
			using (SqliteCommand command = new SqliteCommand(sql, connection))
			{
				for (int i = 0; i < values.Length; i++)
				{
					command.Parameters.AddWithValue("@" + i, values[i]);
				}
				connection.Open();
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						object[] row = new object[reader.FieldCount];
						reader.GetValues(row);
						rows.Add(string.Join(" ", row));
					}
				}
			}
			return rows.ToArray();
		}
	}
}
