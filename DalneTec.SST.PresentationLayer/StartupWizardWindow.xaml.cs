using System;
using System.Windows;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Chooses the number of devices. OK closes the runtime, whose OnClosing copies
    /// the Templates folder of that number into the solution and restarts the application.
    /// </summary>
    public partial class StartupWizardWindow : Window
    {
        public StartupWizardWindow()
        {
            InitializeComponent();
            DataContext = RunTimeViewModel.GetInstance();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.IsClosedOnStartUpWizard = true;
            Properties.Settings.Default.Save();

            Window runTimeWindow = Owner;
            Close();
            // Closed once this dialog's modal loop has ended.
            runTimeWindow.Dispatcher.BeginInvoke(new Action(runTimeWindow.Close));
        }
    }
}
