// Part of the stand-in Visual Studio host (see Shell.cs): project items over files and folders.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using EnvDTE;

namespace DevenvStandIn
{
    public sealed class HostItem : ProjectItem, SelectedItem
    {
        private readonly HostProject project;

        public HostItem(HostProject project, string relativePath)
        {
            this.project = project;
            RelativePath = relativePath;
        }

        public string RelativePath { get; private set; }
        public string Name { get { return Path.GetFileName(RelativePath); } }
        public ProjectItems ProjectItems { get { return new HostItems(project, Directory.Exists(project.FullPath(RelativePath)) ? RelativePath : null); } }
        public Properties Properties { get { return new HostProperties(this, project); } }
        public Project Project { get { return project; } }
        public ProjectItem ProjectItem { get { return this; } }
    }

    /// <summary>
    /// The entries of a folder of the project; a file has none.
    /// </summary>
    public sealed class HostItems : ProjectItems
    {
        private readonly HostProject project;
        private readonly string folder;

        public HostItems(HostProject project, string folder)
        {
            this.project = project;
            this.folder = folder;
        }

        private HostItem[] Items
        {
            get
            {
                if (folder == null)
                    return new HostItem[0];
                // Visual Studio lists the items named in the project file. Here every entry on
                // disk in the folder is listed instead, except the project file, sorted ordinally.
                return Directory.GetFileSystemEntries(project.FullPath(folder)).Select(Path.GetFileName)
                    .Where(n => Path.Combine(project.Folder, folder, n) != project.FullName)
                    .OrderBy(n => n, StringComparer.Ordinal).Select(n => new HostItem(project, Path.Combine(folder, n))).ToArray();
            }
        }

        public int Count { get { return Items.Length; } }

        public ProjectItem Item(object index)
        {
            if (index is int)
                return Items[(int)index - 1];
            return new HostItem(project, project.Resolve(Path.Combine(folder, Convert.ToString(index))));
        }

        public ProjectItem AddFolder(string Name, string Kind = "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}")
        {
            string path = Path.Combine(folder, Name);
            Directory.CreateDirectory(project.FullPath(path));
            Shell.Log("folder added " + path);
            return new HostItem(project, path);
        }

        public ProjectItem AddFromFileCopy(string FilePath)
        {
            string path = Path.Combine(folder, Path.GetFileName(FilePath));
            File.Copy(FilePath, project.FullPath(path), true);
            Shell.Log("file added " + path + " (copied from " + FilePath + ")");
            return new HostItem(project, path);
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    /// <summary>
    /// FullPath and CustomTool of an item.
    /// </summary>
    public sealed class HostProperties : Properties
    {
        private readonly HostItem item;
        private readonly HostProject project;

        public HostProperties(HostItem item, HostProject project)
        {
            this.item = item;
            this.project = project;
        }

        public Property Item(object index)
        {
            string name = Convert.ToString(index);
            // Only these two properties exist here, while Visual Studio project items expose many
            // more.
            if (name != "FullPath" && name != "CustomTool")
                throw new ArgumentException("No property " + name);
            return new HostProperty(name, item, project);
        }

        public IEnumerator GetEnumerator()
        {
            return new[] { Item("FullPath"), Item("CustomTool") }.GetEnumerator();
        }

        private sealed class HostProperty : Property
        {
            private readonly HostItem item;
            private readonly HostProject project;

            public HostProperty(string name, HostItem item, HostProject project)
            {
                Name = name;
                this.item = item;
                this.project = project;
            }

            public string Name { get; private set; }

            public object Value
            {
                get { return Name == "FullPath" ? project.FullPath(item.RelativePath) : project.CustomTool(item.RelativePath); }
                set
                {
                    if (Name == "FullPath")
                        throw new InvalidOperationException("FullPath is read-only");
                    project.SetCustomTool(item.RelativePath, Convert.ToString(value));
                }
            }
        }
    }
}
