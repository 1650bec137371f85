/*
 * Tests each job of the upgrade data layer on a suite installed fresh for every test. It covers
 * the thread catalogue and its lookups, the colour search, inventories and favourites with their
 * thread lists, chart files read into the user database and written back, preferences, trials,
 * users and the licence file, and the reference lists. Loaders are created, loaded, edited through
 * Add, Change or Remove, and then saved. Each test then checks the rows the user database holds,
 * read through UserRows, and what a fresh loader's Find or Load returns after merging them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using QuanoLix.easySuite.IOFunctions;
using QuanoLix.easySuite.IOFunctions.EncryptDecrypt;
using QuanoLix.easySuite.UpgradeDAO;
using Xunit;

namespace UpgradeTests
{
	/// <summary>
	/// One test per job of the upgrade data layer (UpgradeDAO), on a suite installed by the installer
	/// stand-in; its user database holds a brand and a thread added, changed and deleted.
	/// </summary>
	public class UpgradeDataTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so the install script runs again before every
		/// test here.
		/// </summary>
		public UpgradeDataTests()
		{
			Suite.Install();
		}

		/// <summary>Runs SQL on the installed user database.</summary>
		public static string[] UserRows(string sql)
		{
			// Also used by UpgradeDataRulesTests. INSERT and UPDATE return no rows, so they give
			// an empty array.
			return Suite.Sql(Suite.UserDataDirectory + "EOSUser.accdb", sql);
		}

		public static int[] Ids(DataTable table, string idField)
		{
			// Convert.ToInt32 reads the id whatever numeric type the column holds, so tests can
			// compare the result with plain int arrays.
			return table.Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row[idField])).ToArray();
		}

		[Fact]
		public void CatalogueShowsTheUserChangesAndSavesOnlyTheNewOnes()
		{
			Brands brands = new Brands();
			brands.Load();
			// Brand 1 comes back with TYPENAME, WEIGHTNAME and SPOOLNAME filled in.
			Assert.Equal(new object[] { "Cotton", "50 wt", "Spool" }, new[] { "TYPENAME", "WEIGHTNAME", "SPOOLNAME" }.Select(f => brands.Find(1)[f]));
			Assert.Equal("Northwind Rayon Classic", brands.Find(2)["BRANDDISPLAYNAME"]);
			Assert.Equal(true, brands.Find(4)["BRANDISDELETED"]);
			// Brand 2 shows the user's changed name, brand 4 the user's deleted flag, and 500001
			// exists at all, so Load applied all three change codes.
			Assert.Equal("Northwind Threads", brands.Find(500001)["BRANDMANUFACTURERNAME"]);
			Threads threads = new Threads();
			threads.Load();
			Assert.Equal("Forest Green", threads.Find(1002)["THREADCOLOR"]);
			Assert.Equal(true, threads.Find(1005)["ISDELETED"]);
			// The added thread 500001 shows the display name of the added brand 500001, so its
			// brand values come from the merged brands.
			Assert.Equal("Northwind Cotton 12", threads.Find(500001)["BRANDDISPLAYNAME"]);
			Assert.Equal("Favorites", new ChartTypes().Find(3)["CHARTTYPENAME"]);

			Manufacturers manufacturers = new Manufacturers();
			manufacturers.Load();
			// Each && chain runs its calls in order and stops at the first false, so one assertion
			// covers every edit and the final Save.
			Assert.True(manufacturers.Add("Adventure Works", "http://127.0.0.1:8765/aw", "Metallic") && manufacturers.Change(2, "Contoso Fibres", "http://127.0.0.1:8765/contoso", "Polyester")
				&& manufacturers.Remove(3) && manufacturers.Save());
			Categories categories = new Categories();
			categories.Load();
			Assert.True(categories.Add("STITCH", "Stitch type", 0) && categories.Change(2, "THREADTYPE", "Fibre", 0) && categories.Save());
			CategoryItems items = new CategoryItems();
			items.Load();
			Assert.True(items.Add(1, "Teal", "Teals", 0, DateTime.Now, "", "") && items.Change(102, 1, "Amber", "Ambers", 0, DateTime.Now, "", "") && items.Remove(110) && items.Save());
			Columns columns = new Columns();
			columns.Load();
			Assert.True(columns.Add(1, "NOTES", "Notes", 100, "Left") && columns.Change(2, 1, "THREADNAME", "Number", 70, "Left") && columns.Remove(20) && columns.Save());
			threads = new Threads();
			threads.Load();
			Assert.True(threads.Add(1, 101, "1006", "Wine", 120, 10, 30, false, "120,10,30") && threads.Remove(3001) && threads.Save());

			// The removed manufacturer 3 is stored as a CHANGE row flagged deleted, not as a
			// DELETE, and the added one takes id 500004.
			Assert.Equal(new[] { "2 Contoso Fibres False CHANGE", "3 Fabrikam Mills True CHANGE", "500004 Adventure Works False ADD" },
				UserRows("SELECT MANUFACTURERID, MANUFACTURERNAME, MANUFACTURERISDELETED, CHANGECODE FROM MANUFACTURER"));
			Assert.Equal(new[] { "2 Fibre CHANGE", "500005 Stitch type ADD" }, UserRows("SELECT CATEGORYID, CATEGORYDESCRIPTION, CHANGECODE FROM CATEGORY"));
			Assert.Equal(new[] { "102 Amber False CHANGE", "110 Pink True CHANGE", "500404 Teal False ADD" },
				UserRows("SELECT CATEGORYITEMID, CATEGORYITEMNAME, CATEGORYITEMISDELETED, CHANGECODE FROM CATEGORYITEM"));
			// A removed column is stored with the DELETE code instead of a flag, yet Find below
			// still returns column 20 with COLUMNISDELETED set.
			Assert.Equal(new[] { "2 Number CHANGE", "20 Swatch DELETE", "500021 Notes ADD" }, UserRows("SELECT COLUMNID, COLUMNNAME, CHANGECODE FROM [COLUMN]"));
			// The removed thread 3001 is kept as a flagged CHANGE row, and the new thread takes
			// 500002 because 500001 is already in use.
			Assert.Equal(new[] { "3001 True CHANGE", "500002 False ADD" }, UserRows("SELECT THREADID, ISDELETED, CHANGECODE FROM THREAD WHERE THREADID IN (3001, 500002)"));

			// Fresh loaders read back every saved edit, including the ids the adds were given.
			Assert.Equal("Contoso Fibres", new Manufacturers().Find(2)["MANUFACTURERNAME"]);
			Assert.Equal("Adventure Works", new Manufacturers().Find(500004)["MANUFACTURERNAME"]);
			Assert.Equal(true, new CategoryItems().Find(110)["CATEGORYITEMISDELETED"]);
			Assert.Equal(true, new Columns().Find(20)["COLUMNISDELETED"]);
			Assert.Equal("Wine", new Threads().Find(500002)["THREADCOLOR"]);

			// With saveSystemThreads, a thread the user database holds is updated in the system database.
			threads = new Threads { saveSystemThreads = true };
			threads.Load();
			Assert.True(threads.Change(1002, 1, 104, "1002", "Moss", 30, 110, 50, false, "30,110,50") && threads.Save());
			// The colour is checked with SQL on the system database directly rather than through a
			// loader.
			Assert.Equal(new[] { "Moss" }, Suite.Sql(Suite.ProgramDirectory + "EOSSystem.accdb", "SELECT THREADCOLOR FROM THREAD WHERE THREADID = 1002"));
			// So is one the user database doesn't hold.
			threads = new Threads { saveSystemThreads = true };
			threads.Load();
			Assert.True(threads.Change(1004, 1, 109, "1004", "Ivory", 250, 250, 240, false, "250,250,240") && threads.Save());
			// Thread 1004 gets the same direct update in the system database.
			Assert.Equal(new[] { "Ivory" }, Suite.Sql(Suite.ProgramDirectory + "EOSSystem.accdb", "SELECT THREADCOLOR FROM THREAD WHERE THREADID = 1004"));
		}

		[Fact]
		public void ThreadsAreFoundByBrandByListAndByColour()
		{
			// Brand 1's threads come back in id order and include 1005, which the user flagged
			// deleted, so LoadByBrand keeps flagged rows.
			Assert.Equal(new[] { 1001, 1002, 1003, 1004, 1005 }, Ids(new Threads().LoadByBrand(1), "THREADID"));
			// The comma-separated brand list can mix a system brand and a user brand; the user's
			// thread 500001 appears in the result.
			Assert.Contains(500001, Ids(new Threads().LoadByBrands("2,500001"), "THREADID"));
			DataTable list = new Threads().LoadByList("1002,1005,2001");
			Assert.Equal("Forest Green", list.Select("THREADID = 1002")[0]["THREADCOLOR"]);
			// LoadByList takes comma-separated thread ids and returns them with the user's colour
			// and deleted flag merged in.
			Assert.Equal(true, list.Select("THREADID = 1005")[0]["ISDELETED"]);

			// Closest first, scored 1 - |channel difference| / 255 averaged over the three channels.
			DataTable matches = new Threads().Load(0, "200,20,40", 80, 0, true, 1001);
			// Results are ordered best first, and 1001, passed as the last argument, is absent
			// from them.
			Assert.Equal(new[] { 2001, 4001, 3002 }, Ids(matches, "THREADID").Take(3));
			// The expected value implies channel differences of 20, 10 and 10 for thread 2001,
			// giving (235/255 + 245/255 + 245/255) / 3, about 0.948, compared to six decimal
			// places.
			Assert.Equal((1 - 20 / 255.0 + 1 - 10 / 255.0 + 1 - 10 / 255.0) / 3, (double)matches.Rows[0]["PERCENTAGEMATCH"], 6);
			Assert.Contains(500001, Ids(matches, "THREADID"));
			Assert.DoesNotContain(1001, Ids(matches, "THREADID"));
			// The user's Forest Green (30,110,50) is within range on blue alone and scores below 80%.
			Assert.DoesNotContain(1002, Ids(matches, "THREADID"));
			// With the extra arguments 2 and true, 2001 and 4001 still come first, but only those
			// two rows carry a PERCENTAGEMATCH; the rest have it null.
			DataTable best = new Threads().Load(0, "200,20,40", 80, 0, true, 1001, false, "", 2, true);
			Assert.Equal(new[] { 2001, 4001 }, Ids(best, "THREADID").Take(2));
			Assert.Equal(2, best.Select("PERCENTAGEMATCH IS NOT NULL").Length);

			// With no brand included in either database, the colour search finds nothing.
			Suite.Sql(Suite.ProgramDirectory + "EOSSystem.accdb", "UPDATE BRAND SET BRANDISINCLUDED = 0");
			// The flag is cleared in both databases, because the brands the search reads are
			// merged from the two.
			UserRows("UPDATE BRAND SET BRANDISINCLUDED = 0");
			Assert.Equal(0, new Threads().Load(0, "200,20,40", 80, 0, true, 1001).Rows.Count);
		}

		[Fact]
		public void InventoriesKeepTheirThreadsAndMarkTheThreadsInStock()
		{
			Inventories inventories = new Inventories();
			inventories.Load();
			// The two inventories take ids 500001 and 500002, the ids the inventory threads below
			// refer to.
			Assert.True(inventories.Add("Studio", "", "", DateTime.Now, "", "1") && inventories.Add("Travel kit", "", "", DateTime.Now, "", "2") && inventories.Save());
			InventoryThreads inventoryThreads = new InventoryThreads();
			inventoryThreads.Load();
			// Thread 1001 goes into both inventories, with amounts "2" and "3"; thread 2001 goes
			// only into the first.
			Assert.True(inventoryThreads.Add(500001, 1, 1001, "2", "Drawer A", "") && inventoryThreads.Add(500001, 2, 2001, "1", "Drawer B", "")
				&& inventoryThreads.Add(500002, 1, 1001, "3", "Bag", "") && inventoryThreads.Save());

			// Row 1 of inventory 500001 is thread 2001, shown with the inventory name, brand,
			// colour and colour family joined in.
			DataRow scarlet = new InventoryThreads().LoadByInventory(500001).Rows[1];
			Assert.Equal(new object[] { "Studio", "Northwind Rayon Classic", "Scarlet", "Red" },
				new[] { scarlet["INVENTORYNAME"], scarlet["BRANDDISPLAYNAME"], scarlet["THREADCOLOR"], scarlet["COLORFAMILYDISPLAYNAME"] });

			// Amounts of a thread kept in several inventories are summed.
			DataTable threads = new easySuiteUpgradeDAO_Handler().SetInventoryForeignValues(new Threads().LoadWithoutForeignValues(), "THREADID", false);
			DataRow cherry = threads.Select("THREADID = 1001")[0];
			// Thread 1001 is kept as 2 in Drawer A and 3 in Bag, so its amount is "5"; the
			// location shown is the first inventory's.
			Assert.Equal(new object[] { true, "5", "Drawer A" }, new[] { cherry["ISININVENTORY"], cherry["INVENTORYAMOUNT"], cherry["INVENTORYLOCATION"] });
			// A thread in no inventory gets ISININVENTORY false rather than null.
			Assert.Equal(false, threads.Select("THREADID = 1002")[0]["ISININVENTORY"]);
			// With true and the list "500002," (trailing comma included), only threads in that
			// inventory are kept, which leaves just 1001.
			DataTable inTravelKit = new ForeignInventoryValuesManager().SetInventoryForeignValues(new Threads().LoadWithoutForeignValues(), "THREADID", true, "500002,", false);
			Assert.Equal(new[] { 1001 }, Ids(inTravelKit, "THREADID"));

			inventories = new Inventories();
			inventoryThreads = new InventoryThreads();
			DataTable kept = inventoryThreads.Load();
			// Remove is given the loaded inventory threads so it can drop the removed inventory's
			// rows from that table, which is then saved on its own.
			Assert.True(inventories.Remove(inventories.Load(), kept, 500002) && inventories.Save() && inventoryThreads.Save(kept));
			Assert.Equal(new[] { "500001" }, UserRows("SELECT INVENTORYID FROM INVENTORY"));
			// Only the first inventory's two threads remain.
			Assert.Equal(new[] { "1001 Drawer A", "2001 Drawer B" }, UserRows("SELECT INVENTORYTHREADTHREADID, INVENTORYTHREADLOCATION FROM INVENTORYTHREAD"));

			// A thread added to a new inventory's own list takes an id past every stored one (that list alone gave ITID 1,
			// taken), and the inventory is found by name in the user database.
			inventories = new Inventories();
			Assert.True(inventories.Add("Travel kit", "", "", DateTime.Now, "", "2") && inventories.Save());
			inventoryThreads = new InventoryThreads();
			inventoryThreads.LoadByInventory(500002);
			Assert.True(inventoryThreads.Add(500002, 1, 1001, "3", "Bag", "") && inventoryThreads.Save());
			// ITIDs 1 and 2 are still stored, so the new row takes 3.
			Assert.Equal(new[] { "1 500001", "2 500001", "3 500002" }, UserRows("SELECT ITID, INVENTORYTHREADINVENTORYID FROM INVENTORYTHREAD"));
			// Load by name finds the re-added inventory, which reuses id 500002 now that the
			// removed one is gone.
			Assert.Equal(500002, Convert.ToInt32(new Inventories().Load("Travel kit").Rows[0]["INVENTORYID"]));
		}

		[Fact]
		public void FavoritesKeepTheirThreadPairsWithTheMatchInStock()
		{
			Inventories inventories = new Inventories();
			inventories.Load();
			inventories.Add("Studio", "", "", DateTime.Now, "", "1");
			inventories.Save();
			InventoryThreads inventoryThreads = new InventoryThreads();
			inventoryThreads.Load();
			inventoryThreads.Add(500001, 3, 3001, "4", "Shelf", "");
			// Inventory 500001 holds four of thread 3001, so any pair whose match is 3001 shows as
			// in stock.
			inventoryThreads.Save();

			Favorites favorites = new Favorites();
			favorites.Load();
			Assert.True(favorites.Add("Autumn", "", "", DateTime.Now, "warm", "1") && favorites.Save());
			FavoriteThreads favoriteThreads = new FavoriteThreads();
			favoriteThreads.Load();
			// The third pair uses the user's own brand and thread 500001, matched with 3001.
			Assert.True(favoriteThreads.Add(500001, 1, 1001, 3, 3001) && favoriteThreads.Add(500001, 2, 2002, 4, 4001) && favoriteThreads.Add(500001, 500001, 500001, 3, 3001)
				&& favoriteThreads.Save());
			favorites = new Favorites();
			favorites.Load();
			Assert.True(favorites.Change(500001, "Fall", "", "", DateTime.Now, "warm", "1") && favorites.Save());

			DataTable pairs = new FavoriteThreads().LoadByFavorite(500001);
			// Row 0 is the 1001 and 3001 pair. It shows the renamed favourite and the match's
			// brand, colour and family, and the match 3001 is in stock with amount "4".
			Assert.Equal(new object[] { "Fall", "Cherry Red", "Contoso Polyester", "Tangerine", "Orange", true, "4" },
				new[] { "FAVORITENAME", "THREADCOLOR", "MATCHBRANDDISPLAYNAME", "MATCHTHREADCOLOR", "MATCHCOLORFAMILYDISPLAYNAME", "ISININVENTORY", "INVENTORYAMOUNT" }.Select(f => pairs.Rows[0][f]));
			// Row 1's match, 4001, is in no inventory, so ISININVENTORY is false.
			Assert.Equal(new object[] { "Northwind Rayon Classic", "Garnet", false }, new[] { "BRANDDISPLAYNAME", "MATCHTHREADCOLOR", "ISININVENTORY" }.Select(f => pairs.Rows[1][f]));

			// The thread values set again on a plain copy of the pairs, each way the handler offers: the user's own thread keeps
			// its brand and colour family, and its match is in stock.
			easySuiteUpgradeDAO_Handler handler = new easySuiteUpgradeDAO_Handler();
			string[] ids = { "FAVORITETHREADBRANDID", "FAVORITETHREADMATCHBRANDID", "FAVORITETHREADTHREADID", "FAVORITETHREADMATCHTHREADID" };
			// There are four ways to fill the values: one brand and thread column pair, both pairs
			// with the last flag false or true, and a single row given the id 500001.
			foreach (Func<DataTable, object> setThreadValues in new Func<DataTable, object>[] { copy => handler.SetThreadForeignValues(copy, ids[0], ids[2], false),
				copy => handler.SetThreadForeignValues(copy, ids[0], ids[1], ids[2], ids[3], true, false), copy => handler.SetThreadForeignValues(copy, ids[0], ids[1], ids[2], ids[3], true, true),
				copy => handler.SetThreadForeignValues(copy.Rows[2], 500001, false) })
			{
				// Each way gets a fresh copy made from the view, so values set by one way don't
				// carry over into the next check.
				DataTable copy = pairs.DefaultView.ToTable();
				// A table made by ToTable belongs to no DataSet, so the copy is added to one of
				// its own before the handler runs on it.
				new DataSet().Tables.Add(copy);
				setThreadValues(copy);
				// Row 2, the pair built on the user's thread 500001, must show the added brand's
				// name and family, and that its match 3001 is in stock.
				Assert.Equal(new object[] { "Northwind Cotton 12", "Red", true }, new[] { "BRANDDISPLAYNAME", "COLORFAMILYDISPLAYNAME", "ISININVENTORY" }.Select(f => copy.Rows[2][f]));
			}

			// A favourite changed to a new id under a name in use is added under that id, the named one left as it was; a
			// pair added to its own list takes an id past every stored pair (that list alone gave FTID 1, taken).
			favorites = new Favorites();
			// Change is called without a Load, on id 700, which no favourite has; Save stores it
			// as a new row named Fall.
			Assert.True(favorites.Change(700, "Fall", "", "", DateTime.Now, "cool", "2") && favorites.Save());
			favoriteThreads = new FavoriteThreads();
			favoriteThreads.LoadByFavorite(700);
			Assert.True(favoriteThreads.Add(700, 1, 1002, 2, 2001) && favoriteThreads.Save());
			Assert.Equal(new[] { "700 Fall cool", "500001 Fall warm" }, UserRows("SELECT FAVORITEID, FAVORITENAME, FAVORITENOTES FROM FAVORITE ORDER BY FAVORITEID"));
			// FTIDs 1 to 3 belong to favourite 500001, so the new pair takes 4.
			Assert.Equal(new[] { "4 700 1002" }, UserRows("SELECT FTID, FAVORITETHREADFAVORITEID, FAVORITETHREADTHREADID FROM FAVORITETHREAD WHERE FAVORITETHREADFAVORITEID = 700"));

			favorites = new Favorites();
			favorites.Load();
			Assert.True(favorites.Remove(500001) && favorites.Remove(700) && favorites.Save());
			Assert.Empty(UserRows("SELECT * FROM FAVORITE"));
			// FAVORITETHREAD is empty too, although only Favorites was saved, so removing a
			// favourite also removes its pairs.
			Assert.Empty(UserRows("SELECT * FROM FAVORITETHREAD"));

			// A favourite whose id was taken in the meantime is not saved, and Save says so.
			favorites = new Favorites();
			DataTable table = favorites.Load();
			Assert.True(favorites.Add("Winter", "", "", DateTime.Now, "", "1"));
			// The table is empty after the removals above, so row 0 is the unsaved Winter; its id
			// is inserted directly into the database before Save runs.
			UserRows("INSERT INTO FAVORITE (FAVORITEID, FAVORITENAME) VALUES (" + table.Rows[0]["FAVORITEID"] + ", 'Spring')");
			Assert.False(favorites.Save());
		}

		/// <summary>A chart file as the older program writes it: no FILEPATH on its chart.</summary>
		public const string CHART_XML = "<CHARTS><CHART CHARTNAME='Rose' PATTERNNAME='Rose garden' DESIGNEDBY='Pat' COMPANY='Studio' COPYRIGHT='2010' NOTES='' IMAGEFILENAME='' EMBEDDEDIMAGE='' SORT='1' />"
			+ "<THREADS><THREAD THREADTYPEID='1' THREADID='1001' MATCHTHREADTYPEID='2' MATCHTHREADID='2001' /><THREAD THREADTYPEID='2' THREADID='2002' MATCHTHREADTYPEID='' MATCHTHREADID='' /></THREADS>"
			+ "<COLUMNS><COLUMN COLUMNID='1' COLUMNMAPPINGNAME='THREADTYPEDISPLAYNAME' COLUMNNAME='Brand' COLUMNWIDTH='120' COLUMNALIGNMENT='Left' />"
			+ "<COLUMN COLUMNID='2' COLUMNMAPPINGNAME='THREADNAME' COLUMNNAME='Number' COLUMNWIDTH='70' COLUMNALIGNMENT='Left' /></COLUMNS></CHARTS>";

		[Fact]
		public void ChartFileIsReadIntoTheUserDatabaseAndWrittenBack()
		{
			string path = Suite.UserDataDirectory + "Rose.ptn";
			// The saved file can't be searched as plain markup, as the check for the text CHART
			// below shows, while OpenFile with true reads it back as markup.
			new FileFunctions().SaveFile(path, CHART_XML, true);

			DesignCharts charts = new DesignCharts();
			DataTable chart = charts.Load(0, path);
			// The first save adds FILEPATH to the chart, the second fills it.
			Assert.True(charts.Save(chart, true) && charts.Save(chart, true));
			// The saved chart's id is 500001, as the user rows below confirm.
			int chartID = (int)chart.Rows[0]["CHARTID"];
			DesignChartThreads threads = new DesignChartThreads();
			DataTable chartThreads = threads.Load(chartID, 0, path, false);
			// Thread row 0 is 1001, matched with 2001, whose colour is looked up as Scarlet.
			Assert.Equal("Scarlet", chartThreads.Rows[0]["MATCHTHREADCOLOR"]);
			// Change edits the loaded table in place: the next line reads the new colours from
			// chartThreads without loading it again.
			Assert.True(threads.Change(2, chartID, 1, 1003, 1, 1004));
			Assert.Equal(new object[] { "Royal Blue", "Snow White" }, new[] { chartThreads.Rows[1]["THREADCOLOR"], chartThreads.Rows[1]["MATCHTHREADCOLOR"] });
			Assert.True(threads.Save(chartThreads, true));
			DesignChartColumns columns = new DesignChartColumns();
			DataTable chartColumns = columns.Load(chartID, 0, path);
			// The column name has an ampersand and an apostrophe, and it is checked to survive the
			// trip through the file.
			Assert.True(columns.Change(2, "THREADCOLOR", "Colour & Tone's", 90, "Left") && columns.Save(chartColumns, true, false));

			Assert.Equal(new[] { "500001 Rose " + path }, UserRows("SELECT CHARTID, CHARTNAME, FILEPATH FROM DESIGNCHART"));
			// The first thread is stored as read from the file, and the second with the change
			// made above.
			Assert.Equal(new[] { "1 500001 1 1001 2 2001", "2 500001 1 1003 1 1004" }, UserRows("SELECT * FROM DESIGNCHARTTHREAD"));
			// The file's mapping THREADTYPEDISPLAYNAME is stored as BRANDDISPLAYNAME.
			Assert.Equal(new[] { "1 500001 BRANDDISPLAYNAME", "2 500001 THREADCOLOR" }, UserRows("SELECT COLUMNID, COLUMNCHARTINDEX, COLUMNMAPPINGNAME FROM DESIGNCHARTCOLUMN"));
			Assert.DoesNotContain("CHART", File.ReadAllText(path));
			XmlDocument file = new XmlDocument();
			file.LoadXml(new FileFunctions().OpenFile(path, true, false));
			Assert.Equal(path, file.SelectSingleNode("/CHARTS/CHART/@FILEPATH").Value);
			// FILEPATH is written on the CHART element only, not on the root.
			Assert.Null(file.SelectSingleNode("/CHARTS/@FILEPATH"));
			Assert.Equal("1003", file.SelectNodes("//THREAD")[1].Attributes["THREADID"].Value);
			Assert.Equal("Colour & Tone's", file.SelectNodes("/CHARTS/COLUMNS/COLUMN/@COLUMNNAME")[1].Value);
			// The stored columns, read again with the file's and saved, are not doubled in the file.
			columns = new DesignChartColumns();
			// This saves the stored columns merged with the file's, so doubled columns would show
			// up in the file.
			Assert.True(columns.Save(columns.Load(chartID, 0, path), true, false));
			file.LoadXml(new FileFunctions().OpenFile(path, true, false));
			Assert.Equal(new[] { "BRANDDISPLAYNAME", "THREADCOLOR" }, file.SelectNodes("/CHARTS/COLUMNS/COLUMN/@COLUMNMAPPINGNAME").Cast<XmlNode>().Select(node => node.Value));
			// Read again, the chart is known by its file path and keeps its id.
			Assert.Equal(chartID, new DesignCharts().Load(0, path).Rows[0]["CHARTID"]);

			// A removed stored column is reported and makes room for another.
			columns = new DesignChartColumns();
			columns.Load(chartID);
			// Removing column 1 lets Add succeed for another mapping.
			Assert.True(columns.Remove(1) && columns.Add("THREADNAME", "Number", 70, "Left"));

			// Loaded with the database's charts ahead of its own, another chart file keeps its chart when saved.
			string tulipPath = Suite.UserDataDirectory + "Tulip.ptn";
			new FileFunctions().SaveFile(tulipPath, CHART_XML.Replace("Rose", "Tulip"), true);
			DesignCharts tulips = new DesignCharts();
			// The false third argument is what puts the database's charts ahead of the file's own.
			DataTable tulip = tulips.Load(0, tulipPath, false);
			Assert.True(tulips.Save(tulip, true));
			file.LoadXml(new FileFunctions().OpenFile(tulipPath, true, false));
			Assert.Equal("Tulip", file.SelectSingleNode("/CHARTS/CHART/@CHARTNAME").Value);

			// Each chart of a file that holds two gets its own id.
			string pairPath = Suite.UserDataDirectory + "Pair.ptn";
			// A second CHART element, Lily, is inserted before THREADS, so the file holds two
			// charts.
			new FileFunctions().SaveFile(pairPath, CHART_XML.Replace("<THREADS>", "<CHART CHARTNAME='Lily' PATTERNNAME='' DESIGNEDBY='' COMPANY='' COPYRIGHT='' NOTES='' /><THREADS>"), true);
			Assert.Equal(2, Ids(new DesignCharts().Load(0, pairPath), "CHARTID").Distinct().Count());
			// A chart whose file holds no markup yet is written to it with its image name and path intact.
			string lilyPath = Suite.UserDataDirectory + "Lily's & Co.ptn";
			DesignCharts lilies = new DesignCharts();
			// No file exists at this path yet, so Load gives a chart table with nothing to read
			// from the file.
			lilies.Load(0, lilyPath);
			Assert.True(lilies.Add("Lily", "", "", "", "", "Lily's & Co.jpg", "", DateTime.Now, "", "1", lilyPath) && lilies.Save());
			file.LoadXml(new FileFunctions().OpenFile(lilyPath, true, false));
			// The image name and the path both contain an apostrophe and an ampersand, and come
			// back unchanged.
			Assert.Equal(new[] { "Lily's & Co.jpg", lilyPath }, new[] { "IMAGEFILENAME", "FILEPATH" }.Select(name => file.SelectSingleNode("/CHARTS/CHART/@" + name).Value));
		}

		[Fact]
		public void PreferencesTrialsUsersAndTheLicenceFileAreKept()
		{
			Preferences preferences = new Preferences();
			preferences.Load();
			Assert.True(preferences.Add(2, "MATCHPERCENT", "85") && preferences.Add(3, "MATCHPERCENT", "70") && preferences.Save());
			preferences = new Preferences();
			preferences.Load();
			// Change(1, 2, ...) rewrites key 1, which holds module 2's value.
			Assert.True(preferences.Change(1, 2, "MATCHPERCENT", "90") && preferences.Save());
			Assert.Equal("90", new Preferences().FindByModuleID(2, "MATCHPERCENT")["KEYVALUE"]);
			Assert.Equal("70", new Preferences().FindByModuleID(3).Single()["KEYVALUE"]);
			preferences = new Preferences();
			preferences.Load();
			Assert.True(preferences.Remove(2) && preferences.Add(3, "MATCHPERCENT", "75") && preferences.Save());
			// Key 2 is removed and the new key takes id 3, past the removed one, leaving ids 1 and
			// 3.
			Assert.Equal(new[] { "1 2 MATCHPERCENT 90", "3 3 MATCHPERCENT 75" }, UserRows("SELECT KEYID, MODULEID, KEYNAME, KEYVALUE FROM PREFERENCE"));
			Assert.True(new UserPreferences().Exists("MATCHPERCENT"));

			Trials trials = new Trials();
			trials.Load();
			Assert.True(trials.Add(2, 30, false, "EOTTrial.dat", false) && trials.Add(3, 30, false, "EODTrial.dat", false) && trials.Save());
			trials = new Trials();
			trials.Load();
			Assert.True(trials.Change(2, 3, 12, false, "EODTrial.dat", true) && trials.Save());
			// Trial 2 was moved to module 3, so FindByModule(3) returns it with 12 days and the
			// extended flag set.
			Assert.Equal(new object[] { 12, true }, new[] { new Trials().FindByModule(3)["TRIALDAYSLEFT"], new Trials().FindByModule(3)["TRIALEXTENDED"] });

			Users users = new Users();
			users.Load();
			Assert.True(users.Add("Pat O'Hara", "pat@mail.example", "Studio", "1 Main St", "Springfield", "IL", "62701", "US", "555-0101", "Shop", "PC1") && users.Save());
			users = new Users();
			users.Load();
			Assert.True(users.Change("Pat O'Hara", "pat@new.example", "Studio", "1 Main St", "Springfield", "IL", "62701", "US", "555-0101", "Shop", "PC1") && users.Save());
			// Change finds the user by name, and with an apostrophe in it; only one user row
			// results, holding the new email.
			Assert.Equal(new[] { "Pat O'Hara pat@new.example" }, UserRows("SELECT USERNAME, USEREMAIL FROM [USER]"));

			// A trial licence row (no keys): its date is dropped because it has no key.
			UserRows("INSERT INTO LICENSE (LICENSEID, MODULEID, PRODUCTACTIVATIONKEY, PRODUCTACTIVATIONDATE) VALUES (1, 2, '', '1/1/2011')");
			DataTable licenses = new easySuiteUpgradeDAO_Handler().GetUserDataTable("SELECT * FROM LICENSE", "LICENSE");
			Assert.True(new UserLicenses().Save(licenses));
			// Single fails unless the save wrote exactly one .eth file in the user data folder.
			string licenseFile = Directory.GetFiles(Suite.UserDataDirectory, "*.eth").Single();
			// fslash and bslash in the file name are turned back into slashes before
			// SecureFileText reads it; its Text holds the saved user's name after a fixed prefix.
			Assert.Equal("UserLicense_Pat O'Hara", new SecureFileText(Path.GetFileNameWithoutExtension(licenseFile).Replace("fslash", "/").Replace("bslash", "\\"))["Text"]);
			XmlDocument file = new XmlDocument();
			file.LoadXml(new FileFunctions().OpenFile(licenseFile, true, false));
			XmlNode license = file.SelectSingleNode("/LICENSES/LICENSE");
			// The module survives in the file, while the empty key and the dropped date are both
			// written as empty attributes.
			Assert.Equal(new[] { "2", "", "" }, new[] { "MODULEID", "PRODUCTACTIVATIONKEY", "PRODUCTACTIVATIONDATE" }.Select(name => license.Attributes[name].Value));
		}

		[Fact]
		public void ReferenceListsComeFromTheSystemDatabase()
		{
			Assert.Equal(2, new Modules().Find("Thread Organizer")["MODULEID"]);
			// Find(true) returns an array, which holds two packs here.
			Assert.Equal(2, new BundlePacks().Find(true).Length);
			Assert.Equal("unzip.sh", new FileNames().Find("Unzip")["VALUE"]);
			Assert.Equal("http://127.0.0.1:8766/activate", new WebsiteURLs().Find("Activate")["WEBSITEURLVALUE"]);
			Assert.Equal(4, new ActivationKeyFormats().LoadByPackType(1).Rows.Count);
			// LoadByPackType(1) gives four formats, and FindByPackAndKeyType(1, 2) narrows them to
			// one.
			Assert.Equal("XXXXX-XXXXX-XXXXX-XXXXX", new ActivationKeyFormats().FindByPackAndKeyType(1, 2).Single()["ACTIVATIONKEYFORMATCONFIRMATIONCODE"]);
		}
	}
}
