/*
 * Sets the UI theme at startup and, when launched with at least one argument, opens the run-time
 * window and picks the UI culture from that solution's language configuration. It then refuses to
 * start if another run-time process is found. If the settings flag says the start-up wizard was
 * just closed, it skips that check once and clears the flag. The arguments are kept in the static
 * mArgs.
 */
using System;
using System.Threading;
using System.Windows;
using DalneTec.SST.Common;
using DalneTec.SST.PresentationLayer.Resources;
using Telerik.Windows.Controls;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            StyleManager.ApplicationTheme = new Expression_DarkTheme();
            
            if (e.Args.Length > 0)
            {
                mArgs = e.Args;
                // Intitialize RunTime
                this.StartupUri = new System.Uri("Views/RunTimeWindow.xaml", UriKind.RelativeOrAbsolute);

                // Strips ".cfg" and appends the configuration folder, so an argument "Proj.cfg"
                // gives "Proj\SystemConfiguration\LanguageConfiguration.xml". Every ".cfg"
                // occurrence is removed, not only a trailing one.
                string languageConfigFilePath = mArgs[0].Replace(".cfg", "") + @"\SystemConfiguration\LanguageConfiguration.xml";

                if (System.IO.File.Exists(languageConfigFilePath))
                {
                    LanguageConfiguration languageConfiguration = EntityBase<LanguageConfiguration>.LoadFromFile(languageConfigFilePath);

                    // The first language marked IsSelected wins, and if none is marked the culture
                    // falls back to en-US. If the file does not exist, the thread's UI culture is
                    // left as it was.
                    bool isDefault = true;
                    foreach (DalneTec.SST.Common.LanguageConfigurationLanguage language in languageConfiguration.Language)
                    {
                        if (language.IsSelected)
                        {
                           
                            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(language.Culture);
                            isDefault = false;
                            break;
                        }

                    }
                    if (isDefault)
                    {

                         System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                    }
                }
               
            }
          

             // To prevent specific solution ope more than once at a time

            if (!DalneTec.SST.PresentationLayer.Properties.Settings.Default.IsClosedOnStartUpWizard)
            {
                // A duplicate shows the alert with the other instance's window title and then ends
                // the process with exit code 0.
                if (IsAlreadyRunning())
                {
                    RadWindow.Alert(SolutionRunTimeStrings.Close+"  "+_alreadyRunningSolutionName  + " ! ");
                    Environment.Exit(0);
                }
            }
            else
            {
                // The flag is cleared and saved, so only this one start skips the duplicate check
                // and later starts perform it again.
                DalneTec.SST.PresentationLayer.Properties.Settings.Default.IsClosedOnStartUpWizard = false;
                DalneTec.SST.PresentationLayer.Properties.Settings.Default.Save();
            }
        }
        public string _alreadyRunningSolutionName = String.Empty;

        /// <summary>
        /// Counts processes whose name equals the run-time process name exactly, and returns true
        /// only for two or more matches. It records the window title of the last match with a
        /// non-empty title for the alert.
        /// </summary>
        public bool IsAlreadyRunning()
        {
            int runningInstanceCount=0;
            System.Diagnostics.Process[] arrProcesses = System.Diagnostics.Process.GetProcesses();//get all processes
            foreach (System.Diagnostics.Process pTemp in arrProcesses)
            {
                if (pTemp.ProcessName.Equals("DalneTec.SST.PresentationLayer.SolutionRunTime"))
                {
                    if(!String.IsNullOrEmpty( pTemp.MainWindowTitle))
                        _alreadyRunningSolutionName = pTemp.MainWindowTitle;
                    runningInstanceCount++;
                }
            }

            if (runningInstanceCount > 1)
                return true;
            return false;
        }

        /// <summary>
        /// Stays null unless the application was started with at least one argument.
        /// </summary>
        public static string[] mArgs=null;
    }
}
