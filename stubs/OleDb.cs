// STAND-IN for System.Data.OleDb and the Access database engine (Microsoft.ACE.OLEDB.12.0), which
// Mono does not implement and which cannot be had here. It keeps the OleDb classes the program calls
// and hands their SQL to SQLite through Mono.Data.Sqlite: the connection string's Data Source file is
// opened as a SQLite database (Provider, password and Jet keys are accepted and ignored), "?" and
// "@NAME" parameters bind by position, BIT columns come back as System.Boolean and INTEGER columns as
// System.Int32, as Access Yes/No and Long Integer fields do. SQL that the Access engine takes and
// SQLite refuses is translated here (see AccessSql: TOP n, ISNULL(x), decimal "/"); Access's CDbl and
// First are added to SQLite as functions.
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType { Integer = 3, Char = 129, VarWChar = 202 }

    public class OleDbException : Exception
    {
        public OleDbException(string message, Exception inner) : base(message, inner) { }
    }

    public class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
    }

    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection sqlite;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(CDblFunction));
            SqliteFunction.RegisterFunction(typeof(FirstFunction));
        }

        public OleDbConnection(string connectionString)
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object file;
            builder.TryGetValue("Data Source", out file);
            sqlite = new SqliteConnection("Data Source=" + file + ";Version=3;FailIfMissing=True");
        }

        public void Open()
        {
            try { sqlite.Open(); }
            catch (Exception ex) { throw new OleDbException("Could not open the database: " + ex.Message, ex); }
        }

        public void Close() { sqlite.Close(); }

        public void Dispose() { sqlite.Dispose(); }
    }

    public class OleDbParameter
    {
        public string ParameterName;
        public OleDbType OleDbType;
        public int Size;
        public string SourceColumn;
        public object Value;
        public bool IsNullable;
    }

    public class OleDbParameterCollection : List<OleDbParameter>
    {
        public OleDbParameter Add(string name, OleDbType type)
        {
            return Add(name, type, 0, null);
        }

        public OleDbParameter Add(string name, OleDbType type, int size, string sourceColumn)
        {
            OleDbParameter parameter = new OleDbParameter { ParameterName = name, OleDbType = type, Size = size, SourceColumn = sourceColumn };
            Add(parameter);
            return parameter;
        }

        public OleDbParameter this[string name]
        {
            get { return Find(p => p.ParameterName == name); }
        }
    }

    public class OleDbCommand : IDisposable
    {
        public string CommandText;
        public OleDbConnection Connection;
        public CommandType CommandType = CommandType.Text;
        public readonly OleDbParameterCollection Parameters = new OleDbParameterCollection();

        public OleDbCommand(string commandText) { CommandText = commandText; }
        public OleDbCommand(string commandText, OleDbConnection connection) { CommandText = commandText; Connection = connection; }

        internal SqliteCommand ToSqlite(DataRow row)
        {
            SqliteCommand command = new SqliteCommand(AccessSql.Translate(CommandText), Connection.sqlite);
            foreach (OleDbParameter parameter in Parameters)
            {
                object value = parameter.Value;
                if (row != null && !string.IsNullOrEmpty(parameter.SourceColumn))
                {
                    // As in DbDataAdapter, a deleted row's values are read from its original version.
                    value = row[parameter.SourceColumn, row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current];
                }
                command.Parameters.Add(new SqliteParameter { Value = value ?? DBNull.Value });
            }
            return command;
        }

        internal int Execute(DataRow row)
        {
            try
            {
                using (SqliteCommand command = ToSqlite(row)) { return command.ExecuteNonQuery(); }
            }
            catch (SqliteException ex) { throw new OleDbException(ex.Message, ex); }
        }

        public int ExecuteNonQuery() { return Execute(null); }

        public void Dispose() { }
    }

    public class OleDbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter) { }
    }

    public class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand;
        public OleDbCommand InsertCommand;
        public OleDbCommand UpdateCommand;
        public OleDbCommand DeleteCommand;

        /// <summary>Reads the select into a new table "Table" of the data set, typed as OleDb would.</summary>
        public int Fill(DataSet dataSet)
        {
            DataTable table = new DataTable("Table");
            List<object[]> rows = new List<object[]>();
            try
            {
                using (SqliteCommand command = SelectCommand.ToSqlite(null))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        table.Columns.Add(UniqueName(table, reader.GetName(i)), ColumnType(reader.GetDataTypeName(i), reader.GetName(i)));
                    }
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++) values[i] = reader.GetValue(i);
                        rows.Add(values);
                    }
                }
            }
            catch (SqliteException ex) { throw new OleDbException(ex.Message, ex); }

            for (int i = 0; i < table.Columns.Count; i++)
            {
                if (table.Columns[i].DataType == typeof(object))
                {
                    table.Columns[i].DataType = ValueType(rows, i);
                }
            }
            foreach (object[] values in rows)
            {
                DataRow row = table.NewRow();
                for (int i = 0; i < values.Length; i++)
                {
                    row[i] = values[i] is DBNull ? values[i] : Convert.ChangeType(values[i], table.Columns[i].DataType);
                }
                table.Rows.Add(row);
            }
            table.AcceptChanges();
            dataSet.Tables.Add(table);
            return rows.Count;
        }

        /// <summary>Writes the table's added, changed and deleted rows through the caller's commands.</summary>
        public int Update(DataTable dataTable)
        {
            int count = 0;
            foreach (DataRow row in dataTable.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted))
            {
                OleDbCommand command = row.RowState == DataRowState.Added ? InsertCommand
                    : row.RowState == DataRowState.Deleted ? DeleteCommand : UpdateCommand;
                if (command == null) continue;
                bool wasOpen = command.Connection.sqlite.State == ConnectionState.Open;
                if (!wasOpen) command.Connection.Open();
                count += command.Execute(row);
                if (!wasOpen) command.Connection.Close();
                row.AcceptChanges();
            }
            return count;
        }

        private static string UniqueName(DataTable table, string name)
        {
            string unique = name;
            for (int i = 1; table.Columns.Contains(unique); i++) unique = name + i;
            return unique;
        }

        private Type ColumnType(string declaredType, string name)
        {
            string declared = (declaredType ?? "").ToUpperInvariant();
            if (declared == "BIT" || declared == "BOOLEAN") return typeof(bool);
            if (declared.StartsWith("INT")) return typeof(int);
            if (declared == "REAL" || declared == "DOUBLE" || declared == "FLOAT") return typeof(double);
            if (declared != "") return typeof(string);
            // A computed column: a literal in the select list decides its type, as in Access.
            string sql = SelectCommand.CommandText;
            string alias = @"\s+AS\s+\[?" + Regex.Escape(name) + @"\]?(?!\w)";
            if (Regex.IsMatch(sql, @"\b(true|false)" + alias, RegexOptions.IgnoreCase)) return typeof(bool);
            if (Regex.IsMatch(sql, @"(?<![\w.])\d+" + alias, RegexOptions.IgnoreCase)) return typeof(int);
            if (Regex.IsMatch(sql, @"''" + alias, RegexOptions.IgnoreCase)) return typeof(string);
            return typeof(object);
        }

        private static Type ValueType(List<object[]> rows, int column)
        {
            foreach (object[] values in rows)
            {
                object value = values[column];
                if (value is long) return (long)value >= int.MinValue && (long)value <= int.MaxValue ? typeof(int) : typeof(long);
                if (value is double) return typeof(double);
                if (!(value is DBNull)) return typeof(string);
            }
            return typeof(string);
        }
    }

    /// <summary>Rewrites the Access dialect that SQLite does not take. Text inside quotes is left alone.</summary>
    internal static class AccessSql
    {
        public static string Translate(string sql)
        {
            List<string> literals = new List<string>();
            string text = Regex.Replace(sql, "'(?:[^']|'')*'", m => { literals.Add(m.Value); return "\u0001" + (literals.Count - 1) + "\u0001"; });
            text = Regex.Replace(text, @"@\w+", "?");
            // SELECT TOP n ... -> SELECT ... LIMIT n
            Match top = Regex.Match(text, @"\bSELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                text = Regex.Replace(text, @"\bSELECT\s+TOP\s+\d+\s", "SELECT ", RegexOptions.IgnoreCase);
                text = text.TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[1].Value;
            }
            // Access "/" always divides as decimals; SQLite divides integers as integers.
            text = text.Replace("/", "*1.0/");
            // ISNULL(x) is a function in Access; in SQLite ISNULL is the postfix operator.
            for (Match m = Regex.Match(text, @"\bISNULL\s*\(", RegexOptions.IgnoreCase); m.Success; m = Regex.Match(text, @"\bISNULL\s*\(", RegexOptions.IgnoreCase))
            {
                int end = m.Index + m.Length;
                for (int depth = 1; depth > 0; end++) depth += text[end] == '(' ? 1 : text[end] == ')' ? -1 : 0;
                text = text.Substring(0, m.Index) + "((" + text.Substring(m.Index + m.Length, end - m.Index - m.Length) + " IS NULL)" + text.Substring(end);
            }
            return Regex.Replace(text, "\u0001(\\d+)\u0001", m => literals[int.Parse(m.Groups[1].Value)]);
        }
    }

    /// <summary>Access's CDbl(x): the value as a double.</summary>
    [SqliteFunction(Name = "CDbl", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class CDblFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return args[0] is DBNull ? args[0] : Convert.ToDouble(args[0]);
        }
    }

    /// <summary>Access's First(x) aggregate: the value of the group's first row.</summary>
    [SqliteFunction(Name = "First", Arguments = 1, FuncType = FunctionType.Aggregate)]
    internal class FirstFunction : SqliteFunction
    {
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            if (contextData == null) contextData = args[0];
        }

        public override object Final(object contextData)
        {
            return contextData;
        }
    }
}
