// Part of the stand-in Visual Studio host (see Shell.cs): the project model over a folder on disk.
// Its items are the folder's entries (names compared ignoring case, as Visual Studio does);
// custom tools and references are kept in the project file when the project is saved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml.Linq;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace DevenvStandIn
{
    public sealed class HostProject : Project, SelectedItem, DTE, IVsHierarchy
    {
        private readonly Shell shell;
        private readonly List<string> itemPaths = new List<string>();
        private readonly Dictionary<string, string> customTools = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> references = new List<string>();

        public HostProject(string projectFile, Shell shell)
        {
            FullName = projectFile;
            Folder = Path.GetDirectoryName(projectFile);
            this.shell = shell;
            foreach (XElement item in XDocument.Load(projectFile).Descendants().Where(e => e.Attribute("Include") != null))
            {
                XElement generator = item.Elements().FirstOrDefault(e => e.Name.LocalName == "Generator");
                XElement hintPath = item.Elements().FirstOrDefault(e => e.Name.LocalName == "HintPath");
                if (generator != null)
                    customTools[(string)item.Attribute("Include")] = generator.Value;
                if (item.Name.LocalName == "Reference" && hintPath != null)
                    references.Add(hintPath.Value);
            }
        }

        public string Folder { get; private set; }
        public string FullName { get; private set; }
        public IList<string> References { get { return references.AsReadOnly(); } }

        public string Name { get { return Path.GetFileNameWithoutExtension(FullName); } }
        public ProjectItems ProjectItems { get { return new HostItems(this, ""); } }
        public DTE DTE { get { return this; } }
        public object Object { get { return new VSProjectProxy(this).GetTransparentProxy(); } }
        ProjectItem SelectedItem.ProjectItem { get { return null; } }

        public SelectedItems SelectedItems
        {
            get
            {
                object item;
                GetProperty(shell.SelectedItemId, (int)__VSHPROPID.VSHPROPID_ExtObject, out item);
                return new Selection(item as SelectedItem);
            }
        }

        public string FullPath(string relativePath)
        {
            return Path.Combine(Folder, relativePath);
        }

        /// <summary>
        /// Finds the entry at this path, ignoring case, and returns its path as it stands on disk.
        /// </summary>
        public string Resolve(string relativePath)
        {
            string found = "";
            foreach (string part in relativePath.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string dir = FullPath(found);
                string entry = Directory.Exists(dir) ? Directory.GetFileSystemEntries(dir).Select(Path.GetFileName)
                    .FirstOrDefault(n => string.Equals(n, part, StringComparison.OrdinalIgnoreCase)) : null;
                if (entry == null)
                    throw new ArgumentException("The project has no item " + relativePath);
                found = Path.Combine(found, entry);
            }
            return found;
        }

        /// <summary>
        /// Item ids are handed out lazily, in lookup order, starting from 1. An item has no id
        /// until ItemId or ParseCanonicalName looks it up, so GetProperty gives E_FAIL for it
        /// before then. In Visual Studio every item of the hierarchy has an id from the start.
        /// </summary>
        public uint ItemId(string relativePath)
        {
            string path = Resolve(relativePath);
            int index = itemPaths.FindIndex(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                itemPaths.Add(path);
                index = itemPaths.Count - 1;
            }
            return (uint)index + 1;
        }

        public string CustomTool(string relativePath)
        {
            string tool;
            return customTools.TryGetValue(relativePath, out tool) ? tool : "";
        }

        public void SetCustomTool(string relativePath, string tool)
        {
            customTools[relativePath] = tool;
            Shell.Log("custom tool of " + relativePath + " set to '" + tool + "'");
        }

        /// <summary>
        /// Records the project's folders, files, custom tools and references in the project file.
        /// </summary>
        public void Save(string FileName = "")
        {
            XDocument doc = XDocument.Load(FullName);
            XNamespace ns = doc.Root.Name.Namespace;
            doc.Root.Elements(ns + "ItemGroup").Where(e => (string)e.Attribute("Label") == "devenv").Remove();
            XElement group = new XElement(ns + "ItemGroup", new XAttribute("Label", "devenv"));
            // Every file on disk is written as a None item and every folder as a Folder item. They
            // go into one group labelled devenv, which replaces the previous one. Visual Studio
            // instead writes the items it tracks, each with its own build action.
            foreach (string entry in Directory.GetFileSystemEntries(Folder, "*", SearchOption.AllDirectories).OrderBy(e => e, StringComparer.Ordinal))
            {
                string relative = entry.Substring(Folder.Length + 1);
                if (Directory.Exists(entry))
                    group.Add(new XElement(ns + "Folder", new XAttribute("Include", relative + "/")));
                else if (entry != FullName)
                    group.Add(new XElement(ns + "None", new XAttribute("Include", relative),
                        CustomTool(relative).Length > 0 ? new XElement(ns + "Generator", CustomTool(relative)) : null));
            }
            foreach (string reference in references)
                group.Add(new XElement(ns + "Reference", new XAttribute("Include", Path.GetFileNameWithoutExtension(reference)), new XElement(ns + "HintPath", reference)));
            doc.Root.Add(group);
            doc.Save(FullName);
            Shell.Log("project saved");
        }

        /// <summary>
        /// Adds a reference to an existing assembly file.
        /// </summary>
        public VSLangProj.Reference AddReference(string bstrPath)
        {
            if (!File.Exists(bstrPath))
                throw new FileNotFoundException("A reference to " + bstrPath + " could not be added.", bstrPath);
            if (!references.Contains(bstrPath))
                references.Add(bstrPath);
            Shell.Log("reference added " + bstrPath);
            return new HostReference();
        }

        public int GetProperty(uint itemid, int propid, out object pvar)
        {
            bool root = itemid == VSConstants.VSITEMID_ROOT;
            if (!root && (itemid == 0 || itemid > itemPaths.Count))
            {
                pvar = null;
                return VSConstants.E_FAIL;
            }
            HostItem item = root ? null : new HostItem(this, itemPaths[(int)itemid - 1]);
            // Only the name and the extensibility object are answered here, and any other property
            // gives E_NOTIMPL, while a Visual Studio hierarchy supports many.
            switch ((__VSHPROPID)propid)
            {
                case __VSHPROPID.VSHPROPID_Name:
                    pvar = root ? Name : item.Name;
                    return VSConstants.S_OK;
                case __VSHPROPID.VSHPROPID_ExtObject:
                    pvar = root ? (object)this : item;
                    return VSConstants.S_OK;
                default:
                    pvar = null;
                    return VSConstants.E_NOTIMPL;
            }
        }

        public int GetCanonicalName(uint itemid, out string pbstrName)
        {
            pbstrName = itemid == VSConstants.VSITEMID_ROOT ? FullName : FullPath(itemPaths[(int)itemid - 1]);
            return VSConstants.S_OK;
        }

        public int ParseCanonicalName(string pszName, out uint pitemid)
        {
            pitemid = string.Equals(pszName, FullName, StringComparison.OrdinalIgnoreCase) ? VSConstants.VSITEMID_ROOT
                : ItemId(pszName.Substring(Folder.Length + 1));
            return VSConstants.S_OK;
        }

        public int GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested)
        {
            ppHierarchyNested = IntPtr.Zero;
            pitemidNested = VSConstants.VSITEMID_NIL;
            return VSConstants.E_FAIL;
        }

        /// <summary>
        /// The project's VSProject and its References: the package declares these interfaces as
        /// embedded interop types, which no other assembly can implement, so a proxy answers them.
        /// </summary>
        private sealed class VSProjectProxy : RealProxy, IRemotingTypeInfo
        {
            private readonly HostProject project;

            public VSProjectProxy(HostProject project) : base(typeof(MarshalByRefObject))
            {
                this.project = project;
            }

            public string TypeName { get; set; }

            public bool CanCastTo(Type fromType, object o)
            {
                return fromType.FullName == "VSLangProj.VSProject" || fromType.FullName == "VSLangProj.References";
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object result;
                switch (call.MethodName)
                {
                    case "get_References": result = GetTransparentProxy(); break;
                    case "Add": result = project.AddReference((string)call.Args[0]); break;
                    case "GetEnumerator": result = project.references.GetEnumerator(); break;
                    // Any other VSProject or References member throws NotSupportedException.
                    default: return new ReturnMessage(new NotSupportedException(call.MethodName), call);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private sealed class HostReference : VSLangProj.Reference
        {
        }

        private sealed class Selection : SelectedItems
        {
            private readonly List<SelectedItem> items = new List<SelectedItem>();

            /// <summary>
            /// At most one item is ever selected, while Visual Studio allows a multiple selection.
            /// </summary>
            public Selection(SelectedItem item)
            {
                if (item != null)
                    items.Add(item);
            }

            public int Count { get { return items.Count; } }

            public SelectedItem Item(object index)
            {
                return items[Convert.ToInt32(index) - 1];
            }

            public IEnumerator GetEnumerator()
            {
                return items.GetEnumerator();
            }
        }
    }
}
