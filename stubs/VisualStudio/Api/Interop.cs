// Stand-in for Microsoft.VisualStudio.Shell.Interop: the interfaces, enums and service types the
// package uses, with Visual Studio's numeric values. The stand-in host implements them.
using System;

namespace Microsoft.VisualStudio.Shell.Interop
{
    public enum __VSHPROPID
    {
        VSHPROPID_FirstChild = -1001,
        VSHPROPID_NextSibling = -1002,
        VSHPROPID_Name = -2012,
        VSHPROPID_ExtObject = -2027,
        VSHPROPID_FirstVisibleChild = -2041,
        VSHPROPID_NextVisibleSibling = -2042
    }

    public enum OLEMSGBUTTON
    {
        OLEMSGBUTTON_OK = 0
    }

    public enum OLEMSGDEFBUTTON
    {
        OLEMSGDEFBUTTON_FIRST = 0
    }

    public enum OLEMSGICON
    {
        OLEMSGICON_INFO = 4
    }

    public interface SVsShellMonitorSelection { }
    public interface SVsSolution { }
    public interface SVsUIShell { }
    public interface SVsOutputWindow { }
    public interface SVsResourceManager { }
    public interface SVsRegisterEditors { }

    /// <summary>
    /// IVsHierarchy holds only four of the real interface's members here. IVsMultiItemSelect,
    /// ISelectionContainer and IVsSolution have none, unlike the real interfaces.
    /// </summary>
    public interface IVsHierarchy
    {
        int GetProperty(uint itemid, int propid, out object pvar);
        int GetCanonicalName(uint itemid, out string pbstrName);
        int ParseCanonicalName(string pszName, out uint pitemid);
        int GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested);
    }

    public interface IVsMultiItemSelect { }

    public interface ISelectionContainer { }

    public interface IVsSolution { }

    public interface IVsSelectionEvents
    {
        int OnSelectionChanged(IVsHierarchy pHierOld, uint itemidOld, IVsMultiItemSelect pMISOld, ISelectionContainer pSCOld, IVsHierarchy pHierNew, uint itemidNew, IVsMultiItemSelect pMISNew, ISelectionContainer pSCNew);
        int OnElementValueChanged(uint elementid, object varValueOld, object varValueNew);
        int OnCmdUIContextChanged(uint dwCmdUICookie, int fActive);
    }

    public interface IVsMonitorSelection
    {
        int AdviseSelectionEvents(IVsSelectionEvents pSink, out uint pdwCookie);
        int UnadviseSelectionEvents(uint dwCookie);
        int GetCmdUIContextCookie(ref Guid rguidCmdUI, out uint pdwCmdUICookie);
        int SetCmdUIContext(uint dwCmdUICookie, int fActive);
        int GetCurrentSelection(out IntPtr ppHier, out uint pitemid, out IVsMultiItemSelect ppMIS, out IntPtr ppSC);
    }

    public interface IVsUIShell
    {
        int ShowMessageBox(uint dwCompRole, ref Guid rclsidComp, string pszTitle, string pszText, string pszHelpFile, uint dwHelpContextID, OLEMSGBUTTON msgbtn, OLEMSGDEFBUTTON msgdefbtn, OLEMSGICON msgicon, int fSysAlert, out int pnResult);
    }

    public interface IVsOutputWindowPane
    {
        int OutputString(string pszOutputString);
    }

    public interface IVsOutputWindow
    {
        int GetPane(ref Guid rguidPane, out IVsOutputWindowPane ppPane);
    }

    public interface IVsResourceManager
    {
        int LoadResourceString(ref Guid guidPackage, int culture, string pszResourceName, out string pbstrValue);
    }

    public interface IVsEditorFactory
    {
        /// <summary>
        /// SetSite takes System.IServiceProvider in this stub, whereas the real interface takes the
        /// OLE interop IServiceProvider.
        /// </summary>
        int SetSite(IServiceProvider psp);
        int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView);
        int CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, IVsHierarchy pvHier, uint itemid, IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption, out Guid pguidCmdUI, out int pgrfCDW);
        int Close();
    }

    public interface IVsRegisterEditors
    {
        int RegisterEditor(ref Guid rguidEditor, IVsEditorFactory pVsPF, out uint pdwCookie);
        int UnregisterEditor(uint dwCookie);
    }
}
