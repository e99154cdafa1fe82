using System.Windows;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Lists the clients of the tag server and its tags.
    /// </summary>
    public partial class OpenDataInterfaceWindow : Window
    {
        private RunTimeViewModel _viewModel;

        /// <summary>
        /// Sets the view model.
        /// </summary>
        public RunTimeViewModel ViewModel
        {
            set
            {
                _viewModel = value;
                DataContext = _viewModel;
            }
        }

        public OpenDataInterfaceWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Both stay null while the runtime's tag observer is not running.
            RunTimeWindow runTimeWindow = Owner as RunTimeWindow;
            _viewModel.OdiClients = runTimeWindow.GetClientsList();
            _viewModel.TagConfig = runTimeWindow.GetAllTags();
        }
    }
}
