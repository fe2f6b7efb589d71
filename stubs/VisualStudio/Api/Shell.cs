// Stand-in for Visual Studio's managed package framework (Microsoft.VisualStudio.Shell): Visual
// Studio is the host of this package and cannot run here. Only the members the package calls,
// plus what the stand-in host (stubs/VisualStudio/Host) needs to site a package and invoke its
// commands. The registration attributes hold their values and register nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio
{
    public static class VSConstants
    {
        public const int S_OK = 0;
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int E_NOTIMPL = unchecked((int)0x80004001);
        public const int E_INVALIDARG = unchecked((int)0x80070057);
        public const int VS_E_INCOMPATIBLEDOCDATA = unchecked((int)0x80041FEA);
        public const uint VSITEMID_NIL = 0xFFFFFFFF;
        public const uint VSITEMID_ROOT = 0xFFFFFFFE;
        public const uint VSITEMID_SELECTION = 0xFFFFFFFD;
        public static readonly Guid GUID_OutWindowGeneralPane = new Guid("3c24d581-5591-4884-a571-9fe89915cd64");
    }

    public static class ErrorHandler
    {
        public static bool Failed(int hr)
        {
            return hr < 0;
        }

        public static int ThrowOnFailure(int hr)
        {
            if (Failed(hr))
                System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(hr);
            return hr;
        }
    }
}

namespace Microsoft.VisualStudio.Shell
{
    /// <summary>
    /// The base of a package: sited by the host, which calls Initialize, and disposed at exit.
    /// </summary>
    public abstract class Package : IServiceProvider, IDisposable
    {
        private static IServiceProvider globalProvider;
        private IServiceProvider site;
        private OleMenuCommandService menuService;

        public static object GetGlobalService(Type serviceType)
        {
            return globalProvider == null ? null : globalProvider.GetService(serviceType);
        }

        /// <summary>
        /// Sites the package in the host's services and initializes it.
        /// </summary>
        public int SetSite(IServiceProvider serviceProvider)
        {
            // Visual Studio sites a package through IVsPackage.SetSite with an OLE service
            // provider. This stub takes a System.IServiceProvider instead, and like Visual Studio
            // it runs Initialize during siting.
            site = serviceProvider;
            globalProvider = serviceProvider;
            Initialize();
            return VSConstants.S_OK;
        }

        protected virtual void Initialize()
        {
        }

        protected object GetService(Type serviceType)
        {
            if (serviceType == typeof(IMenuCommandService) || serviceType == typeof(OleMenuCommandService))
                return menuService ?? (menuService = new OleMenuCommandService(this));
            return site == null ? null : site.GetService(serviceType);
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        protected void RegisterEditorFactory(IVsEditorFactory factory)
        {
            IVsRegisterEditors registry = (IVsRegisterEditors)GetService(typeof(SVsRegisterEditors));
            Guid guid = factory.GetType().GUID;
            uint cookie;
            ErrorHandler.ThrowOnFailure(registry.RegisterEditor(ref guid, factory, out cookie));
            editorCookies.Add(cookie);
        }

        private readonly List<uint> editorCookies = new List<uint>();

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the registered editor factories are unregistered here. Visual Studio's Package also
        /// revokes the services it proffered and closes its tool windows.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            IVsRegisterEditors registry = GetService(typeof(SVsRegisterEditors)) as IVsRegisterEditors;
            foreach (uint cookie in editorCookies)
                if (registry != null)
                    registry.UnregisterEditor(cookie);
            editorCookies.Clear();
        }
    }

    /// <summary>
    /// The package's command service; the host invokes commands through it by their ids.
    /// </summary>
    public class OleMenuCommandService : MenuCommandService
    {
        private readonly List<MenuCommand> commands = new List<MenuCommand>();

        public OleMenuCommandService(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public IList<MenuCommand> Commands
        {
            get { return commands.AsReadOnly(); }
        }

        public override void AddCommand(MenuCommand command)
        {
            base.AddCommand(command);
            commands.Add(command);
        }
    }

    /// <summary>
    /// A document or tool window's pane; Window is the control that the host shows.
    /// </summary>
    public abstract class WindowPane : IDisposable
    {
        /// <summary>
        /// The provider is ignored here, while Visual Studio's WindowPane keeps it and answers its
        /// own GetService from it.
        /// </summary>
        protected WindowPane(IServiceProvider provider)
        {
        }

        public virtual System.Windows.Forms.IWin32Window Window
        {
            get { return null; }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideLoadKeyAttribute : Attribute
    {
        public ProvideLoadKeyAttribute(string minimumEdition, string productVersion, string productName, string companyName, short resourceId)
        {
            MinimumEdition = minimumEdition;
            ProductVersion = productVersion;
            ProductName = productName;
            CompanyName = companyName;
            ResourceId = resourceId;
        }

        public string MinimumEdition { get; private set; }
        public string ProductVersion { get; private set; }
        public string ProductName { get; private set; }
        public string CompanyName { get; private set; }
        public short ResourceId { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InstalledProductRegistrationAttribute : Attribute
    {
        public InstalledProductRegistrationAttribute(bool useInterface, string productName, string productDetails, string productId)
        {
            UseInterface = useInterface;
            ProductName = productName;
            ProductDetails = productDetails;
            ProductId = productId;
        }

        public bool UseInterface { get; private set; }
        public string ProductName { get; private set; }
        public string ProductDetails { get; private set; }
        public string ProductId { get; private set; }
        public short IconResourceID { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideMenuResourceAttribute : Attribute
    {
        public ProvideMenuResourceAttribute(string resourceID, int version)
        {
            ResourceID = resourceID;
            Version = version;
        }

        public string ResourceID { get; private set; }
        public int Version { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideEditorLogicalViewAttribute : Attribute
    {
        public ProvideEditorLogicalViewAttribute(Type factoryType, string logicalViewGuid)
        {
            FactoryType = factoryType;
            LogicalView = new Guid(logicalViewGuid);
        }

        public Type FactoryType { get; private set; }
        public Guid LogicalView { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideEditorExtensionAttribute : Attribute
    {
        public ProvideEditorExtensionAttribute(Type factoryType, string extension, int priority)
        {
            FactoryType = factoryType;
            Extension = extension;
            Priority = priority;
        }

        public Type FactoryType { get; private set; }
        public string Extension { get; private set; }
        public int Priority { get; private set; }
        public string ProjectGuid { get; set; }
        public string TemplateDir { get; set; }
        public int NameResourceID { get; set; }
        public string DefaultName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultRegistryRootAttribute : Attribute
    {
        public DefaultRegistryRootAttribute(string root)
        {
            Root = root;
        }

        public string Root { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideKeyBindingTableAttribute : Attribute
    {
        public ProvideKeyBindingTableAttribute(string tableGuid, short nameResourceID)
        {
            TableGuid = new Guid(tableGuid);
            NameResourceID = nameResourceID;
        }

        public Guid TableGuid { get; private set; }
        public short NameResourceID { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PackageRegistrationAttribute : Attribute
    {
        public bool UseManagedResourcesOnly { get; set; }
    }
}
