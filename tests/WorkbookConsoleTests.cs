/*
 * Runs the importer console programs inside the test process and checks what they print and the
 * rule file they write. Each test first builds a workbook fixture with Workbook.BizRuleSet in a
 * fresh directory from RuleFile.TempDir. RunMain then redirects the console and working directory
 * around a reflective call to the program's entry point. It restores both in a finally block, so
 * later tests see normal console state even when the program throws.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Console output and Environment.CurrentDirectory belong to the whole process, so xUnit's
    /// collection keeps tests that swap them from running in parallel.
    /// </summary>
    [Collection("Console")]
    public class WorkbookConsoleTests
    {
        static string RunMain(string exe, string workDir)
        {
            TextWriter stdout = Console.Out;
            TextReader stdin = Console.In;
            string cwd = Environment.CurrentDirectory;
            StringWriter output = new StringWriter();
            try
            {
                Console.SetOut(output);
                // Any read of standard input gets end of stream at once instead of waiting on the
                // test runner.
                Console.SetIn(new StringReader(""));
                Environment.CurrentDirectory = workDir;
                // A failure inside Main comes back wrapped in TargetInvocationException, which the
                // last test relies on.
                Assembly.LoadFrom(Consoles.Bin(exe)).EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Console.SetOut(stdout);
                Console.SetIn(stdin);
            }
            return output.ToString();
        }

        const string ImporterWorkbook = @"C:\Jordan\visual studio 10\Projects\ValidationEngine\ValidationEngine\ExcelReading V1.3\Excel\BizRuleSet.xls";
        const string ImporterRuleFile = @"C:\Jordan\visual studio 10\Projects\ValidationEngine\ValidationEngine\ExcelReading V1.3\RuleSet\BizRuleSetFinal.belnebex";

        [Fact]
        public void ImporterPrintsSheetAndWritesRuleFile()
        {
            string dir = RuleFile.TempDir();
            // Path.Combine returns its second argument unchanged when that argument is rooted, so
            // on Windows the workbook goes to that absolute path.
            Workbook.BizRuleSet(Path.Combine(dir, ImporterWorkbook));

            string output = RunMain("ExcelImporterConsole.exe", dir);
            Assert.Contains("ActivityIndex\tSourceSystem\tIsRequired\tDerived_Count", output);
            Assert.Contains("A2\tRET2\tFalse\t5", output);
            Assert.Contains("<Activity_x0020_Index>A3</Activity_x0020_Index>", output);
            Assert.Contains("<xs:schema", output);

            XmlDocument doc = new XmlDocument();
            using (FileStream file = File.OpenRead(Path.Combine(dir, ImporterRuleFile)))
                doc.Load(file);
            // The rule elements are expected in descending ID order, 3, 2, 1.
            XmlNodeList rules = doc.SelectNodes("RuleSet/Rule");
            Assert.Equal(new[] { "3", "2", "1" }, new[] { rules[0].Attributes["ID"].Value, rules[1].Attributes["ID"].Value, rules[2].Attributes["ID"].Value });
            XmlElement flag = (XmlElement)rules[1].SelectSingleNode("data[@key='IsRequired']");
            Assert.Equal("False", flag.GetAttribute("value"));
            Assert.Equal("boolean", flag.GetAttribute("datatype"));
            Assert.Equal("string", ((XmlElement)rules[1].SelectSingleNode("data[@key='ActivityIndex']")).GetAttribute("datatype"));
        }

        [Fact]
        public void ImporterWithoutWorkbookPrintsTheError()
        {
            // The importer catches a missing workbook and prints the message, so RunMain returns
            // normally here.
            string output = RunMain("ExcelImporterConsole.exe", RuleFile.TempDir());
            Assert.Contains("not a valid path", output);
        }

        [Fact]
        public void ReadsFirstRowAndOpensReader()
        {
            string dir = RuleFile.TempDir();
            Workbook.BizRuleSet(Path.Combine(dir, @"f:\BizRuleSet.xls"));
            RunMain("ConsoleApplication2.exe", dir);

            // ConsoleApplication2 lets the same error escape Main instead of printing it.
            Exception missing = Assert.Throws<TargetInvocationException>(() => RunMain("ConsoleApplication2.exe", RuleFile.TempDir()));
            Assert.Contains("not a valid path", missing.InnerException.Message);
        }
    }
}
