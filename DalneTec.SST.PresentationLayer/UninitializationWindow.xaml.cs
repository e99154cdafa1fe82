using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DalneTec.SST.Common.Settings;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Interaction logic for UninitializationWindow.xaml
    /// </summary>
    public partial class UninitializationWindow : Window
    {
        Thread unloadingThread;
        RunTimeViewModel _viewModel;

        public UninitializationWindow()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel = RunTimeViewModel.GetInstance();
            txtVersion.Text = SolutionConfig.SolutionVersion;

            // Unloading runs on a worker thread so the window stays drawn while each module
            // shuts down.
            unloadingThread = new Thread(unload);
            unloadingThread.Start();
        }

        private void unload()
        {
            // Modules that do not answer in time are ended by KillProcesses.
            _viewModel.SystemStateServerBroker.UninitializeClients(TimeSpan.FromSeconds(10));
            _viewModel.KillProcesses();
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { this.Close(); }));
        }
    }
}
