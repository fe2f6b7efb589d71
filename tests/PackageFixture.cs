extern alias devenv;
using System;
using System.IO;
using devenv::DevenvStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One stand-in Visual Studio for the in-process package tests, as there is one per process:
    /// the package keeps its selection service in static state. Its project is a fresh folder, and
    /// the working directory (where the package's fixed temp folder lands) is another.
    /// </summary>
    public class PackageFixture : IDisposable
    {
        public readonly Shell Shell;
        public readonly string WorkDir = RuleFile.TempDir();
        public readonly StringWriter Log = new StringWriter();
        readonly TextWriter stdout = Console.Out;

        public PackageFixture()
        {
            string project = RuleFile.TempDir();
            File.WriteAllText(Path.Combine(project, "MyApp.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\">\n</Project>\n");
            Console.SetOut(Log);
            Shell = new Shell(Path.Combine(project, "MyApp.csproj"));
            Shell.LoadPackage(typeof(ElviNor.BizRuleCreator.BizRuleXVS2010Package).Assembly);
            Console.SetOut(stdout);
        }

        public string ProjectDir { get { return Shell.Project.Folder; } }

        /// <summary>
        /// Runs the action in the working directory, with the log of what the host printed then.
        /// </summary>
        public string Run(Action action)
        {
            string cwd = Environment.CurrentDirectory;
            Log.GetStringBuilder().Clear();
            Console.SetOut(Log);
            try
            {
                Environment.CurrentDirectory = WorkDir;
                action();
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Console.SetOut(stdout);
            }
            return Log.ToString();
        }

        public void Dispose()
        {
            Console.SetOut(Log);
            Shell.Dispose();
            Console.SetOut(stdout);
        }
    }

    [CollectionDefinition("Console")]
    public class ConsoleCollection : ICollectionFixture<PackageFixture>
    {
    }
}
