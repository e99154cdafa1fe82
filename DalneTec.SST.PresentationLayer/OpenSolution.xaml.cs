/*
 * Start-up window where the user picks a solution .cfg file. Choosing one stores its path in
 * SolutionConfig and writes the PsExec EulaAccepted registry value. It then closes itself and
 * shows a RunTimeWindow titled with the solution name. The mode radio buttons only update a local
 * flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using DalneTec.SST.Common;
using DalneTec.SST.Common.Settings;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Interaction logic for OpenSolution.xaml
    /// </summary>
    public partial class OpenSolution : Window
    {
        RunTimeViewModel _viewModel;
        /// <summary>
        /// Set by the two mode radio buttons; it starts in server mode.
        /// </summary>
        bool bIsServerMode = true;

        public OpenSolution()
        {
            this.InitializeComponent();
            _viewModel = RunTimeViewModel.GetInstance();
            this.DataContext = _viewModel;
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.FileName = "";
            dialog.DefaultExt = ".cfg";
            dialog.InitialDirectory = @"C:\SoftwareSolutionToolkit";

            // If the default folder is missing, the folder typed in solutionLocationTextBox is
            // created and opened instead.
            if (System.IO.Directory.Exists(dialog.InitialDirectory))
            {
                dialog.InitialDirectory = @"C:\SoftwareSolutionToolkit";
            }
            else
            {
                System.IO.Directory.CreateDirectory(solutionLocationTextBox.Text);
                dialog.InitialDirectory = solutionLocationTextBox.Text;
            }

            dialog.Filter = "Solution configuration documents (.cfg)|*.cfg";
            bool? result = dialog.ShowDialog();

            // ShowDialog gives false or null on cancel; only true opens the solution.
            if (result == true)
            {
                // The path is stored in the shared config before the runtime window is
                // constructed.
                SolutionConfig.SolutionPath = dialog.FileName;
                EnablePsExec();
                RunTimeWindow runTimeWindow = new RunTimeWindow();
                // This handler already runs on the UI thread, so Invoke closes this window
                // immediately; the new window, created beforehand, is shown afterwards.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate() { this.Close(); }));
                runTimeWindow.Title = _viewModel.SolutionName;
                runTimeWindow.Show();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void radServerMode_Checked(object sender, RoutedEventArgs e)
        {
            bIsServerMode = true;
        }

        private void radClientMode_Checked(object sender, RoutedEventArgs e)
        {
            bIsServerMode = false;
        }
        /// <summary>
        /// Makes sure HKCU\Software\Sysinternals\PsExec exists and sets its EulaAccepted string
        /// value to "1". On a 64-bit OS, the existence check and key creation go through the 64-bit
        /// view. The value itself is always written through Registry.CurrentUser.
        /// </summary>
        public void EnablePsExec()
        {
            Microsoft.Win32.RegistryKey registry;
            if (Environment.Is64BitOperatingSystem)
            {
                registry = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                RegistryKey psExec = registry.OpenSubKey(@"Software\Sysinternals\PsExec");

                // An existing key is reopened with write access, because OpenSubKey without the
                // flag is read-only.
                if (psExec != null)
                {
                    RegistryKey psExecKey = Registry.CurrentUser.OpenSubKey(@"Software\Sysinternals\PsExec", true);
                    psExecKey.SetValue("EulaAccepted", "1", RegistryValueKind.String);
                }
                else
                {
                    // When the key is absent, the Sysinternals\PsExec path is created under
                    // Software and then reopened writable to set the value.
                    RegistryKey softwareKey = registry.OpenSubKey("Software", true);
                    softwareKey.CreateSubKey(@"Sysinternals\PsExec", RegistryKeyPermissionCheck.ReadWriteSubTree);
                    RegistryKey psExecKey = Registry.CurrentUser.OpenSubKey(@"Software\Sysinternals\PsExec", true);
                    psExecKey.SetValue("EulaAccepted", "1", RegistryValueKind.String);
                }
            }
            else
            {
                // On a 32-bit OS, the same check, create and write steps run through the default
                // Registry.CurrentUser view.
                RegistryKey userKey = Registry.CurrentUser.OpenSubKey(@"Software\Sysinternals\PsExec");
                if (userKey != null)
                {
                    RegistryKey psExecKey = Registry.CurrentUser.OpenSubKey(@"Software\Sysinternals\PsExec", true);
                    psExecKey.SetValue("EulaAccepted", "1", RegistryValueKind.String);
                }
                else
                {
                    RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
                    softwareKey.CreateSubKey(@"Sysinternals\PsExec", RegistryKeyPermissionCheck.ReadWriteSubTree);
                    RegistryKey psExecKey = Registry.CurrentUser.OpenSubKey(@"Software\Sysinternals\PsExec", true);
                    psExecKey.SetValue("EulaAccepted", "1", RegistryValueKind.String);
                }
            }
        }
    }
}
