/*
 * Runs ExcelReading.exe in a temp folder that holds a rule file named Param1, and checks the line
 * the program prints for the rule it applied. Inputs is a format string whose one slot sets the
 * SourceSystem value of each rule.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class ExcelReadingConsoleTests
    {
        /// <summary>
        /// {0} is filled with RET1 or RET2, the only input that differs between the rules written
        /// below.
        /// </summary>
        const string Inputs = "ActivityIndex=Activity Index 1:string:Input,SourceSystem={0}:string:Input,SourceRating=MBI:string:Input,RCSAEntity=RCSA1:string:Input,CAPCount==6:string:Input";

        [Fact]
        public void PrintsOutputsOfTheMatchingRule()
        {
            string dir = RuleFile.TempDir();
            RuleFile.Write(dir, "Param1",
                (string.Format(Inputs, "RET2") + ",IsRequired=False:boolean:Output,Count=3:double:Output").Split(','),
                (string.Format(Inputs, "RET1") + ",IsRequired=True:boolean:Output,Count=12:double:Output").Split(','));
            // With both rules present, the printed values True and 12 are the outputs of the RET1
            // rule.
            Assert.Contains("Final output value is True and 12", Consoles.Run(Consoles.Bin("ExcelReading.exe"), dir));

            RuleFile.Write(dir, "Param1", (string.Format(Inputs, "RET2") + ",IsRequired=False:boolean:Output,Count=3:double:Output").Split(','));
            // With only the RET2 rule, the printed values True and 0 are not that rule's outputs,
            // so none was copied.
            Assert.Contains("Final output value is True and 0", Consoles.Run(Consoles.Bin("ExcelReading.exe"), dir));

            // A rule that leaves CAPCount out does not match on the value an earlier rule set.
            RuleFile.Write(dir, "Param1",
                (string.Format(Inputs, "RET2") + ",IsRequired=False:boolean:Output,Count=3:double:Output").Split(','),
                (string.Format(Inputs, "RET1").Replace(",CAPCount==6:string:Input", "") + ",Count=12:double:Output").Split(','));
            Assert.Contains("Final output value is True and 0", Consoles.Run(Consoles.Bin("ExcelReading.exe"), dir));
        }

        [Fact]
        public void ReportsMissingSetting()
        {
            string dir = RuleFile.TempDir();
            // The program is copied on its own and run from the temp folder, so the files beside
            // it in the build folder are absent. The test expects a null reference message and no
            // result line.
            File.Copy(Consoles.Bin("ExcelReading.exe"), Path.Combine(dir, "ExcelReading.exe"));
            string output = Consoles.Run(Path.Combine(dir, "ExcelReading.exe"), dir);
            Assert.Contains("Object reference not set", output);
            Assert.DoesNotContain("Final output value", output);
        }
    }
}
