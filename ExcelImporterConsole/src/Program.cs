/*
 * Reads every row of the first worksheet of a spreadsheet into a DataSet through OLE DB, prints it
 * to the console and turns it into an XML rule set. Main fills the DataSet once and then passes
 * it, in order, to RemoveSpace, WriteOutput and GenerateXML, which each read only Tables[0]. Any
 * exception from loading, printing or saving is caught in Main, only its message is printed, and
 * the final ReadLine is then skipped.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;

namespace ExcelImporterConsole
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string connectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; data source={0}; Extended Properties=Excel 8.0;", @"C:\Jordan\visual studio 10\Projects\ValidationEngine\ValidationEngine\ExcelReading V1.3\Excel\BizRuleSet.xls");
                // The sheet name with a trailing dollar sign addresses the whole worksheet, and
                // the first row supplies the column captions used as keys later.
                OleDbDataAdapter cmd = new OleDbDataAdapter("select * from [Sheet1$]", connectionString);
                DataSet ds = new DataSet();
                cmd.Fill(ds);
                RemoveSpace(ds);
                WriteOutput(ds);
                GenerateXML(ds);
                // Keeps the console window open until Enter is pressed.
                Console.ReadLine();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private static void RemoveSpace(DataSet ds)
        {
            for (int colIndex = 0; colIndex < ds.Tables[0].Columns.Count; colIndex++)
            {
                string RuleParameterName = ds.Tables[0].Columns[colIndex].Caption.Replace(" ", "").Trim();
            }
        }

        private static void GenerateXML(DataSet ds)
        {
            XmlDocument mydoc = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = mydoc.CreateXmlDeclaration("1.0", "utf-8", null);
            XmlElement root = mydoc.CreateElement("RuleSet");
            mydoc.InsertBefore(xmldecl, mydoc.DocumentElement);
            mydoc.AppendChild(root);



            // Each data row becomes one Rule element whose ID is its 1-based row number.
            for (int rowIndex = 0; rowIndex <= ds.Tables[0].Rows.Count - 1; rowIndex++)
            {

                XmlElement ruleNode = mydoc.CreateElement("Rule");
                ruleNode.SetAttribute("ID", (rowIndex + 1).ToString());
                // PrependChild puts each new Rule first, so the saved file lists rules in reverse:
                // with three rows the order is ID 3, then 2, then 1.
                mydoc.DocumentElement.PrependChild(ruleNode);
                for (int colIndex = 0; colIndex < ds.Tables[0].Columns.Count; colIndex++)
                {
                    XmlElement dataNode = mydoc.CreateElement("data");
                    // The key is the column caption with every space removed, so "Rule Name"
                    // becomes "RuleName".
                    dataNode.SetAttribute("key", ds.Tables[0].Columns[colIndex].Caption.Replace(" ", "").Trim());
                    dataNode.SetAttribute("operator", "EQUALS");
                    dataNode.SetAttribute("value", ds.Tables[0].Rows[rowIndex][colIndex].ToString());
                    dataNode.SetAttribute("direction", "input");

                    // The comparison ignores case, so "True" or "false" gives boolean, while any
                    // other text, including an empty cell, gives string.
                    if ((ds.Tables[0].Rows[rowIndex][colIndex].ToString().ToUpper().Equals("TRUE")) || ds.Tables[0].Rows[rowIndex][colIndex].ToString().ToUpper().Equals("FALSE"))
                    {
                        dataNode.SetAttribute("datatype", "boolean");
                    }
                    else
                    {
                        dataNode.SetAttribute("datatype", "string");
                    }

                    ruleNode.AppendChild(dataNode);

                    // Each save writes the whole document built so far, so the last save holds
                    // every rule and data element.
                    mydoc.Save(@"C:\Jordan\visual studio 10\Projects\ValidationEngine\ValidationEngine\ExcelReading V1.3\RuleSet\BizRuleSetFinal.belnebex");
                }
            }
        }

        private static void WriteOutput(DataSet ds)
        {
            Console.WriteLine("===================================================================");
            // The header prints exactly the first four captions, so a sheet with fewer than four
            // columns throws here and Main reports the message.
            Console.WriteLine(ds.Tables[0].Columns[0].Caption.Replace(" ", "").Trim() + "\t" + ds.Tables[0].Columns[1].Caption.Replace(" ", "").Trim() + "\t"
            + ds.Tables[0].Columns[2].Caption.Replace(" ", "").Trim() + "\t" + ds.Tables[0].Columns[3].Caption.Replace(" ", "").Trim());

            Console.WriteLine("===================================================================");
            for (int iCount = 0; iCount < ds.Tables[0].Rows.Count; iCount++)
            {
                for (int jCount = 0; jCount < ds.Tables[0].Columns.Count; jCount++)
                {
                    Console.Write(ds.Tables[0].Rows[iCount][jCount].ToString().Trim());
                    Console.Write("\t");
                }
                Console.WriteLine();
            }
            Console.WriteLine();
            // These print the DataSet's own XML form and schema, which are separate from the
            // RuleSet file built in GenerateXML.
            Console.WriteLine(ds.GetXml());
            Console.WriteLine();
            Console.WriteLine(ds.GetXmlSchema());
            Console.WriteLine();
        }
    }
}
