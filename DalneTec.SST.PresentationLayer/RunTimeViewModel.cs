/*
 * Holds the shared runtime state of a solution in one lazily created instance whose property
 * setters raise PropertyChanged so bound views refresh. Startup code loads XML configurations from
 * the solution folder under the fixed root. LoadAndValidateLicenseInfo then checks a license file
 * against the local machine code. When no valid license is found, it runs a trial sequence backed
 * by a usage file in the common application data folder: create the entry, check the stored flag,
 * check elapsed days, check hours, then start an hourly timer that counts run hours. Setting the
 * connected devices or the runtime editing configuration rebuilds the bindable tag lists on a
 * background task, which SearchedFilterText narrows by device and text. Logging edits reload,
 * change, save and send the data logging XML, and module processes are started through a launcher
 * and later killed by name in exit priority order.
 */
namespace DalneTec.SST.PresentationLayer
{
    using PG.SerialKeyMaker.Utility.API;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Threading;
    using DalneTec.SST.Common;
    using DalneTec.SST.PresentationLayer.Common.Resources;
    using DalneTec.SST.PresentationLayer.Common;
    using DalneTec.SST.PresentationLayer.Resources;
    using Settings = DalneTec.SST.Common.Settings;

    /// <summary>
    /// Represents the object of the class RunTimeViewModel which stores global information
    /// </summary>
    public class RunTimeViewModel : INotifyPropertyChanged
    {
        #region Local variable declaration

        // Root directory of all solutions.
        private const string RootDirectory = "C:\\SoftwareSolutionToolkit";

        // Name of the application usage file.
        private const string appDataXML = "appdata.xml";

        // Holds the single instance of the class.
        private static RunTimeViewModel _singleInstance;

        // Path to the data configuration.
        private string _dataConfigurationPath = string.Empty;

        // Holds the status of the selected device connection.
        private string _connectionStatusOfDevice = string.Empty;

        // Holds the error status of the selected device.
        private string _errorStatusOfDevice = string.Empty;

        // Holds the solution name.
        private string _solutionName = "SST RunTime";

        // Holds the application version number.
        private string _solutionVersionNumber = "1.0.0.0";

        // String to store the User Name to whom the solution is created.
        private string _licensedUserName = string.Empty;

        // String to store the trial period information
        private string _splashScreenLicenseInfo = string.Empty;

        // Holds the Target Directory
        private string _targetDirectory = string.Empty;

        // Holds whether the device is connected or not.
        private bool _isDeviceConnected = true;

        // Holds whether the device is erroneous or not.
        private bool _isErroneous;

        // Holds whether the license is valid or not.
        private bool _isLicenseValid;

        // Holds whether the trial has expired or not.
        private bool _isTrialExpired;

        // Holds the license validation API.
        private classLicense _serialKeyMakerApi;

        /// <summary>
        /// Days of trial left, set only in ValidateExpiryDate as _totalTrialDays minus the elapsed
        /// days rounded by Convert.ToInt32. For a first use 12.6 days ago that is 30 - 13 = 17, and
        /// it reaches zero or below once the trial period has passed.
        /// </summary>
        private int _remainingTrialDays;

        /// <summary>
        /// Hours of trial left, set only in ValidateExpiryDate as _totalTrialHours minus the stored
        /// NoOfHoursRun, for example 100 - 37 = 63. The hourly timer raises the stored count but
        /// does not update this field, so the splash text reflects the value at startup.
        /// </summary>
        private int _remainingUsuageHours;

        /// <summary>
        /// Key text handed to the classLicense constructor in LoadAndValidateLicenseInfo before the
        /// license code is validated against the local machine code.
        /// </summary>
        public string _licensePrivateKey = "<license-private-key>";

        /// <summary>
        /// Trial length in days, compared with the unrounded days since the first usage date. With
        /// 30, a first use 30.0 or more days ago expires the trial in ValidateExpiryDate.
        /// </summary>
        private int _totalTrialDays = 30;

        /// <summary>
        /// Hour limit used by the hourly timer and by the remaining-hours text. A tick expires the
        /// trial when the incremented count goes above it, so with 100 the tick that would store
        /// 101 is the one that expires.
        /// </summary>
        private int _totalTrialHours = 100;

        /// <summary>
        /// Hour limit used by CheckIfHoursRunExpired at startup. It is public and kept apart from
        /// _totalTrialHours, so the startup check and the hourly timer use the same limit only
        /// while both fields hold the same value.
        /// </summary>
        public int _noOfRunningHoursInTrialMode = 100;

        private bool _isBrowsing;

        /// <summary>
        /// Devices found while browsing. Setting it only raises a change notice, unlike
        /// ConnectedDeviceInfoList, whose setter also rebuilds the tag lists.
        /// </summary>
        private DeviceInformationList _discoveredDeviceInfoList;

        private DeviceInformationList _connectedDeviceInfoList;

        private DeviceInformation _selectedDevice;

        /// <summary>
        /// Loaded from RuntimeEditingConfiguration.xml. Its AvailableDeviceTypes map a device type
        /// name to the tag file used by UpdateTagsForBinding and LoadTagsForLoggingVisible.
        /// </summary>
        private RuntimeEditingConfigurationType _runtimeEditingConfiguration;

        private string _moduleLoadedStatus;

        private string _userName;

        private string _userLevel;

        private string _licenseType;

        private BindingInfo _bindInfo;

        private EventHandlerInfo _eventInfo;

        private TagConfiguration _tagConfig;

        private Dictionary<string, string> _odiClients;

        /// <summary>
        /// Device count, accepted by the setter only in the range 0 to 10. The value also names the
        /// Templates subfolder copied by CopyFilesFromTemplatesToSSTSolutionFolder.
        /// </summary>
        private int _noofdevices;

        /// <summary>
        /// Set to true at the end of LoadLanguageConfiguration; its setter raises no change notice.
        /// </summary>
        private bool _isSavingLanguageChange;

        /// <summary>
        /// Language marked as selected. It starts as the built-in English entry and is replaced by
        /// whichever entry the language XML marks selected.
        /// </summary>
        private LanguageConfigurationLanguage _currentLanguage;

        private ObservableCollection<LanguageConfigurationLanguage> _supportedLanguages;

        private ControlTypeType _selectedControlType;
        #endregion

        /// <summary>
        /// Event handler for the property change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event handler to handle SST User name changed events.
        /// </summary>
        public event SSTLoginUserNameChangedEventHandler SSTLoginUserNameChangedEvent;

        /// <summary>
        /// Signature of TrialExpiredEvent handlers. Both raising points in this class call the
        /// event through Application.Current.Dispatcher.Invoke, so handlers run on the UI thread
        /// and the raising thread waits for them.
        /// </summary>
        public delegate void CloseDelegateOnTrialExpired();

        /// <summary>
        /// Event handler to handle Trial expire events.
        /// </summary>
        public event CloseDelegateOnTrialExpired TrialExpiredEvent;

        /// <summary>
        /// Holds Initialization Configuration Information
        /// </summary>
        public InitializationConfiguration InitConfig;

        /// <summary>
        /// Holds the broker to the system state server.
        /// </summary>
        public SystemStateServerBroker SystemStateServerBroker = new SystemStateServerBroker();

        /// <summary>
        /// Holds the number of the next control.
        /// </summary>
        internal int NextControlNumber;

        /// <summary>
        /// Gets or sets the Singleton instance of the modules loaded auto reset event.
        /// </summary>
        private AutoResetEvent _modulesLoadedEvent = new AutoResetEvent(false);

        /// <summary>
        /// Gets or sets the flag to check if running in client or server mode.
        /// </summary>
        private bool _isServerMode = true;

        /// <summary>
        /// Gets or sets the flag to check if UAM is enabled or not.
        /// </summary>
        private bool _isUamEnabled = true;

        /// <summary>
        /// Holds the references of UI control dlls
        /// </summary>
        private Dictionary<string, System.Type> _uiControls = new Dictionary<string, System.Type>();

        /// <summary>
        /// Holds all ui plugins part of the SST framework.
        /// </summary>
        private Dictionary<string, UIPluginConfigurationPlugin> _UiControlsPlugins = new Dictionary<string, UIPluginConfigurationPlugin>();

        /// <summary>
        /// Gets or sets the application configuration for list of application
        /// </summary>
        private ApplicationUsageConfiguration _applicationUsageConfiguration;

        /// <summary>
        /// Gets or sets the solution product key
        /// </summary>
        private ProductKeys _solutionProductKey;

        /// <summary>
        /// Prevents creation of instances other than the single instance.
        /// </summary>
        private RunTimeViewModel()
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets whether devices are being browsed.
        /// </summary>
        public bool IsBrowsing
        {
            get
            {
                return this._isBrowsing;
            }
            set
            {
                this._isBrowsing = value;
                this.OnPropertyChanged("IsBrowsing");
            }
        }

        /// <summary>
        /// Gets or sets the list of discovered devices.
        /// </summary>
        public DeviceInformationList DiscoveredDeviceInfoList
        {
            get
            {
                return this._discoveredDeviceInfoList;
            }
            set
            {
                this._discoveredDeviceInfoList = value;
                this.OnPropertyChanged("DiscoveredDeviceInfoList");
            }
        }

        /// <summary>
        /// Gets or sets the list of connected devices.
        /// </summary>
        public DeviceInformationList ConnectedDeviceInfoList
        {
            get
            {
                return this._connectedDeviceInfoList;
            }
            set
            {
                this._connectedDeviceInfoList = value;
                this.OnPropertyChanged("ConnectedDeviceInfoList");
                // Rebuilding starts a background task that needs both this list and
                // RuntimeEditingConfiguration. Whichever of the two is set last triggers the fill
                // that produces tags; the earlier one finds the other still null and does nothing.
                UpdateTagsForBinding();
            }
        }

        /// <summary>
        /// Gets or sets the selected device.
        /// </summary>
        public DeviceInformation SelectedDevice
        {
            get
            {
                return this._selectedDevice;
            }
            set
            {
                this._selectedDevice = value;
                this.OnPropertyChanged("SelectedDevice");
            }
        }

        /// <summary>
        /// Gets or sets the runtime editing configuration.
        /// </summary>
        public RuntimeEditingConfigurationType RuntimeEditingConfiguration
        {
            get
            {
                return this._runtimeEditingConfiguration;
            }
            set
            {
                this._runtimeEditingConfiguration = value;
                this.OnPropertyChanged("RuntimeEditingConfiguration");
                // Same rebuild as in the ConnectedDeviceInfoList setter, because the mapping from
                // device type to tag file comes from this configuration.
                UpdateTagsForBinding();
            }
        }

        /// <summary>
        /// Gets or sets the module loaded status.
        /// </summary>
        public string ModuleLoadedStatus
        {
            get
            {
                return this._moduleLoadedStatus;
            }
            set
            {
                this._moduleLoadedStatus = value;
                this.OnPropertyChanged("ModuleLoadedStatus");
            }
        }

        /// <summary>
        /// Gets or sets the modules loaded event.
        /// </summary>
        public AutoResetEvent ModulesLoadedEvent
        {
            get
            {
                return this._modulesLoadedEvent;
            }
            set
            {
                this._modulesLoadedEvent = value;
                this.OnPropertyChanged("ModulesLoadedEvent");
            }
        }

        /// <summary>
        /// Gets or sets the solution name.
        /// </summary>
        public string SolutionName
        {
            get
            {
                return this._solutionName;
            }
            set
            {
                this._solutionName = value;
                this.OnPropertyChanged("SolutionName");
            }
        }

        /// <summary>
        /// Gets or sets the solution version number.
        /// </summary>
        public string SolutionVersionNumber
        {
            get
            {
                return this._solutionVersionNumber;
            }
            set
            {
                this._solutionVersionNumber = value;
                this.OnPropertyChanged("SolutionVersionNumber");
            }
        }

        /// <summary>
        /// Gets or sets the solution product key.
        /// </summary>
        public ProductKeys SolutionProductKey
        {
            get
            {
                return this._solutionProductKey;
            }
            set
            {
                this._solutionProductKey = value;
                this.OnPropertyChanged("SolutionProductKey");
            }
        }

        /// <summary>
        /// Gets or sets whether running in server mode.
        /// </summary>
        public bool IsServerMode
        {
            get
            {
                return this._isServerMode;
            }
            set
            {
                this._isServerMode = value;
                this.OnPropertyChanged("IsServerMode");
            }
        }

        /// <summary>
        /// Gets or sets whether UAM is enabled.
        /// </summary>
        public bool IsUamEnabled
        {
            get
            {
                return this._isUamEnabled;
            }
            set
            {
                this._isUamEnabled = value;
                this.OnPropertyChanged("IsUamEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the logged in user name.
        /// </summary>
        public string UserName
        {
            get
            {
                return this._userName;
            }
            set
            {
                this._userName = value;
                this.OnPropertyChanged("UserName");
                // After the change notice, listeners of SSTLoginUserNameChangedEvent receive the
                // new name. This also fires when the hourly timer drops the user to the guest name
                // on expiry.
                if (SSTLoginUserNameChangedEvent != null)
                {
                    SSTLoginUserNameChangedEvent(this._userName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the logged in user level.
        /// </summary>
        public string UserLevel
        {
            get
            {
                return this._userLevel;
            }
            set
            {
                this._userLevel = value;
                this.OnPropertyChanged("UserLevel");
            }
        }

        /// <summary>
        /// Gets or sets the license type.
        /// </summary>
        public string LicenseType
        {
            get
            {
                return this._licenseType;
            }
            set
            {
                this._licenseType = value;
                this.OnPropertyChanged("LicenseType");
            }
        }

        /// <summary>
        /// Gets or sets the binding information.
        /// </summary>
        public BindingInfo BindInfo
        {
            get
            {
                return this._bindInfo;
            }
            set
            {
                this._bindInfo = value;
                this.OnPropertyChanged("BindInfo");
            }
        }

        /// <summary>
        /// Gets or sets the event handler information.
        /// </summary>
        public EventHandlerInfo EventInfo
        {
            get
            {
                return this._eventInfo;
            }
            set
            {
                this._eventInfo = value;
                this.OnPropertyChanged("EventInfo");
            }
        }

        /// <summary>
        /// Gets or sets the references of UI control dlls.
        /// </summary>
        public Dictionary<string, System.Type> UiControls
        {
            get
            {
                return this._uiControls;
            }
            set
            {
                this._uiControls = value;
                this.OnPropertyChanged("UiControls");
            }
        }

        /// <summary>
        /// Gets or sets the ui plugins.
        /// </summary>
        public Dictionary<string, UIPluginConfigurationPlugin> UiControlsPlugins
        {
            get
            {
                return this._UiControlsPlugins;
            }
            set
            {
                // This setter raises no change notice, so bound views see a new dictionary only if
                // they read the property again.
                this._UiControlsPlugins = value;
            }
        }

        /// <summary>
        /// Gets or sets the path to the data configuration.
        /// </summary>
        public string DataConfigurationPath
        {
            get
            {
                return this._dataConfigurationPath;
            }
            set
            {
                // Set by LoadConfigurations and read when the data logging XML is loaded and
                // saved; it raises no change notice.
                this._dataConfigurationPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the target directory.
        /// </summary>
        public string TargetDirectory
        {
            get
            {
                return this._targetDirectory;
            }
            set
            {
                this._targetDirectory = value;
            }
        }

        /// <summary>
        /// Gets or sets the connection status of the device.
        /// </summary>
        public string ConnectionStatusOfDevice
        {
            get
            {
                return this._connectionStatusOfDevice;
            }
            set
            {
                this._connectionStatusOfDevice = value;
                this.OnPropertyChanged("ConnectionStatusOfDevice");
            }
        }

        /// <summary>
        /// Gets or sets the error status of the device.
        /// </summary>
        public string ErrorStatusOfDevice
        {
            get
            {
                return this._errorStatusOfDevice;
            }
            set
            {
                this._errorStatusOfDevice = value;
                this.OnPropertyChanged("ErrorStatusOfDevice");
            }
        }

        /// <summary>
        /// Gets or sets whether the device is connected.
        /// </summary>
        public bool IsDeviceConnected
        {
            get
            {
                return this._isDeviceConnected;
            }
            set
            {
                this._isDeviceConnected = value;
                this.OnPropertyChanged("IsDeviceConnected");
            }
        }

        /// <summary>
        /// Gets or sets whether the device is erroneous.
        /// </summary>
        public bool IsErroneous
        {
            get
            {
                return this._isErroneous;
            }
            set
            {
                this._isErroneous = value;
                this.OnPropertyChanged("IsErroneous");
            }
        }

        /// <summary>
        /// Gets or sets the application usage configuration.
        /// </summary>
        public ApplicationUsageConfiguration ApplicationUsageConfig
        {
            get
            {
                return this._applicationUsageConfiguration;
            }
            set
            {
                this._applicationUsageConfiguration = value;
                this.OnPropertyChanged("ApplicationUsageConfig");
            }
        }

        /// <summary>
        /// Gets or sets whether the trial has expired.
        /// </summary>
        public bool IsTrialExpired
        {
            get
            {
                return this._isTrialExpired;
            }
            set
            {
                this._isTrialExpired = value;
                // The flag is also copied into Settings.SolutionConfig, so code that reads the
                // shared solution settings sees the same trial state as this view model.
                Settings.SolutionConfig.IsTrialExpired = this._isTrialExpired;
                this.OnPropertyChanged("IsTrialExpired");
            }
        }

        /// <summary>
        /// Gets or sets whether the license is valid.
        /// </summary>
        public bool IsLicenseValid
        {
            get
            {
                return this._isLicenseValid;
            }
            set
            {
                this._isLicenseValid = value;
                this.OnPropertyChanged("IsLicenseValid");
            }
        }

        /// <summary>
        /// Gets or sets the licensed user name.
        /// </summary>
        public string LicensedUserName
        {
            get
            {
                return this._licensedUserName;
            }
            set
            {
                this._licensedUserName = value;
                this.OnPropertyChanged("LicensedUserName");
            }
        }

        /// <summary>
        /// Gets or sets the license information shown on the splash screen.
        /// </summary>
        public string SplashScreenLicenseInfo
        {
            get
            {
                return this._splashScreenLicenseInfo;
            }
            set
            {
                this._splashScreenLicenseInfo = value;
                this.OnPropertyChanged("SplashScreenLicenseInfo");
            }
        }

        /// <summary>
        /// Gets or sets the tag configuration.
        /// </summary>
        public TagConfiguration TagConfig
        {
            get
            {
                return this._tagConfig;
            }
            set
            {
                this._tagConfig = value;
                this.OnPropertyChanged("TagConfig");
            }
        }

        /// <summary>
        /// Gets or sets the ODI clients.
        /// </summary>
        public Dictionary<string, string> OdiClients
        {
            get
            {
                return this._odiClients;
            }
            set
            {
                this._odiClients = value;
                this.OnPropertyChanged("OdiClients");
            }
        }

        /// <summary>
        /// Gets or sets the number of devices.
        /// </summary>
        public int Noofdevices
        {
            get
            {
                return this._noofdevices;
            }
            set
            {
                // Values outside 0 to 10 are dropped without any notice and the old value stays.
                // For example, setting 12 leaves a previous 4 in place.
                if (value >= 0 && value <= 10)
                {
                    this._noofdevices = value;
                    this.OnPropertyChanged("Noofdevices");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the language change is being saved.
        /// </summary>
        public bool IsSavingLanguageChange
        {
            get
            {
                return this._isSavingLanguageChange;
            }
            set
            {
                this._isSavingLanguageChange = value;
            }
        }

        /// <summary>
        /// Gets or sets the current language.
        /// </summary>
        public LanguageConfigurationLanguage CurrentLanguage
        {
            get
            {
                return this._currentLanguage;
            }
            set
            {
                this._currentLanguage = value;
                this.OnPropertyChanged("CurrentLanguage");
            }
        }

        /// <summary>
        /// Gets or sets the supported languages.
        /// </summary>
        public ObservableCollection<LanguageConfigurationLanguage> SupportedLanguages
        {
            get
            {
                return this._supportedLanguages;
            }
            set
            {
                this._supportedLanguages = value;
                this.OnPropertyChanged("SupportedLanguages");
            }
        }

        #endregion

        /// <summary>
        /// This API gets the single instance of RunTimeViewModel class.
        /// </summary>
        /// <returns>It returns the single instance of RunTimeViewModel class.</returns>
        public static RunTimeViewModel GetInstance()
        {
            // The object is created on the first call and stored. Later calls return the stored
            // object, so all state and events here are shared by every caller of GetInstance.
            if (_singleInstance == null)
            {
                _singleInstance = new RunTimeViewModel();
            }

            return _singleInstance;
        }

        /// <summary>
        /// Load the configuration information from the solution configuration folders
        /// </summary>
        public void LoadConfigurations()
        {
            // Every path hangs off the fixed root and the solution name in Settings. For a
            // solution named Plant1 this gives
            // C:\SoftwareSolutionToolkit\Plant1\SystemConfiguration\DataLoggingConfiguration.xml.
            DataConfigurationPath = Path.Combine(
                RootDirectory,
                Settings.SolutionConfig.SolutionName,
                "SystemConfiguration",
                "DataLoggingConfiguration.xml");

            string bindingConfigurationsPath = Path.Combine(
                RootDirectory,
                Settings.SolutionConfig.SolutionName,
                "SystemConfiguration",
                "BindingConfiguration.xml");

            string eventHandlerConfigurationPath = Path.Combine(
                RootDirectory,
                Settings.SolutionConfig.SolutionName,
                "SystemConfiguration",
                "EventHandlerConfiguration.xml");

            // TargetDirectory is the solution folder itself. It must be set here before
            // CopyFilesFromTemplatesToSSTSolutionFolder runs, since that method copies into it.
            TargetDirectory = Path.Combine(RootDirectory, Settings.SolutionConfig.SolutionName);

            // Unlike the language and runtime editing loaders, these two loads do not check
            // File.Exists first, so a missing file is handled by whatever EntityBase.LoadFromFile
            // does.
            BindInfo = EntityBase<BindingInfo>.LoadFromFile(bindingConfigurationsPath);
            EventInfo = EntityBase<EventHandlerInfo>.LoadFromFile(eventHandlerConfigurationPath);
        }

        /// <summary>
        /// Copies the template files for the configured number of devices to the solution folder.
        /// </summary>
        internal void CopyFilesFromTemplatesToSSTSolutionFolder()
        {
            // The template set is chosen by device count: with Noofdevices at 3 the source is the
            // solution's Templates\3 folder. Its files overwrite files of the same name in
            // TargetDirectory, which stays empty unless LoadConfigurations ran first.
            string templatesPath = Path.Combine(
                RootDirectory,
                Settings.SolutionConfig.SolutionName,
                "Templates",
                Noofdevices.ToString());

            CopyFiles(templatesPath, TargetDirectory, true);
        }

        /// <summary>
        /// Copies the files of a directory to another directory.
        /// </summary>
        /// <param name="sourceDirName">Directory to copy from.</param>
        /// <param name="destDirName">Directory to copy to.</param>
        /// <param name="copySubDirs">Whether the sub directories are copied too.</param>
        private static void CopyFiles(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // The subfolder list is read before the destination is created, so a destination
            // created inside the source tree is not copied into itself on the recursive pass.
            DirectoryInfo sourceDirectory = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] subDirectories = sourceDirectory.GetDirectories();
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            foreach (FileInfo file in sourceDirectory.GetFiles())
            {
                string destFilePath = Path.Combine(destDirName, file.Name);
                // Existing files of the same name are overwritten. Files already in the
                // destination that are not in the source stay.
                file.CopyTo(destFilePath, true);
            }

            // Each subfolder is copied to a subfolder of the same name in the destination, and the
            // flag is passed on so the whole tree is copied.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subDirectory in subDirectories)
                {
                    string destSubDirPath = Path.Combine(destDirName, subDirectory.Name);
                    CopyFiles(subDirectory.FullName, destSubDirPath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Checks for user data file to determine if the 
        /// Application is running for first time or not
        /// </summary>
        /// <returns> true or false based on the existence of the user directory</returns>
        public bool CheckIfRunForFirstTime()
        {
            // Returns false only when the usage file exists and loads. A missing folder, a missing
            // file or any exception during the load gives true, because the flag set to false just
            // before the load is reset in the catch.
            bool _isFirstTimeUsage = true;
            string appDataPath = string.Empty;
            try
            {
                // Built by plain concatenation, so the trailing backslash is what lets the file
                // name be appended. The result is a Windows folder under the common application
                // data folder, holding appdata.xml.
                appDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Windows\";
                if (Directory.Exists(appDataPath))
                {
                    if (File.Exists(appDataPath + appDataXML))
                    {
                        // Checking for license exsitence status
                        _isFirstTimeUsage = false;
                        // Replaces the ApplicationUsageConfig assigned in
                        // CheckForLicenseInformation, so later checks work on the entries stored
                        // for every solution rather than on an empty list.
                        this.ApplicationUsageConfig = EntityBase<ApplicationUsageConfiguration>.LoadFromFile(appDataPath + appDataXML);
                    }
                    else
                    {
                        _isFirstTimeUsage = true;
                    }
                }
                else
                {
                    // Since no directory is there we consider it as first time running
                    _isFirstTimeUsage = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                _isFirstTimeUsage = true;
            }

            return _isFirstTimeUsage;
        }

        /// <summary>
        /// Creates the additional files entry for first time SST-Records usage
        /// </summary>
        public void CreateFileEntryForFirstTime()
        {
            // Expects ApplicationUsageConfig to be set. CheckForLicenseInformation assigns an
            // empty one before the first-run test, so a new file holds only this solution's entry,
            // with zero hours run and the current time as the first usage date.
            string appDataPath = string.Empty;
            try
            {
                appDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Windows\";
                if (!Directory.Exists(appDataPath))
                {
                    Directory.CreateDirectory(appDataPath);
                }

                if (!File.Exists(appDataPath + appDataXML))
                {
                    SSTApplicationUsageDataType applicationUsageDataEntry = new SSTApplicationUsageDataType();
                    applicationUsageDataEntry.ApplicationName = SolutionName;
                    applicationUsageDataEntry.FirstUsageDate = DateTime.Now;
                    applicationUsageDataEntry.NoOfHoursRun = 0;

                    // Add First time running Entry to License
                    this.ApplicationUsageConfig.ApplicationUsageData.Add(applicationUsageDataEntry);
                    // After the save, the access rule is granted whether or not the file was just
                    // written, so a file written on an earlier run still gets the rule. Any
                    // failure in these steps is logged by the catch and not passed on.
                    this.ApplicationUsageConfig.SaveToFile(appDataPath + appDataXML);
                }

                // Trying to grant access control to all for LicesningInfo file.
                GrantAccessToAllUsers(appDataPath + appDataXML);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Checks for the current solution's License Entry.
        /// </summary>
        /// <returns>Boolean status determines the existence of license or not</returns>
        public bool CheckIfLicenseForCurrentSolutionExists()
        {
            // Returns true at the first entry whose ApplicationName equals SolutionName. A null
            // configuration or no match returns false.
            bool isFirstTime = false;
            if (this.ApplicationUsageConfig != null)
            {
                foreach (SSTApplicationUsageDataType appUsageData in this.ApplicationUsageConfig.ApplicationUsageData)
                {
                    if (appUsageData.ApplicationName == SolutionName)
                    {
                        return true;
                    }
                    else
                    {
                        isFirstTime = false;
                    }
                }
            }

            return isFirstTime;
        }

        /// <summary>
        /// Creates the license Data entry for current solution
        /// </summary>
        public void CreateLicenseForCurrentSolution()
        {
            // Adds to the entries loaded by CheckIfRunForFirstTime, so entries of other solutions
            // stay in the file when it is rewritten. When the file is missing, nothing is written.
            string appDataPath = string.Empty;
            try
            {
                appDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Windows\";
                
                if (File.Exists(appDataPath + appDataXML))
                {
                    SSTApplicationUsageDataType applicationUsageDataEntry = new SSTApplicationUsageDataType();
                    applicationUsageDataEntry.ApplicationName = SolutionName;
                    applicationUsageDataEntry.FirstUsageDate = DateTime.Now;
                    applicationUsageDataEntry.NoOfHoursRun = 0;

                    // Add First time running Entry to License
                    this.ApplicationUsageConfig.ApplicationUsageData.Add(applicationUsageDataEntry);
                    this.ApplicationUsageConfig.SaveToFile(appDataPath + appDataXML);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Grant full control to everyone to the system application data folder. 
        /// This is important because the files initial deposit would be handled by an elevated process.
        /// These files would be used by less privileged processes. This leads to potential security flaw.
        /// </summary>
        /// <param name="fullPath">Full path to the folder whose permissions will be changed.</param>
        /// <returns>True if succeeded else False.</returns>
        private Boolean GrantAccessToAllUsers(string fullPath)
        {
            // Adds an allow rule with FullControl for the World SID, inherited by child containers
            // and objects but not beyond them. It reads and writes the ACL through DirectoryInfo
            // and returns true; failures surface as exceptions to the caller.
            DirectoryInfo dInfo = new DirectoryInfo(fullPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            dInfo.SetAccessControl(dSecurity);

            return true;
        }

        /// <summary>
        /// Validates the expiry date against the number of days solution is in use.
        /// </summary>
        public bool ValidateExpiryDate()
        {
            // Works on the entry for SolutionName: it derives the remaining days and hours, flags
            // expiry by elapsed days and builds the splash text. The return value is
            // IsTrialExpired, which keeps its earlier value when no entry matches.
            string trialConfigFilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Windows\appdata.xml";
            try
            {
                DateTime today = DateTime.Now;
                double daysLapsed = 0.0;
                if (this.ApplicationUsageConfig != null)
                {
                    foreach (SSTApplicationUsageDataType appUsageData in this.ApplicationUsageConfig.ApplicationUsageData)
                    {
                        if (appUsageData.ApplicationName == SolutionName)
                        {
                            daysLapsed = (today - appUsageData.FirstUsageDate).TotalDays;
                            // Convert.ToInt32 rounds to the nearest whole day, with halves going
                            // to the even number. 12.6 days lapsed gives 13 and so 17 remaining
                            // days, while 12.5 gives 12 and 18.
                            int daysLapsedInt = Convert.ToInt32(daysLapsed);
                            _remainingTrialDays = _totalTrialDays - daysLapsedInt;    
                            _remainingUsuageHours = _totalTrialHours - appUsageData.NoOfHoursRun;

                            // The expiry test uses the unrounded days. At 29.6 days the trial is
                            // still running, although the rounded remaining days are already 0.
                            if (daysLapsed >= this._totalTrialDays) // License Expired
                            {
                                this.IsTrialExpired = true;

                                appUsageData.IsTrialExpired = true;
                                // The expired flag is written to the usage file so that
                                // CheckIfTrialExpired finds it stored on later starts without
                                // recomputing dates.
                                this.ApplicationUsageConfig.SaveToFile(trialConfigFilePath);
                                Console.WriteLine("License Expired");
                                // Launch Trail Expired dialogue
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // Invoked through the application dispatcher so handlers, such
                                    // as a dialog, run on the UI thread. The break that follows
                                    // stops the search after the first expired entry.
                                    TrialExpiredEvent();
                                }), null);
                                break;
                            }
                            else
                            {
                                Console.WriteLine("Trial");
                                this.IsTrialExpired = false;
                            }
                        }
                    }

                    // The splash text is set only while both counts are above zero. For example,
                    // 20 days and 63 hours left gives the licensed name, then 20, the Days text, a
                    // slash, 63 and the hours-remaining text.
                    if (_remainingTrialDays > 0 && _remainingUsuageHours > 0)
                    {
                        this.SplashScreenLicenseInfo = LicensedUserName + ": " + _remainingTrialDays + " " + SolutionRunTimeStrings.Days + " / " + _remainingUsuageHours + " " + SolutionRunTimeStrings.HoursRemaining;
                    }
                }
                else
                {
                    // With no configuration loaded, the usage file is read again. The result is
                    // ignored, but ApplicationUsageConfig gets assigned for later checks.
                    this.CheckIfRunForFirstTime();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                // Any exception counts as not expired, so the caller carries on with the trial
                // rather than stopping.
                this.IsTrialExpired = false;
            }

            return this.IsTrialExpired;
        }

        /// <summary>
        /// Method to check whether trial has expired or not.
        /// </summary>
        /// <returns>Flag expired or not</returns>
        public bool CheckIfTrialExpired()
        {
            // Reads the expired flag stored for this solution. A true flag sets IsTrialExpired and
            // rewrites the file, and a false one clears IsTrialExpired. With no configuration or
            // no match, the result is false.
            bool isTrialExpired = false;
            string trialConfigFilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Windows\appdata.xml";

            if (this.ApplicationUsageConfig != null)
            {
                foreach (SSTApplicationUsageDataType appUsageData in this.ApplicationUsageConfig.ApplicationUsageData)
                {
                    if (appUsageData.ApplicationName == SolutionName)
                    {
                        isTrialExpired = appUsageData.IsTrialExpired;
                        if (isTrialExpired == true)
                        {
                            this.IsTrialExpired = true;
                            this.ApplicationUsageConfig.SaveToFile(trialConfigFilePath);
                            break;
                        }
                        else
                        {
                            this.IsTrialExpired = false;
                        }
                    }
                }
            }
            else
            {
                isTrialExpired = false;
            }

            return isTrialExpired;
        }

        /// <summary>
        /// Timer created by ActivateTimerForTrialLicenseCheck; StopTrialCountdownTimer sets it back
        /// to null.
        /// </summary>
        private System.Timers.Timer _trialCountDownTimer;
        /// <summary>
        /// Activates the License Timer
        /// </summary>
        public void ActivateTimerForTrialLicenseCheck()
        {
            // 3,600,000 milliseconds is one hour, so the first tick comes an hour after activation
            // and a run shorter than that adds no hours. The Elapsed handler runs on a thread pool
            // thread, not on the UI thread.
            _trialCountDownTimer = new System.Timers.Timer(3600000);     // Interval for every one hour
            _trialCountDownTimer.Elapsed += new ElapsedEventHandler(TrialCountDownTimer_TimerElapsed);
            _trialCountDownTimer.Interval = 3600000;             // in milliseconds (every 1 hour)
            _trialCountDownTimer.Enabled = true;
        }

        /// <summary>
        /// Called each time Timer elapses.
        /// </summary>
        public void TrialCountDownTimer_TimerElapsed(object source, ElapsedEventArgs e)
        {
            // Each tick adds one hour to the stored count for this solution. With 99 stored, the
            // tick saves 100. The next tick reaches 101, which exceeds _totalTrialHours, so it
            // marks the entry expired, saves it, sets the user to guest, stops the timer and
            // raises TrialExpiredEvent on the UI thread.
            string trialConfigFilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Windows\appdata.xml";

            try
            {
                // If ApplicationUsageConfig is null this throws and the catch only logs it, so the
                // tick changes nothing.
                foreach (SSTApplicationUsageDataType appUsageData in this.ApplicationUsageConfig.ApplicationUsageData)
                {
                    if (SolutionName == appUsageData.ApplicationName)
                    {
                        int solutionRunningHours = appUsageData.NoOfHoursRun;
                        ++solutionRunningHours;

                        if (solutionRunningHours > this._totalTrialHours)
                        {
                            appUsageData.IsTrialExpired = true;

                            appUsageData.NoOfHoursRun = solutionRunningHours;

                            this.IsTrialExpired = true;
                            this.ApplicationUsageConfig.SaveToFile(trialConfigFilePath);

                            // These assignments go through the property setters, so bound views
                            // and SSTLoginUserNameChangedEvent listeners see the guest user before
                            // the expiry event is raised.
                            this.UserName = "SST Guest";
                            this.UserLevel = "Guest";
                            StopTrialCountdownTimer();
                            // Launch Trail Expired dialogue
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                TrialExpiredEvent();

                            }), null);

                            break;
                        }
                        else
                        {
                            // Under the limit, the new hour count is written to the usage file on
                            // every tick, so the hours already run are kept if the application
                            // exits.
                            this.IsTrialExpired = false;
                            // Form the Hours Run structure
                            appUsageData.NoOfHoursRun = solutionRunningHours;

                            // Regenerate the License Entry.
                            this.ApplicationUsageConfig.SaveToFile(trialConfigFilePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Check whether the solution is running for more than configured time
        /// When the solution is in trial mode
        /// </summary>
        /// <returns>Whether Trail has Expired</returns>
        public bool CheckIfHoursRunExpired()
        {
            // Checks at startup whether one more hour would pass _noOfRunningHoursInTrialMode.
            // With 100 stored the check sees 101 and expires; with 99 it sees 100 and the trial
            // goes on. Only the expired flag is saved here, not the incremented count.
            string trialConfigFilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Windows\appdata.xml";

            foreach (SSTApplicationUsageDataType appUsageData in this.ApplicationUsageConfig.ApplicationUsageData)
            {
                if (SolutionName == appUsageData.ApplicationName)
                {
                    int solutionRunningHours = appUsageData.NoOfHoursRun;
                    ++solutionRunningHours;

                    if (solutionRunningHours > this._noOfRunningHoursInTrialMode)
                    {
                        if (this.ApplicationUsageConfig != null)
                        {
                            appUsageData.IsTrialExpired = true;
                        }
                        else
                        {
                            this.CheckIfRunForFirstTime();
                        }

                        // For an entry over the limit, IsTrialExpired is set and the file is
                        // rewritten with the flag. The method then returns IsTrialExpired, which
                        // keeps its earlier value when no entry matches.
                        this.IsTrialExpired = true;
                        this.ApplicationUsageConfig.SaveToFile(trialConfigFilePath);
                        break;
                    }
                    else
                    {
                        this.IsTrialExpired = false;
                    }
                }
            }
            
            return this.IsTrialExpired;
        }

        /// <summary>
        /// Stops the Timer on Trial expiry
        /// </summary>
        public void StopTrialCountdownTimer()
        {
            // Removing the handler works because a new delegate for the same method and target
            // compares equal to the one added. Setting the field to null makes a second call do
            // nothing and lets ActivateTimerForTrialLicenseCheck create a fresh timer.
            if (_trialCountDownTimer != null)
            {
                _trialCountDownTimer.Elapsed -= new ElapsedEventHandler(TrialCountDownTimer_TimerElapsed);

                _trialCountDownTimer.Stop();
                _trialCountDownTimer.Enabled = false;
                _trialCountDownTimer = null;
            }
        }

        /// <summary>
        /// Invokes the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">name of the changed property</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Raised on the calling thread, so properties set inside the task in
            // UpdateTagsForBinding notify from a background thread.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Load available languages.
        /// </summary>
        public void LoadLanguageConfiguration()
        {
            // The built-in English entry is added first and selected, so SupportedLanguages has at
            // least one entry and CurrentLanguage is set even when the language XML is missing.
            this.SupportedLanguages = new ObservableCollection<LanguageConfigurationLanguage>();
            this.SupportedLanguages.Add(new LanguageConfigurationLanguage { Name = SolutionRunTimeStrings.ResourceManager.GetString("English"), Culture = "en-US", IsAvailable = true, IsSelected = true, ImagePath = "/Images/UnitedKingdom.png" });
            this.CurrentLanguage = this.SupportedLanguages[0];

            string configurationPath = Path.Combine(
                RootDirectory,
                Settings.SolutionConfig.SolutionName,
                "SystemConfiguration",
                "LanguageConfiguration.xml");

            if (File.Exists(configurationPath))
            {
                LanguageConfiguration languageConfiguration = EntityBase<LanguageConfiguration>.LoadFromFile(configurationPath);

                foreach (LanguageConfigurationLanguage language in languageConfiguration.Language)
                {
                    if (language.IsAvailable)
                    {
                        // The name in the XML is a resource key. It is replaced by the localized
                        // text from SolutionRunTimeStrings before the entry is listed.
                        language.Name = SolutionRunTimeStrings.ResourceManager.GetString(language.Name);
                        this.SupportedLanguages.Add(language);
                    }

                    // An entry marked selected becomes current even when it is not available, and
                    // the English default loses its selection. If several entries are marked, the
                    // last one read wins.
                    if (language.IsSelected)
                    {
                        this.SupportedLanguages[0].IsSelected = false;
                        this.CurrentLanguage = language;
                    }
                }
            }

            IsSavingLanguageChange = true;
        }

        /// <summary>
        /// Save selected language.
        /// </summary>
        public void SaveLanguageConfiguration()
        {
            // Reloads the file and marks as selected only the entry whose Culture matches
            // CurrentLanguage. If the current language is the built-in en-US entry and the file
            // has no en-US entry, every entry is unselected and the next load falls back to
            // English.
            string configurationPath = Path.Combine(RootDirectory, Settings.SolutionConfig.SolutionName, "SystemConfiguration", "LanguageConfiguration.xml");

            if (File.Exists(configurationPath))
            {
                LanguageConfiguration languageConfiguration = EntityBase<LanguageConfiguration>.LoadFromFile(configurationPath);

                foreach (LanguageConfigurationLanguage language in languageConfiguration.Language)
                {
                    if (language.Culture == this.CurrentLanguage.Culture)
                    {
                        language.IsSelected = true;
                    }
                    else
                    {
                        language.IsSelected = false;
                    }
                }

                languageConfiguration.SaveToFile(configurationPath);
            }
        }

        #region License Check

        /// <summary>
        /// Decides between no-license, licensed and trial modes, then hands over to
        /// CheckForLicenseInformation. Only the LicenseRequired false path returns early, so on
        /// that path the trial checks and the hourly timer never start.
        /// </summary>
        public void LoadAndValidateLicenseInfo()
        {
            string projectDir = Path.Combine(
                RootDirectory,
                Settings.SolutionConfig.SolutionName,
                "SystemConfiguration",
                "LicenseConfiguration.xml");

            try
            {
                if (Settings.SolutionConfig.LicenseRequired == false)
                {
                    this.SplashScreenLicenseInfo = string.Empty;
                    // Without a license requirement, the user is set straight to administrator
                    // with UAM off, and the splash text is cleared.
                    this.IsUamEnabled = false;
                    this.UserName = "SST Administrator";
                    this.UserLevel = "Administrator";
                    
                    return;
                }

                // If the current solution is not licensed, Solution Mode
                // will be set to Trial mode. 
                if (File.Exists(projectDir))
                {
                    LicenseConfiguration licensedInfo = LicenseConfiguration.LoadFromFile(projectDir);
                    if (licensedInfo != null)
                    {
                        // The key is checked against this machine's code. It is accepted only when
                        // the validator reports it currently valid and not expiring; in that case
                        // LicenseViewModel handles the license type, and the licensed name later
                        // becomes the splash text.
                        _serialKeyMakerApi = new classLicense(_licensePrivateKey, null);
                        int localMachineValue = _serialKeyMakerApi.LocalMachineCode;
                        ValidatedKey validatedKey = _serialKeyMakerApi.ValidateKey(licensedInfo.LicenseCode, localMachineValue);
                        if (validatedKey.IsCurrentlyValid == true && validatedKey.Expires == false)
                        {
                            LicenseViewModel licview = new LicenseViewModel();

                            licview.ValidateLicenseType(validatedKey);
                            this.IsLicenseValid = true;
                            this.LicensedUserName = SolutionRunTimeStrings.LicensedTo + " " + licensedInfo.FirstName + " " + licensedInfo.LastName;
                            this.IsTrialExpired = false;
                        }
                        else
                        {
                            // A key that fails the check falls back to the demonstration name and
                            // trial mode, and CheckForLicenseInformation then runs the trial
                            // checks.
                            this.IsLicenseValid = false;
                            LicensedUserName = SolutionRunTimeStrings.Demonstration;
                            this.LicenseType = SolutionRunTimeStrings.TrialMode;
                        }
                    }
                }
                else
                {
                    LicensedUserName = SolutionRunTimeStrings.Demonstration;
                    this.IsLicenseValid = false;

                    LicenseType = SolutionRunTimeStrings.TrialMode;
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading or validating also leaves IsLicenseValid false, so
                // the trial checks still run.
                Console.WriteLine(ex.ToString());
                LicensedUserName = SolutionRunTimeStrings.Demonstration;
                this.IsLicenseValid = false;
            }
            
            CheckForLicenseInformation();
        }

        /// <summary>
        /// Runs the trial checks in a fixed order, each only when the one before finds the trial
        /// still open: create the usage entry when missing, check the stored expired flag, the
        /// elapsed days and the elapsed hours, then start the hourly timer. Either expired branch
        /// sets the expired splash text; a valid license skips all of this and shows the licensed
        /// name.
        /// </summary>
        private void CheckForLicenseInformation()
        {
            // The fresh object is what CreateFileEntryForFirstTime adds to when no usage file
            // exists. When the file exists, CheckIfRunForFirstTime replaces it with the loaded
            // one.
            ApplicationUsageConfig = new ApplicationUsageConfiguration();

            if (IsLicenseValid == false)
            {
                bool firsttime = CheckIfRunForFirstTime();
                if (firsttime)
                {
                    CreateFileEntryForFirstTime();
                }
                else
                {
                    bool licExists = CheckIfLicenseForCurrentSolutionExists();

                    // If license doesn't exists need to create license entry 
                    if (!licExists)
                    {
                        CreateLicenseForCurrentSolution();
                    }
                }

                bool trialStatus = CheckIfTrialExpired();
                if (trialStatus == false)
                {
                    bool licenseExpiryStatus = ValidateExpiryDate();
                    if (licenseExpiryStatus == false)
                    {
                        Console.WriteLine("Solution is in trial period");

                        // The timer starts only when neither the stored flag, the elapsed days nor
                        // the hour count has ended the trial.
                        bool hoursRunExpiration = CheckIfHoursRunExpired();  // Timer Control
                        if (hoursRunExpiration == false)
                        {
                            ActivateTimerForTrialLicenseCheck();
                        }
                    }
                    else
                    {
                        Console.WriteLine("Solution's trial period is expired");
                        this.SplashScreenLicenseInfo = SolutionRunTimeStrings.TrialModeIsExpired;
                    }
                }
                else
                {
                    Console.WriteLine("Solution's trial period is expired");
                    this.SplashScreenLicenseInfo = SolutionRunTimeStrings.TrialModeIsExpired;
                }
            }
            else
            {
                Console.WriteLine("Solution is licensed by the user");
                this.SplashScreenLicenseInfo = this.LicensedUserName;
            }
        }
        #endregion

        /// <summary>
        /// Method to Kill all child processes those are launched in SST Initialization sequence
        /// </summary>
        public void KillProcesses()
        {
            // Processes are listed once up front and matched by name in ascending ExitPriority.
            // The name is the second backslash-separated part of AssemblyName without ".exe", so
            // "Modules\Logger.exe" kills every process named Logger. An AssemblyName with no
            // backslash is skipped.
            Process[] allProcesses = Process.GetProcesses();
            if (InitConfig != null)
            {
                IOrderedEnumerable<InitializationConfigurationModule> orderedInit = InitConfig.InitializationSequence.OrderBy(s => s.ExitPriority);

                foreach (InitializationConfigurationModule application in orderedInit)
                {
                    if (application.AssemblyName != string.Empty)
                    {
                        string[] pathParts = application.AssemblyName.Split('\\');
                        if (pathParts.Count() > 1)
                        {
                            string processName = pathParts[1].Replace(".exe", "");
                            IEnumerable<Process> processes =
                                from process in allProcesses
                                where process.ProcessName == processName
                                select process;

                            foreach (Process usrProcess in processes)
                            {
                                usrProcess.Kill();
                                // A 100 millisecond pause follows each kill before the next
                                // process is handled.
                                Thread.Sleep(100);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the InitializationConfiguration.xml file.
        /// </summary>
        public void LoadInitConfig()
        {
            // Loads from the XML folder, not SystemConfiguration. InitConfig must be loaded before
            // KillProcesses, which does nothing while it is null.
            string configurationPath = Path.Combine(
                RootDirectory,
                Settings.SolutionConfig.SolutionName,
                "XML",
                "InitialisationConfiguration.xml");

            InitConfig = EntityBase<InitializationConfiguration>.LoadFromFile(configurationPath);
        }

        /// <summary>
        /// Load Configuration File for Runtime Editing.
        /// </summary>
        public void LoadRuntimeEditingConfiguration()
        {
            string configurationPath = Path.Combine(
                RootDirectory,
                Settings.SolutionConfig.SolutionName,
                "SystemConfiguration",
                "RuntimeEditingConfiguration.xml");

            // When the file is missing, RuntimeEditingConfiguration keeps its earlier value and no
            // tag rebuild is started.
            if (File.Exists(configurationPath))
            {
                this.RuntimeEditingConfiguration = EntityBase<RuntimeEditingConfigurationType>.LoadFromFile(configurationPath);
            }
        }

        #region Runtime Editing Binding

        public ControlTypeType SelectedControlType
        {
            get
            {
                return this._selectedControlType;
            }
            set
            {
                this._selectedControlType = value;
                this.OnPropertyChanged("SelectedControlType");
            }
        }

        /// <summary>
        /// Holds the tags list
        /// </summary>
        private ObservableCollection<TagConfiguration> _tagsForBinding;
        /// <summary>
        /// Full tag sets for each connected device, filled by UpdateTagsForBinding.
        /// SearchedFilterText reads it and never changes it.
        /// </summary>
        public ObservableCollection<TagConfiguration> TagsForBinding
        {
            get
            {
                return this._tagsForBinding;
            }
            set
            {
                this._tagsForBinding = value;
                this.OnPropertyChanged("TagsForBinding");
            }
        }

        private ObservableCollection<TagConfiguration> _filteredTagsForBinding;
        /// <summary>
        /// Subset shown for binding. UpdateTagsForBinding sets it to the same collection as
        /// TagsForBinding, and SearchedFilterText replaces it with a new collection.
        /// </summary>
        public ObservableCollection<TagConfiguration> FilteredTagsForBinding
        {
            get
            {
                return this._filteredTagsForBinding;
            }
            set
            {
                this._filteredTagsForBinding = value;
                this.OnPropertyChanged("FilteredTagsForBinding");
            }
        }


        /// <summary>
        /// Holds the tags list
        /// </summary>
        private ObservableCollection<TagConfiguration> _tagsForLoggingVisible;
        /// <summary>
        /// Gets or sets _tagsForLoggingVisible
        /// </summary>
        public ObservableCollection<TagConfiguration> TagsLoggingVisible
        {
            get { return _tagsForLoggingVisible; }
            set
            {
                _tagsForLoggingVisible = value;
                OnPropertyChanged("TagsLoggingVisible");
            }
        }

        /// <summary>
        /// For each available device type, loads its tag file and keeps only tags with
        /// LoggingVisible, as new TagType objects. The result is keyed by device type name, which
        /// AddDeviceLoggingConfigurationToXml matches against a device's Type. Nothing happens
        /// while RuntimeEditingConfiguration is null.
        /// </summary>
        internal void LoadTagsForLoggingVisible()
        {
            if (RuntimeEditingConfiguration != null)
            {
                TagsLoggingVisible = new ObservableCollection<TagConfiguration>();
                foreach (DeviceTypeType deviceConfig in RuntimeEditingConfiguration.AvailableDeviceTypes)
                {
                    if (deviceConfig.IsAvailable)
                    {
                        string tagsFilePath = Path.Combine(RootDirectory, Settings.SolutionConfig.SolutionName, "XML", deviceConfig.TagsPath);
                        if (File.Exists(tagsFilePath))
                        {
                            TagConfiguration tagConfig = EntityBase<TagConfiguration>.LoadFromFile(tagsFilePath);
                            TagConfiguration filteredTagConfig = new TagConfiguration();
                            
                            filteredTagConfig.DeviceName = deviceConfig.Name;

                            foreach (TagType tag in tagConfig.Tag)
                            {   
                                if(tag.LoggingVisible)
                                {
                                    TagType newTag = new TagType();
                                    newTag.Id = tag.Id;
                                    // TagName is filled from Id, so the logging names built later
                                    // use the tag Id.
                                    newTag.TagName = tag.Id;
                                    newTag.Status = tag.Status;

                                    filteredTagConfig.Tag.Add(newTag);
                                }
                            }
                                                        
                            TagsLoggingVisible.Add(filteredTagConfig);
                        }
                    }
                }
            }
        }

        SystemLoggingConfigurationType systemLoggingVisibleConfiguration;
        /// <summary>
        /// Gets or sets systemLoggingVisibleConfiguration
        /// </summary>
        public SystemLoggingConfigurationType SystemLoggingVisibleConfiguration
        {
            get { return systemLoggingVisibleConfiguration; }
            set
            {
                systemLoggingVisibleConfiguration = value;
                OnPropertyChanged("SystemLoggingVisibleConfiguration");
            }
        }

        /// <summary>
        /// Needs LoadTagsForLoggingVisible to have run. For device type Scale, device name Scale1
        /// and tag Weight, it adds a device entry in Continuous mode with tag Scale1_Weight and
        /// logging off. The file is saved and sent in every case, even when nothing matched.
        /// </summary>
        internal void AddDeviceLoggingConfigurationToXml(DeviceInformation devInfo)
        {
            // Load DataLoggingConfiguration.xml
            LoadSystemLoggingConfigurationFromXml();

            if (SystemLoggingVisibleConfiguration != null && TagsLoggingVisible != null)
            {
                foreach (TagConfiguration filteredTagConfig in TagsLoggingVisible)
                {
                    if (filteredTagConfig.DeviceName == devInfo.Type)
                    {
                        DeviceLoggingConfigurationType newDeviceConfig = new DeviceLoggingConfigurationType();

                        newDeviceConfig.DeviceName = devInfo.Name;
                        newDeviceConfig.LoggingMode = PresentationLayerCommonStrings.Continuous;
                        newDeviceConfig.TsTime = new TimeSpan(0, 0, 0);

                        foreach (TagType tag in filteredTagConfig.Tag)
                        {
                            TagLoggingConfigurationType tagLoggingConfig = new TagLoggingConfigurationType();

                            tagLoggingConfig.LogEnabled = false;
                            tagLoggingConfig.LoggingMode = PresentationLayerCommonStrings.Continuous;
                            tagLoggingConfig.TagName = newDeviceConfig.DeviceName + "_" + tag.TagName;
                            LogTagStatusType statusType;
                            // The tag status is matched to LogTagStatusType by its text. When no
                            // member has that name, TryParse leaves the enum's default value, and
                            // that value's name is stored instead.
                            Enum.TryParse(tag.Status.ToString(), out statusType);
                            tagLoggingConfig.TagStatus = statusType.ToString();

                            newDeviceConfig.TagLoggingConfiguration.Add(tagLoggingConfig);

                        }

                        SystemLoggingVisibleConfiguration.DeviceLoggingConfiguration.Add(newDeviceConfig);
                    }
                }
            }

            // Save to Config XML file
            SaveSystemLoggingConfigurationToXml();
        }

        /// <summary>
        /// Takes a comma-separated list such as "Scale1,Pump2" with no trimming, so "Scale1, Pump2"
        /// looks for " Pump2". For each name it removes the device's logging entry and its
        /// triggers, then saves and sends the configuration once.
        /// </summary>
        internal void RemoveDevicesLoggingConfigurationFromXml(string deviceNames)
        {        
            // Load DataLoggingConfiguration.xml
            LoadSystemLoggingConfigurationFromXml();

            if (SystemLoggingVisibleConfiguration != null)
            {
                string[] namesSplit = deviceNames.Split(',');
                foreach (string deviceName in namesSplit)
                {
                    // Remove Device from the configuration.
                    foreach (DeviceLoggingConfigurationType deviceConfig in SystemLoggingVisibleConfiguration.DeviceLoggingConfiguration.ToList())
                    {
                        // Iterating a ToList copy lets entries be removed from the configuration
                        // list inside the loop.
                        if (deviceConfig.DeviceName == deviceName)
                        {
                            SystemLoggingVisibleConfiguration.DeviceLoggingConfiguration.Remove(deviceConfig);
                        }
                    }

                    // Remove the Device Triggers from the configuration. 
                    foreach (TriggerLoggingConfigurationType triggerConfig in SystemLoggingVisibleConfiguration.TriggerLoggingConfiguration.ToList())
                    {
                        // The device name is the trigger source text up to its first underscore,
                        // matching the DeviceName_TagName form, so "Scale1_Weight" gives Scale1. A
                        // device name that itself contains an underscore will not match, and a
                        // source with no underscore makes Substring throw.
                        string nameSplit = triggerConfig.TriggerSource.Substring(0, triggerConfig.TriggerSource.IndexOf('_'));
                        if (nameSplit == deviceName)
                        {
                            // Before a trigger is removed, tags that still name it as their
                            // logging mode fall back to Continuous, so no tag is left pointing at
                            // a removed trigger.
                            SetLoggingModeToContinous(triggerConfig.TriggerName);
                            SystemLoggingVisibleConfiguration.TriggerLoggingConfiguration.Remove(triggerConfig);
                        }
                    }
                }                
            }
            
            // Save to Config XML file
            SaveSystemLoggingConfigurationToXml();
        }

        private void SetLoggingModeToContinous(string triggerName)
        {
            foreach (DeviceLoggingConfigurationType deviceConfig in SystemLoggingVisibleConfiguration.DeviceLoggingConfiguration)
            {
                foreach (TagLoggingConfigurationType tagConfig in deviceConfig.TagLoggingConfiguration)
                {
                    if (tagConfig.LoggingMode == triggerName)
                    {
                        tagConfig.LoggingMode = PresentationLayerCommonStrings.Continuous;
                    }
                }
            }
        }

        private void LoadSystemLoggingConfigurationFromXml()
        {
            // An existing file replaces the in-memory configuration. A missing file keeps whatever
            // is in memory, or an empty configuration if nothing is.
            if (File.Exists(DataConfigurationPath))
            {
                SystemLoggingVisibleConfiguration = new SystemLoggingConfigurationType();
                SystemLoggingVisibleConfiguration = SystemLoggingConfigurationType.LoadFromFile(DataConfigurationPath);
            }
            else if (SystemLoggingVisibleConfiguration == null)
            {
                SystemLoggingVisibleConfiguration = new SystemLoggingConfigurationType();
            }
        }

        private void SaveSystemLoggingConfigurationToXml()
        {
            // The file is written first, then the same configuration is serialized and passed to
            // SetDataLoggingConfigData of a new DataLoggingConfigClient.
            SystemLoggingVisibleConfiguration.SaveToFile(DataConfigurationPath);

            string serializedData = SystemLoggingVisibleConfiguration.Serialize();
            DataLoggingConfigClient client = new DataLoggingConfigClient();
            client.SetDataLoggingConfigData(serializedData);

        }

        /// <summary>
        /// Method to update the select device category tags for Event Handler Binding
        /// </summary>
        private void UpdateTagsForBinding()
        {
            // Runs on a thread pool task, so the setter that calls it is not blocked by the file
            // reads. Each connected device is matched to a device type by its Type, and its tag
            // file is loaded anew and given the device's own Name, so two devices of one type get
            // separate tag objects.
            Task task = new Task(() =>
            {
                if (ConnectedDeviceInfoList != null && this.RuntimeEditingConfiguration != null)
                {
                    // Filled apart and then set, so two updates in a row never fill one collection.
                    ObservableCollection<TagConfiguration> tagsForBinding = new ObservableCollection<TagConfiguration>();
                    foreach (DeviceInformation deviceInfo in ConnectedDeviceInfoList)
                    {
                        DeviceTypeType type = this.RuntimeEditingConfiguration.AvailableDeviceTypes.FirstOrDefault(deviceType => deviceType.Name == deviceInfo.Type);
                        if (type != null)
                        {
                            string tagsFilePath = Path.Combine(RootDirectory, Settings.SolutionConfig.SolutionName, "XML", type.TagsPath);
                            if (File.Exists(tagsFilePath))
                            {
                                TagConfiguration tagConfig = EntityBase<TagConfiguration>.LoadFromFile(tagsFilePath);
                                tagConfig.DeviceName = deviceInfo.Name;
                                tagsForBinding.Add(tagConfig);
                            }
                        }
                    }
                    this.TagsForBinding = tagsForBinding;
                    // Both properties point at one collection, so the filtered view starts
                    // unfiltered until SearchedFilterText builds its own.
                    this.FilteredTagsForBinding = tagsForBinding;
                }
            });

            task.Start();
        }

        private string _selectedFilterDevice;
        /// <summary>
        /// Changing the device reruns the filter. The FilterText setter does not, so new text takes
        /// effect on the next SearchedFilterText call.
        /// </summary>
        public string SelectedFilterDevice
        {
            get
            {
                return _selectedFilterDevice;
            }
            set
            {
                _selectedFilterDevice = value;
                OnPropertyChanged("SelectedFilterDevice");
                SearchedFilterText();
            }
        }


        private string _filterText;
        public string FilterText
        {
            get
            {
                return _filterText;
            }
            set
            {
                _filterText = value;
                OnPropertyChanged("FilterText");
            }
        }

        /// <summary>
        /// Tags picked for binding. It starts empty and is changed by AddToBoundTags and
        /// RemoveFromBoundTags.
        /// </summary>
        private ObservableCollection<TagType> _boundTags = new ObservableCollection<TagType>();
        public ObservableCollection<TagType> BoundTags
        {
            get
            {
                return _boundTags;
            }
            set
            {
                _boundTags = value;
                OnPropertyChanged("BoundTags");
            }
        }

        private TagType _boundTag;
        public TagType BoundTag
        {
            get
            {
                return this._boundTag;
            }
            set
            {
                this._boundTag = value;
                this.OnPropertyChanged("BoundTag");
            }
        }

        private DeviceInformation _selectedDeviceBinding;
        public DeviceInformation SelectedDeviceBinding
        {
            get
            {
                return this._selectedDeviceBinding;
            }
            set
            {
                this._selectedDeviceBinding = value;
                this.OnPropertyChanged("SelectedDeviceBinding");
            }
        }

        /// <summary>
        /// Builds a new filtered collection from TagsForBinding: with a device set, only the first
        /// configuration of that name; without one, every configuration. Text matching is a
        /// case-insensitive substring test, so "we" keeps Weight and Power. Matching tags are the
        /// same TagType objects, and empty text reuses the original Tag collection, so selections
        /// made in the filtered view mark the originals.
        /// </summary>
        public void SearchedFilterText()
        {
            if (TagsForBinding != null)
            {
                FilteredTagsForBinding = new ObservableCollection<TagConfiguration>();
                if (SelectedFilterDevice != null)
                {                              
                    // Get Filtered Data                    
                    foreach (TagConfiguration tagConfig in TagsForBinding)
                    {
                        if (tagConfig.DeviceName == SelectedFilterDevice)
                        {
                            TagConfiguration newConfig = new TagConfiguration();
                            newConfig.DeviceName = tagConfig.DeviceName;
                            newConfig.Tag = new ObservableCollection<TagType>();

                            if (String.IsNullOrEmpty(FilterText))
                            {
                                newConfig.Tag = tagConfig.Tag;
                            }
                            else
                            {
                                foreach (TagType tag in tagConfig.Tag)
                                {
                                    // ToLower uses the current culture on both sides before the
                                    // substring test.
                                    if (tag.TagName.ToLower().Contains(FilterText.ToLower()))
                                    {
                                        newConfig.Tag.Add(tag);                                        
                                    }
                                }
                            }

                            FilteredTagsForBinding.Add(newConfig);
                            break;
                        }
                    }
                }
                else
                {
                    // Get Total Tags
                    foreach (TagConfiguration tagConfig in TagsForBinding)
                    {
                        TagConfiguration newConfig = new TagConfiguration();
                        newConfig.DeviceName = tagConfig.DeviceName;
                        newConfig.Tag = new ObservableCollection<TagType>();

                        if (String.IsNullOrEmpty(FilterText))
                        {
                            newConfig.Tag = tagConfig.Tag;
                        }
                        else
                        {
                            foreach (TagType tag in tagConfig.Tag)
                            {
                                if (tag.TagName.ToLower().Contains(FilterText.ToLower()))
                                {
                                    newConfig.Tag.Add(tag);
                                }
                            }
                        }

                        FilteredTagsForBinding.Add(newConfig);
                    }
                }                
            }
        }
        
        /// <summary>
        /// Adds each selected tag from the filtered view unless the Contains test already finds it,
        /// then clears IsSelect so the selection does not carry over. A tag picked twice is kept
        /// once.
        /// </summary>
        internal void AddToBoundTags()
        {
            foreach (TagConfiguration tags in FilteredTagsForBinding)
            {
                foreach (TagType tag in tags.Tag)
                {
                    if (tag.IsSelect)
                    {
                            if (!BoundTags.Contains(tag))
                            {
                                BoundTags.Add(tag);
                            }

                        tag.IsSelect = false;
                    }
                }
            }
        }

        internal void RemoveFromBoundTags()
        {
            // Iterates a copy so selected tags can be removed from BoundTags inside the loop; each
            // removed tag has its selection cleared.
            foreach (TagType tag in BoundTags.ToList())
            {
                if (tag.IsSelect == true)
                {
                    BoundTags.Remove(tag);
                    tag.IsSelect = false;
                }
            }
        }

        #endregion Datalogging        

        /// <summary>
        /// Starts a module, hidden, through the launcher in the solution's PsExecTool folder. The
        /// arguments are "-i", then an optional "-u" user, "-p" password and "\\" computer name,
        /// then the module path, the solution .cfg path and True. For user op and computer PC2 this
        /// gives -i -u "op" "\\PC2", followed by the quoted paths and True.
        /// </summary>
        public void StartApplication(InitializationConfigurationModule application)
        {
            var psExecProcess = new Process();

            psExecProcess.StartInfo.FileName = Path.Combine(
                RootDirectory,
                Settings.SolutionConfig.SolutionName,
                "PsExecTool\\PsExec.exe");

            psExecProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            string argString = string.Empty;

            argString += "-i ";

            if (!string.IsNullOrEmpty(application.UserName))
            {
                argString += "-u ";
                argString += QuoteArgument(application.UserName);
                argString += " ";
            }

            if (!string.IsNullOrEmpty(application.Password))
            {
                argString += "-p ";
                argString += QuoteArgument(application.Password);
                argString += " ";
            }

            if (!string.IsNullOrEmpty(application.ComputerName))
            {
                argString += QuoteArgument("\\\\" + application.ComputerName);
                argString += " ";
            }

            string installPath = Assembly.GetExecutingAssembly().Location;
            // The executing assembly's location, with its last 75 characters dropped, is joined to
            // AssemblyName with no separator. The result is wrapped in plain quotes rather than
            // passed through QuoteArgument.
            installPath = installPath.Substring(0, installPath.Length - 75);
            
            argString = argString + @"""" + installPath + application.AssemblyName + @"""";
            argString += " ";
            string solutionConfigPath = Path.Combine(RootDirectory, Settings.SolutionConfig.SolutionName, Settings.SolutionConfig.SolutionName + ".cfg");
            argString += QuoteArgument(solutionConfigPath);
            argString += " True";

            psExecProcess.StartInfo.Arguments = argString;
            psExecProcess.StartInfo.UseShellExecute = false;

            // This flag ensures that no error window will be visible to the user.
            psExecProcess.StartInfo.CreateNoWindow = true;
            // Hidden style and CreateNoWindow are both set, with UseShellExecute off, so the
            // launcher itself opens no visible window when started.
            psExecProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            psExecProcess.Start();

            /// If PsExec failes, the window might get displayed
            System.Threading.Thread.Sleep(200);

            // After a 200 millisecond wait, a top-level window titled with the module's
            // AssemblyName is hidden if found. After 300 more milliseconds the launcher is killed
            // if still running, and its handle is then released.
            IntPtr windowHwnd = FindWindow(null, application.AssemblyName);
            if (windowHwnd != IntPtr.Zero)
            {
                ShowWindow(windowHwnd, 0);
                /// 0 = SW_HIDE
            }

            System.Threading.Thread.Sleep(300);
            if (!psExecProcess.HasExited)
            {
                psExecProcess.Kill();
            }
            psExecProcess.Dispose();
        }

        /// <summary>
        /// Quotes a value so that it is passed as a single command line argument.
        /// </summary>
        /// <param name="argument">Value to quote.</param>
        /// <returns>The quoted value.</returns>
        private static string QuoteArgument(string argument)
        {
            // Quotes by the usual Windows command line rules. A run of backslashes is kept as is
            // before ordinary characters, doubled plus one before a quote, and doubled at the end
            // before the closing quote. So a\"b becomes "a\\\"b", C:\dir\ becomes "C:\dir\\", and
            // null becomes "".
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char character in argument ?? string.Empty)
            {
                if (character == '\\')
                {
                    backslashes++;
                    continue;
                }

                quoted.Append('\\', character == '"' ? (backslashes * 2) + 1 : backslashes);
                quoted.Append(character);
                backslashes = 0;
            }

            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        #region Win API methodss

        /// <summary>
        /// FindWindow with a null class searches top-level windows by exact title. StartApplication
        /// calls it with the module's AssemblyName and treats IntPtr.Zero as not found.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ShowWindow(IntPtr Handle, [MarshalAs(UnmanagedType.I4)] int showState);

        [DllImport("kernel32.dll")]
        public static extern Int32 GetConsoleWindow();

        #endregion
    }
}
