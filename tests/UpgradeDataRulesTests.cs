/*
 * Tests the rules the upgrade data layer's jobs depend on, against a suite installed fresh for
 * each test. It covers how the handler merges a user table into a system table by change code, and
 * that a load and save with no edits leaves only the user's own rows in the user database. It also
 * checks that loads filtered by name, module or category still apply the user's rows, and how
 * chart files that can't be decrypted or parsed are handled. Rows are read back through the
 * helpers of UpgradeDataTests.
 */
using System.Data;
using System.IO;
using System.Linq;
using QuanoLix.easySuite.IOFunctions;
using QuanoLix.easySuite.UpgradeDAO;
using Xunit;

namespace UpgradeTests
{
	/// <summary>
	/// The rules the upgrade data layer's jobs rest on: the merge of the user's changes, the
	/// saves that write them back, the filtered loads and a corrupt chart file.
	/// </summary>
	public class UpgradeDataRulesTests
	{
		/// <summary>
		/// xUnit creates a new instance of the class for each test, so this runs the install script
		/// again before every test.
		/// </summary>
		public UpgradeDataRulesTests()
		{
			Suite.Install();
		}

		/// <summary>
		/// Flattens a table for comparison: each row becomes its values joined by spaces, followed
		/// by its RowState. A deleted row's values can no longer be read through ItemArray, so it
		/// becomes just "deleted".
		/// </summary>
		private static string[] Rows(DataTable table)
		{
			return table.Rows.Cast<DataRow>().Select(row => row.RowState == DataRowState.Deleted ? "deleted"
				: string.Join(" ", row.ItemArray) + " " + row.RowState).ToArray();
		}

		[Fact]
		public void MergeAppliesEachUserRowByItsChangeCode()
		{
			DataTable system = new DataTable { Columns = { { "ID", typeof(int) }, { "NAME", typeof(string) }, { "ISDELETED", typeof(bool) } } };
			system.Rows.Add(1, "One", false);
			system.Rows.Add(2, "Two", false);
			system.Rows.Add(3, "Three", false);
			// AcceptChanges makes the three system rows Unchanged, so any Modified or Added state
			// in the result comes from the merge alone.
			system.AcceptChanges();
			DataTable user = system.Clone();
			// The user table is the system schema plus CHANGECODE, the column the merge reads to
			// decide what to do with each row.
			user.Columns.Add("CHANGECODE");
			user.Rows.Add(500001, "New", false, "ADD");
			user.Rows.Add(1, "Uno", false, "CHANGE");
			user.Rows.Add(2, "Two", true, "DELETE");
			// CHANGE of id 9, which the system table lacks, and the empty code on row 3 are the
			// two edge cases checked below.
			user.Rows.Add(9, "Nine", false, "CHANGE");
			user.Rows.Add(3, "Drei", false, "");

			easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
			// Expected results: ADD of 500001 and CHANGE of the unknown 9 both append Added rows,
			// in the user table's order. CHANGE rewrites row 1 as Modified, DELETE with a flag
			// column sets row 2's ISDELETED, and the empty code leaves row 3 Unchanged.
			Assert.Equal(new[] { "1 Uno False Modified", "2 Two True Modified", "3 Three False Unchanged", "500001 New False Added", "9 Nine False Added" },
				Rows(handler.LoadUserData(system.Copy(), user, "ID", "ISDELETED")));
			// Without a deleted flag, DELETE removes the row itself.
			Assert.Equal("deleted", Rows(handler.LoadUserData(system.Copy(), user, "ID", ""))[1]);
		}

		[Fact]
		public void LoadAndSaveWithoutEditsKeepOnlyTheUserChanges()
		{
			Brands brands = new Brands();
			brands.Load();
			// Both catalogues are saved straight after loading, with no edits, and Save must still
			// report success.
			Assert.True(brands.Save());
			Threads threads = new Threads();
			threads.Load();
			Assert.True(threads.Save());

			// The shipped rows are not copied into the user database; a deleted row is kept flagged.
			Assert.Equal(new[] { "2 Northwind Rayon Classic False CHANGE", "4 Fabrikam Silk True CHANGE", "500001 Northwind Cotton 12 False ADD" },
				UpgradeDataTests.UserRows("SELECT BRANDID, BRANDDISPLAYNAME, BRANDISDELETED, CHANGECODE FROM BRAND"));
			// Only three thread rows remain: a change, a flagged delete and an add.
			Assert.Equal(new[] { "1002 Forest Green False CHANGE", "1005 Jet Black True CHANGE", "500001 Poppy False ADD" },
				UpgradeDataTests.UserRows("SELECT THREADID, THREADCOLOR, ISDELETED, CHANGECODE FROM THREAD"));
			// Fresh instances with no Load call still return the user's deleted flag and colour.
			Assert.Equal(true, new Brands().Find(4)["BRANDISDELETED"]);
			Assert.Equal("Forest Green", new Threads().Find(1002)["THREADCOLOR"]);
		}

		[Fact]
		public void LoadsByNameAndByCategoryApplyTheUserChangesOfTheirRows()
		{
			// Writes a category change and a new item straight into the user database, so the
			// filtered loads below have to merge them themselves.
			UpgradeDataTests.UserRows("INSERT INTO CATEGORY VALUES (2, 'THREADTYPE', 'Fibre', 0, 0, 'CHANGE')");
			UpgradeDataTests.UserRows("INSERT INTO CATEGORYITEM VALUES (500001, 1, 'Teal', 'Teals', 0, '', '', '', 0, 'ADD')");

			Assert.Equal("Fibre", new Categories().Find("THREADTYPE")["CATEGORYDESCRIPTION"]);
			// Links category 2 to module 2 so that LoadByModule returns it, carrying the user's
			// changed description.
			UpgradeDataTests.UserRows("INSERT INTO MODULECATEGORY VALUES (2, 2)");
			Assert.Equal("Fibre", new Categories().LoadByModule(2).Select("CATEGORYID = 2")[0]["CATEGORYDESCRIPTION"]);
			// The added item 500001 belongs to category 1 only, so it appears in that category's
			// load and not in category 2's.
			Assert.Contains(500001, UpgradeDataTests.Ids(new CategoryItems().LoadByCategory(1), "CATEGORYITEMID"));
			Assert.DoesNotContain(500001, UpgradeDataTests.Ids(new CategoryItems().LoadByCategory(2), "CATEGORYITEMID"));
			// Loading brands by display name matches the user's changed name and gives the single
			// brand 2.
			Assert.Equal(new[] { 2 }, UpgradeDataTests.Ids(new Brands().Load("Northwind Rayon Classic"), "BRANDID"));
			Assert.Equal("Forest Green", new Threads().Load("1002").Rows[0]["THREADCOLOR"]);
		}

		[Fact]
		public void ACorruptChartFileLeavesTheChartThreadsOfTheDatabase()
		{
			string path = Suite.UserDataDirectory + "Rose.ptn";
			new FileFunctions().SaveFile(path, UpgradeDataTests.CHART_XML, true);
			DesignCharts charts = new DesignCharts();
			Assert.True(charts.Save(charts.Load(0, path), false));
			DesignChartThreads threads = new DesignChartThreads();
			// Saving a readable chart first leaves its threads, 1001 and 2002, stored under chart
			// 500001.
			Assert.True(threads.Save(threads.Load(500001, 0, path, false), false));

			File.WriteAllText(path, "not an encrypted chart");
			// GetChartXML returns an empty string for text that can't be read as a chart, and the
			// threads then come from the database.
			Assert.Equal("", new easySuiteUpgradeDAO_Handler().GetChartXML(path, false));
			Assert.Equal(new[] { 1001, 2002 }, UpgradeDataTests.Ids(new DesignChartThreads().Load(500001, 0, path, false), "THREADID"));

			// Markup with a bare apostrophe is repaired even without the optional image attributes.
			new FileFunctions().SaveFile(path, UpgradeDataTests.CHART_XML.Replace("'Rose'", "'Rose's'").Replace("IMAGEFILENAME='' EMBEDDEDIMAGE='' ", ""), true);
			Assert.Equal(1, new DesignCharts().Load(0, path).Rows.Count);
			// Markup the repair can't mend is not saved.
			new FileFunctions().SaveFile(path, UpgradeDataTests.CHART_XML.Replace("'Rose'", "'Rose's & Co'"), true);
			charts = new DesignCharts();
			threads = new DesignChartThreads();
			DesignChartColumns columns = new DesignChartColumns();
			// The || stops at the first Save that returns true, so the assertion holds only when
			// all three saves return false.
			Assert.False(charts.Save(charts.Load(0, path), true) || threads.Save(threads.Load(500001, 0, path, false), true) || columns.Save(columns.Load(500001, 0, path), true, false));
			// A statement that fails is reported as failed.
			easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
			// A statement on a missing table makes ExecuteQueryScript return false rather than
			// throw.
			Assert.False(handler.ExecuteQueryScript("UPDATE NOSUCHTABLE SET X = 1", handler.UserConnectionString));
			// Text the handler saves shows its apostrophe again.
			Assert.Equal("Rose's", handler.FormatStringForDisplay(handler.FormatStringForSave("Rose's"), true));
		}
	}
}
