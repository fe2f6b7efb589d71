/*
 * Checks that BizRuleMapper turns a DataSet, whose column names carry pipe-separated settings,
 * into a rule XML file, and then rewrites that file after a cell changes. Table builds the input
 * and GenerateXML writes the file. The test then reads the file back with XPath through Values,
 * and repeats the read after UpdateRulXXML.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using ElviNor.BizRuleCreator;
using Xunit;

namespace Tests
{
    public class BizRuleMapperTests
    {
        /// <summary>
        /// Every table gets the same two rows of four cells, so callers need at least four columns.
        /// The test reads these rows back as rules 1 and 2.
        /// </summary>
        static DataSet Table(params string[] columns)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column);
            table.Rows.Add("N1", "yes", "7", "x");
            table.Rows.Add("S2", "maybe", "9", "y");
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        /// <summary>
        /// Joins the values of all nodes the XPath selects, in document order. When nothing
        /// matches, the result is an empty string, which the Notes check relies on.
        /// </summary>
        static string Values(XmlDocument doc, string xpath)
        {
            return string.Join(",", doc.SelectNodes(xpath).Cast<XmlNode>().Select(n => n.Value));
        }

        [Fact]
        public void RuleFileLeavesExcludedColumnsOutAndMarksDerivedAndBooleanValues()
        {
            string dir = RuleFile.TempDir();
            DataSet ds = Table("Region Code|Input|string|NotDerived|NullNotAllowed", "Open|Input|string|NotDerived|NullAllowed",
                "Score|Output|int|Derived|NullNotAllowed", "exclude_Notes");
            RulesetObject ruleset = new RulesetObject { RulesetName = "R", RulesetDescription = "D", RulesetAttributeClassName = "Regions", RulesetFileName = "Regions", RulesetFileOutputDirectory = dir };
            new BizRuleMapper().GenerateXML(ds, ruleset);

            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(dir, "Regions.belnebex"));
            Assert.Equal("Regions", doc.SelectSingleNode("Types/RuleSetClass/@name").Value);
            // "Region Code" comes back as RegionCode, and the exclude_Notes column yields no
            // field.
            Assert.Equal("RegionCode,Open,Score", Values(doc, "Types/RuleSetClass/Declaration/Fields/Field/@name"));
            Assert.Equal("NotDerived,NotDerived,Derived", Values(doc, "Types/RuleSetClass/Declaration/Fields/Field/@derived"));
            // Taken from the NullNotAllowed or NullAllowed part of each column name. Only Open
            // says NullAllowed, which gives false,true,false.
            Assert.Equal("false,true,false", Values(doc, "Types/RuleSetClass/Declaration/Fields/Field/@allownull"));
            Assert.Equal("1,2", Values(doc, "Types/RuleSetClass/RuleSet/Rule/@ID"));
            // Both rows declare Open as string, yet the cell "yes" in row 1 is typed boolean while
            // "maybe" in row 2 stays string.
            Assert.Equal("string,boolean,int", Values(doc, "Types/RuleSetClass/RuleSet/Rule[1]/data/@datatype"));
            Assert.Equal("string,string,int", Values(doc, "Types/RuleSetClass/RuleSet/Rule[2]/data/@datatype"));
            Assert.Equal("false,false,true", Values(doc, "Types/RuleSetClass/RuleSet/Rule[2]/data/@derived"));
            // The excluded column's cells "x" and "y" must appear under no Notes key.
            Assert.Equal("", Values(doc, "//data[@key='Notes']/@value"));

            // Update rewrites the file of that name in the update folder.
            ds.Tables[0].Rows[1][2] = "11";
            // The "elsewhere" folder in this name plays no part, as the load from dir below shows.
            ruleset.RulesetFileName = Path.Combine("elsewhere", "Regions.belnebex");
            ruleset.RulesetFileOutputDirectoryForUpdate = dir;
            new BizRuleMapper().UpdateRulXXML(ds, ruleset);
            doc.Load(Path.Combine(dir, "Regions.belnebex"));
            // Row 2's third cell, changed from "9" to "11", shows up in the rewritten rule 2.
            Assert.Equal("S2,maybe,11", Values(doc, "Types/RuleSetClass/RuleSet/Rule[2]/data/@value"));
        }
    }
}
