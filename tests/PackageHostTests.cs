/*
 * Writes a fresh project folder with a C# file and a rule file holding no rules. It then starts
 * devenv.exe on the project with each command quoted as its own argument. Each test checks the
 * printed log for registration, command, message box or UI-context lines.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The package loaded, used and unloaded by the stand-in Visual Studio, as the README runs it.
    /// </summary>
    public class PackageHostTests
    {
        static string RunHost(params string[] commands)
        {
            string dir = RuleFile.TempDir();
            File.WriteAllText(Path.Combine(dir, "MyApp.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\">\n</Project>\n");
            File.WriteAllText(Path.Combine(dir, "A.cs"), "class A { }");
            RuleFile.Write(dir, "Rules");
            // For the commands "select A.cs" and "select", the arguments become MyApp.csproj
            // "select A.cs" "select".
            return Consoles.Run(Consoles.Bin("devenv.exe"), dir, "MyApp.csproj \"" + string.Join("\" \"", commands) + "\"");
        }

        [Fact]
        public void LoadRegistersAndUnloadUnadvises()
        {
            string log = RunHost("exit");
            Assert.Contains("editor factory {6c61efda-b043-421b-977b-792a65d62c9f} registered", log);
            Assert.Contains("selection events advised, cookie", log);
            foreach (string id in new[] { "0x100", "0x104", "0x200" })
                Assert.Contains("9d480c7a-9f19-40c4-8590-c29076ccfc91 " + id + " added", log);
            Assert.True(log.IndexOf("unloading package") < log.IndexOf("selection events unadvised"));
        }

        [Fact]
        public void CallbackShowsMessageBox()
        {
            Assert.Contains("message box [BizRuleXVS2010] Inside ElviNor.BizRuleCreator.BizRuleXVS2010Package.MenuItemCallback()",
                RunHost("invoke 0x100"));
        }

        [Fact]
        public void RuleFileSelectionTogglesUIContext()
        {
            // Selecting the rule file, a C# file, the rule file named in lower case and then
            // nothing should switch the context on, off, on and off, so the third step shows the
            // name match ignores case.
            string log = RunHost("select Rules.belnebex", "select A.cs", "select rules.belnebex", "select");
            const string context = "UI context {0eec5121-e0de-4150-8270-31cd0daace45} ";
            // Collects each on or off that follows the context prefix, in log order.
            string[] states = System.Text.RegularExpressions.Regex.Matches(log, System.Text.RegularExpressions.Regex.Escape(context) + "(on|off)")
                .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "on", "off", "on", "off" }, states);
        }
    }
}
