/*
 * Reads, edits and writes inventory records held in an in-memory DataTable. The Load overloads
 * build a select script from the column constants, run it through the upgrade DAO handler and keep
 * the result as the shared currentDataTable. Find, Add, Change and Remove then work on that shared
 * table, loading it when it is still null. Each overload that takes a DataTable first makes that
 * table the working one. Edits stay in memory until Save passes the table to UserInventories, and
 * removing an entry also calls InventoryThreads with childDataTable.
 */
using System;
using System.Data;
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
   public class Inventories
   {
      /// <summary>
      /// Shared working table: Load and every overload that takes a DataTable set it; Find, Add,
      /// Change, Remove and Save read it; Find and Add load it when it is still null.
      /// </summary>
      public DataTable currentDataTable = null;
      /// <summary>
      /// Passed to InventoryThreads on each removal. Only the three-argument Remove sets it, so
      /// other removals pass whatever was set before, which is null at first.
      /// </summary>
      public DataTable childDataTable = null;

      /// <summary>
      /// These names go both into SQL text and into DataRow column lookups, so renaming one changes
      /// both.
      /// </summary>
      public readonly string TABLE_NAME = "INVENTORY";
      public readonly string PLURAL_TABLE_NAME = "INVENTORIES";
      public readonly string FIELD_INVENTORYID = "INVENTORYID";
      public readonly string FIELD_INVENTORYNAME = "INVENTORYNAME";
      public readonly string FIELD_INVENTORYIMAGEFILENAME = "INVENTORYIMAGEFILENAME";
      public readonly string FIELD_INVENTORYEMBEDDEDIMAGE = "INVENTORYEMBEDDEDIMAGE";
      public readonly string FIELD_INVENTORYLASTUPDATED = "INVENTORYLASTUPDATED";
      public readonly string FIELD_INVENTORYNOTES = "INVENTORYNOTES";
      public readonly string FIELD_INVENTORYSORT = "INVENTORYSORT";
      /// <summary>
      /// Not read from storage: the select script fills it with a literal false, and Remove sets it
      /// to true just before deleting the row.
      /// </summary>
      public readonly string FIELD_INVENTORYISDELETED = "INVENTORYISDELETED";

		//*******************************************************************************
		// Load Table
		//*******************************************************************************
		public DataTable Load()
		{
         // Runs the select with no filter, names the result after TABLE_NAME and replaces whatever
         // working table was held before.
         easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
         string script = getMainSelectScript();
         DataTable dataTable = daoHandler.GetUserDataTable(script, TABLE_NAME);
         dataTable.TableName = TABLE_NAME;
         currentDataTable = dataTable;
         daoHandler = null;
         return dataTable;
      }

		public DataTable Load(int id)
		{
         easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
         string script = getMainSelectScript();
         // The select script ends in a space, so the where constant follows it directly; the id is
         // appended as bare digits, so id 7 ends the script with INVENTORYID = 7.
         script += daoHandler.SQLSCRIPT_WHERE;
         script += this.FIELD_INVENTORYID;
         script += " = ";
         script += id;
         DataTable dataTable = daoHandler.GetUserDataTable(script, TABLE_NAME);
         dataTable.TableName = TABLE_NAME;
         currentDataTable = dataTable;
         daoHandler = null;
         return dataTable;
      }
		public DataTable Load(string name)
		{
         easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
         CommonFormatFunctions formatFunctions = new CommonFormatFunctions();
         string script = getMainSelectScript();
         script += daoHandler.SQLSCRIPT_WHERE;
         script += this.FIELD_INVENTORYNAME;
         script += " = '";
         // A null name becomes an empty string, and each single quote is doubled so the literal
         // stays closed, so it's is sent as 'it''s'.
         script += (name ?? string.Empty).Replace("'", "''");
         script += "'";
         DataTable originalDataTable = daoHandler.GetUserDataTable(script, TABLE_NAME);
         originalDataTable.TableName = TABLE_NAME;
         currentDataTable = originalDataTable;
         daoHandler = null;
         return originalDataTable;
      }
      //*******************************************************************************
      // Get Script
      //*******************************************************************************
      private string getMainSelectScript()
      {
         easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
         // Lists the seven stored columns, then a literal false aliased to INVENTORYISDELETED, so
         // every loaded row starts with the deletion flag false. The trailing space after the
         // table name lets the Load overloads append a where clause.
         string script = daoHandler.SQLSCRIPT_SELECT;
         script += FIELD_INVENTORYID;
         script += daoHandler.SQLSCRIPT_FIELDDELIMITER;
         script += FIELD_INVENTORYNAME;
         script += daoHandler.SQLSCRIPT_FIELDDELIMITER;
         script += FIELD_INVENTORYIMAGEFILENAME;
         script += daoHandler.SQLSCRIPT_FIELDDELIMITER;
         script += FIELD_INVENTORYEMBEDDEDIMAGE;
         script += daoHandler.SQLSCRIPT_FIELDDELIMITER;
         script += FIELD_INVENTORYLASTUPDATED;
         script += daoHandler.SQLSCRIPT_FIELDDELIMITER;
         script += FIELD_INVENTORYNOTES;
         script += daoHandler.SQLSCRIPT_FIELDDELIMITER;
         script += FIELD_INVENTORYSORT;
         script += daoHandler.SQLSCRIPT_FIELDDELIMITER;
         script += "false";
         script += daoHandler.SQLSCRIPT_AS;
         script += FIELD_INVENTORYISDELETED;
         script += " ";
         script += daoHandler.SQLSCRIPT_FROM;
         script += TABLE_NAME;
         script += " ";
         daoHandler = null;
         return script;
      }

      //*******************************************************************************
      // Save, Find, and Remove
      //*******************************************************************************
      public bool Save()
      {
         // Hands the whole working table, with its added, changed and deleted rows, to
         // UserInventories and returns that result.
         bool success = false;

         UserInventories userInventories = new UserInventories();
         success = userInventories.Save(currentDataTable);
         userInventories = null;

         return success;
      }

      public bool Save(DataTable dataTable)
      {
         bool success = false;

         // The given table stays the working table, so later calls without a table keep using it.
         currentDataTable = dataTable;
         success = Save();

         return success;
      }

      public DataRow Find(DataTable dataTable, int id)
      {
         currentDataTable = dataTable;
         DataRow row = Find(id);
         return row;
      }

		public DataRow Find(int id)
		{
			DataRow row = null;

         if (currentDataTable == null)
				currentDataTable = Load();

         // Without an id column there is nothing to match, and null is returned.
         if (currentDataTable.Columns.Contains(FIELD_INVENTORYID))
			{
            // Converting to System.Int32 inside the filter makes the match numeric whatever type
            // the column holds. For example, id 42 gives Convert(INVENTORYID, 'System.Int32') =
            // 42, and only the first matching row is returned.
            DataRow[] rows = currentDataTable.Select("Convert(" + this.FIELD_INVENTORYID + ", 'System.Int32') = " + id);
				if (rows.Length > 0)
					row = rows[0];
			}
			return row;
		}

      public DataRow Find(DataTable dataTable, string name)
      {
         currentDataTable = dataTable;
         DataRow row = Find(name);
         return row;
      }

		public DataRow Find(string name)
		{
			DataRow row = null;

         if (currentDataTable == null)
				currentDataTable = Load();

         DataRow[] rows = null;
         // The name goes into the filter as given, so a single quote in it makes the expression
         // invalid. Select then throws, the catch leaves rows null, and the formatted retry below
         // runs.
         try
         {
            // CurrentRows leaves out rows already marked deleted, so a removed entry is not found
            // again before Save.
            if (currentDataTable.Columns.Contains(FIELD_INVENTORYNAME))
               rows = currentDataTable.Select(this.FIELD_INVENTORYNAME + " = '" + name + "'", "", DataViewRowState.CurrentRows);
         }
         catch (Exception e)
         {
            string message = e.Message;
            string stackTrace = e.StackTrace;
         }

         // The retry runs when the first select threw or matched nothing. It matches rows whose
         // name equals the form FormatStringForSave produces for the given name.
         bool doFormat= false;
         if (rows == null)
            doFormat = true;
         else
         {
            if (rows.Length > 0)
            {
               row = rows[0];
            }
            else
            {
               doFormat = true;
            }
         }

         if (doFormat == true)
			{
            CommonFormatFunctions formatFunctions = new CommonFormatFunctions();
            string formattedName= formatFunctions.FormatStringForSave(name);
            if (currentDataTable.Columns.Contains(FIELD_INVENTORYNAME))
            {
               rows = currentDataTable.Select(this.FIELD_INVENTORYNAME + " = '" + formattedName + "'", "", DataViewRowState.CurrentRows);
					if (rows != null)
                  if (rows.Length > 0)
                     row = rows[0];
				}
            formatFunctions = null;
			}
			return row;
		}

      public bool Add(DataTable dataTable, string name, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort)
      {
         bool success = false;

         currentDataTable = dataTable;
         success = Add(name, imagefilename, embeddedimage, lastupdated, notes, sort);

         return success;
      }

		public bool Add(string name, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort)
		{
			bool success = false;

			if (currentDataTable == null)
				currentDataTable = Load();

			// NewRow gives a detached row with the table's columns; it joins the table only at
			// Rows.Add below.
			DataRow row = currentDataTable.NewRow();
         if (currentDataTable.Columns.Contains(FIELD_INVENTORYID))
         {
            // The new id is the larger next id from the in-memory table and from a fresh query of
            // storage, so both unsaved and stored rows count. For example, an in-memory max of
            // 500012 gives 500013 and a stored max of 500010 gives 500011, so 500013 is used.
            row[FIELD_INVENTORYID] = Math.Max(GetNextID(currentDataTable), GetNextID(new easySuiteUpgradeDAO_Handler().GetUserDataTable(getMainSelectScript(), TABLE_NAME)));
			}

         if (currentDataTable.Columns.Contains(FIELD_INVENTORYNAME))
         {
            // Replace is called on name, imagefilename and notes, so none of them may be null.
            // Their quotes are stored doubled, while embeddedimage and sort are stored as given.
            row[FIELD_INVENTORYNAME] = name.Replace("'", "''");
			}

         if (currentDataTable.Columns.Contains(FIELD_INVENTORYIMAGEFILENAME))
         {
            row[FIELD_INVENTORYIMAGEFILENAME] = imagefilename.Replace("'", "''");
			}

         if (currentDataTable.Columns.Contains(FIELD_INVENTORYEMBEDDEDIMAGE))
         {
            row[FIELD_INVENTORYEMBEDDEDIMAGE] = embeddedimage;
			}

         if (currentDataTable.Columns.Contains(FIELD_INVENTORYLASTUPDATED))
         {
            row[FIELD_INVENTORYLASTUPDATED] = lastupdated;
			}

         if (currentDataTable.Columns.Contains(FIELD_INVENTORYNOTES))
         {
            row[FIELD_INVENTORYNOTES] = notes.Replace("'", "''");
			}

         if (currentDataTable.Columns.Contains(FIELD_INVENTORYSORT))
         {
            row[FIELD_INVENTORYSORT] = sort;
			}

         if (currentDataTable.Columns.Contains(FIELD_INVENTORYISDELETED))
         {
            // New entries always start with the deletion flag false.
            row[FIELD_INVENTORYISDELETED] = false;
         }

         // Any exception from Rows.Add, such as a constraint violation, becomes a false result,
         // and the row stays out of the table.
         try
         {
            currentDataTable.Rows.Add(row);
					success = true;
         }
         catch (System.Exception)
         {
            success = false;
         }

         return success;
			
		}

      public bool Change(DataTable dataTable, int id, string name, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort)
      {
         bool success = false;

         currentDataTable = dataTable;
         success = Change(id, name, imagefilename, embeddedimage, lastupdated, notes, sort);

         return success;
      }

      public bool Change(int id, string name, string imagefilename, string embeddedimage, DateTime lastupdated, string notes, string sort)
      {
         bool success = false;
         easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();

         // When the id is not present, the entry is added under a generated id, taken as the
         // last row of the table, and then given the requested id.
         DataRow row = Find(id);
         if (row == null)
         {
            success = Add(  name, 
                            imagefilename, 
                            embeddedimage, 
                            lastupdated, 
                            notes,
                            sort);
            // Add appends the new row, so it is the last row of the table.
            row = success ? currentDataTable.Rows[currentDataTable.Rows.Count - 1] : null;
            if (success)
               success = daoHandler.SetField(currentDataTable, row, this.FIELD_INVENTORYID, id);
         }
         else
         {
            // An existing row gets its six data columns written in order. Each SetField runs only
            // while the earlier ones succeeded, so the first failure skips the rest. The id and
            // the deletion flag are left unchanged.
            success = daoHandler.SetField(currentDataTable, row, this.FIELD_INVENTORYNAME, name.Replace("'", "''"));
            if (success)
               success = daoHandler.SetField(currentDataTable, row, this.FIELD_INVENTORYIMAGEFILENAME, imagefilename.Replace("'", "''"));
            if (success)
               success = daoHandler.SetField(currentDataTable, row, this.FIELD_INVENTORYEMBEDDEDIMAGE, embeddedimage);
            if (success)
               success = daoHandler.SetField(currentDataTable, row, this.FIELD_INVENTORYLASTUPDATED, lastupdated);
            if (success)
               success = daoHandler.SetField(currentDataTable, row, this.FIELD_INVENTORYNOTES, notes.Replace("'", "''"));
            if (success)
               success = daoHandler.SetField(currentDataTable, row, this.FIELD_INVENTORYSORT, sort);
         }

         daoHandler = null;
         return success;
      }

      public bool Remove(DataTable dataTable, int id)
      {
         bool success = false;

         currentDataTable = dataTable;
         success = Remove(id);

         return success;
      }

      public bool Remove(DataTable dataTable, DataTable childDataTable, int id)
      {
         bool success = false;

         currentDataTable = dataTable;
         this.childDataTable = childDataTable;
         success = Remove(id);

         return success;
      }

		public bool Remove(int id)
		{
			bool success = false;

			DataRow row = Find(id);
			if (row != null)
			{
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
            // The id is read before Delete. Delete takes a row added since the last load out of
            // the table and marks a loaded row deleted, and in either case its values can no
            // longer be read through the row.
            int inventoryid = Convert.ToInt32(row[this.FIELD_INVENTORYID].ToString());
            success = daoHandler.SetField(currentDataTable, row, this.FIELD_INVENTORYISDELETED, true);
            // The value returned is the result of removing the threads; it replaces the result of
            // the flag write above.
            success = removeInventoryThreads(inventoryid);
				// Delete marks a loaded row as deleted and takes a row added since the last load
				// out of the table at once.
				row.Delete();
            daoHandler = null;
			}

         return success;
      }

      public bool Remove(DataTable dataTable, string name)
      {
         bool success = false;

         currentDataTable = dataTable;
         success = Remove(name);

         return success;
      }

		public bool Remove(string name)
		{
			bool success = false;

         DataRow row = Find(name);
			if (row != null)
			{
            easySuiteUpgradeDAO_Handler daoHandler = new easySuiteUpgradeDAO_Handler();
            // Same steps as the id overload, after a name lookup that includes Find's formatted
            // retry; here the flag is written before the id is read.
            success = daoHandler.SetField(currentDataTable, row, this.FIELD_INVENTORYISDELETED, true);
            int inventoryid = Convert.ToInt32(row[this.FIELD_INVENTORYID].ToString());
				success = removeInventoryThreads(inventoryid);
				row.Delete();
            daoHandler = null;
			}

         return success;
      }

      private bool removeInventoryThreads(int inventoryid)
      {
         InventoryThreads inventoryThreads = new InventoryThreads();
         // Removes the rows of the given inventory id through InventoryThreads, using
         // childDataTable as it stands, and returns that result.
         bool success= inventoryThreads.RemoveByInventory(childDataTable, inventoryid);
         inventoryThreads = null;

         return success;
      }

      //*******************************************************************************
      // Get Next ID
      //*******************************************************************************
      public int GetNextID(DataTable currentDataTable)
      {
         // The parameter hides the field of the same name, so only the table passed in is scanned.
         int nextID = 0;

         // Every row that is not deleted needs an id whose text parses as an int, or
         // Convert.ToInt32 throws.
         foreach (DataRow row in currentDataTable.Rows)
         {
            // Deleted rows are skipped because their current values can't be read.
            if (row.RowState != DataRowState.Deleted)
               if (row.RowState != DataRowState.Deleted)
                  nextID = Math.Max(nextID, Convert.ToInt32(row[FIELD_INVENTORYID].ToString()));
         }

         // Ids are kept at 500001 or above. A highest id of 7 becomes 500007 and 500008 is
         // returned, an empty table gives 500001, and a highest id of 500010 returns 500011.
         if (nextID < 500000)
            nextID += 500000;

         int getNextID = nextID + 1;
         return getNextID;
      }
   }
}
