using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ElviNor.BizRuleCreator;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Commands 0x104 and 0x200 of the package in the stand-in Visual Studio, with the generator
    /// dialog played as a user would.
    /// </summary>
    [Collection("Console")]
    public class GeneratorTests
    {
        const string TempOutputDir = @"C:\Windows\Temp\BizRuleGen";
        readonly PackageFixture vs;
        string classSource;

        public GeneratorTests(PackageFixture fixture)
        {
            vs = fixture;
        }

        static DataGridViewRow Row(BizRuleGenerater form, string excelField)
        {
            return FormDriver.Field<DataGridView>(form, "dgvBizRuleMapper").Rows.Cast<DataGridViewRow>()
                .First(r => Convert.ToString(r.Cells[0].Value) == excelField);
        }

        static void Fill(BizRuleGenerater form, string name, string description)
        {
            FormDriver.Field<TextBox>(form, "txtRulesetName").Text = name;
            FormDriver.Field<TextBox>(form, "txtRulesetDesc").Text = description;
        }

        /// <summary>
        /// Creates a rule file from a workbook through command 0x104; returns the proposed name and
        /// the files in the temp folder when the package collected them.
        /// </summary>
        string[] CreateFromWorkbook(string workbook, out string proposed, out string log)
        {
            string[] collected = null;
            classSource = null;
            string name = null;
            FormDriver driver = new FormDriver()
                .OnForm<BizRuleGenerater>(form =>
                {
                    name = FormDriver.Field<TextBox>(form, "txtRulesetFileName").Text;
                    FormDriver.Field<Button>(form, "btnBrowse").PerformClick();
                })
                .ChooseFile(workbook)
                .When(() => FormDriver.Field<DataGridView>(FormDriver.Open<BizRuleGenerater>(), "dgvBizRuleMapper").Rows.Count > 0, () =>
                {
                    BizRuleGenerater form = FormDriver.Open<BizRuleGenerater>();
                    Row(form, "Source System").Cells["Exclude"].Value = true;
                    Row(form, "Is Required").Cells["Direction"].Value = "Output";
                    Row(form, "Is Required").Cells["DataType"].Value = "boolean";
                    Fill(form, "Issue rules", "Required flag by activity");
                    EventHandler peek = (s, e) =>
                    {
                        collected = Directory.GetFiles(TempOutputDir).Select(Path.GetFileName).OrderBy(f => f).ToArray();
                        classSource = File.ReadAllText(Directory.GetFiles(TempOutputDir, "*.cs").Single());
                    };
                    var field = typeof(BizRuleGenerater).GetField("OnRuleXGenerated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    field.SetValue(form, Delegate.Combine(peek, (Delegate)field.GetValue(form)));
                    FormDriver.Field<Button>(form, "btnGenerate").PerformClick();
                })
                .CloseMessageBox();
            vs.Shell.Select(null);
            log = vs.Run(() => driver.Run(() => vs.Shell.Invoke(0x104)));
            Assert.Equal(new[] { "BelneBex Item successfully created." }, driver.MessageBoxes);
            proposed = name;
            return collected;
        }

        [Fact]
        public void J3_J5_CreateThenUpdateRuleFile()
        {
            string workbook = Workbook.BizRuleSet(Path.Combine(RuleFile.TempDir(), "Rules.xls"));
            string proposed, log;

            string[] collected = CreateFromWorkbook(workbook, out proposed, out log);
            Assert.Equal("BelneBexItem1", proposed);
            Assert.Equal(new[] { "BelneBexItem1.belnebex", "BelneBexItem1.cs" }, collected);
            string ruleFile = Path.Combine(vs.ProjectDir, "BizRuleGen", "BelneBexItem1.belnebex");
            Assert.True(File.Exists(ruleFile));
            Assert.Equal("BelneBexObjectGenerator", vs.Shell.Project.CustomTool(Path.Combine("BizRuleGen", "BelneBexItem1.belnebex")));
            Assert.Single(vs.Shell.Project.References, r => r.EndsWith("BelneBexFrameworkLib.dll"));
            Assert.False(Directory.Exists(Path.Combine(vs.WorkDir, TempOutputDir)));

            XmlDocument doc = new XmlDocument();
            doc.Load(ruleFile);
            Assert.Equal("Issue rules", doc.SelectSingleNode("Types/RuleSetName/@text").Value);
            Assert.Equal("ActivityIndex,IsRequired,Count", string.Join(",", doc.SelectNodes("Types/RuleSetClass/Declaration/Fields/Field/@name").Cast<XmlNode>().Select(n => n.Value)));
            Assert.Equal("boolean", doc.SelectSingleNode("Types/RuleSetClass/RuleSet/Rule[@ID='2']/data[@key='IsRequired']/@datatype").Value);

            // The class file compiles against the framework library and matches a rule of the file.
            var results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", Consoles.Bin("BelneBexFrameworkLib.dll") }) { GenerateInMemory = true }, classSource);
            Assert.Empty(results.Errors);
            Type item = results.CompiledAssembly.GetType("BizRuleCreator.BelneBexItem1");
            object issue = Activator.CreateInstance(item);
            item.GetProperty("ActivityIndex").SetValue(issue, "A2");
            object result = typeof(ExcelReading.ValidationEngine<>).MakeGenericType(item).GetMethod("Run").MakeGenericMethod(item).Invoke(null, new[] { ruleFile, issue });
            Assert.Equal(5, item.GetProperty("Count").GetValue(result));
            Assert.Equal(false, item.GetProperty("IsRequired").GetValue(result));

            collected = CreateFromWorkbook(workbook, out proposed, out log);
            Assert.Equal("BelneBexItem2", proposed);
            Assert.True(File.Exists(Path.Combine(vs.ProjectDir, "BizRuleGen", "BelneBexItem2.belnebex")));
            Assert.DoesNotContain("reference added", log);
        }
    }
}
