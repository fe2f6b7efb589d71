// Part of the stand-in Visual Studio host (see Shell.cs): its command line.
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DevenvStandIn
{
    static class Program
    {
        /// <summary>
        /// devenv /setup, or devenv project-file [command ...]; without commands they are read from
        /// standard input, one a line: select [item], invoke id, open file, exit.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length > 0 && args[0].Equals("/setup", StringComparison.OrdinalIgnoreCase))
            {
                Shell.Log("setup: the installed packages are registered");
                return 0;
            }
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: devenv /setup | devenv <project file> [command ...]");
                return 2;
            }
            using (Shell shell = new Shell(args[0]))
            {
                shell.LoadPackage(typeof(ElviNor.BizRuleCreator.BizRuleXVS2010Package).Assembly);
                string[] commands = new string[args.Length - 1];
                Array.Copy(args, 1, commands, 0, commands.Length);
                TextReader input = commands.Length > 0 ? new StringReader(string.Join("\n", commands)) : Console.In;
                string line;
                while ((line = input.ReadLine()) != null && line.Trim() != "exit")
                {
                    try
                    {
                        Run(shell, line.Trim());
                    }
                    catch (Exception ex)
                    {
                        Shell.Log("error: " + ex.Message);
                    }
                }
            }
            return 0;
        }

        private static void Run(Shell shell, string line)
        {
            string verb = line.Split(' ')[0];
            string argument = line.Substring(verb.Length).Trim();
            switch (verb)
            {
                case "select":
                    shell.Select(argument);
                    break;
                case "invoke":
                    shell.Invoke(argument.StartsWith("0x") ? int.Parse(argument.Substring(2), NumberStyles.HexNumber) : int.Parse(argument));
                    break;
                case "open":
                    // Not ShowDialog: Mono's disables every open form, the editor's panel with it.
                    using (Form frame = shell.Open(argument))
                        Application.Run(frame);
                    Application.DoEvents(); // lets the closed window go before stdin is read again
                    break;
                case "":
                    break;
                default:
                    Shell.Log("unknown command " + line);
                    break;
            }
        }
    }
}
