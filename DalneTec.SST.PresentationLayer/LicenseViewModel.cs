/*
 * Backs the license dialog: it loads or creates the license configuration file, checks the stored
 * activation and license codes against this machine, and exposes the results as bindable
 * properties. The constructor reads the XML file under the solution's folder, overwrites its
 * machine code with the local one, and blanks any code that fails validation. The Save, Copy and
 * Send actions all run ValidateInformation first, and it writes the configuration back to the same
 * file when every check passes. Send requests a license key from the web service on a background
 * thread, so its property changes and UpdateUIEvent are raised off the calling thread.
 */
using System;
using PG.SerialKeyMaker.Utility.API;
using DalneTec.SST.Common;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DalneTec.SST.PresentationLayer.Resources;
using Settings = DalneTec.SST.Common.Settings;

namespace DalneTec.SST.PresentationLayer
{
    internal class LicenseViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// Read from the key library once in the constructor; ValidateInformation rejects a
        /// configuration whose MachineCode differs from this value.
        /// </summary>
        private int _machineCode;
        private string _email;
        private string _confirmEmail;
        private System.Text.RegularExpressions.Regex _regex;
        private string _pattern = @"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$";
        private bool _errorStatus;
        private string _errorString;
        private LicenseConfiguration _licenseConfig;
        private RunTimeViewModel _runTimeVM;
        private string _licenseConfigPath;
        private classLicense _serialKeyMakerApi;
        private bool _licenseErrorStatus;
        private string _licenseString;
        private bool _activationErrorStatus;
        private bool _isSendOperationAvailable = true;
        private string _progressStatus;
        private bool _isProgressIndeterminate = true;

        /// <summary>
        /// Raised only on the failure paths of GetLicenseCodeOnNetwork, with the same text just
        /// placed in ErrorString.
        /// </summary>
        internal delegate void UpdateUIDelegate(string errorString);
        internal event UpdateUIDelegate UpdateUIEvent;

        #endregion

        #region Gui Interaction

        public string ProgressStatus
        {
            get { return _progressStatus; }
            set
            {
                _progressStatus = value;
                OnPropertyChanged("ProgressStatus");
            }
        }

        public bool IsProgressIndeterminate
        {
            get { return _isProgressIndeterminate; }
            set
            {
                _isProgressIndeterminate = value;
                OnPropertyChanged("IsProgressIndeterminate");
            }
        }

        public bool IsSendOperationAvailable
        {
            get { return _isSendOperationAvailable; }
            set { _isSendOperationAvailable = value; OnPropertyChanged("IsSendOperationAvailable"); }
        }

        public bool ActivationErrorStatus
        {
            get { return _activationErrorStatus; }
            set { _activationErrorStatus = value; OnPropertyChanged("ActivationErrorStatus"); }
        }

        public string LicenseString
        {
            get { return _licenseString; }
            set { _licenseString = value; OnPropertyChanged("LicenseString"); }
        }

        public bool LicenseErrorStatus
        {
            get { return _licenseErrorStatus; }
            set { _licenseErrorStatus = value; OnPropertyChanged("LicenseErrorStatus"); }
        }

        public bool ErrorStatus
        {
            get { return _errorStatus; }
            set { _errorStatus = value; OnPropertyChanged("ErrorStatus"); }
        }

        public string ErrorString
        {
            get { return _errorString; }
            set { _errorString = value; OnPropertyChanged("ErrorString"); }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged("Email"); }
        }

        public string ConfirmEmail
        {
            get { return _confirmEmail; }
            set { _confirmEmail = value; OnPropertyChanged("ConfirmEmail"); }
        }


        public LicenseConfiguration LicenseConfig
        {
            get { return _licenseConfig; }
            set { _licenseConfig = value; OnPropertyChanged("LicenseConfig"); }
        }

        #endregion

        #region Constructor
        public LicenseViewModel()
        {
            _regex = new Regex(_pattern, RegexOptions.IgnoreCase);
            _runTimeVM = RunTimeViewModel.GetInstance();
            // The same path is read here and written by ValidateInformation and by a successful
            // network request, so a saved license code is found again on the next construction.
            _licenseConfigPath = Path.Combine(@"C:\SoftwareSolutionToolkit", Settings.SolutionConfig.SolutionName, "SystemConfiguration", "LicenseConfiguration.xml");

            if (File.Exists(_licenseConfigPath))
            {
                _licenseConfig = LicenseConfiguration.LoadFromFile(_licenseConfigPath);
            }
            else
            {
                _licenseConfig = new LicenseConfiguration();

                _licenseConfig.ProductDescription = _runTimeVM.SolutionName;
                _licenseConfig.ProductVersion = _runTimeVM.SolutionVersionNumber;
                _licenseConfig.SendMeInfo = true;
            }

            // Both fields start from the stored address, so a previously saved configuration
            // already passes the match check in ValidateInformation.
            _email = _confirmEmail = _licenseConfig.Email;

            _serialKeyMakerApi = new classLicense(_runTimeVM._licensePrivateKey, null);
            _machineCode = _serialKeyMakerApi.LocalMachineCode;
            // Replaces whatever machine code was loaded from the file, so the license checks below
            // always run against this machine.
            _licenseConfig.MachineCode = _machineCode;

            // ValidateActivationCode sets _activationErrorStatus through its property, and the
            // check below reads that result.
            ValidateActivationCode();

            if (_activationErrorStatus)
            {
                _licenseConfig.ActivationCode = "";
            }

            // This variant skips ValidateInformation, so a stored license is recognised at startup
            // even if other fields are incomplete, and it does not change IsLicenseValid or
            // LicensedUserName on the runtime view model.
            ValidateLicenseCodeWithoutValidatingInformation();

            if (_licenseErrorStatus)
            {
                _licenseConfig.LicenseCode = "";
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// ValidateInformation already saves the configuration to the standard path before the
        /// dialog opens; cancelling the dialog leaves ErrorString at its success text.
        /// </summary>
        internal void SaveInformation()
        {
            ValidateInformation();

            if (!_errorStatus)
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Title = SolutionRunTimeStrings.SaveLicenseInformation;
                saveFileDialog1.DefaultExt = "xml";
                saveFileDialog1.Filter = "Xml files (*.xml)|*.xml";

                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    _licenseConfig.SaveToFile(saveFileDialog1.FileName);

                    ErrorString = SolutionRunTimeStrings.LicenseInformationSavedTo + saveFileDialog1.FileName;
                }
            }
        }

        internal void CopyInformation()
        {
            ValidateInformation();

            if (!_errorStatus)
            {
                try
                {
                    // The Windows Forms clipboard throws ExternalException when the clipboard is
                    // held by another process, which is reported as a copy error here.
                    Clipboard.SetText(_licenseConfig.Serialize());
                    ErrorString = SolutionRunTimeStrings.LicenseInformationCopiedToClipboard;
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    ErrorStatus = true;
                    ErrorString = SolutionRunTimeStrings.UnableToCopy;
                }
            }
        }

        internal void SendInformation()
        {
            ValidateInformation();

            if (!_errorStatus)
            {
                // The request blocks for up to several network timeouts, so it runs on its own
                // thread; IsSendOperationAvailable stays false while it runs.
                System.Threading.Thread newThread = new System.Threading.Thread(GetLicenseCodeOnNetwork);
                newThread.Start();
            }            
        }

        internal void ValidateLicenseCode()
        {
            // Starts in the demonstration state so that, if ValidateInformation fails, the dialog
            // shows that state and the runtime view model is left untouched.
            LicenseErrorStatus = true;
            LicenseString = SolutionRunTimeStrings.Demonstration;

            ValidateInformation();

            if (!_errorStatus)
            {
                ValidatedKey licenseKeyObject = _serialKeyMakerApi.ValidateKey(_licenseConfig.LicenseCode, _licenseConfig.MachineCode);

                // A license key must be currently valid and must not be an expiring key, the
                // opposite expiry rule from the activation code.
                if (licenseKeyObject.IsCurrentlyValid && !licenseKeyObject.Expires)
                {
                    LicenseErrorStatus = false;
                    _runTimeVM.IsLicenseValid = true;
                    _runTimeVM.LicensedUserName = LicenseString = SolutionRunTimeStrings.LicensedTo + " " + LicenseConfig.FirstName + " " + LicenseConfig.LastName;
                    ValidateLicenseType(licenseKeyObject);
                }
                else
                {
                    LicenseErrorStatus = true;
                    LicenseString = _runTimeVM.SplashScreenLicenseInfo;
                    ErrorStatus = true;
                    ErrorString = SolutionRunTimeStrings.LicenseKeyIsNotValid;
                    _runTimeVM.IsLicenseValid = false;
                    _runTimeVM.LicensedUserName = SolutionRunTimeStrings.Demonstration;
                }
            }
        }

        /// <summary>
        /// Checks the features from the highest number down and keeps the first match. For example,
        /// a key with Feature2 and Feature4 both set gives "Pro"; with no feature set, LicenseType
        /// keeps its previous value.
        /// </summary>
        internal void ValidateLicenseType(ValidatedKey licenseKeyObject)
        {
            if (licenseKeyObject.Feature5)
            {
                _runTimeVM.LicenseType = "Client";
            }
            else if (licenseKeyObject.Feature4)
            {
                _runTimeVM.LicenseType = "Pro";
            }
            else if (licenseKeyObject.Feature3)
            {
                _runTimeVM.LicenseType = "Imaging";
            }
            else if (licenseKeyObject.Feature2)
            {
                _runTimeVM.LicenseType = "LandScan";
            }
            else if (licenseKeyObject.Feature1)
            {
                _runTimeVM.LicenseType = "Spot";
            }
        }

        internal void ValidateActivationCode()
        {
            ValidatedKey activationKeyObject = _serialKeyMakerApi.ValidateKey(_licenseConfig.ActivationCode);

            // An activation code is accepted only if it is currently valid and is an expiring key.
            if (activationKeyObject.IsCurrentlyValid && activationKeyObject.Expires)
            {
                ActivationErrorStatus = false;
            }
            else
            {
                ActivationErrorStatus = true;
            }
        }
        #endregion

        #region Private methods

        private void GetLicenseCodeOnNetwork()
        {
            IsSendOperationAvailable = false;

            ProgressStatus = SolutionRunTimeStrings.ConnectingToTheLANDLicensingService;
            bool bSuccess = false;
            string licenseKey = "";

            SSTLicenseServiceReference.LicenseServiceClient sstClient = null;

            try
            {
                sstClient = new SSTLicenseServiceReference.LicenseServiceClient();
                // Each service call, including every ping below, waits at most ten seconds.
                sstClient.InnerChannel.OperationTimeout = new TimeSpan(0, 0, 10); //10 seconds
            }
            catch (Exception)
            {
                sstClient = null;
            }

            if (sstClient != null)
            {

                int retryCount = 0;
                // The post-increment compares 0 through 4, giving five attempts; a thrown ping
                // replaces the client before the next attempt, and a ping that returns false
                // simply tries again.
                while (retryCount++ < 5)
                {
                    try
                    {
                        bSuccess = sstClient.PingService();
                    }
                    catch (Exception)
                    {
                        sstClient = new SSTLicenseServiceReference.LicenseServiceClient();
                        sstClient.InnerChannel.OperationTimeout = new TimeSpan(0, 0, 10); //10 seconds
                    }

                    if (bSuccess)
                    {
                        break;
                    }
                }

                if (bSuccess)
                {
                    ProgressStatus = SolutionRunTimeStrings.GettingTheLicenseInformation;

                    try
                    {
                        SSTLicenseServiceReference.LicenseServiceClient proxy = new SSTLicenseServiceReference.LicenseServiceClient();

                        SSTLicenseServiceReference.ActivationKeyType activationKeyObject = new SSTLicenseServiceReference.ActivationKeyType();

                        activationKeyObject.ActivationKey = _licenseConfig.ActivationCode;
                        activationKeyObject.Email = _licenseConfig.Email;
                        activationKeyObject.FirstName = _licenseConfig.FirstName;
                        activationKeyObject.LastName = _licenseConfig.LastName;
                        // The service takes the machine code as a decimal string, so 123456 is
                        // sent as "123456".
                        activationKeyObject.MachineID = _machineCode.ToString();
                        activationKeyObject.Organisation = _licenseConfig.Organisation;
                        activationKeyObject.ProductDescription = _licenseConfig.ProductDescription;
                        activationKeyObject.ProductVersion = _licenseConfig.ProductVersion;
                        activationKeyObject.SendInfo = _licenseConfig.SendMeInfo;
                        activationKeyObject.Title = _licenseConfig.Title;

                        licenseKey = sstClient.GetLicenseKey(activationKeyObject);

                        _licenseConfig.LicenseCode = licenseKey;
                        // Storing the returned key at the standard path means the next constructor
                        // call validates it without another request.
                        _licenseConfig.SaveToFile(_licenseConfigPath);

                        ErrorStatus = false;
                        ErrorString = SolutionRunTimeStrings.Success;
                    }
                    catch (Exception)
                    {
                        ErrorStatus = true;
                        ErrorString = SolutionRunTimeStrings.UnableToGetTheLicense;
                        UpdateUIEvent(ErrorString);
                    }
                }
                else
                {
                    ErrorStatus = true;
                    ErrorString = SolutionRunTimeStrings.UnableToContactTheLANDLicensingService;
                    UpdateUIEvent(ErrorString);
                }
            }
            else
            {
                ErrorStatus = true;
                ErrorString = SolutionRunTimeStrings.UnableToContactTheLANDLicensingService;
                UpdateUIEvent(ErrorString);
            }

            // Re-enabled after success or after any of the handled failures above.
            IsSendOperationAvailable = true;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure sets ErrorStatus and its message, then
        /// returns, so only one problem is reported at a time.
        /// </summary>
        private void ValidateInformation()
        {
            if (string.IsNullOrEmpty(_licenseConfig.ProductDescription))
            {
                ErrorString = SolutionRunTimeStrings.InvalidProductDescription;
                ErrorStatus = true;
                return;
            }

            if (string.IsNullOrEmpty(_licenseConfig.ProductVersion))
            {
                ErrorString = SolutionRunTimeStrings.InvalidProductVersion;
                ErrorStatus = true;
                return;
            }

            if (_licenseConfig.MachineCode != _machineCode)
            {
                ErrorString = SolutionRunTimeStrings.InvalidMachineCode;
                ErrorStatus = true;
                return;
            }

            // Spaces are removed before measuring, so a code typed with spaces between groups
            // passes if it has 23 other characters; a code that failed the constructor's
            // activation check is rejected even if its length is right.
            if (string.IsNullOrEmpty(_licenseConfig.ActivationCode) || _licenseConfig.ActivationCode.Replace(" ", "").Length != 23 || _activationErrorStatus)
            {
                ErrorString = SolutionRunTimeStrings.InvalidActivationCode;
                ErrorStatus = true;
                return;
            }


            if (string.IsNullOrEmpty(_licenseConfig.FirstName))
            {
                ErrorString = SolutionRunTimeStrings.InvalidFirstName;
                ErrorStatus = true;
                return;
            }

            if (string.IsNullOrEmpty(_licenseConfig.LastName))
            {
                ErrorString = SolutionRunTimeStrings.InvalidLastName;
                ErrorStatus = true;
                return;
            }

            if (string.IsNullOrEmpty(_licenseConfig.Organisation))
            {
                ErrorString = SolutionRunTimeStrings.InvalidOrganisation;
                ErrorStatus = true;
                return;
            }

            if (string.IsNullOrEmpty(_licenseConfig.Title))
            {
                ErrorString = SolutionRunTimeStrings.InvalidTitle;
                ErrorStatus = true;
                return;
            }

            if (string.IsNullOrEmpty(_email) || !_regex.Match(_email).Success)
            {
                ErrorString = SolutionRunTimeStrings.InvalidEmailAddress;
                ErrorStatus = true;
                return;
            }

            if (string.IsNullOrEmpty(_confirmEmail) || !_regex.Match(_confirmEmail).Success)
            {
                ErrorString = SolutionRunTimeStrings.InvalidConfirmEmailAddress;
                ErrorStatus = true;
                return;
            }

            // The comparison is ordinal and case-sensitive, although the regex itself ignores
            // case.
            if (_email != _confirmEmail)
            {
                ErrorString = SolutionRunTimeStrings.EmailAddressAndConfirmEmailAddressDoesNotMatch;
                ErrorStatus = true;
                return;
            }

            
            // On success the entered email is copied into the configuration and the file is saved,
            // which makes every caller of this method persist the form.
            ErrorString = SolutionRunTimeStrings.Success;
            ErrorStatus = false;
            LicenseConfig.Email = Email;
            LicenseConfig.SaveToFile(_licenseConfigPath);
        }

        private void ValidateLicenseCodeWithoutValidatingInformation()
        {
            // Uses the machine code already forced to the local value in the constructor.
            ValidatedKey licenseKeyObject = _serialKeyMakerApi.ValidateKey(_licenseConfig.LicenseCode, _licenseConfig.MachineCode);

            if (licenseKeyObject.IsCurrentlyValid && !licenseKeyObject.Expires)
            {
                ValidateLicenseType(licenseKeyObject);
                LicenseErrorStatus = false;
                LicenseString = SolutionRunTimeStrings.LicensedTo + " " + LicenseConfig.FirstName + " " + LicenseConfig.LastName;
            }
            else
            {
                LicenseErrorStatus = true;
                LicenseString = _runTimeVM.SplashScreenLicenseInfo;
            }
        }

        #endregion

        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps the null check and the call on the same value even
            // if a handler unsubscribes from another thread in between.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
