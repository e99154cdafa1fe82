using DalneTec.SST.PresentationLayer.Resources;
using Microsoft.Win32;
using Telerik.Windows.Controls;

namespace DalneTec.SST.PresentationLayer
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using DalneTec.SST.Common;

    /// <summary>
    /// Interaction logic for BrowseDevicesWindow.xaml
    /// </summary>
    public partial class BrowseDevicesWindow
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
                this.DataContext = this._viewModel;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseDevicesWindow" /> class.
        /// </summary>
        public BrowseDevicesWindow()
        {
            this.InitializeComponent();            
        }

        /// <summary>
        /// Handles the Click event of the RefreshDiscoveryTreeButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void RefreshDiscoveryTreeButton_Click(object sender, RoutedEventArgs e)
        {
            ((Owner as RunTimeWindow)).RefreshDiscoveryTree();
        }

        /// <summary>
        /// Handles the Click event of the RefreshConnectedTreeButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void RefreshConnectedTreeButton_Click(object sender, RoutedEventArgs e)
        {
            ((Owner as RunTimeWindow)).RefreshConnectedTree();
        }

        /// <summary>
        /// Handles the Click event of the LoadAllButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void LoadAllButton_Click(object sender, RoutedEventArgs e)
        {
            // The open and save dialogs start in the user's Documents folder and list only .xml
            // files.
            var dlg = new OpenFileDialog {FileName = "", DefaultExt = ".xml"};
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.Filter = "XML documents (.xml)|*.xml";

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                ((this.Owner as RunTimeWindow)).LoadAllDeviceConfiguration(dlg.FileName);
                Close();
            }               
        }

        /// <summary>
        /// Handles the Click event of the SaveAllButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void SaveAllButton_Click(object sender, RoutedEventArgs e)
        {
            // Save All takes a folder, not a file, so the owner window decides the file names
            // inside it.
            var dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.SelectedPath = "";
            dlg.ShowDialog();
            // A cancelled folder dialog leaves SelectedPath empty, which this check treats as no
            // choice.
            if(!string.IsNullOrEmpty(dlg.SelectedPath))
            {
                ((this.Owner as RunTimeWindow)).SaveAllDeviceConfiguration(dlg.SelectedPath);
            }
        }

        /// <summary>
        /// Handles the Click event of the OkButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Edits made in the grid change the connected devices directly, so the device layer is
            // updated only once every address is valid and unique.
            bool result = ValidateChangeDevice();
            if (result)
            {
                this.lblErrorStatus.Visibility = Visibility.Hidden;
                ((this.Owner as RunTimeWindow)).ChangeDeviceLayerDevices();
                Close();
            }
            else
            {
                this.lblErrorStatus.Visibility = Visibility.Visible;
            }
        }

        private bool ValidateChangeDevice()
        {
            bool result = false;

            // Same octet rule as when adding a device: each part 0 to 255 with no leading zeros.
            Regex regex = new Regex("^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$",
                         RegexOptions.IgnoreCase);
            foreach (var device in this.ViewModel.ConnectedDeviceInfoList)
            {
                // Every device's error flag is reset before checking, and the loop stops at the
                // first bad address, so only that device is flagged.
                device.IsError = false;
                if (string.IsNullOrEmpty(device.IpAddress)
                    || string.IsNullOrWhiteSpace(device.IpAddress)
                    || !regex.IsMatch(device.IpAddress))
                {
                    device.IsError = true;
                    this.lblErrorStatus.Content = device.Name + " : " + SolutionRunTimeStrings.InvalidIPAddress;
                    return result;
                }
            }

            // Addresses are grouped by exact string, so unlike the add check this one is
            // case-sensitive.
            var duplicateRecords = from x in this.ViewModel.ConnectedDeviceInfoList
                                   group x by x.IpAddress into g
                                   where g.Count() > 1
                                   select g;

            if (duplicateRecords != null && duplicateRecords.Count() > 0)
            {
                // Only the first duplicated address is flagged; every device sharing it is marked,
                // and the message names that address.
                foreach (var device in duplicateRecords.ElementAt(0))
                {
                    device.IsError = true;
                    this.lblErrorStatus.Content = device.IpAddress + " : " + SolutionRunTimeStrings.IPAddressAlreadyExist;
                }
                return result;
            }
            result = true;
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
        /// Handles the Click event of the LoadDeviceConfigurationButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void LoadDeviceConfigurationButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog { FileName = "", DefaultExt = ".xml" };
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.Filter = "XML documents (.xml)|*.xml";

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                ((this.Owner as RunTimeWindow)).LoadDeviceConfiguration(dlg.FileName, (sender as RadButton).Tag.ToString());                
            }
        }

        /// <summary>
        /// Handles the Click event of the SaveDeviceConfigurationButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        private void SaveDeviceConfigurationButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new SaveFileDialog { FileName = "", DefaultExt = ".xml" };
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.Filter = "XML documents (.xml)|*.xml";

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                ((this.Owner as RunTimeWindow)).SaveDeviceConfiguration(dlg.FileName, (sender as RadButton).Tag.ToString());
            }
        }

        /// <summary>
        /// Handles the Click event of the AddDeviceButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void AddDeviceButton_Click(object sender, RoutedEventArgs e)
        {
            // This window is the owner, and the add window walks up through it to the
            // RunTimeWindow on OK and on close.
            var window = new AddDeviceWindow { Owner = this, ViewModel = this._viewModel};
            window.ShowDialog();                    
        }

        private void AddDiscoveredDeviceButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.ViewModel.SelectedDevice != null)
            {
                var window = new AddDeviceWindow { Owner = this, ViewModel = this._viewModel };
                window.SetDeviceDetails(this.ViewModel.SelectedDevice.IpAddress);
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Handles the Click event of the RemoveDeviceButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void RemoveDeviceButton_Click(object sender, RoutedEventArgs e)
        {
            // The names of the selected devices are joined with commas, so three selections become
            // "A,B,C" in a single call.
            string deviceToDelete = string.Empty;

            foreach (var selectedItem in this.ConnectedDeviceGrid.SelectedItems)
            {
                var deviceInfo = selectedItem as DeviceInformation;
                if (string.IsNullOrEmpty(deviceToDelete))
                {
                    deviceToDelete = deviceInfo.Name;
                }
                else
                {
                    deviceToDelete = deviceToDelete + "," + deviceInfo.Name;
                }
            }

            if (!string.IsNullOrEmpty(deviceToDelete))
            {
                ((this.Owner as RunTimeWindow)).RemoveDeviceLayerDevices(deviceToDelete);
                // Devices are removed from the device layer first and then from the logging
                // configuration XML, using the same comma-joined names.
                _viewModel.RemoveDevicesLoggingConfigurationFromXml(deviceToDelete);
            }            
        }
    }
}
