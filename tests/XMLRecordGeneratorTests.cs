/*
 * Edits a three-rule file through XMLRecordGenerator and compares it after each call with a flat
 * "ID:values" string. The string comes from every RuleSetClass in the file, so a change to either
 * rule set shows up in it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ElviNor.BizRuleCreator;
using Xunit;

namespace Tests
{
    public class XMLRecordGeneratorTests
    {
        /// <summary>
        /// Rules are joined by ";" and their values by ",", so the file written below reads
        /// "1:ACME,5;2:Bob,7;3:Eve,9".
        /// </summary>
        static string Values(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return string.Join(";", doc.SelectNodes("Types/RuleSetClass/RuleSet/Rule").Cast<XmlElement>()
                .Select(r => r.GetAttribute("ID") + ":" + string.Join(",", r.SelectNodes("data/@value").Cast<XmlNode>().Select(n => n.Value))));
        }

        [Fact]
        public void BatchUpdateSkipsStaleValuesAndRemovalTakesSeveralRules()
        {
            string file = RuleFile.Write(RuleFile.TempDir(), "Orders",
                new[] { "Customer=ACME:string:Input", "Quantity=5:int:Input" },
                new[] { "Customer=Bob:string:Input", "Quantity=7:int:Input" },
                new[] { "Customer=Eve:string:Input", "Quantity=9:int:Input" });
            XMLRecordGenerator records = new XMLRecordGenerator();

            // Rule 2's old value "Zed" does not match "Bob", so that update changes nothing. The
            // third update matches the 6 written by the first, so rule 1 goes from 5 to 6 to 8.
            records.UpdateBelneBexData(file, new List<BelneBexAttributeObject>
            {
                new BelneBexAttributeObject { RuleID = "1", KeyField = "Quantity", KeyFieldOldValue = "5", KeyFieldNewValue = "6" },
                new BelneBexAttributeObject { RuleID = "2", KeyField = "Customer", KeyFieldOldValue = "Zed", KeyFieldNewValue = "Max" },
                new BelneBexAttributeObject { RuleID = "1", KeyField = "Quantity", KeyFieldOldValue = "6", KeyFieldNewValue = "8" },
            });
            Assert.Equal("1:ACME,8;2:Bob,7;3:Eve,9", Values(file));

            // Only Bob's rule remains, and it now carries ID 1.
            records.RemoveBelneBexData(file, new List<string> { "1", "3" });
            Assert.Equal("1:Bob,7", Values(file));

            // A rule of a second rule set is removed from its own rule set.
            System.IO.File.WriteAllText(file, System.IO.File.ReadAllText(file).Replace("</Types>",
                "<RuleSetClass name=\"D\"><RuleSet><Rule ID=\"2\"><data key=\"Customer\" value=\"Max\"/></Rule></RuleSet></RuleSetClass></Types>"));
            records.RemoveBelneBexData(file, new List<string> { "2" });
            // Rule set D has lost its rule 2, and rule 1 in the first rule set is unchanged.
            Assert.Equal("1:Bob,7", Values(file));
        }
    }
}
