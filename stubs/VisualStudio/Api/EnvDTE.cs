// Stand-in for the automation model (EnvDTE, EnvDTE80, EnvDTE90, VSLangProj.Reference): the
// interfaces and members the package calls. The stand-in host implements them over a project
// folder on disk.
using System.Collections;

namespace EnvDTE
{
    /// <summary>
    /// This stub's DTE declares only SelectedItems, while the real EnvDTE DTE interface has many
    /// more members.
    /// </summary>
    public interface DTE
    {
        SelectedItems SelectedItems { get; }
    }

    public interface SelectedItems
    {
        SelectedItem Item(object index);
    }

    public interface SelectedItem
    {
        ProjectItem ProjectItem { get; }
    }

    public interface Project
    {
        string FullName { get; }
        ProjectItems ProjectItems { get; }
        DTE DTE { get; }
        object Object { get; }
        void Save(string FileName = "");
    }

    public interface ProjectItems : IEnumerable
    {
        ProjectItem Item(object index);
        ProjectItem AddFolder(string Name, string Kind = "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}");
        ProjectItem AddFromFileCopy(string FilePath);
    }

    public interface ProjectItem
    {
        string Name { get; }
        ProjectItems ProjectItems { get; }
        Properties Properties { get; }
    }

    public interface Properties
    {
        Property Item(object index);
    }

    public interface Property
    {
        object Value { get; set; }
    }

    public interface AddIn { }
}

namespace EnvDTE80
{
    public interface DTE2 : EnvDTE.DTE { }
}

namespace EnvDTE90
{
    public interface Solution3 { }
}

namespace VSLangProj
{
    public interface Reference { }
}
