/*
 * Collects a new device's name, type, IP address and operational mode, validates them, and passes
 * the device on to the runtime window and the view model. The dialog is owned by a
 * BrowseDevicesWindow, which is itself owned by a RunTimeWindow, and both the OK path and the
 * Closed handler reach that grandparent through the Owner chain. A DeviceInformation is built,
 * registered and persisted, and the dialog closed, only when ValidateAddDevice succeeds. Closing
 * by any route refreshes the connected tree.
 */
using DalneTec.SST.PresentationLayer.Resources;
using Telerik.Windows.Controls;

namespace DalneTec.SST.PresentationLayer
{
    using System;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using DalneTec.SST.Common;

    /// <summary>
    /// Interaction logic for AddDeviceWindow.xaml
    /// </summary>
    public partial class AddDeviceWindow
    {
        /// <summary>
        /// The view model
        /// </summary>
        private RunTimeViewModel _viewModel;

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public RunTimeViewModel ViewModel
        {
            get
            {
                return this._viewModel;
            }

            set
            {
                this._viewModel = value;
                // The XAML bindings and the validation both read this view model, so it must be
                // assigned before the dialog is shown.
                this.DataContext = this._viewModel;
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AddDeviceWindow" /> class.
        /// </summary>
        public AddDeviceWindow()
        {
            this.InitializeComponent();            
        }

        /// <summary>
        /// Handles the Click event of the OkButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            bool result = ValidateAddDevice();
            if (result)
            {                                
                this.txtErrorStatus.Visibility = Visibility.Hidden;
                // The converters turn the combo selections back into their stored strings, taking
                // the mode from the selected index rather than the selected value.
                DeviceInformation deviceInfo = new DeviceInformation()
                {
                    Name = this.txtName.Text,
                    Type = new SelectedDeviceTypeConverter().ConvertBack(this.cmbDeviceType.SelectedValue, null, null, null).ToString(),
                    IpAddress = this.txtIPAddress.Text,
                    OperationalMode = new OperationalModeToSelectedIndexConverter().ConvertBack(this.cmbOperationalMode.SelectedIndex, null, null, null).ToString()
                };
                ((this.Owner as BrowseDevicesWindow).Owner as RunTimeWindow).AddDeviceLayerDevice(deviceInfo.ToString());
                // Close then raises RadWindow_Closed, which refreshes the connected tree so the
                // new device appears.
                this._viewModel.AddDeviceLoggingConfigurationToXml(deviceInfo);
                Close();
            }
            else
            {
                this.txtErrorStatus.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Checks run in the order name, type, IP, duplicates, device limit. The first failure sets
        /// its message and returns false, so only one reason shows at a time.
        /// </summary>
        private bool ValidateAddDevice()
        {
            bool result = false;

            var nameRegexString = "^[a-zA-Z0-9]*$";
            var nameRegex = new Regex(nameRegexString);

            // Only ASCII letters and digits pass, so "Pump1" is accepted and "Pump 1" is rejected.
            // The empty test matters because the pattern alone accepts an empty string.
            if (string.IsNullOrEmpty(this.txtName.Text)
                || string.IsNullOrWhiteSpace(this.txtName.Text)
                || !nameRegex.IsMatch(this.txtName.Text))
            {
                this.txtErrorStatus.Text = SolutionRunTimeStrings.InvalidNameUseAlphanumericString;
                return result;
            }

            if (this.cmbDeviceType.SelectedItem == null)
            {
                this.txtErrorStatus.Text = SolutionRunTimeStrings.InvalidType;
                return result;
            }

            Regex ipRegex = new Regex("^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$",
                         RegexOptions.IgnoreCase);

            if (string.IsNullOrEmpty(this.txtIPAddress.Text)
                || string.IsNullOrWhiteSpace(this.txtIPAddress.Text)
                || !ipRegex.IsMatch(this.txtIPAddress.Text))
            {
                this.txtErrorStatus.Text = SolutionRunTimeStrings.InvalidIPAddress;
                return result;   
            }

            // A missing list is replaced on the view model itself, so the loop and the Count check
            // below work.
            if (this.ViewModel.ConnectedDeviceInfoList == null)
            {
                this.ViewModel.ConnectedDeviceInfoList = new DeviceInformationList();
            }

            foreach (var deviceInfo in this.ViewModel.ConnectedDeviceInfoList)
            {
                // Names clash regardless of case, so "pump1" matches an existing "Pump1". The
                // first listed device that clashes on either name or IP decides which message is
                // shown.
                if (deviceInfo.Name.Equals(this.txtName.Text, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.txtErrorStatus.Text = SolutionRunTimeStrings.NameAlreadyExist;
                    return result;
                }
                if (deviceInfo.IpAddress.Equals(this.txtIPAddress.Text, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.txtErrorStatus.Text = SolutionRunTimeStrings.IPAddressAlreadyExist;
                    return result;
                }
            }

            // With MaximumDevices at 4 and four devices connected, the test is 4 >= 4, which
            // blocks the addition.
            if (this.ViewModel.ConnectedDeviceInfoList.Count >= this.ViewModel.RuntimeEditingConfiguration.MaximumDevices)
            {
                this.txtErrorStatus.Text = SolutionRunTimeStrings.MaximumAllowedDevicesAlreadyExist
                                           + "\n" +
                                           SolutionRunTimeStrings.RemoveAnyExistingDeviceToAddNewDevice;
                return result;
            }


            result = true;
            this.txtErrorStatus.Text = "";
            return result;
        }

        /// <summary>
        /// Handles the Click event of the CancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles the Closed event of the RadWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.WindowClosedEventArgs"/> instance containing the event data.</param>
        private void RadWindow_Closed(object sender, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            ((this.Owner as BrowseDevicesWindow).Owner as RunTimeWindow).RefreshConnectedTree();
        }

        /// <summary>
        /// Used for a discovered device: the IP comes from discovery, and the IP box and both
        /// combos are locked, so only the name is left to enter. Call it before ShowDialog.
        /// </summary>
        internal void SetDeviceDetails(string ipaddress)
        {
            this.txtIPAddress.Text = ipaddress;
            this.txtIPAddress.IsEnabled = this.cmbDeviceType.IsEnabled = this.cmbOperationalMode.IsEnabled = false;
        }
    }
}
