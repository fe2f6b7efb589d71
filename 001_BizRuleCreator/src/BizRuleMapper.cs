namespace BizRuleCreator
{
    using System;
    using System.Data;
    using System.Xml;
    using System.Configuration;
    using System.Collections.Generic;
    using System.Data.OleDb;

    [Serializable]
    public class BizRuleMapper
    {
        /// <summary>
        /// The parameters are not read. The table always comes back with its three columns and no
        /// rows.
        /// </summary>
        public DataTable GetAttributesForMapping(List<string> objExcelFieldList, List<string> objXMLFieldList)
        {
            DataSet objDs = new DataSet();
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
                DataSet objDs = new DataSet();
                DataTable objTable = new DataTable();

                List<string> objExcelFieldList = new List<string>();
                List<string> objXMLFieldList = new List<string>();

                objDs = ReadExcelFile(excelFilePath);

                // These are the headers as Jet reports them, before any space removal.
                foreach (DataColumn objColumn in objDs.Tables[0].Columns)
                {
                    objExcelFieldList.Add(objColumn.Caption.ToString());
                }

                RemoveSpace(objDs);
                GenerateXML(objDs);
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

        public DataSet ReadExcelFile(string excelFilePath)
        {
            try
            {
                // The Jet provider with Excel 8.0 reads .xls workbooks and needs a 32-bit process.
                // Only the sheet named Sheet1 is queried.
                string strConnectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; data source={0}; Extended Properties=Excel 8.0;", excelFilePath);

                OleDbDataAdapter adapter = new OleDbDataAdapter("select * from [Sheet1$]", strConnectionString);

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
                // The cleaned caption is not stored back, so the headers stay unchanged.
                string strValue = ds.Tables[0].Columns[i].Caption.ToString().Replace(" ", "").Trim();
            }
        }

        public void GenerateXML(DataSet ds)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                XmlElement root1 = doc.CreateElement("Types");
                root1.SetAttribute("xmlns", "http://microsoft.com/XMLClassGeneratorSchema.xsd");
                doc.InsertBefore(xmldecl, doc.DocumentElement);
                doc.AppendChild(root1);

                XmlElement RuleSetClass = doc.CreateElement("RuleSetClass");
                RuleSetClass.SetAttribute("name", "MyClass");
                root1.AppendChild(RuleSetClass);

                XmlElement RuleSet = doc.CreateElement("RuleSet");

                RuleSetClass.AppendChild(RuleSet);

                for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                {
                    XmlElement rules = doc.CreateElement("Rule");
                    // Rule IDs start at 1 and follow row order.
                    rules.SetAttribute("ID", (i + 1).ToString());
                    // PrependChild then AppendChild on the same node moves it, so each Rule ends
                    // up only under RuleSet, not under the root.
                    doc.DocumentElement.PrependChild(rules);
                    RuleSet.AppendChild(rules);
                    for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                    {
                        string strCol = ds.Tables[0].Columns[j].Caption.ToString();

                        // Every header must hold at least two '|' separators, such as
                        // "Age|In|int". With fewer, strList[1] or strList[2] throws and stops the
                        // whole file.
                        IList<string> strList = strCol.Split('|');

                        string strKey = strList[0].ToString();
                        string strDirection = strList[1].ToString();
                        string strType = strList[2].ToString();

                        XmlElement data = doc.CreateElement("data");


                        // Spaces are removed only from the key. Direction and type are written as
                        // they appear in the header.
                        data.SetAttribute("key", strKey.Replace(" ", "").Trim());
                        data.SetAttribute("operator", "EQUALS");
                        data.SetAttribute("value", ds.Tables[0].Rows[i][j].ToString());
                        data.SetAttribute("direction", strDirection);

                        // This flag is true when the value is not TRUE, FALSE, YES or NO in any
                        // letter case. The negation below therefore tags exactly those four words
                        // as boolean. Any other value keeps the type from the header.
                        bool blnBooleanType = !(ds.Tables[0].Rows[i][j].ToString().ToUpper().Equals("TRUE")
                                                || ds.Tables[0].Rows[i][j].ToString().ToUpper().Equals("FALSE")
                                                || ds.Tables[0].Rows[i][j].ToString().ToUpper().Equals("YES")
                                                || ds.Tables[0].Rows[i][j].ToString().ToUpper().Equals("NO"));

                        if (!blnBooleanType)
                        {
                            data.SetAttribute("datatype", "boolean");

                        }
                        else
                        {
                            data.SetAttribute("datatype", strType);
                        }
                        rules.AppendChild(data);
                        // The file is rewritten after every cell, so a failure partway leaves a
                        // file holding the rules built so far. The xmlpath setting is joined to
                        // the file name as is, so it must end with a path separator.
                        doc.Save(ConfigurationSettings.AppSettings["xmlpath"].ToString() + "BizRuleSetFinal.belnebex");

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


    }
}
