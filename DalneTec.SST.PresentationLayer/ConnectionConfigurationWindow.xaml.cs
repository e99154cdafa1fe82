/*
 * Lets the user view and edit a device's IP address and connection mode, which are kept as
 * name/value entries in an XML device configuration file under a fixed folder for the current
 * solution. The constructor loads that file, copies the "IPAddress" and "Mode" values into the two
 * properties, spreads the address over four text boxes and fills the mode combo box. Choosing a
 * mode updates the Mode property. OK joins the boxes back into an address, parses it, writes both
 * values back into the loaded entries, saves the file, shows a restart notice and closes. A parse
 * or save failure shows an alert instead and leaves the window open.
 */
using System.Net;
using System.Windows;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using DalneTec.SST.Common.Settings;
using DalneTec.SST.Common;
using System.IO;
using DalneTec.SST.PresentationLayer.Resources;
using DalneTec.SST.PresentationLayer.Common;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// The ConnectionConfigurationWindow class contains the event handlers and the other methods for the UI controls and necessary interactions.
    /// </summary>
    public partial class ConnectionConfigurationWindow : RadWindow
    {
        /// <summary>
        /// Loaded once in the constructor and kept for OK_Click, which edits these same entry
        /// objects in place and writes them back to the same path.
        /// </summary>
        private DeviceConfiguration _deviceConfiguration;

        #region RadPropertyGridView
        private RunTimeViewModel _viewModel = null;
        #endregion

        public string DeviceIPAddress
        {
            get 
            {
                return _deviceIPAddress;
            }
            set 
            {
                _deviceIPAddress = value;
            }
        }

        public string Mode
        {
            get 
            {
                return _mode;
            }
            set 
            {
                _mode = value;
            }
        }

        private string _deviceIPAddress;
        private string _mode;

        public ConnectionConfigurationWindow()
        {
            InitializeComponent();
         
            #region TestWindowControls

            _viewModel = RunTimeViewModel.GetInstance();

            _deviceConfiguration = DeviceConfiguration.LoadFromFile(Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "DeviceConfiguration.xml"));

            // Every device and every entry is scanned, and each match overwrites the property, so
            // when several entries share a name the last one read wins. Entries with other names
            // are skipped.
            foreach (var device in _deviceConfiguration.Device)
            {
                foreach (var config in device.ConnectionConfiguration)
                {
                    switch (config.name)
                    {
                        case "IPAddress":
                            DeviceIPAddress = config.value;
                            break;
                        case "Mode":
                            Mode = config.value;
                            break;
                        default: continue;
                    }
                }
            }

                // The address is only split when one was found. With fewer than four dot-separated
                // parts, such as "10.0.5", reading SplitIP[3] throws and the empty catch ends the
                // fill, leaving ip0 to ip2 set and ip3 unchanged. Parts beyond the fourth are
                // ignored.
                if (string.IsNullOrEmpty(DeviceIPAddress) == false)
                {
                    try
                    {
                        var SplitIP = DeviceIPAddress.Split('.');
                        ip0.Text = SplitIP[0];
                        ip1.Text = SplitIP[1];
                        ip2.Text = SplitIP[2];
                        ip3.Text = SplitIP[3];
                    }
                    catch (System.Exception)
                    {
                       
                    }

                    
                }

                // Sits outside the address check, so the stored mode is shown even when no address
                // was found.
                ComboMode.Text = Mode;

            #endregion
        }

        #region Event handlers

        /// <summary>
        /// Event handler for OK button click.
        /// </summary>
        /// <param name="sender">The instance of OK button which originated this event.</param>
        /// <param name="e">The event arguments.</param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DeviceIPAddress = ip0.Text + "." + ip1.Text + "." + ip2.Text + "." + ip3.Text;
            //validate IPAddress
            try
            {
                // IPAddress.Parse throws on a malformed address, which sends control to the catch
                // below, so nothing is saved or closed for an invalid entry; a failed save shows
                // its own error there.
                IPAddress ip = IPAddress.Parse(DeviceIPAddress);
                //Save configuration - pick address and mode and save to xml file
               
                foreach (var device in _deviceConfiguration.Device)
                {
                    // Uses the same name matching as the constructor, but writes instead of reads:
                    // every entry named IPAddress or Mode, on every device, gets the new value.
                    foreach (var config in device.ConnectionConfiguration)
                    {
                        switch (config.name)
                        {
                            case "IPAddress":
                                config.value = DeviceIPAddress;
                                break;
                            case "Mode":
                                // Mode holds the last combo selection, or the loaded value if the
                                // selection never changed.
                                config.value = Mode;
                                break;
                            default: continue;
                        }
                    }
                }

                // Same path the constructor loads from, so the next time this window opens it
                // reads the values saved here.
                _deviceConfiguration.SaveToFile(Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "DeviceConfiguration.xml"));

                // The success notice is owned by this window and centred over it, and it is shown
                // before Close runs.
                RadMessageBox restartMsgBox = new RadMessageBox();
                restartMsgBox.Owner = this;
                restartMsgBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                restartMsgBox.DisplayDialog(SolutionRunTimeStrings.IPAddressUpdateSuccess + "\n\n" + SolutionRunTimeStrings.RestartApplication);

                //close window

                this.Close();
                
               

            }
            catch (System.Exception ex)
            {
                // A FormatException, which is what IPAddress.Parse throws on malformed text, is
                // shown as the localized invalid-address message. Any other exception shows its
                // own message.
                DialogParameters param = new DialogParameters()
                {
                    Header = SolutionRunTimeStrings.Error,
                    OkButtonContent = SolutionRunTimeStrings.Ok,
                    DialogStartupLocation = WindowStartupLocation.CenterOwner,
                    Owner = this,
                    Content = (ex is System.FormatException ? SolutionRunTimeStrings.InvalidIPAddress : ex.Message) + "\n\n" + SolutionRunTimeStrings.PleaseTryAgain
                };
                RadWindow.Alert(param);
            }

            
            
        }

        /// <summary>
        /// Event handler for Cancel button click.
        /// </summary>
        /// <param name="sender">The instance of Cancel button which originated this event.</param>
        /// <param name="e">The event arguments.</param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without saving, so any changes to the boxes or the Mode property never reach
            // the file.
            this.Close();
        }

        private void ComboMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast expects each combo entry to be a ComboBoxItem. The entry's content text
            // becomes Mode, which is only saved when OK is clicked.
            ComboBoxItem item = (ComboBoxItem)ComboMode.SelectedItem;
            Mode = item.Content.ToString();
        }
        #endregion
    }
}
