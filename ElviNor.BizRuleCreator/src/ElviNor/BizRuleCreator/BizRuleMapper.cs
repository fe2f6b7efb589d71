/*
 * Turns a spreadsheet of business rules into an XML rule file. PrepareMappingElements reads the
 * workbook's "Sheet1$" through OLE DB and collects the column captions. It then passes the data
 * set to GenerateXML, which writes into the folder named by the "xmlpath" app setting.
 * UpdateRulXXML writes the same layout over a file in the update folder. Both go through
 * WriteRulesetFile, which builds the document from the first table's column names and rows, and
 * both mapping methods return a table with only the three mapping columns.
 */
namespace ElviNor.BizRuleCreator
{
    using System;
    using System.Data;
    using System.Xml;
    using System.Configuration;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.IO;

    [Serializable]
    public class BizRuleMapper
    {
        /// <summary>
        /// Builds a new table with the Excel attribute, XML attribute and direction columns and no
        /// rows.
        /// </summary>
        public DataTable GetAttributesForMapping(List<string> objExcelFieldList, List<string> objXMLFieldList)
        {
            DataTable objTable = new DataTable();
            objTable.Columns.Add(new DataColumn("ExcelAttCol"));
            objTable.Columns.Add(new DataColumn("XMLAttCol"));
            objTable.Columns.Add(new DataColumn("Direction"));

            return objTable;
        }

        public DataTable PrepareMappingElements(string excelFilePath)
        {
            try
            {
                DataTable objTable = new DataTable();

                List<string> objExcelFieldList = new List<string>();

                // Only the first table of the returned data set is used below.
                DataSet objDs = ReadExcelFile(excelFilePath, "Sheet1$");

                foreach (DataColumn objColumn in objDs.Tables[0].Columns)
                {
                    objExcelFieldList.Add(objColumn.Caption);
                }

                RemoveSpace(objDs);
                // The rule file is written as "BizRuleSetFinal.belnebex" in the folder read from
                // the "xmlpath" app setting, before the mapping table is returned.
                GenerateXML(objDs, new RulesetObject { RulesetFileOutputDirectory = ConfigurationSettings.AppSettings["xmlpath"], RulesetFileName = "BizRuleSetFinal" });
                // The returned table has the same three columns as GetAttributesForMapping and no
                // rows.
                objTable.Columns.Add(new DataColumn("ExcelAttCol"));
                objTable.Columns.Add(new DataColumn("XMLAttCol"));
                objTable.Columns.Add(new DataColumn("Direction"));
                return objTable;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet ReadExcelFile(string excelFilePath, string sheetName)
        {
            try
            {
                // The Jet provider with Excel 8.0 reads .xls workbooks and needs a 32-bit process.
                // The sheet is named as the provider lists it, such as "Sheet1$".
                string strConnectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; data source={0}; Extended Properties=Excel 8.0;", excelFilePath);

                // The sheet name is put inside brackets as given, so "Sheet1$" gives "select *
                // from [Sheet1$]". The column names come from the sheet's header row, which
                // WriteRulesetFile parses.
                OleDbDataAdapter adapter = new OleDbDataAdapter("select * from [" + sheetName + "]", strConnectionString);

                DataSet objExcelDataSet = new DataSet();

                adapter.Fill(objExcelDataSet);
                return objExcelDataSet;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static void RemoveSpace(DataSet ds)
        {
            for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
            {
                string strValue = ds.Tables[0].Columns[i].Caption.Replace(" ", "").Trim();
            }
        }

        /// <summary>
        /// Writes the rule file of the rule set: its name, description and class, one Field for each
        /// column and one Rule for each row. Each column is named "Name|Direction|Type|Derived or
        /// NotDerived|NullAllowed or NullNotAllowed"; columns named "exclude_..." are left out.
        /// </summary>
        public void GenerateXML(DataSet ds, RulesetObject objRuleset)
        {
            WriteRulesetFile(ds, objRuleset, Path.Combine(objRuleset.RulesetFileOutputDirectory, objRuleset.RulesetFileName + ".belnebex"));
        }

        /// <summary>
        /// Rewrites an existing rule file in its folder: the table holds the rule values by the
        /// position of the fields.
        /// </summary>
        public void UpdateRulXXML(DataSet ds, RulesetObject objRuleset)
        {
            // Path.GetFileName keeps only the file name from RulesetFileName and places it in
            // RulesetFileOutputDirectoryForUpdate. No extension is added here, unlike in
            // GenerateXML.
            WriteRulesetFile(ds, objRuleset, Path.Combine(objRuleset.RulesetFileOutputDirectoryForUpdate, Path.GetFileName(objRuleset.RulesetFileName)));
        }

        private void WriteRulesetFile(DataSet ds, RulesetObject objRuleset, string strFileName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                XmlElement root = doc.CreateElement("Types");
                // The document has no element yet, so the declaration becomes its first node. The
                // root is appended after it, which keeps the declaration at the top.
                doc.InsertBefore(xmldecl, doc.DocumentElement);
                doc.AppendChild(root);

                XmlElement rulesetName = doc.CreateElement("RuleSetName");
                rulesetName.SetAttribute("text", objRuleset.RulesetName);
                root.AppendChild(rulesetName);
                XmlElement rulesetDescription = doc.CreateElement("RuleSetDescription");
                rulesetDescription.SetAttribute("text", objRuleset.RulesetDescription);
                root.AppendChild(rulesetDescription);

                XmlElement RuleSetClass = doc.CreateElement("RuleSetClass");
                RuleSetClass.SetAttribute("name", objRuleset.RulesetAttributeClassName);
                root.AppendChild(RuleSetClass);

                // Holds the indices of the columns that are not excluded. Each Rule then carries
                // data for exactly the declared fields, in the same order.
                List<int> columns = new List<int>();
                XmlElement fields = doc.CreateElement("Fields");
                for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                {
                    // For "Customer Age|In|int|NotDerived|NullAllowed", the parts are name,
                    // direction, type, derived and null flag. A column name with fewer than five
                    // parts throws IndexOutOfRangeException.
                    string[] strList = ds.Tables[0].Columns[j].ColumnName.Split('|');
                    // ToUpper makes the prefix check case-insensitive, so "Exclude_Notes" is
                    // skipped too.
                    if (ds.Tables[0].Columns[j].ColumnName.ToUpper().StartsWith("EXCLUDE_"))
                    {
                        continue;
                    }
                    columns.Add(j);
                    XmlElement field = doc.CreateElement("Field");
                    // The example above gives name "CustomerAge", type "int", direction "In",
                    // derived "NotDerived" and allownull "true".
                    field.SetAttribute("name", strList[0].Replace(" ", "").Trim());
                    field.SetAttribute("type", strList[2]);
                    field.SetAttribute("direction", strList[1]);
                    // The Field keeps the raw derived text, while each data element below turns it
                    // into "true" or "false".
                    field.SetAttribute("derived", strList[3]);
                    // Only the exact text "NullAllowed" gives "true". A different case or any
                    // other text gives "false".
                    field.SetAttribute("allownull", strList[4].Equals("NullAllowed") ? "true" : "false");
                    fields.AppendChild(field);
                }
                XmlElement declaration = doc.CreateElement("Declaration");
                declaration.AppendChild(fields);
                RuleSetClass.AppendChild(declaration);

                XmlElement RuleSet = doc.CreateElement("RuleSet");

                RuleSetClass.AppendChild(RuleSet);

                // Rule IDs start at 1 and follow the row order of the sheet.
                for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                {
                    XmlElement rules = doc.CreateElement("Rule");
                    rules.SetAttribute("ID", (i + 1).ToString());
                    RuleSet.AppendChild(rules);
                    foreach (int j in columns)
                    {
                        string strCol = ds.Tables[0].Columns[j].ColumnName;

                        IList<string> strList = strCol.Split('|');

                        string strKey = strList[0];
                        string strDirection = strList[1];
                        string strType = strList[2];

                        XmlElement data = doc.CreateElement("data");


                        data.SetAttribute("key", strKey.Replace(" ", "").Trim());
                        data.SetAttribute("operator", "EQUALS");
                        // The cell's text is written unchanged; an empty cell read as DBNull gives
                        // an empty value.
                        data.SetAttribute("value", ds.Tables[0].Rows[i][j].ToString());
                        data.SetAttribute("direction", strDirection);

                        // The flag is false when the cell reads true, false, yes or no in any
                        // case. For "Yes" the datatype becomes "boolean"; for "42" under an "int"
                        // column it stays "int".
                        bool blnKeepsHeaderType = !(ds.Tables[0].Rows[i][j].ToString().ToUpper().Equals("TRUE")
                                                || ds.Tables[0].Rows[i][j].ToString().ToUpper().Equals("FALSE")
                                                || ds.Tables[0].Rows[i][j].ToString().ToUpper().Equals("YES")
                                                || ds.Tables[0].Rows[i][j].ToString().ToUpper().Equals("NO"));

                        if (!blnKeepsHeaderType)
                        {
                            data.SetAttribute("datatype", "boolean");

                        }
                        else
                        {
                            data.SetAttribute("datatype", strType);
                        }
                        // Only the exact "Derived" gives "true"; "NotDerived" or any other text
                        // gives "false".
                        data.SetAttribute("derived", strList[3].Equals("Derived") ? "true" : "false");
                        data.SetAttribute("allownull", strList[4].Equals("NullAllowed") ? "true" : "false");
                        rules.AppendChild(data);
                    }
                }
                // Save replaces any existing file at the path. Any exception, including one from
                // an ill-formed column name, is thrown again to the caller.
                doc.Save(strFileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


    }
}
