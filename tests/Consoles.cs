/*
 * Starts a built console program under mono with its input closed and returns everything it
 * printed, so tests can assert on its text.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Runs a console program of the build under Mono in a working folder, as the README does.
    /// </summary>
    static class Consoles
    {
        public static string Bin(string file)
        {
            // Resolves a file against the test assembly's base folder, where the built programs
            // are looked up.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
        }

        public static string Run(string exe, string workDir, string args = "", string registry = null)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // MONO_REGISTRY_PATH points Mono's emulated registry at the given folder. It is set
            // only when a folder is passed.
            if (registry != null)
                psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (Process p = Process.Start(psi))
            {
                // Closing standard input at once means a program that reads a line gets end of
                // input instead of waiting.
                p.StandardInput.Close();
                // Standard output comes first in the result, then standard error.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }
    }
}
