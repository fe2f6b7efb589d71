namespace ElviNor.BizRuleCreator
{
    partial class frmBelneBexAdminDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBelneBexAdminDialog));
            this.tvBelneBexFileList = new System.Windows.Forms.TreeView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panelBelneBexInfo = new System.Windows.Forms.Panel();
            this.txtBelneBexDesc = new System.Windows.Forms.Label();
            this.txtBelneBexName = new System.Windows.Forms.Label();
            this.lblBelneBexDesc = new System.Windows.Forms.Label();
            this.lblBelneBexName = new System.Windows.Forms.Label();
            this.lblLinkShowBelneBexFileDialog = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dgvRulesetManagement = new System.Windows.Forms.DataGridView();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.toolStripHeaderMenu = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddRule = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelRule = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveRule = new System.Windows.Forms.ToolStripButton();
            this.lblBelneBexPath = new System.Windows.Forms.Label();
            this.lblPathCaption = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.lblLnkAddOrCondition = new System.Windows.Forms.Label();
            this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.groupBox1.SuspendLayout();
            this.panelBelneBexInfo.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRulesetManagement)).BeginInit();
            this.toolStripHeaderMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvBelneBexFileList
            // 
            this.tvBelneBexFileList.Location = new System.Drawing.Point(6, 15);
            this.tvBelneBexFileList.Name = "tvBelneBexFileList";
            this.tvBelneBexFileList.Size = new System.Drawing.Size(184, 302);
            this.tvBelneBexFileList.TabIndex = 0;
            this.tvBelneBexFileList.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvBelneBexFileList_NodeMouseClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panelBelneBexInfo);
            this.groupBox1.Controls.Add(this.lblLinkShowBelneBexFileDialog);
            this.groupBox1.Controls.Add(this.tvBelneBexFileList);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(12, 37);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(199, 507);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "BelneBex List";
            // 
            // panelBelneBexInfo
            // 
            this.panelBelneBexInfo.Controls.Add(this.txtBelneBexDesc);
            this.panelBelneBexInfo.Controls.Add(this.txtBelneBexName);
            this.panelBelneBexInfo.Controls.Add(this.lblBelneBexDesc);
            this.panelBelneBexInfo.Controls.Add(this.lblBelneBexName);
            this.panelBelneBexInfo.Location = new System.Drawing.Point(6, 323);
            this.panelBelneBexInfo.Name = "panelBelneBexInfo";
            this.panelBelneBexInfo.Size = new System.Drawing.Size(184, 181);
            this.panelBelneBexInfo.TabIndex = 2;
            // 
            // txtBelneBexDesc
            // 
            this.txtBelneBexDesc.AutoSize = true;
            this.txtBelneBexDesc.Location = new System.Drawing.Point(6, 113);
            this.txtBelneBexDesc.Name = "txtBelneBexDesc";
            this.txtBelneBexDesc.Size = new System.Drawing.Size(35, 13);
            this.txtBelneBexDesc.TabIndex = 3;
            this.txtBelneBexDesc.Text = "label2";
            // 
            // txtBelneBexName
            // 
            this.txtBelneBexName.AutoSize = true;
            this.txtBelneBexName.Location = new System.Drawing.Point(6, 27);
            this.txtBelneBexName.Name = "txtBelneBexName";
            this.txtBelneBexName.Size = new System.Drawing.Size(35, 13);
            this.txtBelneBexName.TabIndex = 2;
            this.txtBelneBexName.Text = "label1";
            // 
            // lblBelneBexDesc
            // 
            this.lblBelneBexDesc.AutoSize = true;
            this.lblBelneBexDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBelneBexDesc.Location = new System.Drawing.Point(3, 96);
            this.lblBelneBexDesc.Name = "lblBelneBexDesc";
            this.lblBelneBexDesc.Size = new System.Drawing.Size(105, 13);
            this.lblBelneBexDesc.TabIndex = 1;
            this.lblBelneBexDesc.Text = "Ruke Description";
            // 
            // lblBelneBexName
            // 
            this.lblBelneBexName.AutoSize = true;
            this.lblBelneBexName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBelneBexName.Location = new System.Drawing.Point(3, 10);
            this.lblBelneBexName.Name = "lblBelneBexName";
            this.lblBelneBexName.Size = new System.Drawing.Size(69, 13);
            this.lblBelneBexName.TabIndex = 0;
            this.lblBelneBexName.Text = "Rule Name";
            // 
            // lblLinkShowBelneBexFileDialog
            // 
            this.lblLinkShowBelneBexFileDialog.AutoSize = true;
            this.lblLinkShowBelneBexFileDialog.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLinkShowBelneBexFileDialog.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLinkShowBelneBexFileDialog.ForeColor = System.Drawing.Color.Blue;
            this.lblLinkShowBelneBexFileDialog.Location = new System.Drawing.Point(102, 1);
            this.lblLinkShowBelneBexFileDialog.Name = "lblLinkShowBelneBexFileDialog";
            this.lblLinkShowBelneBexFileDialog.Size = new System.Drawing.Size(92, 13);
            this.lblLinkShowBelneBexFileDialog.TabIndex = 1;
            this.lblLinkShowBelneBexFileDialog.Text = "Select BelneBex File/s";
            this.lblLinkShowBelneBexFileDialog.Click += new System.EventHandler(this.lblLinkShowBelneBexFileDialog_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblLnkAddOrCondition);
            this.groupBox2.Controls.Add(this.dgvRulesetManagement);
            this.groupBox2.Location = new System.Drawing.Point(215, 35);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(880, 509);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Ruleset Management Panel";
            // 
            // dgvRulesetManagement
            // 
            this.dgvRulesetManagement.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRulesetManagement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvRulesetManagement.Location = new System.Drawing.Point(3, 16);
            this.dgvRulesetManagement.Name = "dgvRulesetManagement";
            this.dgvRulesetManagement.Size = new System.Drawing.Size(874, 490);
            this.dgvRulesetManagement.TabIndex = 0;
            this.dgvRulesetManagement.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvRulesetManagement_CellBeginEdit);
            this.dgvRulesetManagement.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRulesetManagement_CellClick);
            this.dgvRulesetManagement.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRulesetManagement_CellEndEdit);
            this.dgvRulesetManagement.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRulesetManagement_CellEnter);
            this.dgvRulesetManagement.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvRulesetManagement_CellMouseClick);
            this.dgvRulesetManagement.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvRulesetManagement_CellValidating);
            this.dgvRulesetManagement.NewRowNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgvRulesetManagement_NewRowNeeded);
            this.dgvRulesetManagement.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRulesetManagement_RowEnter);
            this.dgvRulesetManagement.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvRulesetManagement_RowHeaderMouseClick);
            this.dgvRulesetManagement.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRulesetManagement_RowLeave);
            this.dgvRulesetManagement.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvRulesetManagement_RowsAdded);
            this.dgvRulesetManagement.RowValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRulesetManagement_RowValidated);
            this.dgvRulesetManagement.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvRulesetManagement_RowValidating);
            this.dgvRulesetManagement.Leave += new System.EventHandler(this.dgvRulesetManagement_Leave);
            this.dgvRulesetManagement.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvRulesetManagement_MouseDown);
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.FileName = "openFileDialog1";
            // 
            // toolStripHeaderMenu
            // 
            this.toolStripHeaderMenu.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.toolStripHeaderMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddRule,
            this.toolStripButtonDelRule,
            this.toolStripButtonSaveRule,
            this.toolStripButtonCopy});
            this.toolStripHeaderMenu.Location = new System.Drawing.Point(0, 0);
            this.toolStripHeaderMenu.Name = "toolStripHeaderMenu";
            this.toolStripHeaderMenu.Size = new System.Drawing.Size(1097, 25);
            this.toolStripHeaderMenu.TabIndex = 3;
            this.toolStripHeaderMenu.Text = "toolStrip1";
            // 
            // toolStripButtonAddRule
            // 
            this.toolStripButtonAddRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAddRule.Image")));
            this.toolStripButtonAddRule.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddRule.Name = "toolStripButtonAddRule";
            this.toolStripButtonAddRule.Size = new System.Drawing.Size(75, 22);
            this.toolStripButtonAddRule.Text = "Add Rule";
            this.toolStripButtonAddRule.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripButtonAddRule.Click += new System.EventHandler(this.toolStripButtonAddRule_Click);
            // 
            // toolStripButtonDelRule
            // 
            this.toolStripButtonDelRule.Enabled = false;
            this.toolStripButtonDelRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelRule.Image")));
            this.toolStripButtonDelRule.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripButtonDelRule.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelRule.Name = "toolStripButtonDelRule";
            this.toolStripButtonDelRule.Size = new System.Drawing.Size(96, 22);
            this.toolStripButtonDelRule.Text = "Remove Rule";
            this.toolStripButtonDelRule.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripButtonDelRule.Click += new System.EventHandler(this.toolStripButtonDelRule_Click);
            // 
            // toolStripButtonSaveRule
            // 
            this.toolStripButtonSaveRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSaveRule.Image")));
            this.toolStripButtonSaveRule.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripButtonSaveRule.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveRule.Name = "toolStripButtonSaveRule";
            this.toolStripButtonSaveRule.Size = new System.Drawing.Size(77, 22);
            this.toolStripButtonSaveRule.Text = "Save Rule";
            this.toolStripButtonSaveRule.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripButtonSaveRule.Click += new System.EventHandler(this.toolStripButtonSaveRule_Click);
            // 
            // lblBelneBexPath
            // 
            this.lblBelneBexPath.AutoSize = true;
            this.lblBelneBexPath.Location = new System.Drawing.Point(103, 564);
            this.lblBelneBexPath.Name = "lblBelneBexPath";
            this.lblBelneBexPath.Size = new System.Drawing.Size(35, 13);
            this.lblBelneBexPath.TabIndex = 4;
            this.lblBelneBexPath.Text = "label1";
            // 
            // lblPathCaption
            // 
            this.lblPathCaption.AutoSize = true;
            this.lblPathCaption.Location = new System.Drawing.Point(17, 564);
            this.lblPathCaption.Name = "lblPathCaption";
            this.lblPathCaption.Size = new System.Drawing.Size(80, 13);
            this.lblPathCaption.TabIndex = 5;
            this.lblPathCaption.Text = "Physical Path : ";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(979, 564);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblLnkAddOrCondition
            // 
            this.lblLnkAddOrCondition.AutoSize = true;
            this.lblLnkAddOrCondition.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLnkAddOrCondition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLnkAddOrCondition.ForeColor = System.Drawing.Color.Blue;
            this.lblLnkAddOrCondition.Location = new System.Drawing.Point(785, 2);
            this.lblLnkAddOrCondition.Name = "lblLnkAddOrCondition";
            this.lblLnkAddOrCondition.Size = new System.Drawing.Size(92, 13);
            this.lblLnkAddOrCondition.TabIndex = 7;
            this.lblLnkAddOrCondition.Text = "Add OR Condition";
            this.lblLnkAddOrCondition.Click += new System.EventHandler(this.lblLnkAddOrCondition_Click);
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCopy.Image")));
            this.toolStripButtonCopy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Size = new System.Drawing.Size(81, 22);
            this.toolStripButtonCopy.Text = "Copy Rule";
            this.toolStripButtonCopy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripButtonCopy.Click += new System.EventHandler(this.ShortcutMenuClickCopy);
            // 
            // frmBelneBexAdminDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1097, 586);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblPathCaption);
            this.Controls.Add(this.lblBelneBexPath);
            this.Controls.Add(this.toolStripHeaderMenu);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "frmBelneBexAdminDialog";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.frmBelneBexAdminDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelBelneBexInfo.ResumeLayout(false);
            this.panelBelneBexInfo.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRulesetManagement)).EndInit();
            this.toolStripHeaderMenu.ResumeLayout(false);
            this.toolStripHeaderMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TreeView tvBelneBexFileList;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dgvRulesetManagement;
        private System.Windows.Forms.Label lblLinkShowBelneBexFileDialog;
        private System.Windows.Forms.OpenFileDialog dlgOpenFile;
        private System.Windows.Forms.ToolStrip toolStripHeaderMenu;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddRule;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelRule;
        private System.Windows.Forms.Label lblBelneBexPath;
        private System.Windows.Forms.Label lblPathCaption;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveRule;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel panelBelneBexInfo;
        private System.Windows.Forms.Label lblBelneBexDesc;
        private System.Windows.Forms.Label lblBelneBexName;
        private System.Windows.Forms.Label txtBelneBexDesc;
        private System.Windows.Forms.Label txtBelneBexName;
        private System.Windows.Forms.Label lblLnkAddOrCondition;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
    }
}
