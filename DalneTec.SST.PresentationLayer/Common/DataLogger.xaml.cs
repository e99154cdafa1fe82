using System.Windows;

namespace DalneTec.SST.PresentationLayer.Common
{
    /// <summary>
    /// Interaction logic for DataLogger.xaml
    /// </summary>
    public partial class DataLogger : Window
    {
        private DataLoggerViewModel _viewModel;

        public DataLogger()
        {
            InitializeComponent();
            // The caller fills the shared view model before the window is created.
            _viewModel = DataLoggerViewModel.GetViewModelInstance();
            DataContext = _viewModel;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.SaveSystemLoggingConfiguration();
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Edits stay in memory only; the caller reloads the file on the next opening.
            Close();
        }
    }
}
