/*
 * Lets the user pick rule files ending in .belnebex, shows the chosen file's folder as a tree, and
 * loads the rules of a clicked file into a grid through XMLRecordGenerator. In the grid, row 0
 * holds each column's type definition and the last row is the grid's blank new row. Edits to
 * existing rules are logged as old and new value entries in objRuleXAttributeList. Values of added
 * rows are kept as "value|type|opcode" maps in objRuleXFieldList, keyed by NewRuleID. Row enter,
 * leave and add handlers keep NewAddedRowIndex, NewRuleID and Action in step, and Save uses Action
 * to choose what to write back. The collections are created in the Load handler, so edits, pastes
 * and saves rely on it having run first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Xml;
using System.Xml.Linq;
using System.Linq;

namespace ElviNor.BizRuleCreator
{
    public partial class frmBelneBexAdminDialog : Form
    {
        /// <summary>
        /// Field map of one row, from header to "value|type|opcode". SetRuleXFieldList rebuilds it
        /// on each call and then stores it in objRuleXFieldList.
        /// </summary>
        Dictionary<string, string> objBelneBexFieldList = null;
        /// <summary>
        /// Pending new rules, from rule ID to that rule's field map. SetRuleXFieldList fills it, it
        /// is read through NewRuleXFieldValueList, and it is emptied after SaveNewBelneBex writes
        /// it. It stays null until the Load handler creates it.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> objRuleXFieldList = null;
        
        /// <summary>
        /// Entry for the cell being edited. CellBeginEdit creates it with the old value and
        /// CellEndEdit completes and stores it, so the two must run in that order for each edit.
        /// Paste also creates one per column.
        /// </summary>
        BelneBexAttributeObject objBelneBexAtt = null;
        /// <summary>
        /// Created empty in the Load handler and exposed through BelneBexAttributeList.
        /// </summary>
        Dictionary<string, BelneBexAttributeObject> objBelneBexAttributeList = null;
        /// <summary>
        /// Changes to existing rules, one entry per edited cell with header, rule ID and old and
        /// new value. SaveBelneBex hands this list to UpdateBelneBexData. Paste clears it before
        /// adding its own entries.
        /// </summary>
        List<BelneBexAttributeObject> objRuleXAttributeList = null;
        /// <summary>
        /// First selected cell at the moment of a right mouse-down, set in the MouseDown handler.
        /// </summary>
        DataGridViewCell clickedCell;
        public frmBelneBexAdminDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the open dialog with multiple selection and a .belnebex filter, and returns the
        /// chosen paths. Any exception is shown in a message box, and the empty list created at the
        /// start is then returned.
        /// </summary>
        private IList<string> ExecuteBelneBexFileDialog()
        {
            IList<string> files = new List<string>();

            try
            {
                dlgOpenFile.Filter = "BelneBex File(*.belnebex)|*.belnebex";

                dlgOpenFile.Multiselect = true;
                dlgOpenFile.ShowDialog();
                

                files = dlgOpenFile.FileNames;
                
            }
            catch (ArgumentOutOfRangeException)
            { MessageBox.Show("You must select an BelneBex file"); }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }

            return files;
        }


        /// <summary>
        /// Raised at the end of every CellEndEdit, whether or not the cell ended with a value.
        /// </summary>
        public event EventHandler OnDocumentChanged;

        /// <summary>
        /// Checked by the grid's Leave handler: while it is false, leaving the grid shows the
        /// required-values error. The Load handler sets it to true.
        /// </summary>
        public bool IsNewRowValidated { get; set; }
        /// <summary>
        /// Full path of the file whose rules the grid shows. The tree click handler sets it, and
        /// remove and save use it.
        /// </summary>
        public string BelneBexFile { get; set; }
        /// <summary>
        /// Chooses the Save button's path. RULXADD writes pending additions as well as edits;
        /// RULXEDIT writes edits, and writes additions only if some are pending. Row leave, paste
        /// and OR insertion set it.
        /// </summary>
        public BelneBexActionEnum Action { get; set; }
        /// <summary>
        /// Same dictionary as objRuleXFieldList; SaveNewBelneBex passes it to
        /// GenerateNewBelneBexData.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> NewRuleXFieldValueList
        {
            set 
            {
                this.objRuleXFieldList = value; 
            }
            get
            {
                return this.objRuleXFieldList;
            }
        }

        /// <summary>
        /// KeyFieldName, FieldUpdatedValue and RuleID hold the header, value and rule ID of the
        /// last completed edit or pasted column. FieldOldValue holds the value a cell had when
        /// editing began.
        /// </summary>
        public string KeyFieldName { get; set; }
        public string FieldUpdatedValue { get; set; }
        public string FieldOldValue { get; set; }
        public string RuleID { get; set; }
        /// <summary>
        /// Grid index of the row being added, or -1 when there is none. RowLeave compares it with
        /// the row being left to decide whether to capture that row as a new rule.
        /// </summary>
        public int NewAddedRowIndex { get; set; }
        public int NewAddedRowIndexOnPaste { get; set; }
        /// <summary>
        /// Rule ID under which the pending new row is stored in objRuleXFieldList.
        /// </summary>
        public string NewRuleID { get; set; }
        /// <summary>
        /// Row of the last clicked or entered cell, or -1 before any. Removal falls back to it when
        /// no whole row is selected.
        /// </summary>
        public int ClickedRowIndex { get; set; }
        /// <summary>
        /// Target row of the last paste, read by the paste helpers when they collect the row's
        /// values.
        /// </summary>
        public int BelneBexPasteRowIndex { get; set; }
        public Dictionary<string, BelneBexAttributeObject> BelneBexAttributeList {
            get
            {
                return this.objBelneBexAttributeList;
            }
            set
            {
                this.objBelneBexAttributeList = value;
            }
        }
        public List<BelneBexAttributeObject> RuleXAttributeList {
            get
            {
                return this.objRuleXAttributeList;
            }
            set
            {
                this.objRuleXAttributeList = value;
            }
        }

        /// <summary>
        /// Adds a node for every subfolder, filled by recursion before it is attached, and then one
        /// node for every file, with no extension filter. Example: a folder holding subfolder A,
        /// which contains x.txt, and the file b.belnebex gives the children A (with x.txt) and
        /// b.belnebex.
        /// </summary>
        public void PopulateTree(string dir, TreeNode node)
        {
            DirectoryInfo directory = new DirectoryInfo(dir);

            foreach (DirectoryInfo subDirInfo in directory.GetDirectories())
            {

                TreeNode trSubDir = new TreeNode(subDirInfo.Name);
                PopulateTree(subDirInfo.FullName, trSubDir);
                node.Nodes.Add(trSubDir);

            }

            foreach (FileInfo fileInfo in directory.GetFiles())
            {

                TreeNode trFiles = new TreeNode(fileInfo.Name);
                node.Nodes.Add(trFiles);

            }

        }

        /// <summary>
        /// Shows the folder of this rule file and the file itself, as a click on it in the tree
        /// does.
        /// </summary>
        public void OpenBelneBexFile(string belneBexFile)
        {
            // The tree is rebuilt with the file's folder as its only root, so the file is searched
            // for among that root's direct children. First throws if no such node exists, for
            // instance when the name does not end in the lower-case extension that the tree lists.
            ListDirectory(tvBelneBexFileList, Path.GetDirectoryName(belneBexFile));
            TreeNode node = tvBelneBexFileList.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == Path.GetFileName(belneBexFile));
            tvBelneBexFileList.SelectedNode = node;
            // Reuses the tree click handler with a synthetic left click. That handler loads the
            // grid, records BelneBexFile and fills the info panel.
            tvBelneBexFileList_NodeMouseClick(tvBelneBexFileList, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
        }

        /// <summary>
        /// Replaces the whole tree with one expanded root for the path. It stores the path in
        /// lblBelneBexPath, whose text the click handler later joins with a node's name to build
        /// the file path.
        /// </summary>
        private void ListDirectory(TreeView treeView, string path)
        {
            treeView.Nodes.Clear();
            var rootDirectoryInfo = new DirectoryInfo(path);
            treeView.Nodes.Add(CreateDirectoryNode(rootDirectoryInfo));
            treeView.ExpandAll();
            lblBelneBexPath.Text = path;
        }
        /// <summary>
        /// Adds a right-docked scroll bar; on each scroll, its position is copied into the panel's
        /// vertical scroll value.
        /// </summary>
        private void PrepareBelneBexInfoPanel()
        {
            var vScrollBar1 = new VScrollBar();
            vScrollBar1.Dock = DockStyle.Right;
            vScrollBar1.Scroll += (sender, e) => { this.panelBelneBexInfo.VerticalScroll.Value = vScrollBar1.Value; };
            this.panelBelneBexInfo.Controls.Add(vScrollBar1);
        }

        /// <summary>
        /// Loads the file into an XmlDocument and shows the text attribute of /Types/RuleSetName
        /// and of /Types/RuleSetDescription in the two labels. A missing element or attribute
        /// causes a null reference exception, which the calling click handler shows as a message.
        /// </summary>
        private void PopulateBelneBexInfo(string sBelneBexFile)
        {
            XmlDocument docx = new XmlDocument();
            // With no resolver, external resources that the document refers to are not fetched
            // while it loads.
            docx.XmlResolver = null;
            docx.Load(sBelneBexFile);

            var nav = docx.CreateNavigator();
            var node = nav.SelectSingleNode("/Types/RuleSetName");
            // The navigator of an XmlDocument also implements IHasXmlNode, which returns the
            // underlying XmlNode so its attributes can be read.
            XmlNode nod = ((IHasXmlNode)node).GetNode();
            XmlAttribute attr = nod.Attributes["text"];
            txtBelneBexName.Text = attr.Value;

            nav = docx.CreateNavigator();
            node = nav.SelectSingleNode("/Types/RuleSetDescription");
            nod = ((IHasXmlNode)node).GetNode();
            attr = nod.Attributes["text"];
            txtBelneBexDesc.Text = attr.Value;
        }

        /// <summary>
        /// Builds the node for one folder recursively: subfolders first, then only the files ending
        /// in .belnebex. Folders are listed even when they hold no such file.
        /// </summary>
        static TreeNode CreateDirectoryNode(DirectoryInfo directoryInfo)
        {
            var directoryNode = new TreeNode(directoryInfo.Name);
            foreach (var directory in directoryInfo.GetDirectories())
                directoryNode.Nodes.Add(CreateDirectoryNode(directory));
            foreach (var file in directoryInfo.GetFiles())
            {
                // The match is case-sensitive, so ".BELNEBEX" files are not listed.
                if (file.Name.EndsWith(".belnebex"))
                {
                    directoryNode.Nodes.Add(new TreeNode(file.Name));
                }
            }

            return directoryNode;
        }

        /// <summary>
        /// Each chosen file rebuilds the tree from scratch, so when files from several folders are
        /// picked, only the last one's folder stays shown. With no file chosen, the tree is left as
        /// it was.
        /// </summary>
        private void lblLinkShowBelneBexFileDialog_Click(object sender, EventArgs e)
        {
            IList<string> files = ExecuteBelneBexFileDialog();
            tvBelneBexFileList.ShowRootLines = true;

            foreach (string belneBexFile in files)
            {
                ListDirectory(tvBelneBexFileList, System.IO.Path.GetDirectoryName(belneBexFile));
            }

        }

        /// <summary>
        /// Sets up the per-form state that the grid handlers use. The collections must exist before
        /// any edit, paste or save reaches them.
        /// </summary>
        private void frmBelneBexAdminDialog_Load(object sender, EventArgs e)
        {
            objBelneBexAttributeList = new Dictionary<string, BelneBexAttributeObject>();
            objRuleXAttributeList = new List<BelneBexAttributeObject>();

            // Handling DataError, even with an empty handler, stops the grid from showing its
            // default error dialog when a value cannot be formatted or parsed.
            this.dgvRulesetManagement.DataError += dgvRulesetManagement_DataError;
            this.dgvRulesetManagement.NewRowNeeded += dgvRulesetManagement_NewRowNeeded;

            // -1 marks that there is no added row and no clicked row; RemoveBelneBexRow and
            // RowLeave test for it.
            NewAddedRowIndex = -1;
            ClickedRowIndex = -1;
            IsNewRowValidated = true;

            InitializeContextMenu();

            // Copy puts the selected cells on the clipboard as tab-separated text without the
            // header row, which is the format PasteBelneBexRow splits.
            dgvRulesetManagement.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;

            objRuleXFieldList = new Dictionary<string, Dictionary<string, string>>();

            toolStripButtonDelRule.Enabled = false;
            PrepareBelneBexInfoPanel();

            // Row 0 is the type row, so the OR link stays disabled until the header of a rule row
            // is clicked.
            clickedRowHeaderIndex = 0;
            lblLnkAddOrCondition.Enabled = false;
        }

        private void dgvRulesetManagement_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Builds the grid's right-click menu of Cut, Copy, Paste and Remove Row, each wired to its
        /// own handler.
        /// </summary>
        private void InitializeContextMenu()
        {
            ToolStripMenuItem cutMenuItem
              = new ToolStripMenuItem("Cut", null,
              new EventHandler(ShortcutMenuClickCut));
            ToolStripMenuItem copyMenuItem
              = new ToolStripMenuItem("Copy", null,
              new EventHandler(ShortcutMenuClickCopy));
            ToolStripMenuItem pasteMenuItem
              = new ToolStripMenuItem("Paste", null,
              new EventHandler(ShortcutMenuClickPaste));
            ToolStripMenuItem removeRowMenuItem =
              new ToolStripMenuItem("Remove Row", null,
              new EventHandler(ShortcutMenuClickRemoveRow));
            
            ContextMenuStrip strip = new ContextMenuStrip();
            strip.Items.Add(cutMenuItem);
            strip.Items.Add(copyMenuItem);
            strip.Items.Add(pasteMenuItem);
            strip.Items.Add(removeRowMenuItem);
            
            dgvRulesetManagement.ContextMenuStrip = strip;

            this.dgvRulesetManagement.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvRulesetManagement_MouseDown);
        }

        private void ShortcutMenuClickCut(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Copies only when at least one cell is selected. The toolbar's Copy Rule button uses this
        /// handler too.
        /// </summary>
        private void ShortcutMenuClickCopy(object sender, EventArgs e)
        {
            try
            {
                if (this.dgvRulesetManagement.GetCellCount(DataGridViewElementStates.Selected) > 0)
                {
                    System.Windows.Forms.Clipboard.SetDataObject(
                        this.dgvRulesetManagement.GetClipboardContent());
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Any exception from the paste, such as having no row selected or too few values on the
        /// clipboard, is shown as a message.
        /// </summary>
        private void ShortcutMenuClickPaste(object sender, EventArgs e)
        {
            try
            {
                PasteBelneBexRow();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Writes tab-separated clipboard values into the first selected row, with value i going to
        /// column i, and skips the RuleID column so the target keeps its own ID. A target whose
        /// first cell is empty is treated as a new rule: a row is added, the target gets the next
        /// ID, and its values are captured as a pending addition. Otherwise each pasted column is
        /// logged as an edit with its old and new value.
        /// </summary>
        private void PasteBelneBexRow()
        {
            // Example: the clipboard text "3\tabc\t10" splits into "3", "abc" and "10". Columns 1
            // and 2 get "abc" and "10", and the "3" meant for RuleID is dropped.
            IList<string> lstStr = System.Windows.Forms.Clipboard.GetText().Split(new char[] { '\t' });
            // Throws when no whole row is selected.
            int iRowIndex = dgvRulesetManagement.SelectedRows[0].Index;

            BelneBexPasteRowIndex = iRowIndex;
            NewAddedRowIndexOnPaste = iRowIndex;

            bool pasteOnNewRow = dgvRulesetManagement.Rows[iRowIndex].Cells[0].Value == null;
            if (!pasteOnNewRow)
            {
                string belneBexRowID = dgvRulesetManagement.Rows[iRowIndex].Cells[0].Value.ToString();
            }
            else
            {
                int newRuleID = 0;
                // The row just above the blank new row is the last rule, so its ID plus one is the
                // next free ID; for example, a last ID of 7 gives 8.
                newRuleID = Convert.ToInt32(dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 2].Cells["RuleID"].Value);
                newRuleID++;

                // Adding a row raises RowsAdded, which renumbers the row above the added one if
                // newRowNeeded is set. The assignments below then put the intended IDs in place.
                dgvRulesetManagement.Rows.Add();
                dgvRulesetManagement.Rows[iRowIndex].Cells["RuleID"].Value = newRuleID.ToString();
                NewRuleID = newRuleID.ToString();


                // Count - 3 is the rule just above the added row. Its ID is set back to one below
                // the new ID, in case the RowsAdded handler changed it.
                dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 3].Cells["RuleID"].Value = (newRuleID -1).ToString();
            }

            // Earlier logged edits are dropped here, so only the paste's changes remain for the
            // next SaveBelneBex.
            objRuleXAttributeList.Clear();
            foreach (DataGridViewColumn item in dgvRulesetManagement.Columns)
            {
                if (!item.HeaderText.ToUpper().Trim().Equals("RULEID"))
                {
                    if (!pasteOnNewRow)
                    {
                        objBelneBexAtt = new BelneBexAttributeObject();
                        // The old value is taken before the cell is overwritten. ToString on an
                        // empty cell throws, and the caller reports it.
                        objBelneBexAtt.KeyFieldOldValue = dgvRulesetManagement.Rows[BelneBexPasteRowIndex].Cells[item.Index].Value.ToString();
                        objBelneBexAtt.KeyField = dgvRulesetManagement.Rows[BelneBexPasteRowIndex].Cells[item.Index].OwningColumn.HeaderText;
                        objBelneBexAtt.RuleID = dgvRulesetManagement.Rows[BelneBexPasteRowIndex].Cells["RuleID"].Value.ToString();

                        // BelneBexPasteRowIndex equals iRowIndex, so the new value read below
                        // comes from the cell just written.
                        dgvRulesetManagement.Rows[iRowIndex].Cells[item.Index].Value = lstStr[item.Index];

                        objBelneBexAtt.KeyFieldNewValue = dgvRulesetManagement.Rows[BelneBexPasteRowIndex].Cells[item.Index].Value.ToString();
                        objRuleXAttributeList.Add(objBelneBexAtt);
                    }
                    else
                    {

                        dgvRulesetManagement.Rows[iRowIndex].Cells[item.Index].Value = lstStr[item.Index];
                    }
                    
                }
                
            }


            // The paste sets Action itself, so the Save button follows the paste until another row
            // is left.
            if (!pasteOnNewRow)
            {
                Action = BelneBexActionEnum.RULXEDIT;
            }
            else
            {
                Action = BelneBexActionEnum.RULXADD;
                // Stores the pasted row's values under the NewRuleID set above.
                SetRuleXFieldList(NewAddedRowIndexOnPaste);
            }
                

            // Makes the pasted row's last column the current cell and starts editing it.
            dgvRulesetManagement.CurrentCell = dgvRulesetManagement.Rows[iRowIndex].Cells[dgvRulesetManagement.Columns.Count - 1];
            dgvRulesetManagement.BeginEdit(true);
        }
        
        /// <summary>
        /// Captures one row's values as a pending new rule keyed by NewRuleID, so NewRuleID must
        /// already be set for that row. For each column other than RuleID, the definition is read
        /// from row 0 and split on spaces into type and opcode, and the row's own cell supplies the
        /// value.
        /// </summary>
        private void SetRuleXFieldList(int rowIndex)
        {
            try
            {
                objBelneBexFieldList = new Dictionary<string, string>();
                string KeyFieldDataType = string.Empty;
                string KeyFieldOpCode = string.Empty;
                string KeyFieldNewValue = string.Empty;
                string KeyFieldCompleteDef = string.Empty;

                    // One entry is stored per NewRuleID. Leaving the same new row again (Mono's
                    // grid raises RowLeave on every cell move) replaces what was captured.
                    objRuleXFieldList.Remove(this.NewRuleID);

                    foreach (DataGridViewColumn item in dgvRulesetManagement.Columns)
                    {
                        if (!item.HeaderText.ToUpper().Trim().Equals("RULEID"))
                        {
                            // Example: a definition such as "Int (GT)" splits into "Int" and
                            // "(GT)", and the Substring drops the first and last characters to
                            // leave "GT". A definition without a space throws on index 1.
                            KeyFieldCompleteDef = dgvRulesetManagement.Rows[0].Cells[item.HeaderText.Trim()].Value.ToString();
                            IList<string> getKeyFieldDetails = KeyFieldCompleteDef.Split(' ');
                            KeyFieldDataType = getKeyFieldDetails[0];
                            KeyFieldOpCode = getKeyFieldDetails[1].Substring(1,getKeyFieldDetails[1].Length-2);

                            if(dgvRulesetManagement.Rows[rowIndex].Cells[item.HeaderText.Trim()].Value != null)
                            {
                                KeyFieldNewValue = dgvRulesetManagement.Rows[rowIndex].Cells[item.HeaderText.Trim()].Value.ToString();
                            }
                            else
                            {
                                KeyFieldNewValue = string.Empty;
                            }

                            // Each field is stored as "value|type|opcode", keyed by the trimmed
                            // column header. A null cell is stored empty.
                            objBelneBexFieldList.Add(item.HeaderText.Trim(), KeyFieldNewValue + "|" + KeyFieldDataType + "|" + KeyFieldOpCode);
                        }

                    }

                        // The pending new rules collected here are written out by SaveNewBelneBex
                        // through NewRuleXFieldValueList.
                        objRuleXFieldList.Add(this.NewRuleID, objBelneBexFieldList);
            }
            catch (ArgumentNullException ex)
            { 
                // Both handlers rethrow to the caller, where RowLeave and the paste menu handler
                // show the message.
                throw ex;
            }
            catch (Exception ex)
            { 
                throw ex;
            }
        }

        /// <summary>
        /// Logs every column of the paste row, RuleID included, as an edit that carries only the
        /// new value. It leaves the last column's header, value and ID in KeyFieldName,
        /// FieldUpdatedValue and RuleID.
        /// </summary>
        private void SetBelneBexAttributeOnPaste(List<BelneBexAttributeObject> objBelneBexRowValueList)
        {
            objRuleXAttributeList.Clear();
            foreach (DataGridViewColumn item in dgvRulesetManagement.Columns)
            {
                objBelneBexAtt = new BelneBexAttributeObject();
                this.FieldUpdatedValue = dgvRulesetManagement.Rows[BelneBexPasteRowIndex].Cells[item.Index].Value.ToString();
                this.KeyFieldName = dgvRulesetManagement.Rows[BelneBexPasteRowIndex].Cells[item.Index].OwningColumn.HeaderText;
                this.RuleID = dgvRulesetManagement.Rows[BelneBexPasteRowIndex].Cells["RuleID"].Value.ToString();

                objBelneBexAtt.KeyField = KeyFieldName;
                objBelneBexAtt.KeyFieldNewValue = FieldUpdatedValue;
                objBelneBexAtt.RuleID = RuleID;
                objRuleXAttributeList.Add(objBelneBexAtt);
            }
        }

        private void ShortcutMenuClickDelete(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        public event EventHandler OnBelneBexRowRemoved;
        private void ShortcutMenuClickRemoveRow(object sender, EventArgs e)
        {
            try
            {
                // The file renumbers its remaining rules on removal, as the grid does here.
                RemoveBelneBexRow(this.BelneBexFile);
                ReCalculateRuleIDSequence();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Asks for confirmation, then removes rules from the grid and from the file. Selected
        /// whole rows take precedence: their IDs are collected and sent in a single
        /// RemoveBelneBexData call after all of them have been taken out of the grid.
        /// </summary>
        private void RemoveBelneBexRow(string BelneBexFile)
        {
            XMLRecordGenerator objXmlRecord = new XMLRecordGenerator();
            string ruleID = string.Empty;
            List<string> lstRuleIDList = new List<string>();

            DataGridViewSelectedRowCollection selRows = dgvRulesetManagement.SelectedRows;

            if (MessageBox.Show("Are you sure you want to Remove the selected Rule/s?",
                                "Alert",
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                if (selRows != null && selRows.Count > 0)
                {
                    foreach (DataGridViewRow selRow in selRows)
                    {
                        ruleID = selRow.Cells["RuleID"].Value.ToString();
                        lstRuleIDList.Add(ruleID);
                        // Each row is removed by its current index while the selection is being
                        // walked.
                        dgvRulesetManagement.Rows.RemoveAt(selRow.Index);
                    }
                    objXmlRecord.RemoveBelneBexData(BelneBexFile, lstRuleIDList);

                    // The remove button stays off until RowEnter enables it again.
                    toolStripButtonDelRule.Enabled = false;
                }
                else
                {
                    // With no row selected, the last clicked row is used. Index 0, the type row,
                    // and -1, no click, remove nothing.
                    if ((ClickedRowIndex != 0) && (ClickedRowIndex != -1))
                    {
                        ruleID = dgvRulesetManagement.Rows[ClickedRowIndex].Cells["RuleID"].Value.ToString();
                        lstRuleIDList.Add(ruleID);
                        objXmlRecord.RemoveBelneBexData(BelneBexFile, lstRuleIDList);

                        dgvRulesetManagement.Rows.RemoveAt(ClickedRowIndex);
                    }

                }

            }
            else
            {
                return;
            }

            // Raised after any confirmed removal, including when nothing was removed; choosing
            // Cancel returns before it.
            if (OnBelneBexRowRemoved != null)
            {
                OnBelneBexRowRemoved(this, EventArgs.Empty);
            }

        }

        private void toolStripButton1_MouseHover(object sender, EventArgs e)
        {

        }

        private void toolStripButton2_MouseHover(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds the file path from the stored folder and the clicked node's name, loads the
        /// file's rules into the grid, remembers the path as BelneBexFile and shows the file's name
        /// and description. A click on the root leaves the path empty; the loads then fail and
        /// their errors are shown as messages.
        /// </summary>
        private void tvBelneBexFileList_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                string belnebexFile = string.Empty;

                TreeNode tn = FindRootNode(e.Node);
                if (e.Node != tn)
                {
                    belnebexFile = Path.Combine(lblBelneBexPath.Text, e.Node.Text);
                }

                RefreshBelneBexGrid(belnebexFile);
                this.BelneBexFile = belnebexFile;
                PopulateBelneBexInfo(this.BelneBexFile);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Follows Parent links up to the top node; a node with no parent is returned as it is.
        /// </summary>
        private TreeNode FindRootNode(TreeNode treeNode)
        {
            while (treeNode.Parent != null)
            {
                treeNode = treeNode.Parent;
            }
            return treeNode;
        }


        /// <summary>
        /// Reads the file once into a read-only XPathDocument and selects every Rule element under
        /// Types/RuleSetClass/RuleSet. The reader is closed before the navigator is used, which the
        /// in-memory document allows.
        /// </summary>
        private static System.Xml.XPath.XPathNodeIterator GetXMLNodes(string fileName)
        {
            System.Xml.XPath.XPathDocument xpDoc;
            using (XmlReader reader = XmlReader.Create(fileName))
            {
                xpDoc = new System.Xml.XPath.XPathDocument(reader);
            }
            System.Xml.XPath.XPathNavigator navi = xpDoc.CreateNavigator();

            return navi.Select("Types/RuleSetClass/RuleSet/Rule");
        }

        /// <summary>
        /// Returns the rules as a table built by XMLRecordGenerator. On any error the message is
        /// shown and an empty table with no columns is returned.
        /// </summary>
        private DataTable GetDataTableFromSelectedBelneBex(string sBelneBexFile)
        {
            DataTable dtTableOut = new DataTable();

            try
            {
                XMLRecordGenerator objXmlRecord = new XMLRecordGenerator();
                dtTableOut = objXmlRecord.GenerateData(objXmlRecord.GetXMLNodes(sBelneBexFile));

            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
            
            return dtTableOut;
        }

        /// <summary>
        /// Clears the grid and rebuilds its columns, named and captioned after the table's
        /// captions, and its rows from the table. It then makes RuleID read-only and grey, and
        /// styles row 0, the type row, as grey italic, read-only and frozen. A table without a
        /// RuleID column or without rows makes the styling throw, and that is shown as a message
        /// after the grid has already been cleared.
        /// </summary>
        private void RefreshBelneBexGrid(string sBelneBexFile)
        {
            try
            {
                DataTable dtTableOut = GetDataTableFromSelectedBelneBex(sBelneBexFile);
                dgvRulesetManagement.Rows.Clear();
                dgvRulesetManagement.Columns.Clear();

                if (dtTableOut != null)
                {
                    foreach (DataColumn col in dtTableOut.Columns)
                    {
                        dgvRulesetManagement.Columns.Add(col.Caption, col.Caption);

                    }

                    foreach (DataRow dr in dtTableOut.Rows)
                    {
                        // ItemArray fills the cells in column order, so table and grid columns
                        // line up by position.
                        dgvRulesetManagement.Rows.Add(dr.ItemArray);
                    }


                }

                dgvRulesetManagement.Columns["RuleID"].ReadOnly = true;
                dgvRulesetManagement.Columns["RuleID"].CellTemplate.Style.ForeColor = System.Drawing.Color.Gray;
                dgvRulesetManagement.Rows[0].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
                dgvRulesetManagement.Rows[0].DefaultCellStyle.Font = new System.Drawing.Font("Verdana", 8, System.Drawing.FontStyle.Italic);
                dgvRulesetManagement.Rows[0].ReadOnly = true;
                dgvRulesetManagement.Rows[0].Cells[0].Selected = false;
                dgvRulesetManagement.Rows[0].Frozen = true;
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void dgvRulesetManagement_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Remembered for RemoveBelneBexRow's fallback when no whole row is selected; CellEnter
            // also updates it on keyboard moves.
            ClickedRowIndex = e.RowIndex;
        }

        /// <summary>
        /// Starts a new edit entry holding the cell's value from before editing; an empty cell
        /// leaves the old value unset. CellEndEdit completes this same object.
        /// </summary>
        private void dgvRulesetManagement_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            try
            {
                objBelneBexAtt = new BelneBexAttributeObject();
                if (dgvRulesetManagement.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                {
                    this.FieldOldValue = dgvRulesetManagement.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                    objBelneBexAtt.KeyFieldOldValue = this.FieldOldValue;
                }
            }
            catch (ReadOnlyException roEx)
            {
                MessageBox.Show(roEx.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Completes the entry started in CellBeginEdit with the column header, the new value and
        /// the row's rule ID, and appends it, so editing one cell twice logs two entries. A cell
        /// left empty logs nothing, but OnDocumentChanged is raised either way.
        /// </summary>
        private void dgvRulesetManagement_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvRulesetManagement.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
            {
                FieldUpdatedValue = dgvRulesetManagement.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                KeyFieldName = dgvRulesetManagement.Rows[e.RowIndex].Cells[e.ColumnIndex].OwningColumn.HeaderText;
                RuleID = dgvRulesetManagement.Rows[e.RowIndex].Cells["RuleID"].Value.ToString();

                objBelneBexAtt.KeyField = KeyFieldName;
                objBelneBexAtt.KeyFieldNewValue = FieldUpdatedValue;
                objBelneBexAtt.RuleID = RuleID;
                objRuleXAttributeList.Add(objBelneBexAtt);
            }

            if (OnDocumentChanged != null)
            {
                OnDocumentChanged(this, EventArgs.Empty);
            }
        }

        private void dgvRulesetManagement_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            ClickedRowIndex = e.RowIndex;
        }

        private void dgvRulesetManagement_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgvRulesetManagement != null)
            {
                System.Drawing.Point pt = dgvRulesetManagement.CurrentCellAddress;

                // Checks to see if the mouse click is on the currently selected cell.
                // Only one click will then be needed to access the editing mode of the cell.
                // Also checks that this is a left mouse click.
                if ((pt.X == e.ColumnIndex) && (pt.Y == e.RowIndex) &&
                    (e.Button == MouseButtons.Left) && (dgvRulesetManagement.EditMode != DataGridViewEditMode.EditProgrammatically))
                {
                    // Mouse click is on a cell, invoke BeginEdit().
                    dgvRulesetManagement.BeginEdit(true);
                }
            }
        }

        /// <summary>
        /// Checks the typed text against the type named in row 0 of the same column; column 0 and
        /// the grid's blank new row are not checked. Example: "42" in a STRING column and "abc" in
        /// an INT or DOUBLE column are refused, as is "yes" in a BOOLEAN column. Columns whose type
        /// has any other name accept anything.
        /// </summary>
        private void dgvRulesetManagement_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The row error is cleared before every check, so a previously refused value stops
            // blocking saving once it is corrected.
            dgvRulesetManagement.Rows[e.RowIndex].ErrorText = "";
            if (dgvRulesetManagement.Rows[e.RowIndex].IsNewRow) { return; }

            string dataRuleType = dgvRulesetManagement.Rows[0].Cells[e.ColumnIndex].Value.ToString();

            if (e.ColumnIndex != 0)
            {
                if (!string.IsNullOrEmpty(dataRuleType))
                {
                    if (dataRuleType.Trim().ToUpper().StartsWith("STRING") && IsNumeric(e.FormattedValue.ToString()))
                    {
                        // Cancel keeps the focus in the cell until a valid value is entered, and
                        // the row error text is what CheckIfBelneBexGridValidated looks for.
                        e.Cancel = true;
                        dgvRulesetManagement.Rows[e.RowIndex].ErrorText = "Please enter the text value";
                    }
                    else if ((dataRuleType.Trim().ToUpper().StartsWith("INT") || dataRuleType.Trim().ToUpper().StartsWith("DOUBLE"))
                            && !IsNumeric(e.FormattedValue.ToString()))
                    {
                        e.Cancel = true;
                        dgvRulesetManagement.Rows[e.RowIndex].ErrorText = "Please enter the numeric value";
                    }
                    else if (dataRuleType.Trim().ToUpper().StartsWith("BOOLEAN") && !IsBoolean(e.FormattedValue.ToString()))
                    {
                        e.Cancel = true;
                        dgvRulesetManagement.Rows[e.RowIndex].ErrorText = "Please enter the boolean value";
                    }
                    else
                    {
                        e.Cancel = false;
                    }
                }

            }
        }

        /// <summary>
        /// True when the text parses as an Int32 or as a double in the current culture; for
        /// example, "12" passes, while "12a" and an empty string fail.
        /// </summary>
        private bool IsNumeric(string strVal)
        {
            int intNum;
            double num;

            return ((Int32.TryParse(strVal, out intNum)) || (double.TryParse(strVal, out num)));
        }

        /// <summary>
        /// bool.TryParse accepts only "true" or "false", in any letter case and with surrounding
        /// white space, so "1" or "yes" fail.
        /// </summary>
        private bool IsBoolean(string strVal)
        {
            bool boolVal;
            return bool.TryParse(strVal, out boolVal);
        }

        /// <summary>
        /// Warns when IsNewRowValidated is false, but does not stop the focus from leaving.
        /// </summary>
        private void dgvRulesetManagement_Leave(object sender, EventArgs e)
        {
            if (!IsNewRowValidated)
            {
                MessageBox.Show("Please enter all required values before save",
                                "Error Save",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dgvRulesetManagement_MouseDown(object sender, MouseEventArgs e)
        {
            // A right press records the first selected cell before the context menu opens.
            if (e.Button == MouseButtons.Right)
            {
                if (dgvRulesetManagement.SelectedCells.Count > 0)
                {
                    clickedCell = dgvRulesetManagement.SelectedCells[0];
                }
            }
            else
            {
                // Mono's grid raises no RowHeaderMouseClick, so a left click on a row header is
                // handed on from here.
                DataGridView.HitTestInfo hit = dgvRulesetManagement.HitTest(e.X, e.Y);
                if (e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.RowHeader)
                {
                    dgvRulesetManagement_RowHeaderMouseClick(sender, new DataGridViewCellMouseEventArgs(-1, hit.RowIndex, e.X, e.Y, e));
                }
            }
        }

        bool newRowNeeded = false;
        /// <summary>
        /// Flags that a new row is being started and notes its index; RowsAdded then assigns the ID
        /// and clears the flag.
        /// </summary>
        private void dgvRulesetManagement_NewRowNeeded(object sender, DataGridViewRowEventArgs e)
        {
            newRowNeeded = true;
            NewAddedRowIndex = e.Row.Index;
        }
        
        private void dgvRulesetManagement_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // When the new row is left, its values are captured into the pending-add list;
                // the grid's blank new row, passed through after it, holds none.
                if (NewAddedRowIndex == e.RowIndex && !dgvRulesetManagement.Rows[e.RowIndex].IsNewRow)
                {
                    SetRuleXFieldList(NewAddedRowIndex);
                }

                // The added row, or a row whose header reads "OR", is marked for adding rather
                // than editing. Any other row sets the action to edit, so the last row left
                // decides what Save does.
                if (NewAddedRowIndex != -1 && (NewAddedRowIndex == e.RowIndex || Convert.ToString(dgvRulesetManagement.Rows[e.RowIndex].HeaderCell.Value).Trim().ToUpper().Equals("OR")))
                {
                    Action = BelneBexActionEnum.RULXADD;
                }
                else
                {
                    Action = BelneBexActionEnum.RULXEDIT;
                }
            }
            catch (ArgumentNullException ex)
            {

                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The last row is the grid's blank new row. Entering it marks a new row for RowsAdded and
        /// records its index. Remove is enabled only for rule rows, and never for row 0 or the new
        /// row.
        /// </summary>
        private void dgvRulesetManagement_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == dgvRulesetManagement.Rows.Count - 1)
            {
                this.newRowNeeded = true;
                NewAddedRowIndex = e.RowIndex;
                toolStripButtonDelRule.Enabled = false;
            }
            else
            {
                if (e.RowIndex != 0)
                {
                    toolStripButtonDelRule.Enabled = true;
                }
                else
                {
                    toolStripButtonDelRule.Enabled = false;
                }
            }
        }
        
        /// <summary>
        /// When the user starts typing in the blank new row, the grid adds another blank row at
        /// e.RowIndex, so the row being filled is e.RowIndex - 1. That row gets the next ID, which
        /// also becomes NewRuleID. The flag is cleared first, so only one row is numbered per flag.
        /// </summary>
        private void dgvRulesetManagement_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                if (this.newRowNeeded)
                {
                    this.newRowNeeded = false;

                    dgvRulesetManagement.Rows[e.RowIndex - 1].Cells["RuleID"].Value = GetNewRuleID().ToString();
                    NewRuleID = GetNewRuleID().ToString();
                }
            }
            catch (Exception ex)
            { 
                MessageBox.Show(ex.Message); 
            }
            
        }

        /// <summary>
        /// Returns the next ID after the rule two rows above the last row. Example: with rules 1 to
        /// 3 at indexes 1 to 3, the added row at 4 and the blank row at 5, Count is 6, row 3 holds
        /// "3", and 4 is returned.
        /// </summary>
        private int GetNewRuleID()
        {
            int ruleID = 0;
            ruleID = Convert.ToInt32(dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 3].Cells["RuleID"].Value);
            ruleID++;

            return ruleID;
        }

        private void dgvRulesetManagement_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Apart from skipping the new row, this does no checks; cell values are checked in
        /// CellValidating.
        /// </summary>
        private void dgvRulesetManagement_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            try
            {
                if (dgvRulesetManagement.Rows[e.RowIndex].IsNewRow) { return; }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Inserts an empty row without an ID at index 2, just below the first rule row.
            dgvRulesetManagement.Rows.Insert(2);
        }

        /// <summary>
        /// Writes every pending new rule to the file, then resets the add-tracking state and
        /// reloads the grid from the file. If the write throws, the error is shown and the pending
        /// rules stay in place.
        /// </summary>
        private void SaveNewBelneBex(string belneBexFileName)
        {
            try
            {
                XMLRecordGenerator objXmlRecord = new XMLRecordGenerator();
                objXmlRecord.GenerateNewBelneBexData(belneBexFileName, NewRuleXFieldValueList);

                // The pending additions are written: none is left, and the grid shows the file.
                objRuleXFieldList.Clear();
                NewAddedRowIndex = -1;
                newRowNeeded = false;
                RefreshBelneBexGrid(belneBexFileName);
            }
            catch (Exception ex)
            { 
                MessageBox.Show(ex.Message); 
            }
        }

        /// <summary>
        /// Writes the logged edits in RuleXAttributeList through XMLRecordGenerator. Rows whose
        /// first cell is empty, such as the blank new row, do not trigger a write.
        /// </summary>
        private void SaveBelneBex(string belneBexFileName)
        {
            try
            {
                XMLRecordGenerator objXmlRecord;
                foreach(DataGridViewRow row in dgvRulesetManagement.Rows)
                {
                    if (row.Cells[0].Value == null)
                    {
                        
                    }
                    else if (!row.Cells[0].Value.ToString().ToUpper().Trim().Equals("RULEID"))
                    {
                        objXmlRecord = new XMLRecordGenerator();
                        objXmlRecord.UpdateBelneBexData(belneBexFileName, RuleXAttributeList);
                    }
                }
            }
            catch (Exception ex)
            { 
                MessageBox.Show(ex.Message); 
            }
        }



        /// <summary>
        /// Adds a rule row above the blank new row with the next ID, puts "&lt;Value&gt;" in column
        /// 1 and opens that cell for editing. Example: with the last rule at ID 5, the new row gets
        /// "6" and NewRuleID becomes "6".
        /// </summary>
        private void toolStripButtonAddRule_Click(object sender, EventArgs e)
        {
            try
            {
                int ruleID = 0;
                // Set before Rows.Add, so that RowsAdded, which Rows.Add raises, treats the
                // addition as a new rule.
                newRowNeeded = true;

                // This is the blank new row's index, which is where Rows.Add places the added row,
                // so RowLeave later captures that row.
                int newRowIndex = dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 1].Index;
                NewAddedRowIndex = newRowIndex;
                
                ruleID = Convert.ToInt32(dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 2].Cells["RuleID"].Value);
                ruleID++;

                dgvRulesetManagement.Rows.Add();

                dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 2].Cells["RuleID"].Value = ruleID.ToString();
                NewRuleID = ruleID.ToString();

                // RowsAdded, run by Rows.Add while newRowNeeded is set, gave the row above the
                // added one its own ID plus one; this line puts the previous ID back.
                dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 3].Cells["RuleID"].Value = (ruleID-1).ToString();

                dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 3].Selected = false;
                dgvRulesetManagement.Rows[0].Cells[0].Selected = false;

                dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 2].Cells[1].Value = "<Value>";
                

                // Column 1 is the first editable column, since column 0 is the read-only RuleID.
                dgvRulesetManagement.CurrentCell = dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 2].Cells[1];
                dgvRulesetManagement.BeginEdit(true);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void toolStripButtonDelRule_Click(object sender, EventArgs e)
        {
            // Same removal as the context menu's Remove Row, followed by renumbering.
            RemoveBelneBexRow(this.BelneBexFile);
            ReCalculateRuleIDSequence();
        }

        private void toolStripButtonSaveRule_Click(object sender, EventArgs e)
        {
            // Action reflects the last row-leave, paste or OR insert; the other kind of pending
            // change is written too.
            if (Action == BelneBexActionEnum.RULXADD)
            {
                if (CheckIfBelneBexGridValidated())
                {
                    SaveBelneBex(this.BelneBexFile);
                    SaveNewBelneBex(this.BelneBexFile);
                }
                else
                {
                    MessageBox.Show("Please enter all required values before save",
                                            "Error Save",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                if (CheckIfBelneBexGridValidated())
                {
                    SaveBelneBex(this.BelneBexFile);
                    // Additions are written only when some are pending, because Action was left at
                    // edit.
                    if (NewRuleXFieldValueList.Count > 0)
                    {
                        SaveNewBelneBex(this.BelneBexFile);
                    }
                }
                else
                {
                    MessageBox.Show("Please enter all required values before save",
                                            "Error Save",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Scans every cell and stops at the first blocking error; returns true when none is found.
        /// </summary>
        public bool CheckIfBelneBexGridValidated()
        {
            bool gridValidated = true;
            foreach(DataGridViewRow dr in dgvRulesetManagement.Rows)
            {
                foreach (DataGridViewCell col in dr.Cells)
                {
                    // A cell error blocks saving, and so does the row error that cell validation
                    // sets while the refused value is still being edited in this cell.
                    if (col.ErrorText.Length > 0 || (dr.ErrorText.Length > 0 && col.IsInEditMode))
                    {
                        gridValidated = false;
                        break;
                    }
                }
                if (!gridValidated)
                {
                    break;
                }
            }
            return gridValidated;
        }

        /// <summary>
        /// Inserts an empty row below the row whose header was clicked, renumbers, labels the new
        /// row's header OR and treats it as the row being added. Example: with rules 1 to 4 and the
        /// header at index 2 clicked, the new row goes to index 3 with ID 3, the later rules move
        /// to IDs 4 and 5, and NewRuleID becomes "5".
        /// </summary>
        private void lblLnkAddOrCondition_Click(object sender, EventArgs e)
        {
            dgvRulesetManagement.Rows.Insert(clickedRowHeaderIndex + 1);
            ReCalculateRuleIDSequence();
            Action = BelneBexActionEnum.RULXADD;
            dgvRulesetManagement.Rows[clickedRowHeaderIndex+1].HeaderCell.Value = "OR";
            NewAddedRowIndex = clickedRowHeaderIndex + 1;
            // The condition is saved as a new rule under the next free ID, the last one of the
            // renumbered grid.
            NewRuleID = Convert.ToString(dgvRulesetManagement.Rows[dgvRulesetManagement.Rows.Count - 2].Cells["RuleID"].Value);
        }

        /// <summary>
        /// Index of the last row whose header was clicked; the OR link inserts below it. It starts
        /// at 0, the type row.
        /// </summary>
        int clickedRowHeaderIndex = 0;
        /// <summary>
        /// Only rule rows, with an index above 0, enable the OR link; row 0 and the column header
        /// row (-1) disable it.
        /// </summary>
        private void dgvRulesetManagement_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            clickedRowHeaderIndex = e.RowIndex;

            if (clickedRowHeaderIndex > 0)
            {
                lblLnkAddOrCondition.Enabled = true;
            }
            else
            {
                lblLnkAddOrCondition.Enabled = false;
            }
        }

        /// <summary>
        /// Numbers the rows between row 0 and the last row as 1, 2, 3 in grid order, writing into
        /// column 0. Example: five rows give rows 1 to 3 the IDs "1" to "3", and row 0 and row 4
        /// are left unchanged.
        /// </summary>
        private void ReCalculateRuleIDSequence()
        {
            int iRuleID = 0;
            foreach (DataGridViewRow dr in dgvRulesetManagement.Rows)
            {
                if ((dr.Index != 0) && dr.Index != dgvRulesetManagement.Rows.Count - 1)
                {
                    dr.Cells[0].Value = Convert.ToString(iRuleID + 1);
                    iRuleID ++;
                }
            }

        }
    }
}
