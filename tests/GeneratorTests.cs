/*
 * Drives the rule-file package through command 0x104, which creates a file, and command 0x200,
 * which updates the selected one. FormDriver steps fill the BizRuleGenerater dialog, and the tests
 * check the files, project entries and log text that result. CreateFromWorkbook and
 * CreateFromPastedRange each queue steps, invoke the command inside vs.Run and inspect what was
 * written. classSource carries the generated class text from the generation handler back to the
 * test. The first test relies on its order: BelneBexItem1 must exist before the second create and
 * before the update that rewrites it.
 */
extern alias devenv;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using devenv::DevenvStandIn;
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
        /// <summary>
        /// The test reads the generated files from this folder while generation runs.
        /// </summary>
        const string TempOutputDir = @"C:\Windows\Temp\BizRuleGen";
        /// <summary>
        /// The shared fixture that xunit passes in; it holds the shell, project and folders the
        /// commands work on.
        /// </summary>
        readonly PackageFixture vs;
        /// <summary>
        /// Reset to null by each CreateFromWorkbook call and set by its peek handler to the text of
        /// the one non-rule file in the temp folder.
        /// </summary>
        string classSource;

        public GeneratorTests(PackageFixture fixture)
        {
            vs = fixture;
        }

        static DataGridViewRow Row(BizRuleGenerater form, string excelField)
        {
            // Picks the grid row whose first cell holds the given Excel column name; First throws
            // if no row has it.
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
        string[] CreateFromWorkbook(string workbook, out string proposed, out string log, string description = "Required flag by activity")
        {
            // Stays null unless generation reaches the OnRuleXGenerated handlers, which the
            // empty-description case shows does not happen.
            string[] collected = null;
            classSource = null;
            string name = null;
            FormDriver driver = new FormDriver()
                .OnForm<BizRuleGenerater>(form =>
                {
                    // The file name the form proposes before any input; the test expects it to
                    // count up, from BelneBexItem1 to BelneBexItem2.
                    name = FormDriver.Field<TextBox>(form, "txtRulesetFileName").Text;
                    FormDriver.Field<Button>(form, "btnBrowse").PerformClick();
                })
                .ChooseFile(workbook)
                .When(() => FormDriver.Field<DataGridView>(FormDriver.Open<BizRuleGenerater>(), "dgvBizRuleMapper").Rows.Count > 0, () =>
                {
                    BizRuleGenerater form = FormDriver.Open<BizRuleGenerater>();
                    // Excluding Source System leaves the fields ActivityIndex, IsRequired and
                    // Count.
                    Row(form, "Source System").Cells["Exclude"].Value = true;
                    Row(form, "Is Required").Cells["Direction"].Value = "Output";
                    Row(form, "Is Required").Cells["DataType"].Value = "boolean";
                    Fill(form, "Issue rules", description);
                    EventHandler peek = (s, e) =>
                    {
                        // Runs during generation and records the sorted names in the temp folder.
                        // Single throws unless exactly one non-rule file is there.
                        collected = Directory.GetFiles(TempOutputDir).Select(Path.GetFileName).OrderBy(f => f).ToArray();
                        classSource = File.ReadAllText(Directory.GetFiles(TempOutputDir).Single(f => !f.EndsWith(".belnebex")));
                    };
                    var field = typeof(BizRuleGenerater).GetField("OnRuleXGenerated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    // Delegate.Combine puts peek first in the invocation list, so it runs before
                    // the handlers the form already had on this event.
                    field.SetValue(form, Delegate.Combine(peek, (Delegate)field.GetValue(form)));
                    FormDriver.Field<Button>(form, "btnGenerate").PerformClick();
                })
                .CloseMessageBox();
            // With an empty description the form shows the mandatory message and stays open. This
            // extra step closes it; without it the modal loop would last until FormDriver's
            // 60-second deadline.
            if (description.Length == 0)
                driver.OnForm<BizRuleGenerater>(form => form.Close());
            vs.Shell.Select(null);
            // Command 0x104 opens the modal form, the steps play while it runs, and vs.Run returns
            // the log text.
            log = vs.Run(() => driver.Run(() => vs.Shell.Invoke(0x104)));
            // The message text tells which path ran: the mandatory message for an empty
            // description, the creation message otherwise.
            Assert.Equal(new[] { description.Length == 0 ? "Mandatory input required..." : "BelneBex Item successfully created." }, driver.MessageBoxes);
            proposed = name;
            return collected;
        }

        [Fact]
        public void CreateFromWorkbookAndRangeThenUpdate()
        {
            string workbook = Workbook.BizRuleSet(Path.Combine(RuleFile.TempDir(), "Rules.xls"));
            string proposed, log;

            string[] collected = CreateFromWorkbook(workbook, out proposed, out log);
            Assert.Equal("BelneBexItem1", proposed);
            Assert.Equal(new[] { "BelneBexItem1.belnebex", "BelneBexItem1.cs" }, collected);
            string ruleFile = Path.Combine(vs.ProjectDir, "BizRuleGen", "BelneBexItem1.belnebex");
            Assert.True(File.Exists(ruleFile));
            // The rule file gets the BelneBexObjectGenerator custom tool in the project.
            Assert.Equal("BelneBexObjectGenerator", vs.Shell.Project.CustomTool(Path.Combine("BizRuleGen", "BelneBexItem1.belnebex")));
            // Exactly one project reference ends with BelneBexFrameworkLib.dll.
            Assert.Single(vs.Shell.Project.References, r => r.EndsWith("BelneBexFrameworkLib.dll"));
            // The temp folder no longer exists under the work folder once the command has
            // returned.
            Assert.False(Directory.Exists(Path.Combine(vs.WorkDir, TempOutputDir)));

            XmlDocument doc = new XmlDocument();
            doc.Load(ruleFile);
            Assert.Equal("Issue rules", doc.SelectSingleNode("Types/RuleSetName/@text").Value);
            // The excluded Source System column is absent, and "Is Required" loses its space.
            Assert.Equal("ActivityIndex,IsRequired,Count", string.Join(",", doc.SelectNodes("Types/RuleSetClass/Declaration/Fields/Field/@name").Cast<XmlNode>().Select(n => n.Value)));
            Assert.Equal("boolean", doc.SelectSingleNode("Types/RuleSetClass/RuleSet/Rule[@ID='2']/data[@key='IsRequired']/@datatype").Value);

            XMLRecordGenerator reader = new XMLRecordGenerator();
            // Reading the rule file back must give at least three data rows.
            Assert.True(reader.GenerateData(reader.GetXMLNodes(ruleFile)).Rows.Count >= 3);

            // The class file compiles against the framework library and matches a rule of the file.
            var results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", Consoles.Bin("BelneBexFrameworkLib.dll") }) { GenerateInMemory = true }, classSource);
            // The generated class must compile with only System.dll and the framework library
            // referenced.
            Assert.Empty(results.Errors);
            Type item = results.CompiledAssembly.GetType("BizRuleCreator.BelneBexItem1");
            object issue = Activator.CreateInstance(item);
            // A2 is the ActivityIndex of rule 2, which the update check below shows holds
            // IsRequired False and Count 5.
            item.GetProperty("ActivityIndex").SetValue(issue, "A2");
            object result = typeof(ExcelReading.ValidationEngine<>).MakeGenericType(item).GetMethod("Run").MakeGenericMethod(item).Invoke(null, new[] { ruleFile, issue });
            Assert.Equal(5, item.GetProperty("Count").GetValue(result));
            Assert.Equal(false, item.GetProperty("IsRequired").GetValue(result));

            collected = CreateFromWorkbook(workbook, out proposed, out log);
            Assert.Equal("BelneBexItem2", proposed);
            Assert.True(File.Exists(Path.Combine(vs.ProjectDir, "BizRuleGen", "BelneBexItem2.belnebex")));
            // The first create already added the framework reference, so this log must not report
            // adding it again.
            Assert.DoesNotContain("reference added", log);

            CreateFromPastedRange();

            // Update the first file in place.
            string[] loaded = null;
            FormDriver update = new FormDriver()
                .OnForm<BizRuleGenerater>(form =>
                {
                    DataGridView grid = FormDriver.Field<DataGridView>(form, "dgvBizRuleMapper");
                    loaded = new[] { FormDriver.Field<TextBox>(form, "txtRulesetName").Text, FormDriver.Field<TextBox>(form, "txtRulesetDesc").Text, form.ClassNameForUpdate }
                        .Concat(grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value + "|" + r.Cells["Direction"].Value + "|" + r.Cells["DataType"].Value)).ToArray();
                    // Row 1 is IsRequired, the second loaded column.
                    grid.Rows[1].Cells["Direction"].Value = "Input";
                    // The final true becomes allownull="true" on the new Priority field.
                    grid.Rows.Add("Priority", "Input", "string", false, false, true);
                    FormDriver.Field<Button>(form, "btnGenerate").PerformClick();
                })
                .CloseMessageBox();
            // Selecting the file in the project gives command 0x200 the file to update.
            vs.Shell.Select("BizRuleGen/BelneBexItem1.belnebex");
            log = vs.Run(() => update.Run(() => vs.Shell.Invoke(0x200)));
            Assert.Equal(new[] { "Issue rules", "Required flag by activity", "BelneBexItem1", "ActivityIndex|Input|string", "IsRequired|Output|boolean", "Count|Output|int" }, loaded);
            Assert.Equal(new[] { "BelneBex Item successfully Updated." }, update.MessageBoxes);
            doc.Load(ruleFile);
            Assert.Equal("Input", doc.SelectSingleNode("Types/RuleSetClass/Declaration/Fields/Field[@name='IsRequired']/@direction").Value);
            Assert.Equal("true", doc.SelectSingleNode("Types/RuleSetClass/Declaration/Fields/Field[@name='Priority']/@allownull").Value);
            XmlNode rule2 = doc.SelectSingleNode("Types/RuleSetClass/RuleSet/Rule[@ID='2']");
            // Rule 2 keeps its values A2, False and 5, and the new Priority column adds an empty
            // value at the end.
            Assert.Equal("A2|False|5|", string.Join("|", rule2.SelectNodes("data/@value").Cast<XmlNode>().Select(n => n.Value)));
            // The custom tool is cleared to an empty value before it is set again, judged by where
            // each message first appears in the log.
            Assert.True(log.IndexOf("set to ''") < log.IndexOf("set to 'BelneBexObjectGenerator'"), log);

            // A Visual Basic project gets the class in Visual Basic.
            System.Reflection.PropertyInfo fullName = typeof(HostProject).GetProperty("FullName");
            string csproj = vs.Shell.Project.FullName;
            // A .vbproj copy of the project file; the project's FullName is switched to it by
            // reflection, so the package treats the project as Visual Basic.
            File.Copy(csproj, Path.ChangeExtension(csproj, ".vbproj"), true);
            fullName.SetValue(vs.Shell.Project, Path.ChangeExtension(csproj, ".vbproj"));
            try
            {
                collected = CreateFromWorkbook(workbook, out proposed, out log);
            }
            finally
            {
                // Restoring the path in finally keeps the later steps on the C# project even if
                // the create throws.
                fullName.SetValue(vs.Shell.Project, csproj);
            }
            // The file name of the generated Visual Basic file gives the class name in the
            // expected cast.
            string vbClass = Path.GetFileNameWithoutExtension(collected.Single(f => f.EndsWith(".vb")));
            Assert.Contains("Compare(ByVal x As Object, ByVal y As Object) As Integer Implements IComparer.Compare", classSource);
            Assert.Contains("If (ActivityIndex.Equals(CType(y, " + vbClass + ").ActivityIndex)) Then", classSource);
        }

        [Fact]
        public void FieldNamesThatCannotBeMappedStopTheGeneration()
        {
            string error = null;
            FormDriver driver = new FormDriver()
                .OnForm<BizRuleGenerater>(form => FormDriver.Field<Button>(form, "btnBrowse").PerformClick())
                .ChooseFile(Workbook.BizRuleSet(Path.Combine(RuleFile.TempDir(), "Rules.xls")))
                .When(() => FormDriver.Field<DataGridView>(FormDriver.Open<BizRuleGenerater>(), "dgvBizRuleMapper").Rows.Count > 0, () =>
                {
                    BizRuleGenerater form = FormDriver.Open<BizRuleGenerater>();
                    // Mapping Derived_Count onto the field name ActivityIndex gives two fields of
                    // one name.
                    DataGridViewRow count = Row(form, "Derived_Count");
                    count.Cells["xMLFields"].Value = "ActivityIndex";
                    count.Cells["Direction"].Value = "Input";
                    count.Cells["DataType"].Value = "string";
                    count.Cells["Derived"].Value = false;
                    Fill(form, "Issue rules", "Two fields of one name");
                    FormDriver.Field<Button>(form, "btnGenerate").PerformClick();
                })
                .CloseMessageBox()
                .OnForm<BizRuleGenerater>(form =>
                {
                    // The form stays open after the error, so this step reads the label and then
                    // closes the form.
                    error = FormDriver.Field<Label>(form, "errLabel").Text;
                    form.Close();
                });
            vs.Shell.Select(null);
            string log = vs.Run(() => driver.Run(() => vs.Shell.Invoke(0x104)));
            // The message box shows the DataTable error for the duplicate column, and the form's
            // errLabel text begins with that same message.
            Assert.Contains("already belongs to this DataTable", driver.MessageBoxes.Single());
            Assert.StartsWith(driver.MessageBoxes.Single(), error);
            // No file reaches the project.
            Assert.DoesNotContain("file added", log);
        }

        [Fact]
        public void MandatoryInputIsRequired()
        {
            string proposed, log;
            // An empty description stops generation, so nothing is collected.
            Assert.Null(CreateFromWorkbook(Workbook.BizRuleSet(Path.Combine(RuleFile.TempDir(), "Rules.xls")), out proposed, out log, ""));
            Assert.DoesNotContain("file added", log);
        }

        /// <summary>
        /// A rule file from a range pasted on the "Copy Range from Excel" tab.
        /// </summary>
        void CreateFromPastedRange()
        {
            string name = null;
            FormDriver driver = new FormDriver()
                .OnForm<BizRuleGenerater>(form =>
                {
                    name = FormDriver.Field<TextBox>(form, "txtRulesetFileName").Text;
                    // Switches to the second tab, which holds the range grid.
                    FormDriver.Field<TabControl>(form, "tabOption").SelectedIndex = 1;
                    DataGridView range = FormDriver.Field<DataGridView>(form, "dgvExcelRangeCopy");
                    // A header row of two columns, then two data rows, separated by tabs and CRLF.
                    Clipboard.SetText("Region Code\tIs Open\r\nN1\tTRUE\r\nS2\tFALSE\r\n");
                    // The paste handler is called directly through reflection with Ctrl+V, since
                    // no key is pressed.
                    FormDriver.Call(form, "dgvExcelRangeCopy_KeyUp", range, new KeyEventArgs(Keys.Control | Keys.V));
                    // Refreshes the schema from the pasted range before Generate is pressed.
                    FormDriver.Call(form, "lnkRefreshSchema_Click", form, EventArgs.Empty);
                    Fill(form, "Regions", "Open regions");
                    FormDriver.Field<Button>(form, "btnGenerate").PerformClick();
                })
                .CloseMessageBox();
            vs.Shell.Select(null);
            vs.Run(() => driver.Run(() => vs.Shell.Invoke(0x104)));
            Assert.Equal(new[] { "BelneBex Item successfully created." }, driver.MessageBoxes);
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(vs.ProjectDir, "BizRuleGen", name + ".belnebex"));
            // Rule 2 holds the second data row, S2 and FALSE, and the "Region Code" header becomes
            // the field RegionCode.
            Assert.Equal("S2|FALSE", string.Join("|", doc.SelectNodes("Types/RuleSetClass/RuleSet/Rule[@ID='2']/data/@value").Cast<XmlNode>().Select(n => n.Value)));
            Assert.Equal("RegionCode", doc.SelectSingleNode("Types/RuleSetClass/Declaration/Fields/Field/@name").Value);
        }
    }
}
