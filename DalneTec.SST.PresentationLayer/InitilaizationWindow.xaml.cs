/*
 * Splash window that prepares the shared RunTimeViewModel, then runs sign-in and module start-up
 * on a worker thread while the UI thread plays the progress animations. Window_Loaded loads the
 * init config, kills processes, starts the system-state server and launches the worker. The worker
 * reaches the UI only through Dispatcher.Invoke: it sets the status text, shows the sign-in
 * dialog, and finally closes the window. In server mode, modules start one at a time in priority
 * order, and each waits for the client's completion signal before the next begins.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using DalneTec.SST.Common.Settings;
using DalneTec.SST.Common;
using DalneTec.SST.PresentationLayer.Resources;
using System.Windows.Media.Effects;
using Telerik.Windows.Controls;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Interaction logic for InitilaizationWindow.xaml
    /// </summary>
    public partial class InitilaizationWindow : Window
    {      
        /// <summary>
        /// Runs load() so the dispatcher stays free to play the storyboards and service the Invoke
        /// calls the worker makes.
        /// </summary>
        Thread loadingThread;
        Storyboard Showboard;
        Storyboard Hideboard;
        readonly string UserAcessConfigurationPath = "UserAcessConfiguration.xml";
        /// <summary>
        /// These delegates let the worker thread pass showText/hideText to Dispatcher.Invoke, since
        /// txtLoading and the storyboards belong to the UI thread.
        /// </summary>
        private delegate void ShowDelegate(string txt);
        private ShowDelegate showDelegate;
        private delegate void HideDelegate();
        private HideDelegate hideDelegate;
        RunTimeViewModel _viewModel;

        public InitilaizationWindow()
        {
            this.InitializeComponent();
            showDelegate = new ShowDelegate(showText);
            hideDelegate = new HideDelegate(hideText);
            // Fetched once from the window resources and reused for every status message, so each
            // module's text runs the same show/hide pair.
            Showboard = this.Resources["showStoryBoard"] as Storyboard;
            Hideboard = this.Resources["HideStoryBoard"] as Storyboard;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel = RunTimeViewModel.GetInstance();
            _viewModel.LoadInitConfig();
            _viewModel.KillProcesses();
            _viewModel.SystemStateServerBroker.RunSystemStateServer();
            this.DataContext = _viewModel;
            txtVersion.Text = SolutionConfig.SolutionVersion;
            BeginStoryboard(this.Resources["SplashInit"] as Storyboard);

            loadingThread = new Thread(load);
            // Copies the UI culture so the SolutionRunTimeStrings lookups on the worker resolve in
            // the same language as the UI.
            loadingThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            loadingThread.Start();            
        }

        private void load()
        {           
            if (_viewModel.IsServerMode)
            {
                Dispatcher.Invoke(showDelegate, SolutionRunTimeStrings.Starting);
                // Nullable to hold ShowDialog's result; it stays true when user access is disabled
                // or an auto-login user is found.
                bool? applicationRunStatus = true;
                if (_viewModel.IsUamEnabled)
                {
                    // Runs synchronously on the UI thread because it may create a window; the
                    // worker blocks here, so applicationRunStatus is final before it is tested
                    // below.
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new
                      System.Windows.Threading.DispatcherOperationCallback(delegate
                      {
                          string userAccessFilePath = Path.Combine(@"C:\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", UserAcessConfigurationPath);
                          string userAccessTemplateFilePath = Path.Combine(@"C:\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "XML", UserAcessConfigurationPath);
                          // On first run, the template from the XML folder seeds the
                          // SystemConfiguration copy.
                          if (!File.Exists(userAccessFilePath))
                              File.Copy(userAccessTemplateFilePath, userAccessFilePath);

                          UserAccessConfiguration UserAccess = EntityBase<UserAccessConfiguration>.LoadFromFile(userAccessFilePath);
                          bool s_bLoginRequired = true;
                          // The first user with AutoLogin set wins and skips the dialog; if none
                          // has it, the login window decides the run status.
                          foreach (UserType objUserPair in UserAccess.User)
                          {
                              if (objUserPair.AutoLogin == true)
                              {
                                  _viewModel.UserName = objUserPair.Name;
                                  _viewModel.UserLevel = objUserPair.UserLevel;
                                  s_bLoginRequired = false;
                                  break;
                              }
                          }             
                          if (s_bLoginRequired)
                          {     
                              UserAccessWindow userAcessWindow = new UserAccessWindow(_viewModel);
                              applicationRunStatus =  userAcessWindow.ShowDialog();
                          }
                          return null;
                      }), null);

                    if (applicationRunStatus == true)
                    {
                        // On an expired trial, every user except VENDOR at Administrator level is
                        // downgraded to the guest name and level.
                        if (!(_viewModel.UserName == "VENDOR" && _viewModel.UserLevel == "Administrator"))
                        {
                            if (_viewModel.IsTrialExpired==true)
                            {
                                _viewModel.UserName = "SST Guest";
                                _viewModel.UserLevel = "Guest";
                            }
                        }
                    }
                }
                // A null result (the dialog closed without a value) neither loads modules nor
                // kills the process, so control falls through to closing the splash.
                if (applicationRunStatus == true)
                    LoadModules();
                else if (applicationRunStatus == false)
                    Process.GetCurrentProcess().Kill();
            }    
            Dispatcher.Invoke(hideDelegate);
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { this.Close(); }));
        }

        private void LoadModules()
        {
            // OrderBy is stable, so modules with equal priority keep their config order; for
            // example, priorities 2, 1, 2 start as the second, first, then third entry.
            var orderedList = _viewModel.InitConfig.InitializationSequence.OrderBy(s => s.InitializationPriority);
            foreach (InitializationConfigurationModule module in orderedList)
            {
                // The resource key is the display name with spaces removed; for example,
                // "Presentation Manager" looks up "PresentationManager".
                _viewModel.ModuleLoadedStatus = SolutionRunTimeStrings.Loading + " " + SolutionRunTimeStrings.ResourceManager.GetString(module.DisplayName.Replace(" ", "")) + "...";
                Dispatcher.Invoke(showDelegate, _viewModel.ModuleLoadedStatus);
                // Presentation Manager is announced but not started here.
                if (module.DisplayName != "Presentation Manager")
                {
                    // The event is reset before the start, so a signal left over from the previous
                    // module cannot release the wait early.
                    _viewModel.SystemStateServerBroker.ResetClientInitializationCompletedEvent();
                    _viewModel.StartApplication(module);
                    _viewModel.SystemStateServerBroker.WaitOnClientInitializationCompletedEvent();
                    Dispatcher.Invoke(hideDelegate);
                }
            }
        }

        private void showText(string txt)
        {
            txtLoading.Text = txt;
            this.BeginStoryboard(Showboard);
        }

        private void hideText()
        {
            this.BeginStoryboard(Hideboard);
        }
    }
}
