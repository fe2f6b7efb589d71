/*
 * Implements the Visual Studio editor factory for .belnebex documents. It keeps the service
 * provider given to SetSite and maps the designer and code logical views. For each document it
 * opens, it builds an EditorPane that serves as both the document view and the document data.
 * CreateEditorInstance passes the provider from SetSite to the pane, so SetSite must come first.
 */
namespace ElviNor.BizRuleCreator
{
    using System;
    using System.Runtime.InteropServices;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;

    /// <summary>
    /// The editor of .belnebex files, registered by the package; it maps the logical views that the
    /// package's attributes declare.
    /// </summary>
    [Guid("6c61efda-b043-421b-977b-792a65d62c9f")]
    public sealed class EditorFactory : IVsEditorFactory, IDisposable
    {
        private static readonly Guid LogicalViewDesigner = new Guid("{7651a702-06e5-11d1-8ebd-00a0c90f26ea}");
        private static readonly Guid LogicalViewCode = new Guid("{7651a703-06e5-11d1-8ebd-00a0c90f26ea}");

        private readonly BizRuleXVS2010Package editorPackage;
        /// <summary>
        /// This stays null until SetSite runs, and it is set back to null by Dispose.
        /// </summary>
        private IServiceProvider serviceProvider;

        public EditorFactory(BizRuleXVS2010Package package)
        {
            editorPackage = package;
        }

        public int SetSite(IServiceProvider psp)
        {
            serviceProvider = psp;
            return VSConstants.S_OK;
        }

        public int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
        {
            pbstrPhysicalView = null;
            if (rguidLogicalView == LogicalViewDesigner)
            {
                pbstrPhysicalView = "Design";
                return VSConstants.S_OK;
            }
            // The designer view maps to the "Design" physical view, and the code view gives S_OK
            // with a null physical view. Every other view is refused with E_NOTIMPL.
            return rguidLogicalView == LogicalViewCode ? VSConstants.S_OK : VSConstants.E_NOTIMPL;
        }

        public int CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, IVsHierarchy pvHier, uint itemid, IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption, out Guid pguidCmdUI, out int pgrfCDW)
        {
            ppunkDocView = IntPtr.Zero;
            ppunkDocData = IntPtr.Zero;
            pbstrEditorCaption = null;
            // GetType().GUID reads this class's Guid attribute, so the command UI context is the
            // factory's own GUID.
            pguidCmdUI = GetType().GUID;
            pgrfCDW = 0;
            // A document whose data is already open in another editor is refused, because this
            // factory always creates its own pane as the document data.
            if (punkDocDataExisting != IntPtr.Zero)
                return VSConstants.VS_E_INCOMPATIBLEDOCDATA;
            // The extension test ignores case, so "Rules.BELNEBEX" passes; any other file gives
            // E_INVALIDARG.
            if (!pszMkDocument.EndsWith(".belnebex", StringComparison.OrdinalIgnoreCase))
                return VSConstants.E_INVALIDARG;

            EditorPane pane = new EditorPane(serviceProvider, pszMkDocument);
            ppunkDocView = Marshal.GetIUnknownForObject(pane);
            // The same pane object is returned as both view and data, and each
            // GetIUnknownForObject call adds a COM reference that the caller then owns.
            ppunkDocData = Marshal.GetIUnknownForObject(pane);
            pbstrEditorCaption = " [Design]";
            return VSConstants.S_OK;
        }

        public int Close()
        {
            return VSConstants.S_OK;
        }

        public void Dispose()
        {
            serviceProvider = null;
        }
    }
}
