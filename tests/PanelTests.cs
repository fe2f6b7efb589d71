/*
 * Drives the rule editor's panel in the shared host. Each test writes an Orders rule file into its
 * own folder, opens it, and works the grid, tool buttons, context menu and tree through
 * FormDriver. It then compares the grid rows against the saved file's rules. Grid row 0 holds one
 * type cell per field and is not a rule, so Rows skips it and both helpers render rules as
 * comparable strings such as "1,ACME,5,True" and "1:ACME,5,True". Type leaves its last cell in
 * edit, so tests move the current cell to row 1 before saving.
 */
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
    /// The ruleset management panel as the package's editor shows it for a .belnebex file.
    /// </summary>
    public class OrderRule : ElviNor.FrameworkLib.ValidationAttributes<OrderRule>
    {
        /// <summary>
        /// Customer and Quantity carry false and Approved carries true, matching the Input and
        /// Output directions in the Orders file that ValidationEngine later runs against this
        /// class.
        /// </summary>
        [ExcelReading.Direction(false)] public string Customer { get; set; }
        [ExcelReading.Direction(false)] public int Quantity { get; set; }
        [ExcelReading.Direction(true)] public bool Approved { get; set; }
    }

    /// <summary>
    /// The collection shares the one PackageFixture, and with it the loaded package and host,
    /// across every test class marked with it.
    /// </summary>
    [Collection("Console")]
    public class PanelTests : IDisposable
    {
        readonly PackageFixture vs;
        /// <summary>
        /// A new folder for each test instance, so the rule files one test writes do not show up in
        /// another test's tree.
        /// </summary>
        readonly string dir = RuleFile.TempDir();
        Form frame;
        frmBelneBexAdminDialog panel;

        public PanelTests(PackageFixture fixture)
        {
            vs = fixture;
        }

        public void Dispose()
        {
            if (frame != null)
                frame.Close();
        }

        string Orders()
        {
            // Three rules with IDs 1 to 3, where only Approved is an Output field.
            return RuleFile.Write(dir, "Orders",
                new[] { "Customer=ACME:string:Input", "Quantity=5:int:Input", "Approved=True:boolean:Output" },
                new[] { "Customer=Bob:string:Input", "Quantity=7:int:Input", "Approved=False:boolean:Output" },
                new[] { "Customer=Eve:string:Input", "Quantity=9:int:Input", "Approved=True:boolean:Output" });
        }

        DataGridView Open(string file)
        {
            // Opening runs through the fixture, so it happens in the fixture's working directory
            // with the host's output captured; Show and DoEvents then let the form process its
            // pending messages before the panel is looked up.
            vs.Run(() => frame = vs.Shell.Open(file));
            frame.Show();
            Application.DoEvents();
            panel = FormDriver.All(frame).OfType<frmBelneBexAdminDialog>().Single();
            return Grid;
        }

        DataGridView Grid { get { return FormDriver.Field<DataGridView>(panel, "dgvRulesetManagement"); } }

        static string[] Rows(DataGridView grid)
        {
            // Drops the new-row placeholder and the type row at index 0, then joins each row's
            // cells with the rule number first, so rule 1 of Orders reads "1,ACME,5,True".
            return grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Skip(1)
                .Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)))).ToArray();
        }

        static string[] Rules(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            // Each Rule becomes its ID, a colon and its data values in file order; empty values
            // stay as empty slots, giving "4:Dan,," for a rule with only Customer set.
            return doc.SelectNodes("Types/RuleSetClass/RuleSet/Rule").Cast<XmlElement>()
                .Select(r => r.GetAttribute("ID") + ":" + string.Join(",", r.SelectNodes("data/@value").Cast<XmlNode>().Select(n => n.Value))).ToArray();
        }

        void Click(string toolButton)
        {
            FormDriver.Field<ToolStripButton>(panel, toolButton).PerformClick();
        }

        void Edit(int row, string column, string text, bool commits)
        {
            Grid.CurrentCell = Grid.Rows[row].Cells[column];
            Grid.BeginEdit(true);
            Grid.EditingControl.Text = text;
            // EndEdit returns false when the panel's validation refuses the text, so commits
            // states whether the value is expected to be accepted.
            Assert.Equal(commits, Grid.EndEdit());
        }

        /// <summary>
        /// Types the values into the row's cells from the first field on, moving the current cell
        /// from one to the next as Tab does.
        /// </summary>
        void Type(int row, params string[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                // Cell 0 holds the rule number, so value i goes to cell i + 1; setting the next
                // current cell ends the previous edit, while the last cell stays in edit until the
                // caller moves away.
                Grid.CurrentCell = Grid.Rows[row].Cells[i + 1];
                Grid.BeginEdit(true);
                Grid.EditingControl.Text = values[i];
            }
        }

        /// <summary>
        /// Chooses an item of the grid's context menu.
        /// </summary>
        void Choose(string text)
        {
            ContextMenuStrip menu = Grid.ContextMenuStrip;
            // The menu is shown over the grid first, as a right click would show it, before the
            // item with exactly this text is clicked; Single throws if no item or several items
            // carry that text.
            menu.Show(Grid, new System.Drawing.Point(40, 40));
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
        }

        /// <summary>
        /// A left click on the row's header, through the grid's own mouse handling.
        /// </summary>
        void ClickRowHeader(int row)
        {
            System.Drawing.Rectangle bounds = Grid.GetRowDisplayRectangle(row, false);
            // Points at the middle of the row header: half the header width across and the row's
            // vertical centre.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, Grid.RowHeadersWidth / 2, bounds.Y + bounds.Height / 2, 0);
            // Raising down, up and click in that order through the grid's protected handlers lets
            // the grid select the row as a real click does.
            foreach (string raise in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                FormDriver.Call(Grid, raise, e);
        }

        [Fact]
        public void EditorShowsTheOpenedFile()
        {
            string file = Orders();
            DataGridView grid = Open(file);
            Assert.Equal(new[] { "1,ACME,5,True", "2,Bob,7,False", "3,Eve,9,True" }, Rows(grid));
            // The type row shows each field's datatype, direction and null as text instead of a
            // value.
            Assert.Equal("int (Input):null", grid.Rows[0].Cells["Quantity"].Value);
            Assert.Equal("Orders", FormDriver.Field<Label>(panel, "txtBelneBexName").Text);
            Assert.Equal("Orders.belnebex [Design]", frame.Text);
        }

        [Fact]
        public void TreeListsTheFolderAndLoadsTheClickedFile()
        {
            string orders = Orders();
            RuleFile.Write(dir, "Regions", new[] { "Region=North:string:Input", "Open=True:boolean:Output" });
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "not a rule file");
            Open(orders);

            // ChooseFile answers the file dialog with the Orders path, so the tree lists that
            // file's folder; notes.txt is absent because only .belnebex files are listed.
            new FormDriver().ChooseFile(orders).Run(() => FormDriver.Call(panel, "lblLinkShowBelneBexFileDialog_Click", panel, EventArgs.Empty));
            TreeView tree = FormDriver.Field<TreeView>(panel, "tvBelneBexFileList");
            Assert.Equal(new[] { "Orders.belnebex", "Regions.belnebex" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n).ToArray());

            TreeNode regions = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Regions.belnebex");
            // Clicking the Regions node loads it in place of Orders, and its type row comes up
            // frozen, read-only and grey.
            FormDriver.Call(panel, "tvBelneBexFileList_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(regions, MouseButtons.Left, 1, 0, 0));
            Assert.Equal(new[] { "1,North,True" }, Rows(Grid));
            Assert.Equal("Regions", FormDriver.Field<Label>(panel, "txtBelneBexName").Text);
            Assert.True(Grid.Rows[0].ReadOnly && Grid.Rows[0].Frozen);
            Assert.Equal(System.Drawing.Color.LightGray, Grid.Rows[0].DefaultCellStyle.BackColor);
        }

        [Fact]
        public void ValuesAreCheckedByTypeAndSaved()
        {
            string file = Orders();
            Open(file);
            // Text that is not a number is refused and leaves the row's error text set, and saving
            // while that error stands is refused with a message box.
            Edit(1, "Quantity", "abc", false);
            Assert.Equal("Please enter the numeric value", Grid.Rows[1].ErrorText);
            FormDriver refused = new FormDriver().CloseMessageBox();
            refused.Run(() => Click("toolStripButtonSaveRule"));
            Assert.Equal(new[] { "Please enter all required values before save" }, refused.MessageBoxes);
            Edit(1, "Quantity", "12", true);
            Edit(2, "Approved", "maybe", false);
            Assert.Equal("Please enter the boolean value", Grid.Rows[2].ErrorText);
            // CancelEdit drops the refused boolean, so the later save goes through with Eve's
            // Approved unchanged.
            Grid.CancelEdit();
            Edit(3, "Customer", "Zed", true);
            Click("toolStripButtonSaveRule");
            Assert.Equal(new[] { "1:ACME,12,True", "2:Bob,7,False", "3:Zed,9,True" }, Rules(file));
        }

        [Fact]
        public void AddedRulesAreSavedAndReopen()
        {
            string file = Orders();
            Open(file);
            Click("toolStripButtonAddRule");
            // A new rule takes the next number, a placeholder in its first field and empty cells
            // after it.
            Assert.Equal("4,<Value>,,", Rows(Grid).Last());
            Type(4, "Dan", "3", "False");
            Grid.CurrentCell = Grid.Rows[1].Cells[1];
            // No message box: one here would be a file that no longer loads.
            new FormDriver().Run(() => Click("toolStripButtonSaveRule"));
            Assert.Equal("4:Dan,3,False", Rules(file).Last());

            // A second rule added after a save must get ID 5 and leave rule 4 unchanged.
            Click("toolStripButtonAddRule");
            Type(5, "Zoe", "8", "True");
            Grid.CurrentCell = Grid.Rows[1].Cells[1];
            // No message box: one here would be the refusal of a rule still pending.
            new FormDriver().Run(() => Click("toolStripButtonSaveRule"));
            Assert.Equal(new[] { "4:Dan,3,False", "5:Zoe,8,True" }, Rules(file).Skip(3).ToArray());
            Assert.Equal(new[] { "4,Dan,3,False", "5,Zoe,8,True" }, Rows(Grid).Skip(3).ToArray());

            frame.Close();
            Open(file);
            Assert.Equal(new[] { "4,Dan,3,False", "5,Zoe,8,True" }, Rows(Grid).Skip(3).ToArray());
            Assert.Equal("int (Input):null", Grid.Rows[0].Cells["Quantity"].Value);
            // The reopened file also drives ValidationEngine: the inputs Dan and 3 match rule 4,
            // which sets Approved to false even though true was passed in.
            OrderRule order = ElviNor.FrameworkLib.ValidationEngine<OrderRule>.Run(file, new OrderRule { Customer = "Dan", Quantity = 3, Approved = true });
            Assert.True(ElviNor.FrameworkLib.ValidationEngine<OrderRule>.IsRuleMatched);
            Assert.False(order.Approved);
        }

        [Fact]
        public void TabPastTheAddedRuleIntoTheNewRowKeepsItsValues()
        {
            string file = Orders();
            Open(file);
            Click("toolStripButtonAddRule");
            Type(4, "Dan", "3", "False");
            // Row 5 is the grid's new row, which Tab would reach from the added rule; leaving it
            // again must add nothing and keep rule 4's values.
            Grid.CurrentCell = Grid.Rows[5].Cells[0];
            Grid.CurrentCell = Grid.Rows[1].Cells[1];
            new FormDriver().Run(() => Click("toolStripButtonSaveRule"));
            Assert.Equal("4:Dan,3,False", Rules(file).Last());
            Assert.Equal(new[] { "1,ACME,5,True", "2,Bob,7,False", "3,Eve,9,True", "4,Dan,3,False" }, Rows(Grid));
        }

        [Fact]
        public void AnAddedRuleWithEmptyFieldsAndAnEditAreSavedTogether()
        {
            string file = Orders();
            Open(file);
            Click("toolStripButtonAddRule");
            // Only Customer is typed, so the rule is saved with its other values empty, in the
            // same save as the edit to Bob.
            Type(4, "Dan");
            Edit(2, "Quantity", "12", true);
            Grid.CurrentCell = Grid.Rows[1].Cells[1];
            new FormDriver().Run(() => Click("toolStripButtonSaveRule"));
            Assert.Equal(new[] { "1:ACME,5,True", "2:Bob,12,False", "3:Eve,9,True", "4:Dan,," }, Rules(file));

            // An edit, then a rule added and left last.
            Edit(1, "Quantity", "6", true);
            Click("toolStripButtonAddRule");
            Type(5, "Zoe", "8", "True");
            Grid.CurrentCell = Grid.Rows[1].Cells[1];
            new FormDriver().Run(() => Click("toolStripButtonSaveRule"));
            Assert.Equal(new[] { "1:ACME,6,True", "2:Bob,12,False", "3:Eve,9,True", "4:Dan,,", "5:Zoe,8,True" }, Rules(file));
        }

        [Fact]
        public void RemoveRuleRenumbersTheFileAsTheGrid()
        {
            string file = Orders();
            Open(file);
            // Remove Row with a cell of the type row current removes nothing.
            Grid.CurrentCell = Grid.Rows[0].Cells[1];
            new FormDriver().CloseMessageBox().Run(() => Choose("Remove Row"));
            Assert.Equal("string {None}", Grid.Rows[0].Cells[0].Value);
            Assert.Equal(new[] { "1:ACME,5,True", "2:Bob,7,False", "3:Eve,9,True" }, Rules(file));

            Grid.CurrentCell = Grid.Rows[2].Cells[1];
            // Clicking Bob's header selects that row for the delete button, and the driver closes
            // the confirmation box.
            ClickRowHeader(2);
            FormDriver driver = new FormDriver().CloseMessageBox();
            driver.Run(() => Click("toolStripButtonDelRule"));
            Assert.Equal(new[] { "Are you sure you want to Remove the selected Rule/s?" }, driver.MessageBoxes);
            // Removing rule 2 renumbers Eve from 3 to 2 in both the file and the grid, and the
            // later edit saves under the new number.
            Assert.Equal(new[] { "1:ACME,5,True", "2:Eve,9,True" }, Rules(file));
            Assert.Equal(new[] { "1,ACME,5,True", "2,Eve,9,True" }, Rows(Grid));

            Edit(2, "Quantity", "11", true);
            Grid.CurrentCell = Grid.Rows[1].Cells[1];
            Click("toolStripButtonSaveRule");
            Assert.Equal(new[] { "1:ACME,5,True", "2:Eve,11,True" }, Rules(file));
        }

        [Fact]
        public void OrConditionAfterAClickedRowHeaderIsSaved()
        {
            string file = Orders();
            Open(file);
            Label addOr = FormDriver.Field<Label>(panel, "lblLnkAddOrCondition");
            // With the type row's header clicked the OR link is disabled, and a rule row's header
            // enables it.
            ClickRowHeader(0);
            Assert.False(addOr.Enabled);
            ClickRowHeader(1);
            Assert.True(addOr.Enabled);
            FormDriver.Call(addOr, "OnClick", EventArgs.Empty);
            // The OR row is inserted right after rule 1 as row 2, and rows 1 to 4 are then
            // numbered 1 to 4 in grid order.
            Assert.Equal("OR", Grid.Rows[2].HeaderCell.Value);
            Assert.Equal(new[] { "1", "2", "3", "4" }, Grid.Rows.Cast<DataGridViewRow>().Skip(1).Take(4).Select(r => Convert.ToString(r.Cells[0].Value)).ToArray());
            Type(2, "ACME", "6", "True");
            Grid.CurrentCell = Grid.Rows[1].Cells[1];
            Click("toolStripButtonSaveRule");
            // Once saved, the OR row is stored as rule 4 and the grid lists it last, in the file's
            // order.
            Assert.Equal(new[] { "1:ACME,5,True", "2:Bob,7,False", "3:Eve,9,True", "4:ACME,6,True" }, Rules(file));
            Assert.Equal(new[] { "1,ACME,5,True", "2,Bob,7,False", "3,Eve,9,True", "4,ACME,6,True" }, Rows(Grid));
        }

        [Fact]
        public void CopyRulePasteAndRemoveRow()
        {
            string file = Orders();
            Open(file);
            // The cells of the first rule, as a drag across them selects them.
            Grid.CurrentCell = Grid.Rows[1].Cells[1];
            Grid.ClearSelection();
            foreach (DataGridViewCell cell in Grid.Rows[1].Cells)
                cell.Selected = true;
            Clipboard.Clear();
            Click("toolStripButtonCopy");
            // The copied text is tab-separated and includes the rule number cell.
            Assert.Equal("1\tACME\t5\tTrue", Clipboard.GetText().TrimEnd());
            ClickRowHeader(3);
            // Pasting onto Eve's selected row replaces her values but keeps number 3.
            Choose("Paste");
            Assert.Equal("3,ACME,5,True", Rows(Grid)[2]);
            Click("toolStripButtonSaveRule");
            Assert.Equal("3:ACME,5,True", Rules(file)[2]);

            ClickRowHeader(2);
            FormDriver driver = new FormDriver().CloseMessageBox();
            // Removing row 2 through the context menu drops Bob, and the pasted rule is renumbered
            // 2 in the file.
            driver.Run(() => Choose("Remove Row"));
            Assert.Equal(new[] { "1:ACME,5,True", "2:ACME,5,True" }, Rules(file));
        }
    }
}
