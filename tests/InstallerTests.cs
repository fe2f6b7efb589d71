/*
 * Builds a throwaway install folder holding the custom action DLL and a machine registry tree,
 * optionally with an EnvironmentPath value under the setup key. It then runs Mono's installutil on
 * that folder and returns the console log. The tests read that log for the setup run and where it
 * falls among the install events.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The custom action as Mono's installutil runs it, with Mono's machine registry in a folder.
    /// </summary>
    public class InstallerTests
    {
        const string InstallUtil = "/usr/lib/mono/4.5/installutil.exe";

        static string Install(string environmentPath)
        {
            string dir = RuleFile.TempDir();
            string registry = Path.Combine(dir, "registry");
            Directory.CreateDirectory(Path.Combine(registry, "LocalMachine"));
            // Null skips the key entirely, while an empty string still writes the value with no
            // text, so the two cases reach the action differently.
            if (environmentPath != null)
            {
                string key = Path.Combine(registry, "LocalMachine/software/microsoft/visualstudio/10.0/setup/vs");
                Directory.CreateDirectory(key);
                File.WriteAllText(Path.Combine(key, "values.xml"),
                    "<values>\n<value name=\"EnvironmentPath\" type=\"string\">" + environmentPath + "</value>\n</values>\n");
            }
            File.Copy(Consoles.Bin("DevenvSetupCustomAction.dll"), Path.Combine(dir, "DevenvSetupCustomAction.dll"));
            return Consoles.Run(InstallUtil, dir, "DevenvSetupCustomAction.dll", registry);
        }

        [Fact]
        public void InstallRunsDevenvSetupAndWaits()
        {
            string log = Install(Consoles.Bin("devenv.exe"));
            int setup = log.IndexOf("devenv: setup");
            Assert.True(setup >= 0, log);
            // If OnAfterInstall never appears, IndexOf gives -1 and this check fails.
            Assert.True(setup < log.IndexOf("OnAfterInstall"));
        }

        [Fact]
        public void InstallWithoutVisualStudioStartsNothing()
        {
            foreach (string environmentPath in new[] { null, "" })
            {
                string log = Install(environmentPath);
                Assert.Contains("OnCommitted", log);
                Assert.DoesNotContain("devenv: setup", log);
            }
        }
    }
}
