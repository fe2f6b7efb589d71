/*
 * Switches a Visual Studio command UI context on while the item selected in a hierarchy has a name
 * ending in ".belnebex", and off for any other selection. The selection service and the context
 * cookie are static, set up once when the type is first used, and shared by all instances. Only
 * OnSelectionChanged acts; the other callbacks just return S_OK.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace ElviNor.BizRuleCreator
{
    public class SelectionEvents : IVsSelectionEvents
    {
        private static IVsMonitorSelection SelectionService;

        /// <summary>
        /// Static initializers run in text order. SelectionService has no initializer of its own,
        /// so the value RegisterContext assigns to it is kept.
        /// </summary>
        private static uint ContextCookie = RegisterContext();

        private static uint RegisterContext()
        {
            SelectionService = (IVsMonitorSelection)(Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(SVsShellMonitorSelection)));
            uint dwCookie;
            Guid guid = GuidList.UICONTEXT_BelneBexFileSelected;
            SelectionService.GetCmdUIContextCookie(ref guid, out dwCookie);
            return dwCookie;
        }

        public int OnCmdUIContextChanged(uint dwCmdUICookie, int fActive)
        {
            return VSConstants.S_OK;
        }

        public int OnElementValueChanged(uint elementid, object varValueOld, object varValueNew)
        {
            return VSConstants.S_OK;
        }

        public int OnSelectionChanged(IVsHierarchy pHierOld, uint itemidOld, IVsMultiItemSelect pMISOld, ISelectionContainer pSCOld, IVsHierarchy pHierNew, uint itemidNew, IVsMultiItemSelect pMISNew, ISelectionContainer pSCNew)
        {
            object currWindow;

            if (pHierNew != null)
            {
                // The selected item's name is read from the new hierarchy. Only a name ending in
                // ".belnebex" (a case-sensitive match) turns the context on.
                pHierNew.GetProperty(itemidNew, (int)__VSHPROPID.VSHPROPID_Name, out currWindow);

                if ((currWindow != null) && currWindow.ToString().EndsWith(".belnebex"))
                {
                    SelectionService.SetCmdUIContext(ContextCookie, 1);
                    return VSConstants.S_OK;
                }
            }

            // A null new hierarchy or any other name turns the context off.
            SelectionService.SetCmdUIContext(ContextCookie, 0);
            return VSConstants.S_OK;
        }
    }
}
