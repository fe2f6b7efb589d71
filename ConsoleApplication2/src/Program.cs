/*
 * Reads a workbook through the Jet OLE DB provider. GetDataTable fills a table named Sheet1 from
 * the first row, and GetXMLDataTable uses that table's name to open and close a reader, returning
 * a new empty table. Both get an unopened connection from GetSQLConnection. Main runs them in that
 * order, then waits for input.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;

namespace ConsoleApplication2
{
    class Program
    {
        static void Main(string[] args)
        {
            DataTable dt1 = GetXMLDataTable(GetDataTable());
            Console.ReadLine();
        }
        private static OleDbConnection GetSQLConnection(string strFileName)
        {
            OleDbConnection conn = new OleDbConnection();
            // HDR=No keeps the first row as data rather than column names, and the quotes
            // (character 34) wrap the Extended Properties value because it contains a semicolon.
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;";
            string strconnString ="";
            // Configure the custom connection properties that you will 
            // use to connect to the data source.
                strconnString = strConn + "Data Source=" + strFileName +
                ";Extended Properties=" + Convert.ToChar(34).ToString() +
                "Excel 8.0;HDR=No" + Convert.ToChar(34).ToString();

            // Create the connection.
            conn = new OleDbConnection();
            // Assign the connection string.
            conn.ConnectionString = strconnString;

            return conn;

        }
        public static DataTable GetDataTable()
        {
            try
            {
                // A1:E1 limits the read to the first row's five cells.
                string strSQL = "select * from [Sheet1$A1:E1]";
                OleDbDataAdapter myAdapter = new OleDbDataAdapter(strSQL, GetSQLConnection(@"f:\BizRuleSet.xls"));
                DataTable dtTable = new DataTable("Sheet1");
                // FillSchema sets column types from the source first; each call opens and closes
                // the unopened connection itself.
                myAdapter.FillSchema(dtTable, SchemaType.Source); myAdapter.Fill(dtTable);
                return dtTable;
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception carrying only the original message, without the
                // inner type or stack.
                throw new Exception(ex.Message);
            }
        }

        private static DataTable GetXMLDataTable(DataTable dt1)
        {
            DataTable dt2 = new DataTable();
            // Doubling any ] keeps the name inside its brackets, so Sheet1 becomes [Sheet1].
            OleDbCommand odbCom = new OleDbCommand("select * from [" + dt1.TableName.Replace("]", "]]") + "]", GetSQLConnection(@"f:\BizRuleSet.xls"));

            odbCom.Connection.Open();
            OleDbDataReader odbReader = odbCom.ExecuteReader();
            // The reader and the connection are closed, so the workbook is not held open.
            odbReader.Close();
            odbCom.Connection.Close();

            // Nothing is read into dt2, so the result has no columns or rows.
            return dt2;
        }





        private static void DemonstrateGetXml()
        {
            DataSet dataSet = new DataSet("dataSet");
            DataTable itemsTable = dataSet.Tables.Add("Items");

            itemsTable.Columns.Add("id", typeof(int));
            itemsTable.Columns.Add("Item", typeof(string));

            DataRow row;
            // Adds ids 0 to 9 with items Item0 to Item9, printed under a dataSet root element.
            for (int i = 0; i < 10; i++)
            {
                row = itemsTable.NewRow();
                row["id"] = i;
                row["Item"] = "Item" + i;
                itemsTable.Rows.Add(row);
            }

            Console.WriteLine(dataSet.GetXml());

        }
    }
}
