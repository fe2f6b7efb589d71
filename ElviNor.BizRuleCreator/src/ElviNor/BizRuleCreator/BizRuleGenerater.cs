/*
 * A Windows Forms dialog that builds a new ruleset XML file and a matching generated class from a
 * field mapping, or updates an existing ruleset file. In create mode the fields come from an Excel
 * worksheet or from a tab-separated range pasted into a second grid. Each source column becomes a
 * row in the mapping grid, where the user sets the XML name, direction, data type and the exclude,
 * derived and allow-null flags. On Generate, the source DataSet's column names are rewritten into
 * pipe-joined descriptors; BizRuleMapper then writes the XML and ClassGenerator writes the class
 * file. In update mode the grid is filled from an existing file's Field nodes, and its Rule nodes
 * are reloaded into a table and handed to BizRuleMapper. DialogOpeningMode selects the path for
 * Load and Generate, and OnRuleXGenerated or OnRuleXUpdated is raised just before the form closes.
 */
namespace ElviNor.BizRuleCreator
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using System.IO;
    using EnvDTE90;
    using EnvDTE80;
    using EnvDTE;
    using Microsoft.VisualStudio.Shell.Interop;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Callers configure the form through its properties after construction and before showing it.
    /// DialogOpeningMode, BelneBexFileNameForUpdate, ExistingBelneBexFileList and
    /// SelectedProjectType are read by the Load and Generate handlers, not by the constructor.
    /// </summary>
    public class BizRuleGenerater : Form
    {
        // Visual Studio interface

        private BizRuleXVS2010Package myPackage;
        private GroupBox groupBox1;
        private Button btnBrowse;
        private TextBox txtExcelPath;
        private GroupBox groupBox2;
        private Button btnGenerate;
        private Button btnCancel;
        private IContainer components = null;
        private ProgressBar progressBar1;
        /// <summary>
        /// Raised with empty arguments once a new set's XML and class file are written, just before
        /// the form shows its confirmation and closes.
        /// </summary>
        public event EventHandler OnRuleXGenerated;
        /// <summary>
        /// Raised after an update, with arguments built from the full path of the updated file.
        /// </summary>
        public event BelneBexEventHandler OnRuleXUpdated;
        private DataGridView dgvBizRuleMapper;
        private Label label2;
        private Button button1;
        private TextBox txtAttributeFileName;
        /// <summary>
        /// Created once in the constructor and kept for the form's life; it reads worksheets into a
        /// DataSet and writes or updates the ruleset XML.
        /// </summary>
        private BizRuleMapper objBizRuleMapper = null;
        private ClassGenerator objClassGen = null;
        private ExcelObject objExcel = null;
        /// <summary>
        /// Create-mode field source, whose first table's columns are the fields. ReadExcelFile
        /// replaces it, or a refresh from the paste tab refills it, and at generate time its column
        /// names are renamed in place.
        /// </summary>
        private DataSet dsExcelAtt = null;
        private Label label1;
        private TextBox txtOutputDir;
        private Label label3;
        private TextBox txtRulesetFileName;
        private Panel errPanel;
        private Label label4;
        private ComboBox cboSheetName;
        private FolderBrowserDialog fDialog;
        private OpenFileDialog dlgOpenFile;
        private Label errLabel;
        private string strSystemRoot = Environment.GetEnvironmentVariable("SystemRoot");
        private string strNameSpace, strClassName, strClassNameForUpdate, strOutputAttributeFileName, strOutputDir, strActiveSolutionFullName, strRulesetFileName;
        private Label label5;
        private TabControl tabOption;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private GroupBox groupBox3;
        private DataGridView dgvExcelRangeCopy;
        private Label lnkRefreshSchema;
        private Label label6;
        private TextBox txtRulesetDesc;
        private Label label7;
        private TextBox txtRulesetName;
        private string strSelectedProjectType;
        private int dlgOpenMode;
        private string strBelneBexFileNameForUpdate;
        private List<string> lstExistingBelneBexFile;

        public delegate void BelneBexEventHandler(object sender, BelneBexEventArgs args);

        /// <summary>
        /// 0 means fields come from the Excel file tab and 1 means they come from the pasted range.
        /// The tab switch handler sets it, and the refresh link reads it to choose the source.
        /// </summary>
        private int iRuleInputOption = 0;

        /// <summary>
        /// Both prefixes hold the same text. SetBelneBexFileNameAfterValidation tests every entry
        /// against the ruleset prefix, but cuts class numbers using the class prefix.
        /// </summary>
        private const string belneBexFileNamePrefix = "BelneBexItem";
        private const string belneBexAttributeClassNamePrefix = "BelneBexItem";
        /// <summary>
        /// Fixed folder, created on demand. Generated XML goes here in both modes, and in create
        /// mode it is also shown as the output path.
        /// </summary>
        private const string tempOutputDir = @"C:\Windows\Temp\BizRuleGen";
        private const string xsdFileName = "XmlRuleSetSchema.xsd";

        #region Properties

        public int iRuleSelectionOption
        {
            get { return iRuleInputOption; }
            set { iRuleInputOption = value; }
        }

        public string NameSpace
        {
            get { return strNameSpace; }
            set { strNameSpace = value; }
        }

        public string ClassName
        {
            get { return strClassName; }
            set { strClassName = value; }
        }

        public string ClassNameForUpdate
        {
            // Filled from the RuleSetClass name attribute when the update grid loads. Generate in
            // update mode passes it on as the class name.
            get { return strClassNameForUpdate; }
            set { strClassNameForUpdate = value; }
        }

        public string OutputAttributeFileName
        {
            get { return strOutputAttributeFileName; }
            set { strOutputAttributeFileName = value; }
        }

        public string OutputDir
        {
            get { return strOutputDir; }
            set { strOutputDir = value; }
        }

        public string ActiveSolutionFullName
        {
            get { return strActiveSolutionFullName; }
            set { strActiveSolutionFullName = value; }
        }

        public string RulesetFileName
        {
            get { return strRulesetFileName; }
            set { strRulesetFileName = value; }
        }

        public string SelectedProjectType
        {
            // ".csproj", ".vbproj" and ".jsproj" pick the .cs, .vb and .js extensions for the
            // generated class, and any other text gives .cs. It must not be null, because
            // GenerateAttributeClass calls Equals on it.
            get { return strSelectedProjectType; }
            set { strSelectedProjectType = value; }
        }

        /// <summary>
        /// 0 creates a new set and 1 updates BelneBexFileNameForUpdate. Must be set before the form
        /// loads.
        /// </summary>
        public int DialogOpeningMode
        {
            get { return dlgOpenMode; }
            set { dlgOpenMode = value; }
        }

        public string BelneBexFileNameForUpdate
        {
            // Full path of the file to update. Load reads the grid and text boxes from it, and
            // Generate passes it to UpdateExistingBelneBexSet.
            get { return strBelneBexFileNameForUpdate; }
            set { strBelneBexFileNameForUpdate = value; }
        }

        /// <summary>
        /// Bare file names, matched from their first character against "BelneBexItem".
        /// </summary>
        public List<string> ExistingBelneBexFileList
        {
            get { return lstExistingBelneBexFile; }
            set { lstExistingBelneBexFile = value; }
        }

        #endregion Public Properties
        /// <summary>
        /// DialogOpeningMode still holds its default 0 here, since a caller can only assign it
        /// after construction. The create-mode defaults are therefore applied every time, and Load
        /// replaces them when the mode is 1.
        /// </summary>
        public BizRuleGenerater()
        {
            InitializeComponent();
            objBizRuleMapper = new BizRuleMapper();
            dsExcelAtt = new DataSet();

            if (DialogOpeningMode == 0)
            {
                txtOutputDir.Text = tempOutputDir;
                SetInitialBelneBexFileNames();
            }
            else
            {
                if (DialogOpeningMode == 1)
                {
                    tabOption.TabPages.RemoveAt(1);
                }
            }

            tabOption.TabIndexChanged += new System.EventHandler(this.tabOption_TabIndexChanged);

        } // Constructor

        #region BizRule Event Handlers
        private void dgvBizRuleMapper_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Replaces the designer's placeholder text with number-1 names. Setting the ruleset box
        /// also copies its text into the class box through that box's TextChanged handler, so both
        /// end up equal.
        /// </summary>
        private void SetInitialBelneBexFileNames()
        {
            int iMaxFileCount = 1;

            txtAttributeFileName.Text = belneBexAttributeClassNamePrefix + iMaxFileCount;
            txtRulesetFileName.Text = belneBexFileNamePrefix + iMaxFileCount;

        }
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            ExecuteExcelFileDialog();
        }

        /// <summary>
        /// Shows a separate dialog rooted at a fixed drive and only copies the chosen path into the
        /// text box. It does not open the workbook or fill the sheet list.
        /// </summary>
        private void PrepareFileDialog()
        {
            try
            {
                // Note that the Filter information is assigned before the filename and the files of that type.
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Open Excel File";
                dlg.Filter = "xls Files|*.xls|xlsx Files|*.XLS";
                dlg.InitialDirectory = @"K:\";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtExcelPath.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens the chosen workbook through ExcelObject and lists its sheet names. Selecting the
        /// first sheet is what starts loading the mapping grid.
        /// </summary>
        private void ExecuteExcelFileDialog()
        {
            try
            {
                string strExcelPath = string.Empty;
                dlgOpenFile.Filter = "Excel File(*.xls)|*.xls";
                if (dlgOpenFile.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                strExcelPath = dlgOpenFile.FileName;
                objExcel = new ExcelObject(strExcelPath, false);
                txtExcelPath.Text = strExcelPath;
                string[] strSheets = objExcel.GetExcelSheetNames();
                cboSheetName.Items.Clear();
                cboSheetName.Items.AddRange(strSheets);
                // Items.Clear resets the selection to -1, so setting 0 always counts as a change
                // and fires cboSheetName_SelectedIndexChanged, which fills the mapping grid.
                cboSheetName.SelectedIndex = 0;
            }
            catch (System.ArgumentOutOfRangeException)
            {
                // Reached when the workbook has no sheets, because setting SelectedIndex to 0 on
                // an empty list throws ArgumentOutOfRangeException. The path is cleared so the
                // user picks another file.
                txtExcelPath.Text = "";
                MessageBox.Show("You must select an BelneBex Excel file");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
         }

        private void PrepareMappingAttributes()
        {
            List<string> inputControlList = new List<string>();
            List<string> outputControlList = new List<string>();
            DataTable dt = new DataTable();
            dt = objBizRuleMapper.GetAttributesForMapping(inputControlList, outputControlList);
        }

        /// <summary>
        /// Proposes the next free names from ExistingBelneBexFileList. Entries must be bare file names
        /// starting with "BelneBexItem". Names ending in ".belnebex" feed the ruleset number and all others
        /// feed the class number. Each number is the digits between the prefix and the first dot.
        /// For example, "BelneBexItem3.belnebex" and "BelneBexItem5.cs" give BelneBexItem4 and BelneBexItem6. A null or
        /// empty list gives BelneBexItem1 for both.
        /// </summary>
        private void SetBelneBexFileNameAfterValidation()
        {
            string strRulesetFileName = txtRulesetFileName.Text;
            string strAttributeFileName = txtAttributeFileName.Text;
            int iFileNameNumber = 0,iAttribNameNumber = 0,iCurrAttribNum=0,iCurrFileNum=0;

            if (ExistingBelneBexFileList != null && ExistingBelneBexFileList.Count > 0)
            {
                foreach (string strExistBelneBexFile in ExistingBelneBexFileList)
                {
                    if (strExistBelneBexFile.EndsWith(".belnebex"))
                    {
                        int iDotIndex = strExistBelneBexFile.IndexOf('.');
                        // An entry shorter than the prefix makes Substring throw
                        // ArgumentOutOfRangeException. Text between the prefix and the first dot
                        // that is not digits makes Convert.ToInt32 throw FormatException, as with
                        // "BelneBexItemA.belnebex". Either exception leaves this method.
                        if (strExistBelneBexFile.Substring(0, belneBexFileNamePrefix.Length).Equals(belneBexFileNamePrefix))
                        {
                            iCurrFileNum = Convert.ToInt32(strExistBelneBexFile.Substring(belneBexFileNamePrefix.Length, iDotIndex - belneBexFileNamePrefix.Length));
                            if (iCurrFileNum > iFileNameNumber)
                            {
                                iFileNameNumber = iCurrFileNum;
                            }
                        }
                    }
                    else
                    {
                        // Every entry not ending in ".belnebex" is counted as a class file. An
                        // entry with no dot gets IndexOf -1, which gives a negative Substring
                        // length and throws.
                        int iDotIndex = strExistBelneBexFile.IndexOf('.');
                        if (strExistBelneBexFile.Substring(0, belneBexFileNamePrefix.Length).Equals(belneBexFileNamePrefix))
                        {
                            
                            iCurrAttribNum = Convert.ToInt32(strExistBelneBexFile.Substring(belneBexAttributeClassNamePrefix.Length, iDotIndex - belneBexAttributeClassNamePrefix.Length));
                            if (iCurrAttribNum > iAttribNameNumber)
                            {
                                iAttribNameNumber = iCurrAttribNum;
                            }
                            
                        }
                    }
                }                
            }

            // The highest number found plus one. When nothing matched, both counters stay 0 and
            // become 1.
            iFileNameNumber = iFileNameNumber + 1;
            iAttribNameNumber = iAttribNameNumber + 1;

            // Assigning the ruleset box first fires its TextChanged handler, which copies the
            // ruleset name into the class box. The next line then overwrites the class box with
            // its own number, so the two can differ, for example BelneBexItem4 and BelneBexItem6.
            txtRulesetFileName.Text = belneBexFileNamePrefix + iFileNameNumber;
            txtAttributeFileName.Text = belneBexAttributeClassNamePrefix + iAttribNameNumber;
        }
        private void AddNewBelneBexSet()
        {
            // Needs dsExcelAtt to hold at least one table, which happens only after the mapping
            // grid was loaded from a sheet or a refreshed paste. Otherwise Tables[0] throws and
            // Generate shows the error in errLabel.
            OutputAttributeFileName = txtAttributeFileName.Text.Trim();
            RulesetFileName = txtRulesetFileName.Text.Trim();
            OutputDir = txtOutputDir.Text;
            CreateTempDirForOutput();
            CopyXSDFile(xsdFileName);
            ClassName = txtAttributeFileName.Text.Trim();
            // Must run before the loop below. It renames dsExcelAtt's columns in place, adding the
            // pipe-joined descriptors and the "exclude_" prefix that the loop reads.
            GenerateFinalXML(string.Empty, ClassName);

            List<string> lstPropViewName = new List<string>();
            foreach (DataColumn excelColumn in dsExcelAtt.Tables[0].Columns)
            {
                // Upper-casing lets the lowercase "exclude_" prefix match. Substring(0, 8) needs
                // every column name to be at least eight characters long, which renamed columns
                // meet, for example "A|Input|int|NotDerived|NullAllowed".
                if (!excelColumn.ColumnName.Trim().ToUpper().Substring(0,8).Equals("EXCLUDE_"))
                {
                    // DataColumn.Caption falls back to ColumnName when no caption was set, so it
                    // normally holds the renamed descriptor. GenerateAttributeClass splits it on
                    // '|' and reads the name, direction and type.
                    lstPropViewName.Add(excelColumn.Caption);
                }
            }
            GenerateAttributeClass(lstPropViewName, SelectedProjectType);

            btnCancel.Text = "Finish";
            if (OnRuleXGenerated != null)
            {
                // Invokes the delegates.
                OnRuleXGenerated(this, EventArgs.Empty);
            }
            // Handlers of OnRuleXGenerated run while the form is still open; the grid is cleared
            // and the form closes only after they return.
            dgvBizRuleMapper.Rows.Clear();
            MessageBox.Show("BelneBex Item successfully created.");
            this.Close();
        }

        /// <summary>
        /// Turns each data row of the edited grid into an attribute. The last row is skipped as the
        /// placeholder that AllowUserToAddRows adds. For example, a grid with three fields plus the
        /// placeholder has Count 4, so three attributes are returned and the fourth row is skipped
        /// once the counter reaches 3.
        /// </summary>
        private IList<BelneBexAttribute> PrepareFinalListFromBelneBexForUpdate(DataGridView dgvBelneBexForUpdate)
        {            
            IList<BelneBexAttribute> objBelneBexList = new List<BelneBexAttribute>();
            int iRecordCount = 0;

            foreach (DataGridViewRow gridRow in dgvBelneBexForUpdate.Rows)
            {
                // Last row is always blank and should be ignored
                if (iRecordCount != (dgvBelneBexForUpdate.Rows.Count-1))
                {
                    BelneBexAttribute objBelneBex = new BelneBexAttribute();

                    // Cells are read by column name. A null cell in a kept row throws
                    // NullReferenceException, which ends the update and surfaces in errLabel.
                    objBelneBex.BelneBexFieldName = gridRow.Cells["xMLFields"].Value.ToString();
                    objBelneBex.BelneBexFieldDataType = gridRow.Cells["DataType"].Value.ToString();
                    objBelneBex.BelneBexFieldDirection = gridRow.Cells["Direction"].Value.ToString();
                    objBelneBexList.Add(objBelneBex);
                    iRecordCount++;
                }
            }

            return objBelneBexList;
        }

        /// <summary>
        /// Reads the ruleset name, description and class name from attributes of the Types root. A
        /// missing node makes SelectSingleNode return null, so .Value throws
        /// NullReferenceException, which PopulateControlForUpdate shows in a message box.
        /// </summary>
        private RulesetObject PrepareListFromRulesetForUpdate(string strBelneBexFile)
        {
            RulesetObject objRuleset = new RulesetObject();

            XmlDocument objXmlDoc = new XmlDocument();
            // A null resolver stops XmlDocument from fetching any external DTD or entity while
            // loading.
            objXmlDoc.XmlResolver = null;
            objXmlDoc.Load(strBelneBexFile);
            // Extract the Ruleset Name
            objRuleset.RulesetName = objXmlDoc.SelectSingleNode(@"/Types/RuleSetName/@text").Value;
            objRuleset.RulesetDescription = objXmlDoc.SelectSingleNode(@"/Types/RuleSetDescription/@text").Value;
            objRuleset.RulesetAttributeClassName = objXmlDoc.SelectSingleNode(@"/Types/RuleSetClass/@name").Value;
            // Only the bare file name is kept for display; Load keeps the full path in
            // BelneBexFileNameForUpdate.
            objRuleset.RulesetFileName = Path.GetFileName(strBelneBexFile);

            return objRuleset;
        }

        private IList<BelneBexAttribute> PrepareListFromBelneBexForUpdate(string strBelneBexFile)
        {
            // Reads each Field declaration into an attribute for the update grid. As a side effect
            // it stores the class name in ClassNameForUpdate, which Generate passes on later.
            XmlDocument objXmlDoc = new XmlDocument();
            objXmlDoc.XmlResolver = null;
            objXmlDoc.Load(strBelneBexFile);

            // Retreive the class name for update
            ClassNameForUpdate = objXmlDoc.SelectSingleNode(@"/Types/RuleSetClass/@name").Value;

            IList<BelneBexAttribute> lstBelneBexAttribute = new List<BelneBexAttribute>();
            
            // The path has no leading slash but is evaluated from the document node, so it reaches
            // the same Types root as the absolute paths above.
            XmlNodeList objFieldList = objXmlDoc.SelectNodes("Types/RuleSetClass/Declaration/Fields/Field");
            foreach (XmlNode objXNode in objFieldList)
            {
                BelneBexAttribute objBelneBexAtt = new BelneBexAttribute();
                objBelneBexAtt.BelneBexFieldName = objXNode.Attributes["name"].InnerText;
                objBelneBexAtt.BelneBexFieldDataType = objXNode.Attributes["type"].InnerText;
                objBelneBexAtt.BelneBexFieldDirection = objXNode.Attributes["direction"].InnerText;
                // Both flags compare trimmed, upper-cased text, so "Derived" and "derived" give
                // true and "NotDerived" gives false. Likewise "True" gives true for allownull.
                // Each Field must carry all five attributes, or the indexer returns null and
                // InnerText throws.
                if (objXNode.Attributes["derived"].InnerText.Trim().ToUpper().Equals("DERIVED"))
                {
                    objBelneBexAtt.IsDerived = true;
                }
                else
                {
                    objBelneBexAtt.IsDerived = false;
                }

                if (objXNode.Attributes["allownull"].InnerText.Trim().ToUpper().Equals("TRUE"))
                {
                    objBelneBexAtt.IsAllowedNull = true;
                }
                else
                {
                    objBelneBexAtt.IsAllowedNull = false;
                }
                lstBelneBexAttribute.Add(objBelneBexAtt);

            }

            return lstBelneBexAttribute;
        }


        /// <summary>
        /// strBelneBexFileName is the full path of the existing file and strBelneBexClassName the class
        /// read from it. RulesetFileName must be set before GenerateFinalXML, which reloads the
        /// file through it.
        /// </summary>
        private void UpdateExistingBelneBexSet(string strBelneBexFileName,string strBelneBexClassName)
        {
            RulesetFileName = strBelneBexFileName.Trim();
            OutputDir = txtOutputDir.Text;
            CreateTempDirForOutput();
            CopyXSDFile(xsdFileName);
            // ClassName is set to the full path here. The class name read from the file travels
            // separately as strBelneBexClassName and becomes RulesetAttributeClassName.
            ClassName = strBelneBexFileName.Trim();
            GenerateFinalXML(strBelneBexFileName,strBelneBexClassName);

            btnCancel.Text = "Finish";
            if (OnRuleXUpdated != null)
            {
                // Subscribers receive the full path passed in, not the bare file name shown in the
                // ruleset box.
                BelneBexEventArgs objBelneBexEventAtt = new BelneBexEventArgs(strBelneBexFileName);
                // Invokes the delegates.
                OnRuleXUpdated(this, objBelneBexEventAtt);
            }
            dgvBizRuleMapper.Rows.Clear();
            MessageBox.Show("BelneBex Item successfully Updated.");
            this.Close();         
        }

        /// <summary>
        /// Branches on DialogOpeningMode after validation, and a mode other than 0 or 1 does
        /// nothing. Any exception from generation is written, with its stack trace, into errLabel
        /// rather than a dialog, and the form stays open so the user can retry.
        /// </summary>
        private void btnGenerate_Click(object sender, EventArgs e)
        {
            try
            {
                if (ValidateInput())
                {
                    if (DialogOpeningMode == 0)
                    {
                        AddNewBelneBexSet();
                    }
                    else
                    {
                        if (DialogOpeningMode == 1)
                        {
                            UpdateExistingBelneBexSet(BelneBexFileNameForUpdate,ClassNameForUpdate);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Mandatory input required...", "Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                errLabel.Text = ex.Message + Environment.NewLine + ex.StackTrace;
            }
        }

        /// <summary>
        /// Returns true only when the class name, ruleset file name, ruleset name and description
        /// boxes all hold text. Whitespace-only text counts as present.
        /// </summary>
        private bool ValidateInput()
        {
            bool bIsAllPropertiesPresent = false;

            if (string.IsNullOrEmpty(txtAttributeFileName.Text) || string.IsNullOrEmpty(txtAttributeFileName.Text)
                || string.IsNullOrEmpty(txtRulesetFileName.Text) || string.IsNullOrEmpty(txtRulesetName.Text) || string.IsNullOrEmpty(txtRulesetDesc.Text))
            {
                bIsAllPropertiesPresent = false;
            }
            else
            {
                bIsAllPropertiesPresent = true;
            }
            return bIsAllPropertiesPresent;
        }
        #endregion BizRule Event Handlers

        /// <summary>
        /// Asks the form's site for the Visual Studio resource manager; a form without a site gets
        /// null and the InvalidOperationException. The string is looked up under the GUID of
        /// myPackage's type, and a failing HRESULT from LoadResourceString is turned into an
        /// exception by ThrowOnFailure.
        /// </summary>
        internal string GetResourceString(string resourceName)
        {
            string resourceValue;
            IVsResourceManager resourceManager = (IVsResourceManager)this.GetService(typeof(SVsResourceManager));

            if (resourceManager == null)
            {
                throw new InvalidOperationException("Could not get SVsResourceManager service. Make sure the package is Sited before calling this method");
            }

            Guid packageGuid = myPackage.GetType().GUID;

            int silent = resourceManager.LoadResourceString(ref packageGuid, -1, resourceName, out resourceValue);
            Microsoft.VisualStudio.ErrorHandler.ThrowOnFailure(silent);
            return resourceValue;
        }

        private void CopyXSDFile(string xsdFileName)
        {
            try
            {
            }
            catch (Exception)
            {
                MessageBox.Show("Error copying XSD file...");
            }
        }

        /// <summary>
        /// Builds one field and one property per kept column and writes the class file into
        /// OutputDir. For example, the entry "Amount|Output|double|NotDerived|NullAllowed" adds the
        /// double field "_fAmount" and the property Amount with IsOutputProp true, and passes
        /// "Amount|Output" on to AddMethod. Parts after the third are ignored here.
        /// </summary>
        private void GenerateAttributeClass(List<string> propNameList, string selectedProjType)
        {
            try
            {
                string strDotCsFileName = string.Empty;
                // The project type chooses only the file extension; the generated class name stays
                // OutputAttributeFileName in every case.
                if (selectedProjType.Equals(".csproj"))
                {
                    strDotCsFileName = Path.Combine(OutputDir, OutputAttributeFileName + ".cs");
                }
                else if (selectedProjType.Equals(".vbproj"))
                {
                    strDotCsFileName = Path.Combine(OutputDir, OutputAttributeFileName + ".vb");
                }
                else if (selectedProjType.Equals(".jsproj"))
                {
                    strDotCsFileName = Path.Combine(OutputDir, OutputAttributeFileName + ".js");
                }
                else
                {
                    strDotCsFileName = Path.Combine(OutputDir, OutputAttributeFileName + ".cs");
                }

                // The namespace is fixed, and ClassName is overwritten with the class file name so
                // the generated type matches its file.
                NameSpace = "BizRuleCreator";
                ClassName = OutputAttributeFileName;
                objClassGen = new ClassGenerator(NameSpace, ClassName, selectedProjType);
                List<string> lstFinalPropType = new List<string>();
                foreach (string lista in propNameList)
                {
                    // Each entry needs at least three '|'-separated parts, or the index [1] or [2]
                    // throws IndexOutOfRangeException.
                    string strPrivatePropName = "_f" + lista.Split('|')[0];
                    string strPublicPropName = lista.Split('|')[0];
                    string strPropDir = lista.Split('|')[1];
                    string strPropType = lista.Split('|')[2];
                    bool IsOutputProp = false;
                    Type proptype;
                    // Type names match case-sensitively, as the grid offers them. Anything not
                    // listed, such as "List<object>", becomes string.
                    if (strPropType.Equals("string"))
                    {
                        proptype = typeof(string);
                    }

                    else if (strPropType.Equals("int"))
                    {
                        proptype = typeof(int);
                    }
                    else if (strPropType.Equals("double"))
                    {
                        proptype = typeof(double);
                    }
                    else if (strPropType.Equals("DateTime"))
                    {
                        proptype = typeof(System.DateTime);
                    }
                    else if (strPropType.Equals("boolean"))
                    {
                        proptype = typeof(Boolean);
                    }
                    else
                    {
                        proptype = typeof(string);
                    }
                    if (strPropDir.ToUpper().Equals("OUTPUT"))
                    {
                        IsOutputProp = true;
                    }
                    else
                    {
                        IsOutputProp = false;
                    }

                    // The field name built here equals strPrivatePropName, so the property's
                    // backing field matches the field just added.
                    objClassGen.AddFields("_f" + strPublicPropName, proptype);
                    objClassGen.AddProperties(strPublicPropName, strPrivatePropName, proptype, IsOutputProp);
                    lstFinalPropType.Add(strPublicPropName + "|" + strPropDir);

                }
                // lstFinalPropType keeps only the name and direction of each property, in grid
                // order, for the method ClassGenerator adds.
                objClassGen.AddMethod(lstFinalPropType, ClassName, selectedProjType);

                objClassGen.GenerateCSharpCode(strDotCsFileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Collects each grid row's Direction and DataType as text into a two-column table, in grid
        /// order. A null cell throws NullReferenceException, which is rethrown.
        /// </summary>
        private DataTable AddAditionalXmlAttribute(DataSet dsFinalXml)
        {
            try
            {
                DataTable dtIOAndAtt = new DataTable();
                dtIOAndAtt.Columns.Add("directionCol");
                dtIOAndAtt.Columns.Add("dataTypeCol");

                foreach (DataGridViewRow gridRow in dgvBizRuleMapper.Rows)
                {
                    dtIOAndAtt.Rows.Add(gridRow.Cells["Direction"].Value.ToString(), gridRow.Cells["DataType"].Value.ToString());
                }

                return dtIOAndAtt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Method generates the final XML according to the control selection on the user interface and puts 
        /// it in the output directory
        /// </summary>
        private void GenerateFinalXML(string strBelneBexFileName, string strBelneBexClassName)
        {
            // The XML always goes to tempOutputDir. In update mode an extra directory beside the
            // original file is passed as well.
            RulesetObject objRuleset = new RulesetObject();
            objRuleset.RulesetFileOutputDirectory = tempOutputDir;
            objRuleset.RulesetFileName = RulesetFileName;
            objRuleset.RulesetAttributeClassName = strBelneBexClassName;
            objRuleset.RulesetName = txtRulesetName.Text.Trim();
            objRuleset.RulesetDescription = txtRulesetDesc.Text.Trim();

            // Check if the mode is for Add new BelneBex or Update existing BelneBex set
            if (DialogOpeningMode == 0)
            {                
                // Columns must be renamed to their descriptors before GenerateXML reads them; the
                // rename also sets the "exclude_" prefix.
                GenerateObjectPropertyName(dsExcelAtt, 0);
                objBizRuleMapper.GenerateXML(dsExcelAtt, objRuleset);
            }
            else
            {
                if (DialogOpeningMode == 1)
                {
                    // Update output goes beside the original file. RulesetFileName here holds the
                    // full path set by UpdateExistingBelneBexSet, and PopulateBelneBexForUpdate reloads
                    // the file through it.
                    objRuleset.RulesetFileOutputDirectoryForUpdate = Path.GetDirectoryName(strBelneBexFileName);
                    DataSet dsBelneBexForUpdate = PopulateBelneBexForUpdate(RulesetFileName);
                    GenerateObjectPropertyName(dsBelneBexForUpdate, 1);

                    objBizRuleMapper.UpdateRulXXML(dsBelneBexForUpdate, objRuleset);
                }
                
            }
        }

        /// <summary>
        /// Builds an empty table with one column per attribute, in grid order, to receive the
        /// existing rules. A repeated field name makes Columns.Add throw DuplicateNameException,
        /// which ends the update.
        /// </summary>
        private DataTable PrepareTempDataSetForBelneBex(IList<BelneBexAttribute> listObjBelneBex)
        {
            DataTable dtTempBelneBex = new DataTable();            
            foreach (BelneBexAttribute objBelneBex in listObjBelneBex)
            {
                dtTempBelneBex.Columns.Add(new DataColumn(objBelneBex.BelneBexFieldName));
            }
            return dtTempBelneBex;
        }
        /// <summary>
        /// Rebuilds the existing rules as rows whose columns follow the edited grid, so
        /// GenerateObjectPropertyName and UpdateRulXXML can work on them as in create mode.
        /// </summary>
        private DataSet PopulateBelneBexForUpdate(string strBelnebexFileForUpdate)
        {
            try
            {
                // Prepare an IList of BelneBex attributes from the modified GridView
                IList<BelneBexAttribute> lstOfBelneBexAttribsForUpdate = PrepareFinalListFromBelneBexForUpdate(dgvBizRuleMapper);
                                

                // Create a temp BelneBex Dataset with Attributes as Data Columns
                DataTable dtPrefinalBelneBex = PrepareTempDataSetForBelneBex(lstOfBelneBexAttribsForUpdate);

                DataSet dsFinalBelneBexFromXml = new DataSet();

                XmlDocument objXmlDoc = new XmlDocument();
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(strBelnebexFileForUpdate);

                // Each Rule node becomes one row, in document order.
                XmlNodeList objXmlList = objXmlDoc.SelectNodes("Types/RuleSetClass/RuleSet/Rule");
                DataRow dtRow;
                
                // Populate the Rows
                foreach (XmlNode objXNode in objXmlList)
                {
                    dtRow = dtPrefinalBelneBex.NewRow();
                    if (objXNode.HasChildNodes)
                    {
                        int iColumnIndex = 0;
                        foreach (XmlNode objXChildNode in objXNode.ChildNodes)
                        {
                            string strKeyValue = objXChildNode.Attributes["key"].Value;
                            // Values are placed by child position, not by key, so the nth child of
                            // a Rule fills the nth grid field. Fields added after the existing
                            // ones stay null in old rows. A Rule with more children than columns
                            // makes the indexer throw IndexOutOfRangeException.
                            dtRow[iColumnIndex] = objXChildNode.Attributes["value"].Value;
                            iColumnIndex++;
                        }
                    }
                    // A Rule with no children still adds a row whose cells are all null.
                    dtPrefinalBelneBex.Rows.Add(dtRow);

                }
                dsFinalBelneBexFromXml.Tables.Add(dtPrefinalBelneBex);
                return dsFinalBelneBexFromXml;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Method to populate the dataset with a proper names
        /// </summary>
        /// <param name="ds">Dataset with attributes as data colums</param>
        private void GenerateObjectPropertyName(DataSet ds, int iMode)
        {
            // Renames each column of the first table to
            // "xml|Direction|DataType|Derived-or-NotDerived|NullAllowed-or-NullNotAllowed" from
            // its matching grid row. For example, caption "Unit Price" matched to a row with XML
            // name "UnitPrice", Input, string, Derived unchecked and AllowNull checked becomes
            // "UnitPrice|Input|string|NotDerived|NullAllowed". Mode 0 matches against the Excel
            // field column, and mode 1 against the XML field column.
            try
            {
                List<string> lstExcludeList = new List<string>();

                foreach (DataGridViewRow gridRow in dgvBizRuleMapper.Rows)
                {
                    // Convert.ToBoolean returns false for a null cell, so a check box the user
                    // never touched counts as unchecked.
                    if (Convert.ToBoolean(gridRow.Cells["Exclude"].Value))
                    {
                        if (iMode == 0)
                        {
                            // The exclude key is the grid's first column: the Excel field name in
                            // create mode, and the XML field name in update mode, where no Excel
                            // column exists.
                            lstExcludeList.Add(gridRow.Cells["excelFields"].Value.ToString());
                        }
                        else
                        {
                            lstExcludeList.Add(gridRow.Cells["xmlFields"].Value.ToString());
                        }
                    }
                }

                foreach (DataColumn dtCol in ds.Tables[0].Columns)
                {
                    foreach (DataGridViewRow gridRow in dgvBizRuleMapper.Rows)
                    {
                        if (!Convert.ToBoolean(gridRow.Cells["Exclude"].Value))
                        {
                            
                            if (iMode == 0)
                            {
                                // Cells[0] is the Excel field column in create mode, so a column
                                // is renamed only when its trimmed caption equals a grid row's
                                // trimmed Excel name. Columns with no matching row keep their
                                // name.
                                if (string.Equals(dtCol.Caption.Trim(), gridRow.Cells[0].Value.ToString().Trim()))
                                {
                                    dtCol.ColumnName = gridRow.Cells["xMLFields"].Value.ToString().Trim();
                                    dtCol.ColumnName = dtCol.ColumnName + "|" + gridRow.Cells["Direction"].Value.ToString() + "|" + gridRow.Cells["DataType"].Value.ToString();

                                    if (Convert.ToBoolean(gridRow.Cells["Derived"].Value))
                                    {
                                        dtCol.ColumnName += "|Derived";
                                    }
                                    else
                                    {
                                        dtCol.ColumnName += "|NotDerived";
                                    }
                                    if (Convert.ToBoolean(gridRow.Cells["AllowNull"].Value))
                                    {
                                        dtCol.ColumnName += "|NullAllowed";
                                    }
                                    else
                                    {
                                        dtCol.ColumnName += "|NullNotAllowed";
                                    }
                                }
                            }
                            else
                            {
                                if (iMode == 1)
                                {
                                    // The new-row placeholder has a null first cell and is skipped
                                    // here.
                                    if (gridRow.Cells[0].Value != null)
                                    {
                                        if (string.Equals(dtCol.Caption.Trim(), gridRow.Cells[0].Value.ToString().Trim()))
                                        {
                                            dtCol.ColumnName = gridRow.Cells["xMLFields"].Value.ToString().Trim();
                                            dtCol.ColumnName = dtCol.ColumnName + "|" + gridRow.Cells["Direction"].Value.ToString() + "|" + gridRow.Cells["DataType"].Value.ToString();

                                            if (Convert.ToBoolean(gridRow.Cells["Derived"].Value))
                                            {
                                                dtCol.ColumnName += "|Derived";
                                            }
                                            else
                                            {
                                                dtCol.ColumnName += "|NotDerived";
                                            }
                                            if (Convert.ToBoolean(gridRow.Cells["AllowNull"].Value))
                                            {
                                                dtCol.ColumnName += "|NullAllowed";
                                            }
                                            else
                                            {
                                                dtCol.ColumnName += "|NullNotAllowed";
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }

                }

                // Prefix the "exclude" keyword for the columns that need to be excluded
                foreach (DataColumn dtCol in ds.Tables[0].Columns)
                {
                    // Excluded columns were not renamed above, so their caption still equals the
                    // name in the exclude list and they get only the prefix.
                    if (lstExcludeList.Contains(dtCol.Caption.Trim()))
                    {
                        // The prefix is lowercase. AddNewBelneBexSet upper-cases before comparing, so
                        // the two spellings agree.
                        dtCol.ColumnName = "exclude_" + dtCol.ColumnName;
                    }
                }

            }

            catch (Exception ex)
            {
                // A column that cannot be renamed stops the generation.
                MessageBox.Show(ex.Message);
                throw;
            }
        }        

        private void txtExcelPath_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (txtExcelPath.Text.EndsWith(".xls"))
                {

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            
        }

        /// <summary>
        /// Rebuilds the mapping grid's columns from scratch for the current mode. Create mode puts
        /// the Excel field column first and update mode starts with the XML field column. Code that
        /// adds rows by position depends on this order.
        /// </summary>
        private void PrepareGridFrame()
        {
            DataGridViewComboBoxColumn inputOutputDirectionCol;
            DataGridViewComboBoxColumn dataTypeCol;
            DataGridViewCheckBoxColumn excludeCol;
            DataGridViewCheckBoxColumn derivedCol;
            DataGridViewCheckBoxColumn allowNullCol;

            if (dgvBizRuleMapper.RowCount > 0)
            {
                dgvBizRuleMapper.Rows.Clear();
            }
            if (dgvBizRuleMapper.Columns.Count > 0)
            {
                dgvBizRuleMapper.Columns.Clear();
            }

            if (DialogOpeningMode == 0)
            {
                dgvBizRuleMapper.Columns.Add("excelFields", "Excel Fields");
            }
            dgvBizRuleMapper.Columns.Add("xMLFields", "XML Fields");

            inputOutputDirectionCol = new DataGridViewComboBoxColumn
            {
                Name = "Direction",
                FlatStyle = FlatStyle.Flat,
                DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing,
            };
            // The combo columns are bound to these fixed lists. Direction and DataType values
            // placed in the grid must be one of these strings, with the same case, which is also
            // how GenerateAttributeClass matches types.
            inputOutputDirectionCol.DataSource = new string[]
                {
                    "Input",
                    "Output",
                };
            dgvBizRuleMapper.Columns.Add(inputOutputDirectionCol);

            dataTypeCol = new DataGridViewComboBoxColumn
            {
                Name = "DataType",
                FlatStyle = FlatStyle.Flat,
                DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing,
            };
            dataTypeCol.DataSource = new string[]
                    {
                        "string",
                        "int",
                        "double",
                        "boolean",
                        "DateTime",
                        "List<object>",
                    };
            dgvBizRuleMapper.Columns.Add(dataTypeCol);


            excludeCol = new DataGridViewCheckBoxColumn
            {
                Name = "Exclude",
                HeaderText = "Exclude",
                FlatStyle = FlatStyle.Flat,
            };
            dgvBizRuleMapper.Columns.Add(excludeCol);

            derivedCol = new DataGridViewCheckBoxColumn
            {
                Name = "Derived",
                HeaderText = "Derived",
                FlatStyle = FlatStyle.Flat,
            };
            dgvBizRuleMapper.Columns.Add(derivedCol);

            allowNullCol = new DataGridViewCheckBoxColumn
            {
                Name = "AllowNull",
                HeaderText = "Allow Nulls",
                FlatStyle = FlatStyle.Flat,
            };
            dgvBizRuleMapper.Columns.Add(allowNullCol);

            dgvBizRuleMapper.Columns["xMLFields"].Width = 135;
            dgvBizRuleMapper.Columns["Direction"].Width = 80;
            dgvBizRuleMapper.Columns["DataType"].Width = 80;
            dgvBizRuleMapper.Columns["Exclude"].Width = 50;
            dgvBizRuleMapper.Columns["Derived"].Width = 50;
            dgvBizRuleMapper.Columns["AllowNull"].Width = 50;


            if (DialogOpeningMode == 0)
            {
                dgvBizRuleMapper.Columns["excelFields"].Width = 135;
                dgvBizRuleMapper.Columns["excelFields"].ReadOnly = true;
            }

        }

        /// <summary>
        /// Fills the ruleset name, description, class and file boxes from the file. Any read
        /// failure is shown in a message box and the boxes keep their previous text.
        /// </summary>
        private void PopulateControlForUpdate(string strBelneBexFile)
        {
            try
            {
                // Retrieve the name of the ruleset, description, Class Name and RulXfile Name in an Object?
                RulesetObject objOfRulesetForUpdate = PrepareListFromRulesetForUpdate(strBelneBexFile);

                // Set the name of the ruleset, description, Class Name and RulXfile Name in the control
                txtRulesetName.Text = objOfRulesetForUpdate.RulesetName;
                txtRulesetDesc.Text = objOfRulesetForUpdate.RulesetDescription;
                txtAttributeFileName.Text = objOfRulesetForUpdate.RulesetAttributeClassName;
                // Setting the ruleset box fires its TextChanged handler, which copies this value
                // into the class box, so the class box ends with the same text as the ruleset box.
                txtRulesetFileName.Text = objOfRulesetForUpdate.RulesetFileName;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Fills the update grid from the file's Field nodes. Errors are shown in a message box
        /// instead of being thrown, so Load completes even with a partly filled grid.
        /// </summary>
        private void PopulateInitialMappingGridForUpdate(string strBelneBexFile)
        {
            try
            {                
                PopulateControlForUpdate(strBelneBexFile);
                
                IList<BelneBexAttribute> lstBelneBexAtt = PrepareListFromBelneBexForUpdate(strBelneBexFile);

                foreach (BelneBexAttribute objBelneBexAtt in lstBelneBexAtt)
                {
                    // Values follow the update-mode column order: XML name, direction, type,
                    // exclude, derived and allow-null. Exclude always starts unchecked.
                    dgvBizRuleMapper.Rows.Add(objBelneBexAtt.BelneBexFieldName, 
                                              objBelneBexAtt.BelneBexFieldDirection, 
                                              objBelneBexAtt.BelneBexFieldDataType, 
                                              false,
                                              objBelneBexAtt.IsDerived,
                                              objBelneBexAtt.IsAllowedNull);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        /// <summary>
        /// Loads the field list from the selected source into dsExcelAtt and lists one grid row per
        /// column. Any failure is shown in a message box and leaves the grid as far as it got.
        /// </summary>
        private void PopulateInitialMappingGrid(int iSelectOption)
        {
            try
            {
                if (iSelectOption == 0) //ExcelUsage
                {
                    // Reads the path and sheet straight from the controls, so a refresh on the
                    // file tab re-reads whatever workbook and sheet are shown now.
                    string strFileNameExcel = txtExcelPath.Text;
                    string strWorkSheetName = cboSheetName.Text.Trim();

                    // Clear the mapping grid for initial loading
                    dgvBizRuleMapper.Columns.Clear();
                    dgvBizRuleMapper.Rows.Clear();

                    // Read the excel file and populate the Input Attributes list
                    dsExcelAtt = objBizRuleMapper.ReadExcelFile(strFileNameExcel, strWorkSheetName);
                }
                else //CopyExcelRangeUsage
                {
                    if (iSelectOption == 1)
                    {
                        // The pasted table replaces whatever source dsExcelAtt held before.
                        dsExcelAtt.Tables.Clear();
                        dsExcelAtt.Tables.Add(GetDataFromCopiedExcelRange());
                    }
                }
               
                // PRepare the Frame for Grid
                PrepareGridFrame();

                // Populate the Grid
                foreach (DataColumn col in dsExcelAtt.Tables[0].Columns)
                {

                    // Any caption containing "DERIVED_" in any case is treated as a derived output
                    // field, and its first eight characters are dropped. For example,
                    // "Derived_Total" becomes "Total" with Output, int, Exclude unchecked and
                    // Derived checked; AllowNull is left empty and counts as unchecked.
                    if (col.Caption.Trim().ToUpper().Contains("DERIVED_"))
                    {
                        string strDerivedField = col.Caption.Substring(8, col.Caption.Length - 8);
                        dgvBizRuleMapper.Rows.Add(col.Caption, strDerivedField, "Output", "int", false, true);
                    }
                    else
                    {
                        // Strips semicolons, commas, parentheses, slashes, tabs, carriage returns,
                        // spaces and each pair of consecutive newlines. For example, "Unit Price
                        // (USD)" becomes "UnitPriceUSD" with Input and string as defaults; a
                        // single newline is kept.
                        Regex objReg = new Regex("[;,()/\t\r ]|[\n]{2}");
                        string NewText = objReg.Replace(col.Caption, "");
                        
                        dgvBizRuleMapper.Rows.Add(col.Caption, NewText, "Input", "string");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns the bound table itself, not a copy, so later column renames in dsExcelAtt also
        /// apply to the pasted grid's table. It returns an empty table when nothing is pasted.
        /// </summary>
        private DataTable GetDataFromCopiedExcelRange()
        {
            DataTable dtRange = new DataTable();
            if (dgvExcelRangeCopy.DataSource != null)
            {
                dtRange = (DataTable)dgvExcelRangeCopy.DataSource;
            }
            return dtRange;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A failure is only reported, so generation continues and any write into the folder fails
        /// later.
        /// </summary>
        private void CreateTempDirForOutput()
        {
            try
            {
                if (!Directory.Exists(tempOutputDir))
                {
                    Directory.CreateDirectory(tempOutputDir);
                }                
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error creating temp folder... [" + ex.Message + "]");
            }
        }
        /// <summary>
        /// Reloads the grid from the newly chosen sheet and enables Generate when rows exist. An
        /// empty or null first cell in the first row clears every row, while Generate keeps the
        /// state set just before. Errors, including one from reading the first row, are shown in a
        /// message box.
        /// </summary>
        private void cboSheetName_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateInitialMappingGrid(0);
                if (dgvBizRuleMapper.Rows.Count > 0)
                {
                    btnGenerate.Enabled = true;
                }
                else
                {
                    btnGenerate.Enabled = false;
                }
                if (dgvBizRuleMapper.Rows[0].Cells[0].Value == null || String.IsNullOrEmpty(dgvBizRuleMapper.Rows[0].Cells[0].Value.ToString()))
                {
                    dgvBizRuleMapper.Rows.Clear();
                }
                lnkRefreshSchema.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// Runs after the caller has set the properties, so this handler, not the constructor,
        /// applies the mode. Create mode proposes the next free file names, and update mode
        /// rebuilds the grid for the existing file.
        /// </summary>
        private void BizRuleGenerater_Load(object sender, EventArgs e)
        {
            if (DialogOpeningMode == 0) // Creation Mode
            {
                SetBelneBexFileNameAfterValidation();
            }
            else // Update Mode
            {
                if (DialogOpeningMode == 1) 
                {
                    // The grid must have its update-mode columns before
                    // PopulateInitialMappingGridForUpdate adds rows by position.
                    PrepareGridFrame();       
                    txtExcelPath.Enabled = false;
                    btnBrowse.Enabled = false;
                    cboSheetName.Enabled = false;
                    btnGenerate.Text = "Update BelneBex";
                    btnGenerate.Enabled = true;
                    // Lets the user add fields. This also adds the placeholder row that
                    // PrepareFinalListFromBelneBexForUpdate skips.
                    dgvBizRuleMapper.AllowUserToAddRows = true;
                    // Clearing the ruleset box also clears the class box through its TextChanged
                    // handler; both are then filled from the file.
                    txtRulesetFileName.Text = string.Empty;
                    txtAttributeFileName.Text = string.Empty;
                    txtAttributeFileName.Enabled = false;
                    txtRulesetFileName.Enabled = false;                                   
                    PopulateInitialMappingGridForUpdate(BelneBexFileNameForUpdate);
                    // Only the Excel file tab remains, so iRuleSelectionOption stays 0 in update
                    // mode.
                    tabOption.TabPages.RemoveAt(1);
                    
                }
            }
        }

        /// <summary>
        /// Keeps the class box equal to the ruleset box. Any later assignment to the class box
        /// holds until the ruleset box changes again.
        /// </summary>
        private void txtRulesetFileName_TextChanged(object sender, EventArgs e)
        {
            txtAttributeFileName.Text = txtRulesetFileName.Text;
        }

        private void txtAttributeFileName_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A left click on the cell that is already current enters edit mode at once with its
        /// content selected, unless editing is left to code.
        /// </summary>
        private void dgvBizRuleMapper_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if(dgvBizRuleMapper != null)
            {
                // Check the current cell address
                Point current = dgvBizRuleMapper.CurrentCellAddress;
                if (current.X == e.ColumnIndex && current.Y == e.RowIndex && e.Button == MouseButtons.Left && dgvBizRuleMapper.EditMode != DataGridViewEditMode.EditProgrammatically)
                {
                    // Begin Edit
                    dgvBizRuleMapper.BeginEdit(true);
                }
            }
        }

        private void dgvBizRuleMapper_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 4)
            {
            }
         }

        /// <summary>
        /// Blocks leaving any cell, in any column, whose formatted value is empty; the user must
        /// type a value before moving on. The placeholder row is exempt so the grid can be left
        /// while it is blank.
        /// </summary>
        private void dgvBizRuleMapper_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (dgvBizRuleMapper.Rows[e.RowIndex].IsNewRow)
            {
                return;
            }

            if (e.FormattedValue.ToString().Length == 0)
            {
                dgvBizRuleMapper.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "Value cannot be blank";
                MessageBox.Show("Property Name cannot be empty",
                        "Microsoft Visual Studio", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;

            }
            else
            {
                e.Cancel = false;
            }
        }

        private void dgvBizRuleMapper_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {

        }

        private void dgvBizRuleMapper_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Removes the error mark set during validation once the cell passes.
        /// </summary>
        private void dgvBizRuleMapper_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            dgvBizRuleMapper.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = null;
        }

        /// <summary>
        /// Ctrl+C puts the selected cells on the clipboard. Ctrl+V rebuilds the pasted-range grid
        /// from clipboard text, using the first line as headers and each later line as a row.
        /// </summary>
        private void dgvExcelRangeCopy_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
            {
                //store the serialized DataGridView to the clipboard.
                DataObject dataObj = dgvExcelRangeCopy.GetClipboardContent();
                Clipboard.SetDataObject(dataObj);
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                DataTable dt = new DataTable();
                string clipboard = System.Windows.Forms.Clipboard.GetText();
                // Splitting on both CR and LF with empty entries removed drops blank lines. For
                // example, "Name\tAge\r\nAnn\t30\r\n" gives the headers Name and Age and one row
                // holding Ann and 30.
                string[] lines = clipboard.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                bool isFirst = true;
                foreach (string line in lines)
                {
                    string[] strArr = line.Split('\t');

                    if (isFirst)
                    {
                        // A repeated header makes Columns.Add throw DuplicateNameException.
                        foreach (string header in strArr)
                            dt.Columns.Add(header);

                        isFirst = false;
                    }
                    else
                    {
                        DataRow dr = dt.NewRow();
                        // A line with more cells than there are headers makes ItemArray throw
                        // ArgumentException; a shorter line leaves the remaining cells empty.
                        dr.ItemArray = strArr;
                        dt.Rows.Add(dr);
                    }
                }
                dgvExcelRangeCopy.DataSource = dt;
            }
        }


        

        /// <summary>
        /// Tests the mapping grid, not the pasted grid. A fresh paste therefore leaves Generate
        /// disabled until the refresh link fills the mapping grid.
        /// </summary>
        private void dgvExcelRangeCopy_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (dgvBizRuleMapper.Rows.Count > 0)
            {
                btnGenerate.Enabled = true;
            }
            else
            {
                btnGenerate.Enabled = false;
            }
            lnkRefreshSchema.Enabled = true;
        }

        private void tabOption_TabIndexChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Clears only when the grid has both rows and columns, so a grid with columns but no rows
        /// keeps its columns.
        /// </summary>
        private void ClearDataGridControl(DataGridView dgv)
        {
            if (dgv.RowCount > 0 && dgv.Columns.Count > 0)
            {
                dgv.Rows.Clear();
                dgv.Columns.Clear();
            }
            
        }

        /// <summary>
        /// Every tab switch drops the pasted data. The mode follows the tab's caption text, so
        /// renaming a tab breaks the match.
        /// </summary>
        private void tabOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            dgvExcelRangeCopy.DataSource = null;
            if (tabOption.SelectedTab.Text.Equals("Use Excel File"))
            {
                iRuleSelectionOption = 0;
            }

            if (tabOption.SelectedTab.Text.Equals("Copy Range from Excel"))
            {
                iRuleSelectionOption = 1;
            }
        }

        /// <summary>
        /// Only the paste source updates Generate here; the file source leaves the button as the
        /// sheet handler set it.
        /// </summary>
        private void lnkRefreshSchema_Click(object sender, EventArgs e)
        {
            if (iRuleSelectionOption == 0)
            {
                PopulateInitialMappingGrid(0);                
            }
            else
            {
                if (iRuleSelectionOption == 1)
                {
                    PopulateInitialMappingGrid(1);
                    if (dgvBizRuleMapper.Rows.Count > 0)
                    {
                        btnGenerate.Enabled = true;
                    }
                    else
                    {
                        btnGenerate.Enabled = false;
                    }

                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires their events. Both grids start with user row
        /// adding off, and Generate, the refresh link and the output path box start disabled; Load
        /// and the sheet and paste handlers enable them later.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BizRuleGenerater));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cboSheetName = new System.Windows.Forms.ComboBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtExcelPath = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lnkRefreshSchema = new System.Windows.Forms.Label();
            this.errPanel = new System.Windows.Forms.Panel();
            this.errLabel = new System.Windows.Forms.Label();
            this.dgvBizRuleMapper = new System.Windows.Forms.DataGridView();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtRulesetFileName = new System.Windows.Forms.TextBox();
            this.txtAttributeFileName = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtOutputDir = new System.Windows.Forms.TextBox();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.fDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.label5 = new System.Windows.Forms.Label();
            this.tabOption = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dgvExcelRangeCopy = new System.Windows.Forms.DataGridView();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtRulesetDesc = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtRulesetName = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.errPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBizRuleMapper)).BeginInit();
            this.tabOption.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvExcelRangeCopy)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cboSheetName);
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.txtExcelPath);
            this.groupBox1.Location = new System.Drawing.Point(6, 18);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(601, 84);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Input Excel File";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Work Sheet";
            // 
            // cboSheetName
            // 
            this.cboSheetName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboSheetName.FormattingEnabled = true;
            this.cboSheetName.Location = new System.Drawing.Point(89, 45);
            this.cboSheetName.Name = "cboSheetName";
            this.cboSheetName.Size = new System.Drawing.Size(411, 21);
            this.cboSheetName.TabIndex = 2;
            this.cboSheetName.SelectedIndexChanged += new System.EventHandler(this.cboSheetName_SelectedIndexChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(507, 16);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(65, 23);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtExcelPath
            // 
            this.txtExcelPath.Location = new System.Drawing.Point(10, 19);
            this.txtExcelPath.Name = "txtExcelPath";
            this.txtExcelPath.Size = new System.Drawing.Size(489, 21);
            this.txtExcelPath.TabIndex = 0;
            this.txtExcelPath.TextChanged += new System.EventHandler(this.txtExcelPath_TextChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lnkRefreshSchema);
            this.groupBox2.Controls.Add(this.errPanel);
            this.groupBox2.Controls.Add(this.dgvBizRuleMapper);
            this.groupBox2.Location = new System.Drawing.Point(3, 201);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(601, 255);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Mapping Attributes";
            // 
            // lnkRefreshSchema
            // 
            this.lnkRefreshSchema.AutoSize = true;
            this.lnkRefreshSchema.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkRefreshSchema.Enabled = false;
            this.lnkRefreshSchema.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkRefreshSchema.ForeColor = System.Drawing.Color.Blue;
            this.lnkRefreshSchema.Location = new System.Drawing.Point(496, 1);
            this.lnkRefreshSchema.Name = "lnkRefreshSchema";
            this.lnkRefreshSchema.Size = new System.Drawing.Size(101, 13);
            this.lnkRefreshSchema.TabIndex = 10;
            this.lnkRefreshSchema.Text = "Refresh Schema";
            this.lnkRefreshSchema.Click += new System.EventHandler(this.lnkRefreshSchema_Click);
            // 
            // errPanel
            // 
            this.errPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.errPanel.Controls.Add(this.errLabel);
            this.errPanel.Location = new System.Drawing.Point(10, 184);
            this.errPanel.Name = "errPanel";
            this.errPanel.Size = new System.Drawing.Size(583, 61);
            this.errPanel.TabIndex = 9;
            // 
            // errLabel
            // 
            this.errLabel.Location = new System.Drawing.Point(3, 0);
            this.errLabel.Name = "errLabel";
            this.errLabel.Size = new System.Drawing.Size(577, 57);
            this.errLabel.TabIndex = 0;
            // 
            // dgvBizRuleMapper
            // 
            this.dgvBizRuleMapper.AllowUserToAddRows = false;
            this.dgvBizRuleMapper.AllowUserToDeleteRows = false;
            this.dgvBizRuleMapper.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBizRuleMapper.Location = new System.Drawing.Point(10, 19);
            this.dgvBizRuleMapper.Name = "dgvBizRuleMapper";
            this.dgvBizRuleMapper.RowHeadersVisible = false;
            this.dgvBizRuleMapper.Size = new System.Drawing.Size(583, 159);
            this.dgvBizRuleMapper.TabIndex = 0;
            this.dgvBizRuleMapper.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBizRuleMapper_CellClick);
            this.dgvBizRuleMapper.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBizRuleMapper_CellLeave);
            this.dgvBizRuleMapper.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvBizRuleMapper_CellMouseClick);
            this.dgvBizRuleMapper.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvBizRuleMapper_CellValidated);
            this.dgvBizRuleMapper.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvBizRuleMapper_CellValidating);
            this.dgvBizRuleMapper.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvBizRuleMapper_RowValidating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(83, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Class Name";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(47, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Ruleset File  Name";
            // 
            // txtRulesetFileName
            // 
            this.txtRulesetFileName.Location = new System.Drawing.Point(162, 46);
            this.txtRulesetFileName.Name = "txtRulesetFileName";
            this.txtRulesetFileName.Size = new System.Drawing.Size(208, 21);
            this.txtRulesetFileName.TabIndex = 7;
            this.txtRulesetFileName.Text = "ruleset10";
            this.txtRulesetFileName.TextChanged += new System.EventHandler(this.txtRulesetFileName_TextChanged);
            // 
            // txtAttributeFileName
            // 
            this.txtAttributeFileName.Location = new System.Drawing.Point(162, 73);
            this.txtAttributeFileName.Name = "txtAttributeFileName";
            this.txtAttributeFileName.Size = new System.Drawing.Size(208, 21);
            this.txtAttributeFileName.TabIndex = 5;
            this.txtAttributeFileName.TextChanged += new System.EventHandler(this.txtAttributeFileName_TextChanged);
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.Location = new System.Drawing.Point(526, 19);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(65, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "Browse";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(26, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Output Class File Path";
            // 
            // txtOutputDir
            // 
            this.txtOutputDir.Enabled = false;
            this.txtOutputDir.Location = new System.Drawing.Point(162, 19);
            this.txtOutputDir.Name = "txtOutputDir";
            this.txtOutputDir.Size = new System.Drawing.Size(356, 21);
            this.txtOutputDir.TabIndex = 1;
            // 
            // btnGenerate
            // 
            this.btnGenerate.Enabled = false;
            this.btnGenerate.Location = new System.Drawing.Point(428, 615);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(104, 23);
            this.btnGenerate.TabIndex = 2;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(539, 615);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(3, 615);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(418, 23);
            this.progressBar1.TabIndex = 4;
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.FileName = "openFileDialog1";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(10, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(594, 49);
            this.label5.TabIndex = 9;
            this.label5.Text = resources.GetString("label5.Text");
            // 
            // tabOption
            // 
            this.tabOption.Controls.Add(this.tabPage1);
            this.tabOption.Controls.Add(this.tabPage2);
            this.tabOption.Location = new System.Drawing.Point(3, 54);
            this.tabOption.Name = "tabOption";
            this.tabOption.SelectedIndex = 0;
            this.tabOption.Size = new System.Drawing.Size(601, 149);
            this.tabOption.TabIndex = 10;
            this.tabOption.SelectedIndexChanged += new System.EventHandler(this.tabOption_SelectedIndexChanged);
            this.tabOption.TabIndexChanged += new System.EventHandler(this.tabOption_TabIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(593, 123);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Use Excel File";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dgvExcelRangeCopy);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(593, 123);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Copy Range from Excel";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dgvExcelRangeCopy
            // 
            this.dgvExcelRangeCopy.AllowUserToAddRows = false;
            this.dgvExcelRangeCopy.AllowUserToDeleteRows = false;
            this.dgvExcelRangeCopy.AllowUserToOrderColumns = true;
            this.dgvExcelRangeCopy.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvExcelRangeCopy.Location = new System.Drawing.Point(6, 6);
            this.dgvExcelRangeCopy.Name = "dgvExcelRangeCopy";
            this.dgvExcelRangeCopy.RowHeadersVisible = false;
            this.dgvExcelRangeCopy.Size = new System.Drawing.Size(583, 111);
            this.dgvExcelRangeCopy.TabIndex = 0;
            this.dgvExcelRangeCopy.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvExcelRangeCopy_DataBindingComplete);
            this.dgvExcelRangeCopy.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvExcelRangeCopy_KeyUp);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.txtRulesetDesc);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.txtRulesetName);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.txtOutputDir);
            this.groupBox3.Controls.Add(this.button1);
            this.groupBox3.Controls.Add(this.txtAttributeFileName);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.txtRulesetFileName);
            this.groupBox3.Location = new System.Drawing.Point(3, 450);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(601, 159);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(41, 133);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(117, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Ruleset Description";
            // 
            // txtRulesetDesc
            // 
            this.txtRulesetDesc.Location = new System.Drawing.Point(162, 130);
            this.txtRulesetDesc.Name = "txtRulesetDesc";
            this.txtRulesetDesc.Size = new System.Drawing.Size(356, 21);
            this.txtRulesetDesc.TabIndex = 9;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(72, 106);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(86, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Ruleset Name";
            // 
            // txtRulesetName
            // 
            this.txtRulesetName.Location = new System.Drawing.Point(162, 103);
            this.txtRulesetName.Name = "txtRulesetName";
            this.txtRulesetName.Size = new System.Drawing.Size(208, 21);
            this.txtRulesetName.TabIndex = 11;
            // 
            // BizRuleGenerater
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(608, 645);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.tabOption);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnGenerate);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BizRuleGenerater";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Business Rule Generater";
            this.Load += new System.EventHandler(this.BizRuleGenerater_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.errPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvBizRuleMapper)).EndInit();
            this.tabOption.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvExcelRangeCopy)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }// EnD Initializecomponent

    }// END BizRuleGenerater
}// END ElviNor.BizRuleCreator
