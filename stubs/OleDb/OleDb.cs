// Stand-in for the Jet OLE DB provider ("Microsoft.Jet.OLEDB.4.0", Extended Properties "Excel 8.0"),
// which is Windows-only. It holds the System.Data.OleDb members this program calls and reads the
// workbook named by the connection string's data source through ExcelDataReader. Compiled as
// source into the projects that read workbooks, where it takes the place of System.Data's types.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public sealed class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbException : DbException
    {
        public OleDbException(string message) : base(message) { }
    }

    public sealed class OleDbConnection : IDisposable
    {
        private List<KeyValuePair<string, List<object[]>>> _sheets;

        public OleDbConnection() { }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public ConnectionState State
        {
            get { return _sheets == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        /// <summary>
        /// Reads every sheet of the workbook: its name and its rows of cell values.
        /// </summary>
        public void Open()
        {
            string file = Convert.ToString(Property("Data Source"));
            if (!File.Exists(file))
                throw new OleDbException("'" + file + "' is not a valid path, or the file does not exist.");
            _sheets = new List<KeyValuePair<string, List<object[]>>>();
            using (FileStream stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = reader.GetValue(i);
                        rows.Add(row);
                    }
                    _sheets.Add(new KeyValuePair<string, List<object[]>>(reader.Name, rows));
                } while (reader.NextResult());
            }
        }

        public void Close()
        {
            _sheets = null;
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// The sheets as tables named "Name$", in the TABLE_NAME column.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable tables = new DataTable("Tables");
            tables.Columns.Add("TABLE_NAME", typeof(string));
            tables.Columns.Add("TABLE_TYPE", typeof(string));
            foreach (KeyValuePair<string, List<object[]>> sheet in Sheets)
                tables.Rows.Add(sheet.Key + "$", "TABLE");
            return tables;
        }

        private List<KeyValuePair<string, List<object[]>>> Sheets
        {
            get
            {
                if (_sheets == null)
                    throw new InvalidOperationException("The connection is not open.");
                return _sheets;
            }
        }

        private object Property(string key)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            object value;
            return builder.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// Runs "select * from [Sheet$]", "[Sheet$A1:E1]" or "[Sheet]": the table of that sheet or
        /// range, with the first row as column names unless the extended properties say HDR=No.
        /// </summary>
        internal DataTable Select(string sql)
        {
            Match match = Regex.Match(sql, @"^\s*select\s+\*\s+from\s+\[(?<name>.+)\]\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new OleDbException("Syntax error in query: " + sql);
            string name = match.Groups["name"].Value.Replace("]]", "]").Trim('\'');
            string range = null;
            int dollar = name.LastIndexOf('$');
            if (dollar >= 0)
            {
                range = name.Substring(dollar + 1);
                name = name.Substring(0, dollar).Trim('\'');
            }
            List<object[]> rows = Sheets.Where(s => s.Key.Equals(name, StringComparison.OrdinalIgnoreCase))
                .Select(s => s.Value).FirstOrDefault();
            if (rows == null)
                throw new OleDbException("The Microsoft Jet database engine could not find the object '" + name + "'.");

            int top = 0, left = 0, bottom = rows.Count - 1, right = rows.Count == 0 ? -1 : rows.Max(r => r.Length) - 1;
            Match cells = Regex.Match(range ?? string.Empty, @"^([A-Z]+)(\d+):([A-Z]+)(\d+)$", RegexOptions.IgnoreCase);
            if (cells.Success)
            {
                left = ColumnIndex(cells.Groups[1].Value);
                top = int.Parse(cells.Groups[2].Value) - 1;
                right = ColumnIndex(cells.Groups[3].Value);
                bottom = Math.Min(bottom, int.Parse(cells.Groups[4].Value) - 1);
            }
            else if (!string.IsNullOrEmpty(range))
            {
                throw new OleDbException("The Microsoft Jet database engine could not find the object '" + name + "$" + range + "'.");
            }

            bool header = !Regex.IsMatch(Convert.ToString(Property("Extended Properties")) ?? string.Empty, @"HDR\s*=\s*No", RegexOptions.IgnoreCase);
            DataTable table = new DataTable(name);
            int first = header ? top + 1 : top;
            for (int c = left; c <= right; c++)
            {
                object caption = header && top < rows.Count ? Cell(rows[top], c) : null;
                string column = caption == null || Convert.ToString(caption).Trim().Length == 0 ? "F" + (c - left + 1) : Convert.ToString(caption);
                Type type = null;
                for (int r = first; r <= bottom; r++)
                {
                    object value = Cell(rows[r], c);
                    if (value != null)
                        type = type == null || type == value.GetType() ? value.GetType() : typeof(string);
                }
                table.Columns.Add(column, type ?? typeof(string));
            }
            for (int r = first; r <= bottom; r++)
            {
                DataRow row = table.NewRow();
                for (int c = left; c <= right; c++)
                {
                    object value = Cell(rows[r], c);
                    row[c - left] = value == null ? DBNull.Value
                        : table.Columns[c - left].DataType == typeof(string) ? Convert.ToString(value) : value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        private static object Cell(object[] row, int column)
        {
            return column < row.Length ? row[column] : null;
        }

        private static int ColumnIndex(string letters)
        {
            int index = 0;
            foreach (char c in letters.ToUpperInvariant())
                index = index * 26 + (c - 'A' + 1);
            return index - 1;
        }
    }

    public sealed class OleDbCommand
    {
        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public OleDbConnection Connection { get; set; }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(Connection.Select(CommandText));
        }
    }

    /// <summary>
    /// A reader over the rows that the statement selected.
    /// </summary>
    public sealed class OleDbDataReader
    {
        /// <summary>
        /// This stub offers only Close, so the selected rows cannot be read through it. The real
        /// OleDbDataReader reads them with Read and its typed getters.
        /// </summary>
        private readonly DataTableReader _reader;

        internal OleDbDataReader(DataTable table)
        {
            _reader = table.CreateDataReader();
        }

        public void Close()
        {
            _reader.Close();
        }
    }

    public sealed class OleDbDataAdapter
    {
        private readonly OleDbCommand _command;

        public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
            : this(selectCommandText, new OleDbConnection(selectConnectionString)) { }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            _command = new OleDbCommand(selectCommandText, selectConnection);
        }

        /// <summary>
        /// Fills a table named "Table", as a data adapter does.
        /// </summary>
        public int Fill(DataSet dataSet)
        {
            DataTable table = dataSet.Tables.Contains("Table") ? dataSet.Tables["Table"] : dataSet.Tables.Add("Table");
            return Fill(table);
        }

        public int Fill(DataTable dataTable)
        {
            DataTable result = Query();
            FillSchema(dataTable, result);
            foreach (DataRow source in result.Rows)
            {
                DataRow row = dataTable.NewRow();
                foreach (DataColumn column in result.Columns)
                    row[column.ColumnName] = source[column];
                dataTable.Rows.Add(row);
            }
            return result.Rows.Count;
        }

        /// <summary>
        /// schemaType is ignored here, and only missing columns are added. The real adapter uses
        /// schemaType to decide whether its table mappings apply, and it also sets keys and column
        /// constraints.
        /// </summary>
        public DataTable FillSchema(DataTable dataTable, SchemaType schemaType)
        {
            FillSchema(dataTable, Query());
            return dataTable;
        }

        private static void FillSchema(DataTable dataTable, DataTable result)
        {
            foreach (DataColumn column in result.Columns)
                if (!dataTable.Columns.Contains(column.ColumnName))
                    dataTable.Columns.Add(column.ColumnName, column.DataType);
        }

        /// <summary>
        /// Opens the connection for the query when it is closed, and closes it again afterwards.
        /// </summary>
        private DataTable Query()
        {
            OleDbConnection connection = _command.Connection;
            bool wasClosed = connection.State == ConnectionState.Closed;
            if (wasClosed)
                connection.Open();
            try
            {
                return connection.Select(_command.CommandText);
            }
            finally
            {
                if (wasClosed)
                    connection.Close();
            }
        }
    }
}
