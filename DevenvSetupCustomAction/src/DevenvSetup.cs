using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using Microsoft.Win32;

namespace DevenvSetupCustomAction
{
    /// <summary>
    /// Defines the setup custom action.
    /// </summary>
    [RunInstaller(true)]
    public partial class DevenvSetup : Installer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DevenvSetup"/> class.
        /// </summary>
        public DevenvSetup()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Performs the installation code that is installer-specific.
        /// </summary>
        /// <param name="stateSaver">An <see cref="IDictionary"/>  that contains the state of the computer before the installation was performed.</param>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);


            // Runs the Visual Studio setup to register as Visual Sutdio package.
            using (RegistryKey setupKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\10.0\\Setup\\VS"))
            {
                // A null key means this environment is not installed on the machine, so there is
                // nothing to register.
                if (setupKey != null)
                {
                    // Convert.ToString turns a missing value into an empty string, and the check
                    // below then skips the launch.
                    string environmentPath = Convert.ToString(setupKey.GetValue("EnvironmentPath"));
                    if (!string.IsNullOrEmpty(environmentPath))
                    {
                        // Blocks until the setup pass ends, so the installer does not move on
                        // while the package is still being registered. The exit code is not
                        // checked, so a failed setup pass does not fail the installation.
                        using (Process setupProcess = Process.Start(environmentPath, "/setup"))
                        {
                            setupProcess.WaitForExit();
                        }
                    }
                }
            }


        }
    }
}
