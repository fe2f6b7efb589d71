// Stand-in for Visual Studio as the host of the package: Visual Studio is not rebuilt here. It
// shows one project (a folder on disk with its project file), offers the services the package
// asks for, lets the user select the project or one of its items, sites the package, invokes its
// commands by id, opens files through the registered editor factory and disposes the package at
// exit. It prints what it does.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace DevenvStandIn
{
    public sealed class Shell : IServiceProvider, IVsMonitorSelection, IVsUIShell, IVsOutputWindow, IVsOutputWindowPane, IVsRegisterEditors, IVsSolution, IDisposable
    {
        private readonly Dictionary<uint, IVsSelectionEvents> sinks = new Dictionary<uint, IVsSelectionEvents>();
        private readonly Dictionary<Guid, uint> contextCookies = new Dictionary<Guid, uint>();
        private readonly Dictionary<uint, KeyValuePair<Guid, IVsEditorFactory>> editors = new Dictionary<uint, KeyValuePair<Guid, IVsEditorFactory>>();
        private uint nextCookie = 1;
        private uint selectedItem = VSConstants.VSITEMID_NIL;
        private Package package;

        public Shell(string projectFile)
        {
            Project = new HostProject(Path.GetFullPath(projectFile), this);
            Log("project " + Project.FullName);
        }

        public HostProject Project { get; private set; }

        public uint SelectedItemId
        {
            get { return selectedItem; }
        }

        public Package Package
        {
            get { return package; }
        }

        public static void Log(string text)
        {
            Console.WriteLine("devenv: " + text);
        }

        /// <summary>
        /// Loads the package that the given assembly holds and sites it, as Visual Studio does.
        /// </summary>
        public void LoadPackage(Assembly assembly)
        {
            // The first concrete Package type found in the assembly is created and sited at once.
            // Visual Studio instead loads a package by its registered GUID when it is first
            // needed.
            Type type = assembly.GetTypes().First(t => typeof(Package).IsAssignableFrom(t) && !t.IsAbstract);
            Log("loading package " + type.FullName + " {" + type.GUID + "}");
            package = (Package)Activator.CreateInstance(type);
            package.SetSite(this);
            OleMenuCommandService commands = ((IServiceProvider)package).GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            foreach (MenuCommand command in commands == null ? new MenuCommand[0] : commands.Commands.ToArray())
                Log(string.Format("command {0} 0x{1:x} added", command.CommandID.Guid, command.CommandID.ID));
        }

        /// <summary>
        /// Invokes the package's command with this id, as a click on its menu item does.
        /// </summary>
        public void Invoke(int id)
        {
            OleMenuCommandService commands = (OleMenuCommandService)((IServiceProvider)package).GetService(typeof(IMenuCommandService));
            MenuCommand command = commands.Commands.FirstOrDefault(c => c.CommandID.ID == id);
            if (command == null)
                throw new ArgumentException(string.Format("no command 0x{0:x}", id));
            Log(string.Format("invoke 0x{0:x}", id));
            command.Invoke();
        }

        /// <summary>
        /// Selects the project (no path) or the item at this path relative to the project folder.
        /// </summary>
        public void Select(string relativePath)
        {
            uint old = selectedItem;
            selectedItem = string.IsNullOrEmpty(relativePath) ? VSConstants.VSITEMID_ROOT : Project.ItemId(relativePath);
            object name;
            Project.GetProperty(selectedItem, (int)__VSHPROPID.VSHPROPID_Name, out name);
            Log("selected " + name);
            IVsHierarchy oldHierarchy = old == VSConstants.VSITEMID_NIL ? null : Project;
            foreach (IVsSelectionEvents sink in sinks.Values.ToArray())
                sink.OnSelectionChanged(oldHierarchy, old, null, null, Project, selectedItem, null, null);
        }

        /// <summary>
        /// Opens a file in the editor that the package registered for its extension, in the
        /// designer view, and returns the window frame that shows the editor's pane.
        /// </summary>
        public Form Open(string file)
        {
            string path = Path.GetFullPath(file);
            ProvideEditorExtensionAttribute extension = package.GetType().GetCustomAttributes(typeof(ProvideEditorExtensionAttribute), true)
                .Cast<ProvideEditorExtensionAttribute>().First(a => a.Extension.Equals(Path.GetExtension(path), StringComparison.OrdinalIgnoreCase));
            IVsEditorFactory factory = editors.Values.First(e => e.Key == extension.FactoryType.GUID).Value;
            Guid designerView = new Guid("7651a702-06e5-11d1-8ebd-00a0c90f26ea");
            string physicalView;
            ErrorHandler.ThrowOnFailure(factory.MapLogicalView(ref designerView, out physicalView));
            bool inProject = path.StartsWith(Project.Folder + Path.DirectorySeparatorChar);
            IntPtr view, docData;
            string caption;
            Guid commandUI;
            int flags;
            ErrorHandler.ThrowOnFailure(factory.CreateEditorInstance(2, path, physicalView, inProject ? Project : null,
                inProject ? Project.ItemId(path.Substring(Project.Folder.Length + 1)) : VSConstants.VSITEMID_NIL,
                IntPtr.Zero, out view, out docData, out caption, out commandUI, out flags));
            WindowPane pane = (WindowPane)Marshal.GetObjectForIUnknown(view);
            Marshal.Release(view);
            Marshal.Release(docData);
            Control window = (Control)pane.Window;
            Form frame = new Form { Text = Path.GetFileName(path) + caption, ClientSize = window.Size };
            window.Dock = DockStyle.Fill;
            frame.Controls.Add(window);
            frame.FormClosed += (s, e) => pane.Dispose();
            Log("opened " + path + " in " + factory.GetType().Name + " (" + physicalView + " view)");
            return frame;
        }

        public object GetService(Type serviceType)
        {
            // Only these five services are offered, all of them by this one object, and any other
            // request gives null.
            if (serviceType == typeof(SVsShellMonitorSelection) || serviceType == typeof(SVsUIShell) || serviceType == typeof(SVsOutputWindow)
                || serviceType == typeof(SVsSolution) || serviceType == typeof(SVsRegisterEditors))
                return this;
            return null;
        }

        public int AdviseSelectionEvents(IVsSelectionEvents pSink, out uint pdwCookie)
        {
            // Selection sinks, UI context cookies and editor registrations share this one counter,
            // so no two of them get the same cookie.
            pdwCookie = nextCookie++;
            sinks.Add(pdwCookie, pSink);
            Log("selection events advised, cookie " + pdwCookie);
            return VSConstants.S_OK;
        }

        public int UnadviseSelectionEvents(uint dwCookie)
        {
            Log("selection events unadvised, cookie " + dwCookie);
            return sinks.Remove(dwCookie) ? VSConstants.S_OK : VSConstants.E_FAIL;
        }

        public int GetCmdUIContextCookie(ref Guid rguidCmdUI, out uint pdwCmdUICookie)
        {
            if (!contextCookies.TryGetValue(rguidCmdUI, out pdwCmdUICookie))
                contextCookies.Add(rguidCmdUI, pdwCmdUICookie = nextCookie++);
            return VSConstants.S_OK;
        }

        public int SetCmdUIContext(uint dwCmdUICookie, int fActive)
        {
            Guid context = contextCookies.First(c => c.Value == dwCmdUICookie).Key;
            Log("UI context {" + context + "} " + (fActive != 0 ? "on" : "off"));
            foreach (IVsSelectionEvents sink in sinks.Values.ToArray())
                sink.OnCmdUIContextChanged(dwCmdUICookie, fActive);
            return VSConstants.S_OK;
        }

        public int GetCurrentSelection(out IntPtr ppHier, out uint pitemid, out IVsMultiItemSelect ppMIS, out IntPtr ppSC)
        {
            ppHier = selectedItem == VSConstants.VSITEMID_NIL ? IntPtr.Zero : Marshal.GetIUnknownForObject(Project);
            pitemid = selectedItem;
            // There is no multiple selection here, so ppMIS is always null.
            ppMIS = null;
            ppSC = IntPtr.Zero;
            return VSConstants.S_OK;
        }

        public int ShowMessageBox(uint dwCompRole, ref Guid rclsidComp, string pszTitle, string pszText, string pszHelpFile, uint dwHelpContextID, OLEMSGBUTTON msgbtn, OLEMSGDEFBUTTON msgdefbtn, OLEMSGICON msgicon, int fSysAlert, out int pnResult)
        {
            Log("message box [" + pszTitle + "] " + pszText);
            // No box is shown and no one is asked, and the result is always 1.
            pnResult = 1;
            return VSConstants.S_OK;
        }

        public int GetPane(ref Guid rguidPane, out IVsOutputWindowPane ppPane)
        {
            // Any pane guid gives this same pane, which writes to the console.
            ppPane = this;
            return VSConstants.S_OK;
        }

        public int OutputString(string pszOutputString)
        {
            Log("output " + pszOutputString.TrimEnd('\n'));
            return VSConstants.S_OK;
        }

        public int RegisterEditor(ref Guid rguidEditor, IVsEditorFactory pVsPF, out uint pdwCookie)
        {
            pdwCookie = nextCookie++;
            editors.Add(pdwCookie, new KeyValuePair<Guid, IVsEditorFactory>(rguidEditor, pVsPF));
            pVsPF.SetSite(this);
            Log("editor factory {" + rguidEditor + "} registered");
            return VSConstants.S_OK;
        }

        public int UnregisterEditor(uint dwCookie)
        {
            KeyValuePair<Guid, IVsEditorFactory> editor;
            if (!editors.TryGetValue(dwCookie, out editor))
                return VSConstants.E_FAIL;
            editor.Value.Close();
            editors.Remove(dwCookie);
            Log("editor factory {" + editor.Key + "} unregistered");
            return VSConstants.S_OK;
        }

        public void Dispose()
        {
            if (package != null)
            {
                Log("unloading package");
                package.Dispose();
                package = null;
            }
        }
    }
}
