namespace ElviNor.BizRuleCreator
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Reflection;
    using System.IO;
    using System.Windows.Forms;
  
    using EnvDTE;
    using EnvDTE80;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.Win32;
    using System.Text;
    using VSLangProj;
    using EnvDTE90;
    using System.Diagnostics;
    using System.Xml.Xsl;
    using System.Xml.Xsl.Runtime;
    using System.Xml.XPath;
    
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    ///
    /// The minimum requirement for a class to be considered a valid package for Visual Studio
    /// is to implement the IVsPackage interface and register itself with the shell.
    /// This package uses the helper classes defined inside the Managed Package Framework (MPF)
    /// to do it: it derives from the Package class that provides the implementation of the
    /// IVsPackage interface and uses the registration attributes defined in the framework to
    /// register itself and its components with the shell.
    ///
    /// To get loaded into VS, the package must be referred by &lt;Asset Type="Microsoft.VisualStudio.VsPackage" ...&gt; in .vsixmanifest file.
    /// </summary>
	[Microsoft.VisualStudio.Shell.ProvideLoadKey("Standard", "1.0", "BizBelneBex-View Editor", "Microsoft Company", 1)]
	[Microsoft.VisualStudio.Shell.InstalledProductRegistration(false, "#100", "#102", "1.0", IconResourceID = 400)]
	[Microsoft.VisualStudio.Shell.ProvideMenuResource("Menus.ctmenu", 1)]
    [Microsoft.VisualStudio.Shell.ProvideEditorLogicalView(typeof(EditorFactory), "{7651a703-06e5-11d1-8ebd-00a0c90f26ea}")] // "Code" view
    [Microsoft.VisualStudio.Shell.ProvideEditorExtension(typeof(EditorFactory), ".belnebex", 50, ProjectGuid = "{A2FE74E1-B743-11d0-AE1A-00A0C90FFFC3}", TemplateDir = "Templates", NameResourceID = 105, DefaultName = "BizRuleXVS2010")]
    //Registers the editor with the shell
	[Microsoft.VisualStudio.Shell.DefaultRegistryRoot("Software\\Microsoft\\VisualStudio\\10.0")]
    // Register the Package as a keyboard scope because we want to extend keybindings. 
    [Microsoft.VisualStudio.Shell.ProvideKeyBindingTableAttribute("a413e907-15f9-4f49-8500-58d37f8c7c02", 102)]
	[Guid("89a3c3e9-7a9a-47d6-9ef8-c7d4c01f661c")]
	[Microsoft.VisualStudio.Shell.PackageRegistration(UseManagedResourcesOnly = true)]

    [XmlDesignerView(typeof(EditorFactory), "{7651a702-06e5-11d1-8ebd-00a0c90f26ea}", Name = "BizBelneBex-View Editor", MatchBoth = false, Extension = "belnebex", XmlNamespace = "http://schemas.microsoft.com/AutomationExtensibility")] 
    [ProvideEditorLogicalView(typeof(EditorFactory), "{7651a702-06e5-11d1-8ebd-00a0c90f26ea}")]  // "Designer" view
    public sealed class BizRuleXVS2010Package : Package
    {
        #region "Variable and Property declarations"
        /// <summary>
        /// The dialog writes generated output here, and ExecuteRuleXAction picks files from this
        /// folder. DeleteTempOutputDir removes the whole tree after each add, so nothing should be
        /// kept here between runs.
        /// </summary>
        const string tempOutputDir = @"C:\Windows\Temp\BizRuleGen";  
        const string xsdFileName = "XmlRuleSetSchema.xsd";
        /// <summary>
        /// Both are kept in fields so that Dispose can unadvise the selection sink with the cookie.
        /// </summary>
        private SelectionEvents mySelectionEvents;
        private uint mySelectionEventsCookie;
       
        public string SelectedProjectType
        {
            get { return selectedProjectType; }
            set { selectedProjectType = value; }
        }
        public delegate void ProcessHierarchyNode(IVsHierarchy hierarchy, uint itemid, int recursionLevel);
        /// <summary>
        /// The default node action writes each node's name, indented by depth, to the General
        /// output pane.
        /// </summary>
        public ProcessHierarchyNode _processNode = new ProcessHierarchyNode(DisplayHierarchyNode);
        private DTE2 _applicationObject;
        private AddIn _addInInstance;
        private string selectedProjectType;
        public BizRuleXVS2010Package()
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));
        }
        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio.
        /// </summary>
        protected override void Initialize()
        {
            Trace.WriteLine (string.Format(CultureInfo.CurrentCulture, "Entering Initialize() of: {0}", this.ToString()));
            base.Initialize();
            // Registering the editor factory here ties .belnebex files to the editor declared in the
            // attributes above.
            this.RegisterEditorFactory(new EditorFactory(this));
            // Hookup the selection event
            int hr = VSConstants.S_OK;
            mySelectionEvents = new SelectionEvents();

            // Get the SelectionMonitor
            IVsMonitorSelection monitorSelection = (IVsMonitorSelection)GetService(typeof(SVsShellMonitorSelection));

            // Register the selection event handler
            hr = monitorSelection.AdviseSelectionEvents(mySelectionEvents, out mySelectionEventsCookie);

            // Hookup the ShowRuleXWindow menu callback
            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            // When the command service is not available, no menu commands are registered at all.
            if (null != mcs)
            {
                // Create the command for the menu item.
                CommandID menuCommandID = new CommandID(GuidList.guidBizRuleXVS2010CmdSet, (int)PkgCmdIDList.cmdidMyCommand);
                // These command ids must match the ones declared in the command table that
                // Menus.ctmenu is built from, or the menu items get no handler.
                MenuCommand menuItem = new MenuCommand(MenuItemCallback, menuCommandID);
                mcs.AddCommand(menuItem);
                // Create the command for the BizRuleGenerator menu item.
                CommandID menuBGenCommandID = new CommandID(GuidList.guidBizRuleXVS2010CmdSet, (int)PkgCmdIDList.cmdidProjContextMenu);
                MenuCommand menuBGenItem = new MenuCommand(ShowRuleXWindow, menuBGenCommandID);
                mcs.AddCommand(menuBGenItem);
                // The update command is registered only when AdviseSelectionEvents returned S_OK;
                // if that failed, only the create and callback commands exist.
                if (hr == VSConstants.S_OK)
                {
                    // Create the command for the BizRuleGenerator update menu item.
                    CommandID UpdateMenuCommandID = new CommandID(GuidList.guidBizRuleXVS2010CmdSet, (int)PkgCmdIDList.cmdidMyUpdateBelneBexCommand);
                    MenuCommand UpdateMenuItem = new MenuCommand(ShowRuleXWindowForUpdate, UpdateMenuCommandID);
                    mcs.AddCommand(UpdateMenuItem);
                }
            }
        }
        /// <summary>
        /// This function is called by Visual Studio when the package is being unloaded.
        /// Do any deallocation of resources here.
        ///</summary>
        ///<param name="disposing">Determines whether object being disposed is  currently  being disposed by the user  or  by another object.</param>
        protected override void Dispose(bool disposing)
        {
            IVsMonitorSelection monitorSelection = (IVsMonitorSelection)GetService(typeof(SVsShellMonitorSelection));
            if (monitorSelection != null)
            {
                // The cookie comes from AdviseSelectionEvents in Initialize. This runs before
                // base.Dispose so that GetService is called while the package is still sited.
                monitorSelection.UnadviseSelectionEvents(mySelectionEventsCookie);
            }

            base.Dispose(disposing);
        }       
        // Method to display the Rule generation window
        private void ShowRuleXWindow(object sender, EventArgs e)
        {               
            BizRuleGenerater obj = new BizRuleGenerater();
            // The dialog raises OnRuleXGenerated after writing its output, and the handler then
            // collects the files from the temp folder.
            obj.OnRuleXGenerated += new EventHandler(frmRuleXGen_OnRuleXGenerated);                       
            // GetExistingBelneBexFileList also sets SelectedProjectType from the selected project, so
            // it must run before the next lines read that property.
            obj.ExistingBelneBexFileList = GetExistingBelneBexFileList();
            obj.SelectedProjectType = SelectedProjectType;
            // 0 is the value used for the create command; the update command passes 1.
            obj.DialogOpeningMode = 0;
            obj.ShowDialog();
            obj.Dispose();
        }

        private void ShowRuleXWindowForUpdate(object sender, EventArgs e) //for update
        {            
           BizRuleGenerater obj = new BizRuleGenerater();
           obj.OnRuleXUpdated += new BizRuleGenerater.BelneBexEventHandler(frmRuleXGen_OnRuleXUpdated);            
          
           // As with create, this call sets SelectedProjectType as a side effect, so it stays
           // ahead of the assignment below.
           obj.ExistingBelneBexFileList = GetExistingBelneBexFileList();
           obj.SelectedProjectType = SelectedProjectType;
           // Update mode, paired with BelneBexFileNameForUpdate below.
           obj.DialogOpeningMode = 1;
           Project prj = VSEnvUtility.GetSelectedProjectHierarchyInstance();
           SelectedItem oSelectedItem = VSEnvUtility.GetSelectedItem(prj.DTE);
           // Update works on the item currently selected in Solution Explorer; its full disk path
           // goes to the dialog, and the update handler later gets a file name back through
           // BelneBexEventArgs.
           string sBelneBexFileName = oSelectedItem.ProjectItem.Properties.Item("FullPath").Value.ToString();
           obj.BelneBexFileNameForUpdate = sBelneBexFileName;
           obj.ShowDialog();
           obj.Dispose();
        }
        private void frmRuleXGen_OnRuleXUpdated(object sender, BelneBexEventArgs e)
        {
            ExecuteRuleXActionForUpdate(e.BelneBexFileName);
        }
        private void frmRuleXGen_OnRuleXGenerated(object sender, EventArgs e)
        {
            ExecuteRuleXAction();
        }
        private void GenerateRuleXProjectItem()
        {
            IVsSolution soln = (IVsSolution)GetService(typeof(SVsSolution));

            if (null != soln)
            {
                IVsHierarchy hier = soln as IVsHierarchy;

                if (null != hier)
                {
                }
            }
        }

        /// <summary>
        /// This function is the callback used to execute a command when the a menu item is clicked.
        /// See the Initialize method to see how the menu item is associated to this function using
        /// the OleMenuCommandService service and the MenuCommand class.
        /// </summary>
        private void MenuItemCallback(object sender, EventArgs e)
        {

            // Show a Message Box to prove we were here
            IVsUIShell uiShell = (IVsUIShell)GetService(typeof(SVsUIShell));
            Guid clsid = Guid.Empty;
            int result;
            Microsoft.VisualStudio.ErrorHandler.ThrowOnFailure(uiShell.ShowMessageBox(
                       0,
                       ref clsid,
                       "BizRuleXVS2010",
                       string.Format(CultureInfo.CurrentCulture, "Inside {0}.MenuItemCallback()", this.ToString()),
                       string.Empty,
                       0,
                       OLEMSGBUTTON.OLEMSGBUTTON_OK,
                       OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST,
                       OLEMSGICON.OLEMSGICON_INFO,
                       0,        // false
                       out result));
        }

        /// <summary>
        /// Solution Name selected in Windows explorer
        /// </summary>
        public string SolutionFullName
        {
            get; set;
        }

        /// <summary>
        /// Solution selected in Windows explorer
        /// </summary>
        public Solution3 SolutionContext { set; get; }

        /// <summary>
        /// This attribute contain the output from the XSD generating code
        /// </summary>
        public string OutputAttributeFileName { set; get; }
       
        /// <summary>
        /// Implement this command as reentrant so it will be really easy to see what happens when you call it during debugging.
        /// </summary>
        private void TraverseVisibleItemsCommand(object caller, EventArgs args)
        {
            IVsSolution solution = (IVsSolution)GetService(typeof(SVsSolution));
            if (null != solution)
            {
                IVsHierarchy solutionHierarchy = solution as IVsHierarchy;
                if (null != solutionHierarchy)
                {
                    OutputCommandString("\n\nTraverse Visible Items Recursively:\n");
                    EnumHierarchyItems(solutionHierarchy, VSConstants.VSITEMID_ROOT, 0, true, true, _processNode);
                }
            }
        }

        /// <summary>
        /// Takes in some information from VS and uses it to display a node.
        /// </summary>
        /// <param name="hierarchy">The hierarchy object.</param>
        /// <param name="itemid">The item id of the current node.</param>
        /// <param name="recursionLevel">Current level of recursion.</param>
        private static void DisplayHierarchyNode(IVsHierarchy hierarchy, uint itemid, int recursionLevel)
        {
            object var;
            string NodeName = "";
            // One tab per recursion level indents the node under its parent in the Output window.
            for (int i = 0; i < recursionLevel; ++i)
                NodeName += "\t";

            int hr = hierarchy.GetProperty(itemid, (int)__VSHPROPID.VSHPROPID_Name, out var);
            NodeName += (string)var;
            OutputCommandString(NodeName);
        }

        //*********************************************************************/
        // Enumeration helper functions
        //*********************************************************************/
        /// <summary>
        /// Recursively enumerates Visual Studio hierarchy treenodes calling functions at each node.
        /// </summary>
        /// <param name="hierarchy">The hierarchy object</param>
        /// <param name="itemid">The item id of the current node.</param>
        /// <param name="recursionLevel">Current level of recursion.</param>
        /// <param name="hierIsSolution">Indicates if this hierarchy is a solution.</param>
        /// <param name="visibleNodesOnly">Indicates wether to traverse all possible nodes or just the visible ones.</param>
        /// <param name="processNodeFunc">Action to peform on a node. (Can be null for no action).</param>
        private void EnumHierarchyItems(IVsHierarchy hierarchy, uint itemid, int recursionLevel, bool hierIsSolution, bool visibleNodesOnly, ProcessHierarchyNode processNodeFunc)
        {
            int hr;

            IntPtr nestedHierarchyObj;
            uint nestedItemId;
            Guid hierGuid = typeof(IVsHierarchy).GUID;
            hr = hierarchy.GetNestedHierarchy(itemid, ref hierGuid, out nestedHierarchyObj, out nestedItemId);

            // Check first for nested hierarchy
            if ((hr == VSConstants.S_OK) && (IntPtr.Zero != nestedHierarchyObj))
            {
                IVsHierarchy nestedHierarchy = Marshal.GetObjectForIUnknown(nestedHierarchyObj) as IVsHierarchy;
                // GetNestedHierarchy returns an add-ref'd pointer. The managed wrapper already
                // holds its own reference, so releasing the raw pointer right away is balanced.
                Marshal.Release(nestedHierarchyObj);	// we are responsible to release this ref count		
                if (nestedHierarchy != null)
                {
                    // Display name and type of the node in the Output Window
                    EnumHierarchyItems(nestedHierarchy, nestedItemId, recursionLevel, false, visibleNodesOnly, processNodeFunc);
                }
            }
            else // No nested hierarchy
            {
                // Display name and type of the node in the Output Window
                processNodeFunc(hierarchy, itemid, recursionLevel);

                // Increment the recursion level. Must do this before processing 
                // the current nodes children or siblings.
                recursionLevel++;

                // Get the first child node of the passed in hierarchy item
                object var;
                // recursionLevel was already incremented, so level 1 with hierIsSolution means the
                // solution root's direct children. These always use the visible-child walk, even
                // when all nodes are requested.
                hr = hierarchy.GetProperty(itemid, (visibleNodesOnly || (hierIsSolution && recursionLevel == 1)) ? (int)__VSHPROPID.VSHPROPID_FirstVisibleChild : (int)__VSHPROPID.VSHPROPID_FirstChild, out var);
                // A failing HRESULT throws here. A success code other than S_OK, such as S_FALSE,
                // passes through but skips the child loop.
                ErrorHandler.ThrowOnFailure(hr);
                if (hr == VSConstants.S_OK)
                {
                    // Keep iterating to the next sibling until there is none left	
                    uint childId = GetItemId(var);
                    // A missing or unrecognised child id maps to VSITEMID_NIL, which ends the
                    // sibling walk.
                    while (childId != VSConstants.VSITEMID_NIL)
                    {

                        // For each child, recursively call this method
                        EnumHierarchyItems(hierarchy, childId, recursionLevel, false, visibleNodesOnly, processNodeFunc);

                        hr = hierarchy.GetProperty(childId, (visibleNodesOnly || (hierIsSolution && recursionLevel == 1)) ? (int)__VSHPROPID.VSHPROPID_NextVisibleSibling : (int)__VSHPROPID.VSHPROPID_NextSibling, out var);
                        if (hr == VSConstants.S_OK)
                        {
                            childId = GetItemId(var);
                        }
                        else
                        {
                            ErrorHandler.ThrowOnFailure(hr);
                            break;
                        }
                    }
                }
            }
        }      

        /// <summary>
        /// Write output to the Visual Studio's Output window. 
        /// This can help during debugging. To see the output you need to call DEBUG->Windows->Output
        /// </summary>
        /// <param name="text">Text displayed in window</param>
        private static void OutputCommandString(string text)
        {
            StringBuilder sb = new StringBuilder (text);
            // A newline is appended so each call writes its text on its own line in the pane.
            sb.Append ("\n");
            // This method is static, so it reaches the Output window through the global service
            // provider rather than this package's GetService.
            IVsOutputWindow outWindow = Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(SVsOutputWindow)) as IVsOutputWindow;
            if (null == outWindow)
                Trace.WriteLine("Failed to get a reference to IVsOutputWindow");
            else
            {
                Guid guidGeneral = VSConstants.GUID_OutWindowGeneralPane;
                IVsOutputWindowPane pane;
                if (ErrorHandler.Failed(outWindow.GetPane(ref guidGeneral, out pane)))
                    Trace.WriteLine("Failed to get a reference to the Output Window General pane");
                else
                {
                    if (ErrorHandler.Failed(pane.OutputString(sb.ToString())))
                        Trace.WriteLine("Failed to write on the output window");
                }
            }
        }

        /// <summary>
        /// Get the ItemID VsHierarchy object
        /// </summary>
        /// <param name="pvar">VsHierarchy object</param>
        /// <returns>ItemID or VSConstants.VSITEMID_NIL if none</returns>
        private uint GetItemId(object pvar)
        {
            // Hierarchy properties arrive boxed in varying integer types. Signed values keep their
            // bit pattern, e.g. int -1 becomes 0xFFFFFFFF, which is VSITEMID_NIL.
            if (pvar == null) return VSConstants.VSITEMID_NIL;
            if (pvar is int) return (uint)(int)pvar;
            if (pvar is uint) return (uint)pvar;
            if (pvar is short) return (uint)(short)pvar;
            // A ushort is widened without sign extension, e.g. 0xFFFF gives 65535, not
            // VSITEMID_NIL.
            if (pvar is ushort) return (ushort)pvar;
            // Only the low 32 bits of a long are kept.
            if (pvar is long) return (uint)(long)pvar;
            // Any other type, such as a string, is treated as no item, which ends the traversal at
            // that point.
            return VSConstants.VSITEMID_NIL;
        }
        // Generated codes are moved to temporary output directory

        private List<string> GetAllGeneratedFiles(string dirPath)
        {
            List<string> lstFileList = new List<string>();
            try
            {
                // Returns null, not an empty list, when the folder is missing. A caller that
                // iterates the result must allow for that.
                if (!(Directory.Exists(dirPath)))
                {
                    return null;
                }
                string[] filePaths = Directory.GetFiles(dirPath);
                //Add filenames in the current directory 
                foreach (string file in filePaths)
                {
                    lstFileList.Add(file);
                }
                return lstFileList;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        private List<string> GetBelneBexFileForUpdate(string dirPath)
        {           
            List<string> lstFileList = new List<string>();
            try
            {
                // Returns null when the folder is missing, and otherwise every file directly in
                // it, with no filtering by extension.
                if (!(Directory.Exists(dirPath)))
                {
                    return null;
                }
                string[] filePaths = Directory.GetFiles(dirPath);
                foreach (string file in filePaths)
                {
                    lstFileList.Add(file);
                }
                return lstFileList;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        private void HandleEvent()
        {
            try
            {
                BizRuleGenerater obj = new BizRuleGenerater();                                           
                obj.ActiveSolutionFullName = SolutionFullName;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private List<string> GetExistingBelneBexFileList()
        {
            try
            {
                List<string> ExistingRuleXCSFileList = new List<string>();
                // Get selected Project
                Project prj = VSEnvUtility.GetSelectedProjectHierarchyInstance();
                int projectExtnIndex = 0;
                projectExtnIndex = prj.FullName.LastIndexOf('.');
                // Takes the extension from the last '.' in the project path, e.g.
                // "C:\src\App\App.csproj" gives ".csproj". A path with no '.' makes LastIndexOf
                // return -1, and Substring then throws ArgumentOutOfRangeException.
                SelectedProjectType = prj.FullName.Substring(projectExtnIndex);

                // Enumerate existing CS files in the RuleGen Folder
                ExistingRuleXCSFileList.Clear();
                foreach (ProjectItem pj in prj.ProjectItems)
                {
                   // The folder name is compared case-insensitively here, but the suffix tests
                   // below use EndsWith with case, so ".CS" or ".BELNEBEX" are not listed.
                   if (pj.Name.ToUpper().Equals("BIZRULEGEN"))
                   {
                       ProjectItem pItem = prj.ProjectItems.Item("BIZRULEGEN");
                                foreach (ProjectItem prjItm in pItem.ProjectItems)
                                {
                                    // Load BelneBex and CS FileNames to a list collection
                                    if (prjItm.Name.EndsWith(".belnebex"))
                                    {
                                        ExistingRuleXCSFileList.Add(prjItm.Name.Trim());
                                    }
                                    // Generated code files sit as child items under their .belnebex
                                    // item, so the list mixes rule file names and their generated
                                    // code file names.
                                    foreach (ProjectItem prjSubItem in prjItm.ProjectItems)
                                    {
                                        if (prjSubItem.Name.EndsWith(".cs") || prjSubItem.Name.EndsWith(".vb") || prjSubItem.Name.EndsWith(".js"))
                                        {
                                            ExistingRuleXCSFileList.Add(prjSubItem.Name.Trim());
                                        }
                                    }
                                }                            
                    }
                }
                return ExistingRuleXCSFileList;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public void AddItem(string classFileName, string ruleFileName)
        {
            try
            {
                bool isCreated = false;
                Project mProject = GetSelectedProjectHierarchyInstance();
                // The loop stops at the first folder named BizRuleGen in any letter case.
                // isCreated then decides whether the folder is created and the framework reference
                // added, or whether only the file is added.
                foreach (ProjectItem pj in mProject.ProjectItems)
                {
                    if (pj.Name.ToUpper().Equals("BIZRULEGEN"))
                    { 
                        isCreated = true;// folder  created
                        break;
                    }
                }
                if (!(isCreated))
                {
                    // create Folder
                    mProject.ProjectItems.AddFolder("BizRuleGen", "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}");
                    // The project is saved right after the folder is created, so the lookup below
                    // can find the new folder.
                    mProject.Save();// save the created folder
                    // Code to Add the rule file to BizRuleGen folder
                    foreach (ProjectItem pj in mProject.ProjectItems)
                    {
                        if (pj.Name.ToUpper().Equals("BIZRULEGEN"))
                        {
                            ProjectItem pItem = mProject.ProjectItems.Item("BIZRULEGEN");
                            pItem.ProjectItems.AddFromFileCopy(ruleFileName);
                            mProject.Save();
                            break;
                        }
                    }
                    //Code to set the custom tool and add reference of RulXF dll
                    // Keeps only the file name, e.g. "C:\Windows\Temp\BizRuleGen\Order.belnebex"
                    // gives "Order.belnebex".
                    string strBizeRuleFileName = Path.GetFileName(ruleFileName);
                    ProjectItem ProjItm = mProject.ProjectItems.Item("BIZRULEGEN");
                    // The item is looked up by its bare file name, because AddFromFileCopy keeps
                    // the file name when it copies into the folder.
                    ProjectItem ProjItmRuleFile = ProjItm.ProjectItems.Item(strBizeRuleFileName);
                    // The custom tool is set only after the file is in the project and saved, so
                    // the generator gets a project item to attach to.
                    ProjItmRuleFile.Properties.Item("CustomTool").Value = "BelneBexObjectGenerator";
                    mProject.Save();
                    VSProject mVSProject1 = (VSProject)mProject.Object;
                    // The framework library is expected next to this extension's own assembly. The
                    // reference is added only on the branch that creates the folder.
                    mVSProject1.References.Add(Path.Combine(RetrieveAssemblyDirectory(), "BelneBexFrameworkLib.dll"));// added the refrence of rulxfrmwk to the solution
                }
                else
                {
                    // no need of setting up the reference because it already exists
                    ProjectItem pItem = mProject.ProjectItems.Item("BIZRULEGEN");
                    pItem.ProjectItems.AddFromFileCopy(ruleFileName);
                    mProject.Save();
                    string strBizeRuleFileName = Path.GetFileName(ruleFileName);
                    ProjectItem ProjItmRuleFile = pItem.ProjectItems.Item(strBizeRuleFileName);
                    ProjItmRuleFile.Properties.Item("CustomTool").Value = "BelneBexObjectGenerator";
                    mProject.Save();
                }
                // The temp output can be removed here because AddFromFileCopy placed a copy inside
                // the project. A failed delete shows a message box and does not throw.
                DeleteTempOutputDir();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public void UpdateItem(string ruleFileName)
        {
            try
            {
                Project mProject = GetSelectedProjectHierarchyInstance();
                // Make the Rule generation perform in the Rule Updation directory in the solution
                ProjectItem pItem = mProject.ProjectItems.Item("BIZRULEGEN");
                mProject.Save();
                string strBizeRuleFileName = Path.GetFileName(ruleFileName);
                ProjectItem ProjItmRuleFile = pItem.ProjectItems.Item(strBizeRuleFileName);

                // Clearing the custom tool and setting it back, with a save after each step,
                // changes the property twice so the generator is applied again to the edited rule
                // file.
                ProjItmRuleFile.Properties.Item("CustomTool").Value = "";
                mProject.Save();
                ProjItmRuleFile.Properties.Item("CustomTool").Value = "BelneBexObjectGenerator";
                mProject.Save();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        private static string RetrieveAssemblyDirectory()
        {
            string assemblyCodeBase = Assembly.GetExecutingAssembly().CodeBase;
            UriBuilder uri = new UriBuilder(assemblyCodeBase);
            string assemblyPath = Uri.UnescapeDataString(uri.Path);
            return Path.GetDirectoryName(assemblyPath);
        }
        private Project GetSelectedProjectHierarchyInstance()
        {
            return VSEnvUtility.GetSelectedProjectHierarchyInstance();
        }
        private void EnumHierarchyItemsFlat(uint itemid, IVsHierarchy hierarchy, int recursionLevel, bool visibleNodesOnly, ProcessHierarchyNode processNodeFunc)
        {

            // Display name and type of the node in the Output Window
            processNodeFunc(hierarchy, itemid, recursionLevel);

            // Increment the recursion level. Must do this before processing 
            // the current nodes children or siblings.
            recursionLevel++;

            // Get the first child node of the passed in hierarchy item
            object var;
            // Unlike EnumHierarchyItems, this walk never enters nested hierarchies and has no
            // special case for the solution's first level.
            int hr = hierarchy.GetProperty(itemid, visibleNodesOnly ? (int)__VSHPROPID.VSHPROPID_FirstVisibleChild : (int)__VSHPROPID.VSHPROPID_FirstChild, out var);
            ErrorHandler.ThrowOnFailure(hr);
            if (hr == VSConstants.S_OK)
            {
                // Keep iterating to the next sibling until there is none left	
                uint childId = GetItemId(var);
                while (childId != VSConstants.VSITEMID_NIL)
                {

                    // For each child, recursively call this method
                    EnumHierarchyItemsFlat(childId, hierarchy, recursionLevel, visibleNodesOnly, processNodeFunc);

                    hr = hierarchy.GetProperty(childId, visibleNodesOnly ? (int)__VSHPROPID.VSHPROPID_NextVisibleSibling : (int)__VSHPROPID.VSHPROPID_NextSibling, out var);
                    if (hr == VSConstants.S_OK)
                    {
                        childId = GetItemId(var);
                    }
                    else
                    {
                        ErrorHandler.ThrowOnFailure(hr);
                        break;
                    }
                }
            }
        }
       
        private void DeleteTempOutputDir()
        {
            try
            {
                if (Directory.Exists(tempOutputDir))
                {
                    Directory.Delete(tempOutputDir, true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);               
            }
        }
        private void ExecuteRuleXAction()
        {
            string classFileName = string.Empty;
            string ruleFileName = string.Empty;
            HandleEvent();                                   
            List<string> lstGenFiles = GetAllGeneratedFiles(tempOutputDir);

            // If the temp folder holds several code or rule files, the last one returned by
            // GetFiles wins. If it holds none, the name stays string.Empty.
            foreach (string file in lstGenFiles)
            {
                if (file.EndsWith(".cs") || file.EndsWith(".vb") || file.EndsWith(".js"))
                {
                    classFileName = file;
                }
                else
                {
                    if (file.EndsWith(".belnebex"))
                    {
                        ruleFileName = file;
                    }
                }
            }
            AddItem(classFileName, ruleFileName);           
        }        
        private void ExecuteRuleXActionForUpdate(string sBelneBexFileName)
        {
            HandleEvent();
            UpdateItem(sBelneBexFileName);
        }

        #endregion    
    }
}
