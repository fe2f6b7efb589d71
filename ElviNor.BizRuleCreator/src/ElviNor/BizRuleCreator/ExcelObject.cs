namespace ElviNor.BizRuleCreator
{
    using System.Data;
    using System.Data.OleDb;

    /// <summary>
    /// A workbook read through the Jet provider.
    /// </summary>
    public class ExcelObject
    {
        private readonly string connectionString;

        public ExcelObject(string path, bool hasHeaders)
        {
            connectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; data source={0}; Extended Properties=\"Excel 8.0;HDR={1}\";", path, hasHeaders ? "Yes" : "No");
        }

        /// <summary>
        /// The sheet names as the provider lists them, such as "Sheet1$".
        /// </summary>
        public string[] GetExcelSheetNames()
        {
            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                connection.Open();
                DataTable tables = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                string[] sheets = new string[tables.Rows.Count];
                for (int i = 0; i < sheets.Length; i++)
                    sheets[i] = tables.Rows[i]["TABLE_NAME"].ToString();
                return sheets;
            }
        }
    }
}
