/*
 * Reads the shell's current selection through IVsMonitorSelection and returns the EnvDTE Project
 * that owns the selected item. It gets the project by asking the root of that item's hierarchy for
 * its automation object. The COM pointers from the selection call are released on every exit path.
 * GetSelectedItem instead reads the first entry of DTE's SelectedItems.
 */
namespace ElviNor.BizRuleCreator
{
    using System;
    using System.Runtime.InteropServices;
    using EnvDTE;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;

    /// <summary>
    /// Reads the current selection of the environment.
    /// </summary>
    public static class VSEnvUtility
    {
        /// <summary>
        /// The project of the item selected in Solution Explorer, read from its hierarchy.
        /// </summary>
        public static Project GetSelectedProjectHierarchyInstance()
        {
            IVsHierarchy hierarchy = null;
            IntPtr hierarchyPtr = IntPtr.Zero;
            IntPtr selectionContainerPtr = IntPtr.Zero;

            try
            {
                uint itemid;
                IVsMultiItemSelect mis = null;
                IVsMonitorSelection monitorSelection = Package.GetGlobalService(typeof(SVsShellMonitorSelection)) as IVsMonitorSelection;
                // The service is missing outside a running shell, and that case throws here.
                if (monitorSelection == null) throw new InvalidOperationException();

                // ThrowOnFailure turns a failing HRESULT from the selection call into an
                // exception.
                ErrorHandler.ThrowOnFailure(monitorSelection.GetCurrentSelection(out hierarchyPtr,
                                                                                    out itemid,
                                                                                    out mis,
                                                                                    out selectionContainerPtr));
            
                // VSITEMID_SELECTION or a non-null multi-select object means that several items
                // are selected, and VSITEMID_NIL or a null pointer means that nothing is selected.
                if ((itemid == VSConstants.VSITEMID_SELECTION) || (hierarchyPtr == IntPtr.Zero) || (mis != null) || (itemid == VSConstants.VSITEMID_NIL))
                {
                    // There may be multi selection and there currently is no one item selection or if no hierarchy is selected.
                }
                else
                {
                    // The managed wrapper holds its own reference, so the raw pointer is still
                    // released in finally.
                    hierarchy = Marshal.GetObjectForIUnknown(hierarchyPtr) as IVsHierarchy;
                }

                int hr;
                string val = null;
                uint hitemID;
                hr = hierarchy.GetCanonicalName(itemid, out val);
                hr = hierarchy.ParseCanonicalName(val, out hitemID);
                object project;
                // The hierarchy's root item is its project node, and ExtObject gives that node's
                // automation object. The explicit cast throws InvalidCastException when that
                // object is not an EnvDTE Project.
                hr = hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ExtObject, out project);
                Project prj = (Project)project;
                return prj;

            }
            finally
            {
                // GetCurrentSelection returns pointers that the caller must release, and finally
                // frees them even when a call above throws.
                if (hierarchyPtr != IntPtr.Zero)
                    Marshal.Release(hierarchyPtr);
                if (selectionContainerPtr != IntPtr.Zero)
                    Marshal.Release(selectionContainerPtr);
            }
        }

        /// <summary>
        /// The first item selected in the environment.
        /// </summary>
        public static SelectedItem GetSelectedItem(DTE dte)
        {
            // DTE collections are indexed from 1, so index 1 is the first selected item.
            return dte.SelectedItems.Item(1);
        }
    }
}
