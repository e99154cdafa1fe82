/*
 * Builds its own license view model, makes it the data context and passes each button click and
 * each change of the activation code text to one of its methods. Errors come back through
 * UpdateUIEvent, and the window shows them as an alert it owns, moved onto its own dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using DalneTec.SST.PresentationLayer.Resources;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Interaction logic for LicenseWindow.xaml
    /// </summary>
    public partial class LicenseWindow : Window
    {
        private LicenseViewModel _viewModel;

        public LicenseWindow()
        {
            InitializeComponent();
            // Each window gets a new view model, so no entry survives once the window is closed.
            _viewModel = new LicenseViewModel();
            _viewModel.UpdateUIEvent += ViewModel_UpdateUIEvent;
            DataContext = _viewModel;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.SaveInformation();
        }

        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.CopyInformation();
        }

        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.SendInformation();
        }

        private void ValidateButton_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ValidateLicenseCode();
        }

        private void ActivationCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The view model checks the activation code only when built; a typed code is checked
            // here so ValidateInformation sees its own result.
            _viewModel.ValidateActivationCode();
        }

        private void ViewModel_UpdateUIEvent(string errorString)
        {
            // Raised on the send thread.
            Dispatcher.Invoke(new Action(delegate()
            {
                // Owner = this with CenterOwner puts the alert over this window, and Invoke holds
                // the raising thread until this call has run on the UI thread.
                RadWindow.Alert(new DialogParameters
                {
                    Header = SolutionRunTimeStrings.Error,
                    OkButtonContent = SolutionRunTimeStrings.Ok,
                    DialogStartupLocation = WindowStartupLocation.CenterOwner,
                    Owner = this,
                    Content = errorString
                });
            }));
        }
    }
}
