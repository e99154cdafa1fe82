/*
 * Builds the runtime window from stored XAML window definitions and keeps the controls on it in
 * step with tag values from a tag observer. The constructor loads solution, license and UI-culture
 * state. Window_Loaded then reads the language pack and persistence data, and LoadRunTime builds
 * either a plain canvas or a RadDocking layout. LoadSystemConfiguration gives every control its
 * tag aliases, event handlers and tag bindings. Incoming values reach OnUserInterfaceDataChanged
 * and are routed to bound controls through _controls and _controlPropertyMap, while RegisterForTag
 * and UnRegisterForTag share reference counts. OnClosing releases tags, saves persistence and
 * placement, then shuts down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using System.Runtime.InteropServices;
using DalneTec.SST.Common;
using DalneTec.SST.Common.Settings;
using DalneTec.SST.DataLayer;
using DalneTec.SST.PresentationLayer.Common;
using DalneTec.SST.PresentationLayer.UIControlPlugins;
using SolutionRunTimeStrings = DalneTec.SST.PresentationLayer.Resources.SolutionRunTimeStrings;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Interaction logic for RunTimeWindow.xaml
    /// </summary>
    public partial class RunTimeWindow : Window
    {
        /// <summary>
        /// Show-state values used by LoadWindowLocation: a saved placement whose state is minimized
        /// (2) is replaced by normal (1), so a restored window never starts minimized even if it
        /// was minimized when the application last closed.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        /// <summary>
        /// Shared view model from RunTimeViewModel.GetInstance, also used as the window's
        /// DataContext. It holds the plugin type map UiControls, the plugin settings in
        /// UiControlsPlugins, the event and binding configurations and the current user name, which
        /// nearly every method in this class reads.
        /// </summary>
        private RunTimeViewModel _viewModel;
        /// <summary>
        /// Created in LoadRunTime. Reads, writes and registrations elsewhere check
        /// _bTagObserverInitialised first, while the refresh and device-layer helpers at the end of
        /// the class call it without that check, so they rely on LoadRunTime having run.
        /// </summary>
        private TagObserver _tagObserver;
        private bool _bTagObserverInitialised;
        /// <summary>
        /// Fetched in the constructor and configured each time the data logger menu item opens its
        /// window.
        /// </summary>
        private DataLoggerViewModel _viewModelDataLogger;
        /// <summary>
        /// Every control that LoadBindings bound to tags. Each Get*ControlsFromTag lookup scans
        /// this whole collection for every incoming tag value, and UnloadWindow removes a closed
        /// view's controls from it again.
        /// </summary>
        private ObservableCollection<System.Windows.UIElement> _controls = new ObservableCollection<System.Windows.UIElement>();
        /// <summary>
        /// Maps a bound control to the property name from its binding entry (UIControl.Field). The
        /// text, label, check box and grid setters and GetTextBoxControlData look the name up here,
        /// so a control is added to this map whenever it is added to _controls; Dictionary.Add
        /// rejects a second entry for the same control.
        /// </summary>
        private Dictionary<UIElement, string> _controlPropertyMap = new Dictionary<UIElement, string>();
        /// <summary>
        /// Reference count per tag name. The first RegisterForTag call registers with the observer
        /// and later calls only add one and read the value; UnRegisterForTag calls the observer
        /// only when the count reaches zero. Two views bound to one tag give a count of 2, and
        /// closing one leaves 1 and the registration live.
        /// </summary>
        private Dictionary<string, int> _registeredTags = new Dictionary<string, int>();
        /// <summary>
        /// The tag names each bound control registered.
        /// </summary>
        private Dictionary<UIElement, List<string>> _controlTags = new Dictionary<UIElement, List<string>>();
        /// <summary>
        /// Device prefix taken from the most recently bound device control: the part of its
        /// TagBinding name before the first underscore, so Cam1_Zoom gives Cam1. Each such binding
        /// overwrites it, and the device load and save menu items build their command tag names
        /// from whatever value it last held.
        /// </summary>
        private string _deviceId = string.Empty;
        /// <summary>
        /// Saved per-control settings. It starts empty, is replaced from file only if the file
        /// exists, collects settings from views as they close, and is written back or discarded in
        /// OnClosing.
        /// </summary>
        private PersistenceConfigurationType _persistenceConfiguration = new PersistenceConfigurationType();
        /// <summary>
        /// Set by ResetSettingsMenuItem_Click from the confirmation result; when true at shutdown,
        /// OnClosing deletes the persistence file instead of gathering and saving settings.
        /// </summary>
        private bool _isResettingPersistenceSettings;
        /// <summary>
        /// Strings from the solution's language pack for the current UI culture. Keys serve three
        /// uses: ElementName_PropertyName entries localize control properties, tag-name entries
        /// give tag aliases, and title entries translate pane titles. With no language pack every
        /// lookup falls back to the key itself.
        /// </summary>
        private Dictionary<string, string> _solutionResourceDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Maps a translated pane title back to its original resource key, so saved layouts contain
        /// the untranslated titles and can be translated again when they are loaded in any
        /// language.
        /// </summary>
        private Dictionary<string, string> _paneTitlesDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Private, so only this class can subscribe; OnPropertyChanged raises it when a handler is
        /// attached.
        /// </summary>
        private event PropertyChangedEventHandler PropertyChanged;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RunTimeWindow"/> class.
        /// </summary>
        public RunTimeWindow()
        {
            // Set before any Telerik control is created, including the alert and license windows
            // the constructor may show, so those pick up the dark theme too.
            StyleManager.ApplicationTheme = new Telerik.Windows.Controls.Expression_DarkTheme();

            // With explicit shutdown the application keeps running while the modal dialogs below
            // open and close before this window is shown; OnClosing ends it with
            // Application.Current.Shutdown.
            System.Windows.Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            _viewModel = RunTimeViewModel.GetInstance();
            // When command-line arguments exist, the first one replaces the solution path before
            // the configuration is loaded from it.
            if (App.mArgs != null)
            {
                SolutionConfig.SolutionPath = App.mArgs[0];
            }

            // Configuration and license failures are only written to the console, so construction
            // continues with whatever values were assigned before the exception was thrown.
            try
            {
                // Load solution configuration
                SolutionConfig.LoadSolutionConfiguration();
                _viewModel.SolutionName = SolutionConfig.SolutionName.ToString();
                _viewModel.SolutionVersionNumber = SolutionConfig.SolutionVersion;

                // If the stored key text is not a ProductKeys name, TryParse leaves the enum's
                // default value in key, and that default is assigned to the view model unchanged.
                ProductKeys key = default(ProductKeys);
                Enum.TryParse<ProductKeys>(SolutionConfig.SolutionProductKey, out key);
                _viewModel.SolutionProductKey = key;

                // The handler is attached before validation, so it is in place for any
                // TrialExpiredEvent raised from the validation call onward.
                _viewModel.TrialExpiredEvent += OnTrialExpiredEvent;
                _viewModel.LoadAndValidateLicenseInfo();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            //Load Solution Language Configuration
            string ConfigPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "LanguageConfiguration.xml");
            // The UI culture is taken from the first language entry marked IsSelected, and en-US
            // is used when none is marked. When the file does not exist the thread keeps its
            // current culture, and LoadLanguageConfiguration later reads the language pack for
            // whichever culture is current.
            if (File.Exists(ConfigPath))
            {
                LanguageConfiguration defaultSystemLanguage = LanguageConfiguration.LoadFromFile(ConfigPath);
                Boolean noLanguageSelected = true;
                foreach (var item in defaultSystemLanguage.Language)
                {
                    if (item.IsSelected)
                    {
                        System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(item.Culture);
                        noLanguageSelected = false;
                        break;
                    }
                }
                if (noLanguageSelected)
                {
                    System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
                }
            }

            //Check for Trial Expired and Show License Dialog
            if (_viewModel.IsTrialExpired)
            {
                // A trial expiry shows the alert and then the modal license dialog, so the user
                // can enter a license before the check below decides whether the window is built
                // at all.
                RadWindow.Alert(SolutionRunTimeStrings.TrialModeIsExpired);
                LicenseWindow licenceWindow = new LicenseWindow();
                licenceWindow.ShowDialog();
            }

            //Close the Window if the License is expired this should only happen in the case updating the license window failed.
            if (!(SolutionConfig.LicenseRequired && _viewModel.IsTrialExpired && !_viewModel.IsLicenseValid)
                )
            {
                // Reached unless all three hold: a license is required, the trial has expired and
                // the license is still invalid. InitializeComponent runs here, so named elements
                // such as gridUI, Docking and StatusBarPanel exist before Window_Loaded uses them.
                InitializeComponent();
                // WindowProc is hooked from SourceInitialized because the native handle it needs
                // does not exist yet while the constructor runs.
                SourceInitialized += win_SourceInitialized;
                DataContext = _viewModel;
                _viewModelDataLogger = DataLoggerViewModel.GetViewModelInstance();
                Title = _viewModel.SolutionName;

                // The initialization dialog is modal, so the constructor waits for it to close
                // before returning.
                InitilaizationWindow initialization = new InitilaizationWindow();
                initialization.ShowDialog();


            }
            else
            {
                // Environment.Exit ends the process at once with exit code 0, without showing this
                // window.
                Environment.Exit(0);
            }


        }


        /// <summary>
        /// Ons the trial expired event.
        /// </summary>
        private void OnTrialExpiredEvent()
        {
            // Close runs OnClosing first, with its layout check, tag release, persistence save and
            // shutdown request; the expiry alert and the modal license dialog are shown
            // afterwards.
            Close();
            RadWindow.Alert(SolutionRunTimeStrings.TrialModeIsExpired);
            LicenseWindow licenceWindow = new LicenseWindow();
            licenceWindow.ShowDialog();
        }
        #endregion Constructors


        #region Protected Methods

        #region [UI Handlers]

        /// <summary>
        /// init the RunTime Window and Load data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters here: the language dictionary and persistence data must exist before
            // LoadRunTime, because LoadSystemConfiguration reads both while preparing each
            // control, and pane titles can only be translated once LoadRunTime has placed the
            // layout in gridUI.
            LoadLanguageConfiguration();
            LoadPersistenceSettingsFromXML();
            LoadRunTime();
            LoadWindowLocation();
            UpdateLanguageToPaneTitles(gridUI);
            _viewModel.LoadRuntimeEditingConfiguration();
            _viewModel.LoadTagsForLoggingVisible();
            // The wizard opens automatically at most once, because LoadStartUpWizard sets
            // NoStartUpWizard, and only for solutions that require a license.
            if (!Properties.Settings.Default.NoStartUpWizard && SolutionConfig.LicenseRequired)
            {
                LoadStartUpWizard();
            }
        }

        /// <summary>
        /// Loads the start up wizard.
        /// </summary>
        private void LoadStartUpWizard()
        {
            // The flag is saved before the wizard is shown, so the wizard does not come back on
            // the next start even if this session ends while it is still open.
            Properties.Settings.Default.NoStartUpWizard = true;
            Properties.Settings.Default.Save();

            StartupWizardWindow startupWizardWindow = new StartupWizardWindow();
            // BeginInvoke queues the dialog on the dispatcher, so Window_Loaded returns first and
            // the wizard opens later over a fully loaded owner window.
            startupWizardWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                startupWizardWindow.Owner = this;
                startupWizardWindow.ShowDialog();
            }));
        }

        /// <summary>
        /// Loads the language configuration and the solution's language pack.
        /// </summary>
        private void LoadLanguageConfiguration()
        {
            //Load Language Configuration
            _viewModel.LoadLanguageConfiguration();

            // The language pack folder is optional. When it exists, a file-based ResourceManager
            // named after the solution loads the resource set for the current UI culture, creating
            // it if needed and falling back to parent cultures, and every entry is copied into
            // _solutionResourceDictionary.
            string folderPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "LanguagePack");
            if (Directory.Exists(folderPath))
            {
                var rm = System.Resources.ResourceManager.CreateFileBasedResourceManager(_viewModel.SolutionName, folderPath, null);
                System.Resources.ResourceSet resourceSet = rm.GetResourceSet(System.Threading.Thread.CurrentThread.CurrentUICulture, true, true);
                foreach (System.Collections.DictionaryEntry entry in resourceSet.Cast<System.Collections.DictionaryEntry>())
                {
                    // Dictionary.Add throws on a repeated key, so this method runs once per
                    // window; Window_Loaded is its caller.
                    _solutionResourceDictionary.Add(entry.Key.ToString(), entry.Value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets the localized stringfrom solution resources.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        private string GetlocalizedStringfromSolutionResources(string key)
        {
            // Returns the translation of key, or key itself when the dictionary has no such entry;
            // with an empty language pack Trends stays Trends. The scan visits every entry, and
            // since keys are unique the result equals a direct lookup.
            string returnValue = key;
            foreach (var resource in _solutionResourceDictionary)
            {
                if (resource.Key == key)
                {
                    returnValue = resource.Value;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Updates the language to control.
        /// </summary>
        /// <param name="element">The element.</param>
        private void UpdateLanguageToControl(FrameworkElement element)
        {
            // Resource keys are read as ElementName_PropertyName: a key StartButton_Content with
            // value Start sets the Content property of the element named StartButton to the string
            // Start. Only the first matching key is applied, so an element with several localized
            // properties receives just one of them.
            var resources = _solutionResourceDictionary.Where(res => res.Key.ToString().Split('_')[0] == element.Name);
            if(resources.Count() > 0)
            {
                var item = resources.ElementAt(0);
                if (resources != null)
                {
                    // The property is found by name and set by reflection with a string value;
                    // when the element has no such property GetProperty returns null and the entry
                    // is ignored.
                    PropertyInfo itemInfo = element.GetType().GetProperty(item.Key.ToString().Split('_')[1]);
                    if (itemInfo != null)
                    {
                        itemInfo.SetValue(element, item.Value.ToString(), null);
                    }
                }
            }            
        }

        /// <summary>
        /// Updates the language to Pane Titles.
        /// </summary>
        /// <param name="grid">The grid.</param>
        private void UpdateLanguageToPaneTitles(Grid grid)
        {
            // Applies only when gridUI's first child is a Viewbox holding a RadDocking, since a
            // canvas layout has no panes. For each resource whose key equals a pane's current
            // title, the title and header become the translation, and the translated-to-original
            // pair is recorded for SaveDockingLayout.
            if (!(((grid.Children[0] as Viewbox).Child) is Canvas) )
            {
                foreach (var resource in _solutionResourceDictionary)
                {
                    var paneWindowTitle = ((grid.Children[0] as Viewbox).Child as RadDocking).Panes;
                    foreach (var item in paneWindowTitle)
                    {
                        // The comparison uses the pane's current title, so a pane already
                        // translated by an earlier resource can match a later key that equals that
                        // translation.
                        if (item.Title.ToString() == resource.Key)
                        {

                            item.Header = item.Title = resource.Value;                            
                            if (!_paneTitlesDictionary.ContainsKey(item.Title.ToString()))
                            {
                                _paneTitlesDictionary.Add(item.Title.ToString(), resource.Key);
                            }
                            break;                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the visual child by name
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            // Depth-first search of the visual tree: each child's Name is checked before its own
            // subtree is searched, so the first match in tree order is returned. A name match
            // whose element is not of type T returns null at once instead of searching further; no
            // match at all also gives null.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(Control.NameProperty) as string;
                if (controlName == name)
                {
                    return child as T;
                }
                else
                {
                    T result = FindVisualChildByName<T>(child, name);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Loads the RunTime
        /// </summary>
        public void LoadRunTime()
        {
            // Load the UI Plugin References
            _viewModel.LoadConfigurations();
            // Plugins must be registered before any XAML is parsed, replaced or bound, because
            // every replace and bind step looks up control types in UiControls by display name.
            LoadUIPluginReferences();

            // Load the TagObserver
            _tagObserver = new TagObserver();
            // The result gates later tag work: when initialisation fails the UI still loads, but
            // LoadSystemConfiguration is skipped, so canvases get no aliases, event handlers,
            // bindings, localized text or saved settings.
            _bTagObserverInitialised = _tagObserver.Initialize("SST_PresentationLayer");
            if (_bTagObserverInitialised)
            {
                // From here on, every tag change reported by the observer arrives at
                // OnUserInterfaceDataChanged.
                _tagObserver.SubscribeForDataChnaged(OnUserInterfaceDataChanged);
            }

            // Register for Device Layer specific information
            RegisterForDeviceLayerTags();

            // Count the existing controls so that new controls get unique numbers
            foreach (var window in SolutionConfig.SolutionWindows)
            {

                // NextControlNumber is advanced by the controls already defined, so AddNewView
                // numbers new controls after them. Application windows count the direct children
                // of a Canvas root; the system-area window counts occurrences of the text
                // DeviceName in its XAML. Canvases with 3 and 4 children plus one DeviceName match
                // add 8.
                if (window.WindowType != "SystemArea")
                {
                    var xamlObject = XamlReader.Load(XmlReader.Create(new StringReader(TrimXAML(window.UiDefinition))));
                    if (xamlObject is Canvas)
                    {
                        _viewModel.NextControlNumber += (xamlObject as Canvas).Children.Count;
                    }
                    
                }
                else
                {                    
                    _viewModel.NextControlNumber += System.Text.RegularExpressions.Regex.Matches(window.UiDefinition, "DeviceName").Count;
                }
            }

            // Load the Status Bar
            foreach (var window in SolutionConfig.SolutionWindows)
            {
                // Only the first window titled Status Bar Editor whose root is a Canvas builds the
                // status bar; its placeholders and generic controls are replaced before
                // LoadStatusBar moves the children into StatusBarPanel.
                if (window.Title == "Status Bar Editor")
                {
                    string xamlString = window.UiDefinition;
                    string statusBarString = TrimXAML(xamlString);
                    StringReader statusBarStringReader = new StringReader(statusBarString);
                    XmlReader statusBarXmlReader = XmlReader.Create(statusBarStringReader);
                    object loadedStatusBarCanvas = XamlReader.Load(statusBarXmlReader);
                    if (loadedStatusBarCanvas is Canvas)
                    {
                        ReplaceStackPanelWithDisplayControl(loadedStatusBarCanvas as Canvas);
                        ReplaceGenericSSTControlsWithControls(loadedStatusBarCanvas as Canvas);
                        LoadStatusBar(loadedStatusBarCanvas as Canvas);
                        break;
                    }                    
                }
            }

            // Load the solution UI
            string xamlStr = SolutionConfig.SolutionWindows[0].UiDefinition;
            // The first solution window is taken as the main UI regardless of its WindowType; its
            // root decides between the canvas layout and the docking layout below.
            string mainWindowUIXaml = TrimXAML(xamlStr);
            StringReader sr = new StringReader(mainWindowUIXaml);
            XmlReader xmlReader = XmlReader.Create(sr);
            object loadedXamlObject = XamlReader.Load(xmlReader);

            // If the UserInterface Loaded is a Canvas then use the 'old' Window structure
            if (loadedXamlObject is Canvas)
            {
                // Canvas root: placeholders and generic controls are replaced, the window is sized
                // to the canvas plus 10 in each direction, controls are configured when the
                // observer is up, and the canvas, wrapped in a Viewbox, replaces gridUI's first
                // child.
                Canvas canvas = loadedXamlObject as Canvas;
                ReplaceStackPanelWithDisplayControl(canvas);
                ReplaceGenericSSTControlsWithControls(canvas);

                //Set the Size of the Main Window
                Height = canvas.Height + 10;
                Width = canvas.Width + 10;

                if (_bTagObserverInitialised)
                {
                    LoadSystemConfiguration(canvas);
                }
                Viewbox viewbox = new Viewbox();
                viewbox.Child = canvas;
                // UpdatePersistenceSettings, UpdateLanguageToPaneTitles and LoadWindow all read
                // gridUI.Children[0] as a Viewbox, relying on this arrangement.
                gridUI.Children.RemoveAt(0);
                gridUI.Children.Add(viewbox);
                
            }
            //Otherwise load the UserInterface using a RadDocking panel
            else
            {
                // Docking root: the entry named Application Window in DockingConfiguration.xml
                // supplies the docking size and the name of a layout file in the same folder.
                string dockingConfigPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "DockingConfiguration.xml");
                DockingConfiguration dockingConfig = DockingConfiguration.LoadFromFile(dockingConfigPath);
                DockType parentWindow = null;
                foreach (var window in dockingConfig.Dock)
                {
                    if (window.ParentWindowName == "Application Window")
                    {
                        parentWindow = window;
                        break;
                    }
                }
                Docking.Width = parentWindow.ParentWindowWidth;
                Docking.Height = parentWindow.ParentWindowHeight;

                // The layout file name replaces the configuration file name in the path, so a
                // Layout of MainLayout.xml resolves to MainLayout.xml beside
                // DockingConfiguration.xml.
                string layoutPath = dockingConfigPath.Replace("DockingConfiguration.xml", parentWindow.Layout);
                string layoutText = File.ReadAllText(layoutPath);

                // The layout text is turned into UTF-8 bytes in memory, and the stream is rewound
                // before RadDocking.LoadLayout reads it.
                MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(layoutText));
                using (stream)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    Docking.LoadLayout(stream);
                }

                // Each pane is filled from the application-area window whose title equals the pane
                // title. The inner loop does not stop at a match, so when several windows share a
                // title the last one wins; a pane with no match gets a Viewbox with no canvas.
                foreach (var pane in Docking.Panes)
                {
                    var windows = SolutionConfig.SolutionWindows.Where(window => window.WindowType == "ApplicationArea");
                    Canvas windowCanvas = null;
                    foreach (var window in windows)
                    {
                        if (window.Title == pane.Title.ToString())
                        {
                            xamlStr = window.UiDefinition;
                            mainWindowUIXaml = TrimXAML(xamlStr);
                            sr = new StringReader(mainWindowUIXaml);
                            xmlReader = XmlReader.Create(sr);
                            windowCanvas = (Canvas)XamlReader.Load(xmlReader);
                            ReplaceStackPanelWithDisplayControl(windowCanvas);
                            ReplaceGenericSSTControlsWithControls(windowCanvas);

                            if (_bTagObserverInitialised)
                            {
                                LoadSystemConfiguration(windowCanvas);
                            }
                        }

                    }

                    // Every pane receives the window's TitleTemplate and HeaderTemplate resources;
                    // FindResource throws if either resource is not defined.
                    DataTemplate titleTemplate = (DataTemplate)this.FindResource("TitleTemplate");
                    pane.TitleTemplate = titleTemplate;
                    DataTemplate headerTemplate = (DataTemplate)this.FindResource ("HeaderTemplate");
                    pane.HeaderTemplate = headerTemplate;

                    //Add the Painting of the Canvas
                    Viewbox viewbox = new Viewbox();
                    viewbox.Child = windowCanvas;
                    // Each pane's content is a LightGray Grid whose first child is the Viewbox
                    // around the canvas; UnloadWindow, UpdatePersistenceSettings and the layout
                    // methods read panes in exactly this shape.
                    pane.Content = new Grid();
                    (pane.Content as Grid).Background = Brushes.LightGray;                    
                    (pane.Content as Grid).Children.Add(viewbox);
                }

                // Docking is moved out of gridUI into a Viewbox so the whole layout scales with
                // the window.
                gridUI.Children.Remove(Docking);
                Viewbox dockingViewBox = new Viewbox();
                dockingViewBox.Child = Docking;
                gridUI.Children.Add(dockingViewBox);
                //Set the Size of the Main Window
                Height = parentWindow.ParentWindowHeight + 29 + 23 + 40;
                // Fixed margins are added to the configured docking size: a 800 by 600 docking
                // gives a window 818 wide and 692 high (600 plus 29, 23 and 40).
                Width = parentWindow.ParentWindowWidth + 18;

                //The layout is not fully loaded when the save method comes
                //This is added to give it some time to load and then save the changes
                Task.Factory.StartNew(() =>
                {
                    // Runs on a thread-pool thread; after the pause SaveMainWindowDockingLayout
                    // marshals the save back to the UI thread with Dispatcher.Invoke, since
                    // Docking belongs to that thread.
                    Thread.Sleep(500);
                    // Save the layout of the docking
                    SaveMainWindowDockingLayout();
                });
            }

            //Load the Title of the Application
            Title = _viewModel.SolutionName;

            // Refresh the Discovery and Connected TreeViews
            RefreshConnectedTree();

        }

        /// <summary>
        /// Loads the status bar.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        private void LoadStatusBar(Canvas canvas)
        {            
            // Rebuilds StatusBarPanel from scratch: every canvas child is detached, leaving the
            // canvas empty, then the children are sorted by Canvas.Left and wrapped in status bar
            // items from left to right.
            StatusBarPanel.Items.Clear();
            ObservableCollection<FrameworkElement> canvasChildren = new ObservableCollection<FrameworkElement>();
            int count = VisualTreeHelper.GetChildrenCount(canvas);
            // Children are removed from the last index down, so indices still to be visited are
            // not shifted by each removal.
            for (int i = count - 1; i >= 0; i--)
            {
                var item = VisualTreeHelper.GetChild(canvas, i) as FrameworkElement;
                canvas.Children.Remove(item);
                canvasChildren.Add(item);
            }

            // OrderBy is stable, so children with equal Canvas.Left keep the reversed child order
            // in which they were collected.
            ObservableCollection<FrameworkElement> canvasChildrenOrdered = new ObservableCollection<FrameworkElement>(canvasChildren.OrderBy(child => Canvas.GetLeft(child)));
            // Reversing here and then walking from the last index back to 0 visits items in
            // ascending Canvas.Left, so lefts 20, 350 and 600 are processed in that order.
            List<FrameworkElement> statusBarItemsRightToLeft = canvasChildrenOrdered.Reverse().ToList<FrameworkElement>();

            ObservableCollection<StatusBarItem> rightAlignedItems = new ObservableCollection<StatusBarItem>();

            for (int i = statusBarItemsRightToLeft.Count - 1; i >= 0; i--)
            {
                var statusBarItem = statusBarItemsRightToLeft[i];
                double top = Canvas.GetTop(statusBarItem);
                double left = Canvas.GetLeft(statusBarItem);

                if (top > 0 || top  < 25)
                {
                    StatusBarItem statusBarItemAdded = new StatusBarItem();
                    // Each visual gets its own StatusBarItem raised by 4 units, and
                    // LoadStatusBarConfiguration applies tag aliases, event handlers and bindings
                    // to it even when the observer failed to initialise.
                    statusBarItemAdded.Margin = new Thickness(0, -4, 0, 0);
                    statusBarItemAdded.Content = statusBarItem;
                    LoadStatusBarConfiguration(statusBarItem);
                    if (statusBarItem.Name == "CopyRightLabel")
                    {
                        (statusBarItem as TextBlock).Text = SolutionRunTimeStrings.DalneTecProductCopyright+ " " + SolutionConfig.CopyrightYear;
                    }
                    if (statusBarItem.Name == "UserNameHeader")
                    {
                        (statusBarItem as TextBlock).Text = SolutionRunTimeStrings.UserName;
                    }
                    if (statusBarItem.Name == "UserInfoLabel")
                    {                        
                        TextBlock textBlock = statusBarItem as TextBlock;
                        Binding binding = new Binding("UserName");
                        binding.Converter = new UserNameToLocalizedUserNameConverter();
                        BindingOperations.SetBinding(textBlock, TextBlock.TextProperty, binding);
                    }

                    // The license label, key image and both separators are made visible only when
                    // the solution requires a license and collapsed otherwise; in the licensed
                    // case the label binds to LicensedUserName, and clicking the label or the
                    // image opens the license dialog.
                    if (SolutionConfig.LicenseRequired)
                    {
                        if (statusBarItem.Name == "LicensedUserInfoLabel")
                        {
                            TextBlock textBlock = statusBarItem as TextBlock;
                            Binding binding = new Binding("LicensedUserName");
                            BindingOperations.SetBinding(textBlock, TextBlock.TextProperty, binding);
                        }
                        if(statusBarItem.Name == "LicenseKeyImage" ||
                            statusBarItem.Name == "LicensedUserInfoLabel")
                        {
                            statusBarItem.MouseLeftButtonDown += new MouseButtonEventHandler(StatusBarLicenseArea_MouseLeftButtonDown);
                        }
                        if (statusBarItem.Name == "LicenseSeparator1")
                        {
                            statusBarItem.Visibility = Visibility.Visible;
                        }
                        if (statusBarItem.Name == "LicenseKeyImage")
                        {
                            statusBarItem.Visibility = Visibility.Visible;
                        }
                        if (statusBarItem.Name == "LicensedUserInfoLabel")
                        {
                            statusBarItem.Visibility = Visibility.Visible;
                        }
                        if (statusBarItem.Name == "LicenseSeparator2")
                        {
                            statusBarItem.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        if (statusBarItem.Name == "LicenseSeparator1")
                        {
                            statusBarItem.Visibility = Visibility.Collapsed;
                        }
                        if (statusBarItem.Name == "LicenseKeyImage")
                        {
                            statusBarItem.Visibility = Visibility.Collapsed;
                        }
                        if (statusBarItem.Name == "LicensedUserInfoLabel")
                        {
                            statusBarItem.Visibility = Visibility.Collapsed;
                        }
                        if (statusBarItem.Name == "LicenseSeparator2")
                        {
                            statusBarItem.Visibility = Visibility.Collapsed;
                        }
                    }

                    // A Canvas.Left below 300 docks left, and one from 300 up to 500 is centred.
                    // From 500 on, the item goes to the right-hand group, which is added after the
                    // loop.
                    if (left < 300)
                    {
                        DockPanel.SetDock(statusBarItemAdded, Dock.Left);
                        statusBarItemAdded.HorizontalAlignment = HorizontalAlignment.Left;
                        statusBarItemAdded.HorizontalContentAlignment = HorizontalAlignment.Left;
                        StatusBarPanel.Items.Add(statusBarItemAdded);
                    }
                    else if (left >= 300 && left < 500)
                    {
                        statusBarItemAdded.HorizontalAlignment = HorizontalAlignment.Center;
                        statusBarItemAdded.HorizontalContentAlignment = HorizontalAlignment.Center;                        
                        StatusBarPanel.Items.Add(statusBarItemAdded);
                    }
                    else if (left >= 500)
                    {
                        // Right-hand items are held back so they can be added after all left and
                        // centred items.
                        rightAlignedItems.Add(statusBarItemAdded);
                    }
                }
            }

            // Added from the largest Canvas.Left down with Dock.Right, so the rightmost item is
            // docked first and sits at the right edge; lefts 520 and 700 end with 700 at the edge
            // and 520 to its left, keeping the designed order.
            for (int i = rightAlignedItems.Count - 1; i >= 0; i--)
            {
                DockPanel.SetDock(rightAlignedItems[i], Dock.Right);
                rightAlignedItems[i].HorizontalAlignment = HorizontalAlignment.Right;
                rightAlignedItems[i].HorizontalContentAlignment = HorizontalAlignment.Right;
                StatusBarPanel.Items.Add(rightAlignedItems[i]);
            }
        }

        /// <summary>
        /// Opens the license dialog modally, owned by this window, from a click on the license area
        /// of the status bar.
        /// </summary>
        private void StatusBarLicenseArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LicenseWindow license = new LicenseWindow();
            license.Owner = this;
            license.ShowDialog();
        }

        /// <summary>
        /// Called when [user interface data changed].
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="value">The value.</param>
        public void OnUserInterfaceDataChanged(string id, string value)
        {            
            //Check for Device Changes
            if (id == "DLDDIL")
            {
                // The two device-list tags carry serialised device lists; they are parsed into the
                // view model's discovered and connected lists and are not passed to any control.
                _viewModel.DiscoveredDeviceInfoList = DeviceInformationList.FromString(value);
               return;
            }
            if (id == "DLCDIL")
            {
                _viewModel.ConnectedDeviceInfoList = DeviceInformationList.FromString(value);
                return;
            }

            //Deal with Textbox controls            
            List<UIElement> controls = GetTextControlsFromTag(id);             
            // Every other value is offered to each bound control kind in turn. Text boxes, check
            // boxes and labels match on TagBinding.TagName; the multi-tag kinds match any
            // TagBindings entry. Text, label, check box and grid updates are queued on the
            // control's dispatcher, while the multi-tag device controls get UpdateTagsValues
            // called directly on the calling thread.
            foreach (var control in controls)
            {
                if (control != null)
                {
                    SetTextBoxControlData(id, value, control);
                }                
            }

            //Deal with System5Control controls
            List<UIElement> system5Controls = GetSystem5ControlsFromTag(id);
            foreach (var control in system5Controls)
            {
                if (control != null)
                {
                    SetSystem5ControlData(id, value, control);
                }
            }

            //Deal with VideoDisplayControl controls
            List<UIElement> videoDisplayControls = GetVideoDisplayControlsFromTag(id);
            foreach (var control in videoDisplayControls)
            {
                if (control != null)
                {
                    SetVideoDisplayControlData(id, value, control);
                }
            }

            //Deal with LsphdDisplayControl controls
            List<UIElement> lsphdDisplayControls = GetLsphdDisplayControlsFromTag(id);
            foreach (var control in lsphdDisplayControls)
            {
                if (control != null)
                {
                    SetLsphdDisplayControlData(id, value, control);
                }
            }

            //Deal with GridControl controls
            List<UIElement> gridControls = GetGridControlsFromTag(id);
            foreach (var control in gridControls)
            {
                if (control != null)
                {
                    SetGridControlData(id, value, control);
                }
            }

            //Deal with Label controls            
            List<UIElement> labelControls = GetLabelControlsFromTag(id);
            foreach (var control in labelControls)
            {
                if (control != null)
                {
                    SetLabelControlData(id, value, control);
                }
            }

            //Deal with Checkbox controls
            List<UIElement> checkboxControls = GetCheckBoxControlsFromTag(id);
            foreach (var control in checkboxControls)
            {
                if (control != null)
                {
                    SetCheckBoxControlData(id, value, control);
                }
            }

            //Deal with StatusLED controls
            List<UIElement> statusLEDControls = GetStatusLEDControlsFromTag(id);
            foreach (var control in statusLEDControls)
            {
                if (control != null)
                {
                    SetStatusLEDControlData(id, value, control);
                }
            }

            //Deal with DeviceOverview controls
            List<UIElement> deviceOverviewControls = GetDeviceOverviewControlsFromTag(id);
            foreach (var control in deviceOverviewControls)
            {
                if (control != null)
                {
                    SetDeviceOverviewControlData(id, value, control);
                }
            }
        }

        /// <summary>
        /// Gets all tags.
        /// </summary>
        /// <returns></returns>
        public TagConfiguration GetAllTags()
        {
            // Returns null when the observer is not initialised; otherwise the observer's XML
            // description of all tags, deserialised into a TagConfiguration.
            TagConfiguration theTags = null;
            if (_bTagObserverInitialised)
            {
                string xmlTags = _tagObserver.GetAllTags();
                theTags = TagConfiguration.Deserialize(xmlTags);
            }
            return theTags;
        }

        /// <summary>
        /// Returns the observer's client map, or null when the observer is not initialised, so
        /// callers must be ready for null.
        /// </summary>
        public Dictionary<string, string> GetClientsList()
        {
            Dictionary<string, string> clients = null;
            if (_bTagObserverInitialised)
            {
                clients = _tagObserver.GetClientsList();
            }
            return clients;
        }

        /// <summary>
        /// Replaces the display controls.
        /// </summary>
        /// <param name="element">The element.</param>
        private void ReplaceDisplayControls(FrameworkElement element)
        {
            // Swaps an element whose text form contains DisplayControl for a fresh instance of the
            // DisplayControl plugin type at the same Canvas position, copying Name, TagBinding,
            // Width and Height by reflection. The attached Canvas position can still be read after
            // the element has left the canvas.
            Type type = _viewModel.UiControls["DisplayControl"];

            if (element.ToString().Contains("DisplayControl"))
            {
                Object instance = Activator.CreateInstance(type);
                Canvas parentCanvas = element.Parent as Canvas;
                parentCanvas.Children.Remove(element);
                parentCanvas.Children.Add(instance as UIElement);
                var positionLeft = Canvas.GetLeft(element);
                var positionTop = Canvas.GetTop(element);
                Canvas.SetLeft(instance as UIElement, positionLeft);
                Canvas.SetTop(instance as UIElement, positionTop);

                // Values are read from the old element through the plugin type's PropertyInfo
                // objects, so the element has to be of that plugin type for each GetValue call to
                // succeed.
                PropertyInfo controlName = type.GetProperty("Name");
                string name = controlName.GetValue(element, null) as string;
                instance.GetType().GetProperty("Name").SetValue(instance, name, null);

                PropertyInfo controlTagbinding = type.GetProperty("TagBinding");
                TagType tagBinding = controlTagbinding.GetValue(element, null) as TagType;
                instance.GetType().GetProperty("TagBinding").SetValue(instance, tagBinding, null);

                PropertyInfo controlWidth = type.GetProperty("Width");
                double width = (double)controlWidth.GetValue(element, null);
                instance.GetType().GetProperty("Width").SetValue(instance, width, null);

                PropertyInfo controlHeight = type.GetProperty("Height");
                double height = (double)controlHeight.GetValue(element, null);
                instance.GetType().GetProperty("Height").SetValue(instance, height, null);
            }
        }

        /// <summary>
        /// Replaces the stack panels of the canvas with display controls.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        private void ReplaceStackPanelWithDisplayControl(Canvas canvas)
        {
            // Walks the canvas's children from last to first, so a removal never shifts an index
            // still to be visited. A child whose text form contains StackPanel is a placeholder:
            // its Name, size, Tag and Canvas position move to a new DisplayControl plugin instance
            // appended to the canvas.
            int count = VisualTreeHelper.GetChildrenCount(canvas);
            for (int i = count - 1; i >= 0; i--)
            {
                var element = VisualTreeHelper.GetChild(canvas, i) as FrameworkElement;
                if (element.ToString().Contains("StackPanel"))
                {
                    var top = Canvas.GetTop(element);
                    var left = Canvas.GetLeft(element);
                    // The placeholder carries its binding in Tag; the as-cast yields null when Tag
                    // holds anything other than a TagType, and the display control then receives a
                    // null TagBinding.
                    TagType tagBinding = (element as StackPanel).Tag as TagType;
                    string id = (element as StackPanel).Name;
                    double width = (element as StackPanel).Width;
                    double height = (element as StackPanel).Height;

                    canvas.Children.Remove(element);
                    Type type = _viewModel.UiControls["DisplayControl"];
                    Object instance = Activator.CreateInstance(type);

                    instance.GetType().GetProperty("Name").SetValue(instance, id, null);
                    instance.GetType().GetProperty("Width").SetValue(instance, width, null);
                    instance.GetType().GetProperty("Height").SetValue(instance, height, null);
                    instance.GetType().GetProperty("TagBinding").SetValue(instance, tagBinding, null);

                    // The new control is added at the end of Children, beyond the indices still to
                    // be visited, so it is never revisited; it does end up on top in the canvas's
                    // z-order.
                    canvas.Children.Add(instance as UIElement);
                    Canvas.SetTop(instance as UIElement, top);
                    Canvas.SetLeft(instance as UIElement, left);
                }
            }
        }
        

        /// <summary>
        /// Replaces the controls with generic SST controls.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        private void ReplaceControlsWithGenericSSTControls(Canvas canvas)
        {
            // Reverse-order walk that finds each child's plugin display name by exact runtime type
            // in UiControls. Children of plugins flagged IsReplacable are replaced by the result
            // of their ConvertToGenericSSTControl instance method at the same position. AddNewView
            // uses this before writing a canvas as XAML; ReplaceGenericSSTControlsWithControls
            // reverses it on load.
            int count = VisualTreeHelper.GetChildrenCount(canvas);
            for (int i = count - 1; i >= 0; i--)
            {
                var frameworkElement = VisualTreeHelper.GetChild(canvas, i) as FrameworkElement;

                var controlName = string.Empty;

                foreach (var key in _viewModel.UiControls.Keys)
                {
                    if (frameworkElement.GetType() == _viewModel.UiControls[key])
                    {
                        controlName = key;
                        break;
                    }
                }

                // A child whose type is not a loaded plugin type keeps an empty name and is left
                // on the canvas unchanged.
                if (!string.IsNullOrEmpty(controlName))
                {
                    if (_viewModel.UiControlsPlugins[controlName].IsReplacable == true)
                    {
                        //Get Properties
                        var top = Canvas.GetTop(frameworkElement);
                        var left = Canvas.GetLeft(frameworkElement);
                        //Remove the Control
                        canvas.Children.Remove(frameworkElement);
                        //Add the Generic Control Conversion
                        var controlType = frameworkElement.GetType();
                        // The control is already off the canvas when its conversion method runs;
                        // the method is looked up by name on the control's own type and called on
                        // the instance.
                        var replacementControl = controlType.GetMethod("ConvertToGenericSSTControl").Invoke(frameworkElement, null) as UIControlPlugins.SSTGenericControl;
                        //Add the Control
                        canvas.Children.Add(replacementControl);
                        //Set Properties
                        Canvas.SetTop(replacementControl, top);
                        Canvas.SetLeft(replacementControl, left);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the generic SST controls with controls.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        private void ReplaceGenericSSTControlsWithControls(Canvas canvas)
        {
            // Each generic placeholder records the real control type in ControlType; that type's
            // static ConvertFromGenericSSTControl builds the real control from the placeholder,
            // which is then swapped out at the same position. Every loaded canvas passes through
            // here before LoadSystemConfiguration, so binding code sees real plugin types.
            int count = VisualTreeHelper.GetChildrenCount(canvas);
            for (int i = count - 1; i >= 0; i--)
            {
                var frameworkElement = VisualTreeHelper.GetChild(canvas, i) as FrameworkElement;

                if (frameworkElement is SSTGenericControl)
                {
                    //Get Properties
                    var top = Canvas.GetTop(frameworkElement);
                    var left = Canvas.GetLeft(frameworkElement);
                    //Add the Generic Control Conversion
                    var controlType = (frameworkElement as SSTGenericControl).ControlType;
                    // Invoke with a null target calls the static method, passing the placeholder
                    // as the only argument while it is still on the canvas.
                    var replacementControl = controlType.GetMethod("ConvertFromGenericSSTControl").Invoke(null, new Object[] { frameworkElement });
                    //Remove the Control
                    canvas.Children.Remove(frameworkElement);
                    //Add the Control
                    canvas.Children.Add((UIElement)replacementControl);
                    //Set Properties
                    Canvas.SetTop((UIElement)replacementControl, top);
                    Canvas.SetLeft((UIElement)replacementControl, left);
                }
            }
        }

        /// <summary>
        /// Loads the plugin files
        /// </summary>
        private void LoadUIPluginReferences()
        {
            //Load Plugin Configuration
            string pluginConfigPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "XML", "UIPluginConfiguration.xml");
            // Every file in the configured plugin folder is loaded as an assembly, but only files
            // whose name matches a configured AssemblyName register anything: UiControls maps the
            // display name to the configured class type and UiControlsPlugins to its configuration
            // entry.
            UIPluginConfiguration pluginConfig = UIPluginConfiguration.LoadFromFile(pluginConfigPath);

            string[] pluginFiles = Directory.GetFiles(pluginConfig.path);
            foreach (var pluginFile in pluginFiles)
            {
                Assembly asm = Assembly.LoadFrom(pluginFile);

                // The short name drops the folder path and one separator, so folder Plugins with
                // file Plugins\Gauge.dll gives Gauge.dll, which is then compared with each
                // configured AssemblyName.
                var pluginShortFile = pluginFile.Substring((pluginConfig.path.Length + 1) /* +1 for / at the end of the path*/);
                UIPluginConfigurationPlugin configPluginfound = null;
                foreach (var configPlugin in pluginConfig.Plugin)
                {
                    if (configPlugin.AssemblyName == pluginShortFile)
                    {
                        configPluginfound = configPlugin;
                        break;
                    }
                }

                if (configPluginfound != null)
                {
                    // Dictionary.Add throws on a repeated display name, so two configured plugins
                    // may not share one display name.
                    _viewModel.UiControls.Add(configPluginfound.DisplayName /* e.g. Numeric Up Down */, asm.GetType(configPluginfound.ClassName));
                    _viewModel.UiControlsPlugins.Add(configPluginfound.DisplayName, configPluginfound);
                }
            }
        }

        /// <summary>
        /// Trims the XAML.
        /// </summary>
        /// <param name="xamlStr">The xaml STR.</param>
        /// <returns></returns>
        private string TrimXAML(string xamlStr)
        {
            // Adapts builder XAML for runtime loading: every drag-and-drop AllowDrop attribute is
            // removed, and component references to the SolutionBuilder assembly are pointed at
            // SolutionRunTime instead, so a reference to SolutionBuilder;component/Images/x.png
            // becomes SolutionRunTime;component/Images/x.png.
            if (xamlStr.Contains("telerik:RadDragAndDropManager.AllowDrop=\"True\""))
            {
                xamlStr = xamlStr.Replace("telerik:RadDragAndDropManager.AllowDrop=\"True\"", "");
            }
            if (xamlStr.Contains("SolutionBuilder;component"))
            {
                xamlStr = xamlStr.Replace("SolutionBuilder;component", "SolutionRunTime;component");
            }
            return xamlStr;
        }

        /// <summary>
        /// Loads the system configuration.
        /// </summary>
        /// <param name="ctrl">The CTRL.</param>
        private void LoadSystemConfiguration(UIElement ctrl)
        {
            // Applies per-control setup to each direct visual child of the canvas, in this order:
            // tag aliases, event handlers, tag bindings, localized text and saved persistence
            // settings. Nested children are not visited, and saved settings are applied after the
            // bindings have set the initial tag values.
            FrameworkElement controlObject = (FrameworkElement)ctrl;
            int childrenCount = VisualTreeHelper.GetChildrenCount(controlObject);
            for (int i = 0; i < childrenCount; i++)
            {
                FrameworkElement element = (FrameworkElement)VisualTreeHelper.GetChild(controlObject, i);

                LoadTagAlias(element);
                MapEventActions(element);
                LoadBindings(element);
                UpdateLanguageToControl(element);
                SetPersistenceSettingsToControl(element);
            }
        }

        /// <summary>
        /// Same setup as LoadSystemConfiguration for a single status bar item, without localization
        /// and persistence; LoadStatusBar calls it whether or not the observer initialised.
        /// </summary>
        private void LoadStatusBarConfiguration(UIElement ctrl)
        {
            FrameworkElement element = (FrameworkElement)ctrl;

            LoadTagAlias(element);
            MapEventActions(element);
            LoadBindings(element);
        }

        /// <summary>
        /// Loads the tag alias.
        /// </summary>
        /// <param name="element">The element.</param>
        private void LoadTagAlias(UIElement element)
        {
            // Sets TagNameAlias to the translated tag name when the language pack has an entry
            // keyed by the tag name, otherwise to the tag name itself; TagName Pressure with an
            // entry Pressure = Druck gives the alias Druck. Both a single TagBinding and a
            // TagBindings collection are handled, found by reflection.
            PropertyInfo itemInfo = null;
            itemInfo = element.GetType().GetProperty("TagBinding");
            if (itemInfo != null)
            {
                Object tagInfoObject = itemInfo.GetValue(element, null);
                if (tagInfoObject != null)
                {
                    if (tagInfoObject is TagType)
                    {
                        (tagInfoObject as TagType).TagNameAlias = (tagInfoObject as TagType).TagName;
                        if (_solutionResourceDictionary.ContainsKey((tagInfoObject as TagType).TagName))
                        {
                            (tagInfoObject as TagType).TagNameAlias = _solutionResourceDictionary[(tagInfoObject as TagType).TagName];
                        }
                    }
                }
            }
            itemInfo = null;
            itemInfo = element.GetType().GetProperty("TagBindings");
            if (itemInfo != null)
            {
                Object tagInfoObject = itemInfo.GetValue(element, null);
                if (tagInfoObject != null)
                {
                    if (tagInfoObject is ObservableCollection<TagType>)
                    {
                        foreach (TagType item in (tagInfoObject as ObservableCollection<TagType>))
                        {
                            // Collection entries without a TagName are skipped and keep whatever
                            // alias they already had.
                            if (item.TagName != null)
                            {
                                item.TagNameAlias = item.TagName;
                                if (_solutionResourceDictionary.ContainsKey(item.TagName))
                                {
                                    item.TagNameAlias = _solutionResourceDictionary[item.TagName];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the event actions.
        /// </summary>
        /// <param name="element">The element.</param>
        private void MapEventActions(UIElement element)
        {
            // For each event-handler entry whose ControlId equals the element's Name, handlers are
            // attached by control type and by the entry's event names. The entry's configured
            // action is not used here: PerformActions reads the control's own EventAction property
            // when the event fires.
            foreach (EventHandlerInfoControl eventHandlerInfoControl in _viewModel.EventInfo.Control)
            {
                Type type = element.GetType();
                // The name is read through reflection on every entry, so any element passed here
                // must expose a Name property.
                string controlName = ((string)type.GetProperty("Name").GetValue(element, null));

                if (controlName == eventHandlerInfoControl.ControlId)
                {
                    // Device controls report tag writes through a TagValueSetEvent found by name;
                    // TagValueSetEvent in this class writes each key/value pair to the observer.
                    if (element.GetType() == _viewModel.UiControls["System5Control"] ||
                        element.GetType() == _viewModel.UiControls["System5ControlOverview"])
                    {
                        Delegate del = new ControlTagValueSetEventHandler(TagValueSetEvent);
                        type.GetEvent("TagValueSetEvent").AddEventHandler(element, del);
                    }
                    if (element.GetType() == _viewModel.UiControls["VideoDisplayControl"])
                    {
                        Delegate del = new ControlTagValueSetEventHandler(TagValueSetEvent);
                        type.GetEvent("TagValueSetEvent").AddEventHandler(element, del);
                    }
                    if(element.GetType() == _viewModel.UiControls["LsphdDisplayControl"])
                    {
                        Delegate del = new ControlTagValueSetEventHandler(TagValueSetEvent);
                        type.GetEvent("TagValueSetEvent").AddEventHandler(element, del);
                    }

                    // Check boxes always get both Checked and Unchecked handlers, so either
                    // transition writes the tag through the Checked case of PerformActions.
                    if (element.GetType() == _viewModel.UiControls["CheckBox"])
                    {
                        ((CheckBox)element).Checked += new RoutedEventHandler(CheckBox_Checked);
                        ((CheckBox)element).Unchecked += new RoutedEventHandler(CheckBox_Unchecked);
                    }

                    // Buttons get the tunnelling PreviewMouseLeftButtonDown because a Button marks
                    // the bubbling MouseLeftButtonDown as handled itself; other controls use the
                    // bubbling event. An entry with an event name not listed in the switch
                    // attaches nothing, and each listed name attaches one more handler per entry.
                    foreach (EventHandlerInfoControlEventActionMap map in eventHandlerInfoControl.EventActionMap)
                    {
                        switch (map.Event)
                        {
                            case "LeftMouseClickDown":

                                if (element.GetType() == _viewModel.UiControls["Button"])
                                {
                                    element.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(MouseLeftButtonDown);
                                }
                                else
                                {
                                    element.MouseLeftButtonDown += new MouseButtonEventHandler(MouseLeftButtonDown);
                                }
                                break;
                            // Mouse-up is wired to the tunnelling Preview event for every control
                            // type.
                            case "LeftMouseClickUp":

                                if (element.GetType() == _viewModel.UiControls["Button"])
                                {
                                    element.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(MouseLeftButtonUp);
                                }
                                else
                                {
                                    element.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(MouseLeftButtonUp);
                                }
                                break;
                            case "MouseOnPlugin":
                                element.MouseEnter += new MouseEventHandler(MouseEnter);
                                break;
                            case "MouseOffPlugin":
                                element.MouseLeave += new MouseEventHandler(MouseLeave);
                                break;
                            case "KeyEnter":
                                element.KeyDown += new KeyEventHandler(KeyDown);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the persistence settings from the saved XML
        /// </summary>
        private void LoadPersistenceSettingsFromXML()
        {
            //Load the persisitence settings
            string persistencePath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "PersistenceConfiguration.xml");
            // Without the file, the empty configuration from the field initialiser stays in use,
            // so no control receives saved settings.
            if (File.Exists(persistencePath))
            {
                _persistenceConfiguration = PersistenceConfigurationType.LoadFromFile(persistencePath);
            }
        }

        /// <summary>
        /// Saves the persistence settings to XML
        /// </summary>
        private void SavePersistenceSettingsToXML()
        {
            // Writes the whole in-memory configuration, including settings gathered from views
            // closed earlier in the session.
            string persistencePath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "PersistenceConfiguration.xml");
            _persistenceConfiguration.SaveToFile(persistencePath);
        }

        /// <summary>
        /// Deletes the persistence settings XML
        /// </summary>
        private void DeletePersistenceSettingsXML()
        {
            // Called only when a settings reset was confirmed, so the next start finds no file and
            // every control keeps its designed defaults.
            string persistencePath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "PersistenceConfiguration.xml");
            if (File.Exists(persistencePath))
            {
                File.Delete(persistencePath);
            }
        }

        /// <summary>
        /// Sets the persistence settings to control.
        /// </summary>
        /// <param name="element">The element.</param>
        private void SetPersistenceSettingsToControl(FrameworkElement element)
        {
            // Takes the first saved value whose ControlName equals the element's Name and passes
            // it to the element's public SetPersistenceSettings method. Elements without a saved
            // entry or without that method are left untouched.
            var persistenceSettings = _persistenceConfiguration.PersistennceSetting.Where(setting => setting.ControlName == element.Name).Select(setting => setting.Value);
            if (persistenceSettings != null && persistenceSettings.Count() > 0)
            {
                MethodInfo setPersistenceSettings = element.GetType().GetMethod("SetPersistenceSettings");
                if (setPersistenceSettings != null)
                {
                    setPersistenceSettings.Invoke(element, new object[] { persistenceSettings.ElementAt(0) });
                }
            }            
        }

        /// <summary>
        /// Gets the persistence settings from control
        /// </summary>
        /// <param name="element">The element.</param>
        private void GetPersistenceSettingsFromControl(FrameworkElement element)
        {
            // Asks the element for its settings string through GetPersistenceSettings and upserts
            // it by control name: the first entry with that name is overwritten, otherwise a new
            // entry is appended. Elements without the method add nothing.
            MethodInfo getPersistenceSettings = element.GetType().GetMethod("GetPersistenceSettings");
            if (getPersistenceSettings != null)
            {
                String persistenceSettings = getPersistenceSettings.Invoke(element, null) as string;
                var persistenceSettingByName = _persistenceConfiguration.PersistennceSetting.Where(setting => setting.ControlName == element.Name);
                if (persistenceSettingByName != null && persistenceSettingByName.Count() > 0)
                {
                    persistenceSettingByName.ElementAt(0).Value = persistenceSettings;
                    return;
                }
                _persistenceConfiguration.PersistennceSetting.Add(new PersistenceSettingType()
                {
                    ControlName = element.Name,
                    Value = persistenceSettings
                });
            }
        }

        /// <summary>
        /// Updates the settings of the persistence settings list
        /// </summary>
        /// <param name="grid">The grid.</param>
        private void UpdatePersistenceSettings(Grid grid)
        {            

            // Gathers settings from every control currently shown in the main window: the direct
            // children of the canvas, or of each pane's canvas in the docking layout. Pop-up
            // windows are not visited here; their controls were gathered by UnloadWindow when each
            // one closed.
            if (((grid.Children[0] as Viewbox).Child) is Canvas)
            {                
                Canvas canvas = (grid.Children[0] as Viewbox).Child as Canvas;                

                foreach (var item in canvas.Children)
                {
                    GetPersistenceSettingsFromControl(item as FrameworkElement);
                }
            }
            else
            {                
                var userPanes = ((grid.Children[0] as Viewbox).Child as RadDocking).Panes;
                foreach (var userPane in userPanes)
                {
                    Canvas canvas = ((((userPane.Content as Grid).Children[0]) as Viewbox).Child) as Canvas;                    
                    foreach (var item in canvas.Children)
                    {
                        GetPersistenceSettingsFromControl(item as FrameworkElement);
                    }
                }
            }
        }

        /// <summary>
        /// Tags the value set event.
        /// </summary>
        /// <param name="TagValues">The tag values.</param>
        private void TagValueSetEvent(Dictionary<string, string> TagValues)
        {
            // Receives the device controls' TagValueSetEvent: each key/value pair is written to
            // the observer as a tag write, in dictionary order, and nothing is written when the
            // observer failed to initialise.
            if (_bTagObserverInitialised)
            {
                foreach (var tagValue in TagValues)
                {
                    _tagObserver.WriteTagValue(tagValue.Key, tagValue.Value);
                }
            }
        }

        /// <summary>
        /// Registers for device layer tags.
        /// </summary>
        private void RegisterForDeviceLayerTags()
        {
            // Registers the two device-list tags without a control and parses their current values
            // into the view model's lists; later changes to them arrive through
            // OnUserInterfaceDataChanged.
            _viewModel.DiscoveredDeviceInfoList = DeviceInformationList.FromString(RegisterForTag("DLDDIL"));
            _viewModel.ConnectedDeviceInfoList = DeviceInformationList.FromString(RegisterForTag("DLCDIL"));
        }

        /// <summary>
        /// UnRegisters for device layer tags.
        /// </summary>
        private void UnRegisterForDeviceLayerTags()
        {
            // Releases one reference on each device-list tag through the shared counting in
            // UnRegisterForTag.
            UnRegisterForTag("DLDDIL");
            UnRegisterForTag("DLCDIL");
        }

        /// <summary>
        /// Registers for tag.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        /// <returns></returns>
        private string RegisterForTag(string tagName, UIElement control = null)
        {
            // Returns the tag's current value either way: the observer's registration result the
            // first time a name is seen, ReadTagValue afterwards. When a control is given, the
            // name is appended to its list even if already present, so a control bound twice to
            // one tag holds and later releases two references.
            string ret;
            // A control's registrations are kept, so that unloading it releases only those.
            if (control != null)
            {
                if (!_controlTags.ContainsKey(control))
                {
                    _controlTags.Add(control, new List<string>());
                }
                _controlTags[control].Add(tagName);
            }
            if (_registeredTags.ContainsKey(tagName))
            {
                // One count per call rather than per control, matching the one release per list
                // entry in UnRegisterControlTags.
                _registeredTags[tagName] = _registeredTags[tagName] + 1;
                ret = _tagObserver.ReadTagValue(tagName);
            }
            else
            {
                ret = _tagObserver.RegisterForTag(tagName);
                _registeredTags.Add(tagName, 1);
            }

            return ret;
        }

        /// <summary>
        /// UnRegisters for tag.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        private void UnRegisterForTag(string tagName)
        {
            // Names never registered are ignored. A count going from 2 to 1 keeps the
            // registration, while 1 to 0 unregisters from the observer and removes the entry.
            if (_registeredTags.ContainsKey(tagName))
            {
                _registeredTags[tagName] = _registeredTags[tagName] - 1;
                if (_registeredTags[tagName] <= 0)
                {
                    _tagObserver.UnRegisterForTag(tagName);
                    _registeredTags.Remove(tagName);
                }
            }
        }

        /// <summary>
        /// UnRegisters the tags that the control registered.
        /// </summary>
        /// <param name="control">The control.</param>
        private void UnRegisterControlTags(UIElement control)
        {
            // Releases every reference the control took through RegisterForTag, then forgets the
            // control; null, or a control that never registered a tag, does nothing.
            List<string> controlTags;
            if (control != null && _controlTags.TryGetValue(control, out controlTags))
            {
                foreach (string tagName in controlTags)
                {
                    UnRegisterForTag(tagName);
                }
                _controlTags.Remove(control);
            }
        }

        /// <summary>
        /// Unregister all tags
        /// </summary>
        private void UnRegisterAllTags()
        {
            // Unregisters each tag once regardless of its count and clears every count;
            // _controlTags is not cleared. OnClosing calls this before uninitialising the
            // observer.
            foreach (var tag in _registeredTags.Keys)
            {
                _tagObserver.UnRegisterForTag(tag);
            }
            _registeredTags.Clear();
        }

        /// <summary>
        /// Loads the bindings.
        /// </summary>
        private void LoadBindings(UIElement element)
        {
            // For each binding entry whose Id equals the element's Name, the element joins
            // _controls and _controlPropertyMap with the entry's UIControl.Field, its tags are
            // registered or read, and the gathered values are pushed into the Field property. The
            // branch is chosen by exact runtime type against UiControls; types not listed reach
            // the single-tag branch at the end.
            foreach (BindingInfoBinding bindingInfo in _viewModel.BindInfo.Binding)
            {
                Type type = element.GetType();
                UIElement uiElement = element;
                string controlName = ((string)type.GetProperty("Name").GetValue(uiElement, null));

                if (controlName == bindingInfo.Id)
                {
                    // Trend controls receive the observer itself through their TagObserver
                    // property plus a one-time snapshot read with ReadTagValue. Their tags are not
                    // registered, so nothing is counted or released for them, and
                    // OnUserInterfaceDataChanged has no trend lookup.
                    if (element.GetType() == _viewModel.UiControls["TrendControl"])
                    {
                        PropertyInfo itemInfo = null;

                        ObservableCollection<TagType> tagBindings =
                            (ObservableCollection<TagType>)type.GetProperty("TagBindings").GetValue(uiElement, null);

                        Dictionary<string, string> tagValues = new Dictionary<string, string>();

                        _controls.Add(element);
                        _controlPropertyMap.Add(element, bindingInfo.UIControl.Field);

                        foreach (TagType tag in tagBindings)
                        {
                            // The TagObserver property is set once per tag inside the loop; each
                            // assignment stores the same observer.
                            itemInfo = type.GetProperty("TagObserver");
                            if (itemInfo != null)
                            {
                                itemInfo.SetValue(uiElement, _tagObserver, null);
                            }

                            if (_bTagObserverInitialised)
                            {
                                string tagValue = _tagObserver.ReadTagValue(tag.TagName);
                                tagValues.Add(tag.TagName, tagValue);
                            }
                        }
                        itemInfo = null;
                        itemInfo = type.GetProperty(bindingInfo.UIControl.Field);
                        if (itemInfo != null)
                        {
                            itemInfo.SetValue(uiElement, tagValues, null);
                        }
                    }
                    else if (element.GetType() == _viewModel.UiControls["System5Control"] ||
                            element.GetType() == _viewModel.UiControls["System5ControlOverview"])
                    {
                        TagType tagBinding = (TagType)type.GetProperty("TagBinding").GetValue(uiElement, null);
                        if (tagBinding != null)
                        {
                            // The device prefix is the part of TagBinding.TagName before the first
                            // underscore, and each TagBindings entry is registered as prefix_Id
                            // rather than by its own TagName: TagName Dev1_Status with an entry Id
                            // Power registers Dev1_Power. Two entries sharing an Id make the Add
                            // below throw.
                            _deviceId = tagBinding.TagName.Split('_')[0];
                            ObservableCollection<TagType> tagBindings =
                                type.GetProperty("TagBindings").GetValue(uiElement, null) as ObservableCollection<TagType>;

                            Dictionary<string, string> tagValues = new Dictionary<string, string>();

                            _controls.Add(element);
                            _controlPropertyMap.Add(element, bindingInfo.UIControl.Field);

                            foreach (TagType tag in tagBindings)
                            {
                                if (_bTagObserverInitialised)
                                {
                                    string tagId = _deviceId + '_' + tag.Id;
                                    string tagValue = RegisterForTag(tagId, element);
                                    tagValues.Add(tagId, tagValue);
                                }
                            }

                            PropertyInfo itemInfo = type.GetProperty(bindingInfo.UIControl.Field);
                            if (itemInfo != null)
                            {
                                itemInfo.SetValue(uiElement, tagValues, null);
                            }

                            itemInfo = null;
                            // The current user name is copied into the control once; later changes
                            // reach the control only through the UpdateUserName subscription
                            // below.
                            itemInfo = type.GetProperty("UserName");
                            if (itemInfo != null)
                            {
                                var userName = _viewModel.UserName;
                                itemInfo.SetValue(uiElement, userName, null);
                            }

                            // UpdateUserName is attached to the view model's
                            // SSTLoginUserNameChangedEvent via the two-argument CreateDelegate,
                            // which binds the method with no target object, so it must be callable
                            // without an instance and match the handler delegate's signature. A
                            // subscription is added each time a control of this type is bound.
                            var updateUserNameMethod = type.GetMethod("UpdateUserName");
                            if (updateUserNameMethod != null)
                            {
                                EventInfo eventInfo = _viewModel.GetType().GetEvent("SSTLoginUserNameChangedEvent");
                                //the update user name must have as a parameter in update user name SSTLoginEventArgs
                                var handler = System.Delegate.CreateDelegate(typeof(SSTLoginUserNameChangedEventHandler), updateUserNameMethod);
                                eventInfo.AddEventHandler(_viewModel, handler);
                            }
                        }
                    }
                    else if (element.GetType() == _viewModel.UiControls["VideoDisplayControl"])
                    {
                        TagType tagBinding = (TagType)type.GetProperty("TagBinding").GetValue(uiElement, null);
                        if (tagBinding != null)
                        {
                            _deviceId = tagBinding.TagName.Split('_')[0];

                            //Get the CameraType
                            string CameraType = type.GetProperty("CameraType").GetValue(uiElement, null).ToString();
                            // A CommonCamera source first registers prefix_CameraType and hands
                            // the returned value to the CameraTypeSDK property.
                            if (CameraType == "CommonCamera")
                            {
                                string tagId = _deviceId + '_' + "CameraType";
                                string cameraTypeSDK = RegisterForTag(tagId, element);
                                type.GetProperty("CameraTypeSDK").SetValue(uiElement, cameraTypeSDK, null);
                            }

                            ObservableCollection<TagType> tagBindings =
                                type.GetProperty("TagBindings").GetValue(uiElement, null) as ObservableCollection<TagType>;

                            ControlSettingsConfiguration controlSettings = type.GetProperty("ControlSettings").GetValue(uiElement, null) as ControlSettingsConfiguration;
                            // SelectMany flattens every setting of every settings category into
                            // one array of tag id strings, which Contains scans for each bound tag
                            // below.
                            var settingsTagIds = controlSettings.ControlSettingsCategory.SelectMany(p => p.ControlSetting.Select(c=> c.tagId.ToString())).ToArray();

                            Dictionary<string, string> tagValues = new Dictionary<string, string>();

                            _controls.Add(element);
                            _controlPropertyMap.Add(element, bindingInfo.UIControl.Field);

                            foreach (TagType tag in tagBindings)
                            {
                                if (_bTagObserverInitialised)
                                {
                                    string tagId = _deviceId + '_' + tag.Id;
                                    string tagValue = "0";                                   
                                    // Only ids listed among the control's settings are registered,
                                    // counted and released on unload; the remaining ids are read
                                    // once with ReadTagValue and take no reference.
                                    if (settingsTagIds.Contains(tagId))
                                    {
                                        tagValue=RegisterForTag(tagId, element);
                                    }else
                                    {
                                        tagValue = _tagObserver.ReadTagValue(tagId);
                                    }
                                    tagValues.Add(tagId, tagValue);
                                }
                            }

                            PropertyInfo itemInfo = type.GetProperty(bindingInfo.UIControl.Field);
                            if (itemInfo != null)
                            {
                                itemInfo.SetValue(uiElement, tagValues, null);
                            }

                            itemInfo = null;
                            itemInfo = type.GetProperty("UserName");
                            if (itemInfo != null)
                            {
                                var userName = _viewModel.UserName;
                                itemInfo.SetValue(uiElement, userName, null);
                            }

                            var updateUserNameMethod = type.GetMethod("UpdateUserName");
                            if (updateUserNameMethod != null)
                            {
                                EventInfo eventInfo = _viewModel.GetType().GetEvent("SSTLoginUserNameChangedEvent");
                                //the update user name must have as a parameter in update user name SSTLoginEventArgs
                                var handler = System.Delegate.CreateDelegate(typeof(SSTLoginUserNameChangedEventHandler), updateUserNameMethod);
                                eventInfo.AddEventHandler(_viewModel, handler);
                            }
                        }
                    }
                    else if (element.GetType() == _viewModel.UiControls["LsphdDisplayControl"])
                    {
                        // Same pattern as the device branch above: prefix from TagBinding, one
                        // prefix_Id registration per TagBindings entry, a one-time user name copy
                        // and an UpdateUserName subscription.
                        TagType tagBinding = (TagType)type.GetProperty("TagBinding").GetValue(uiElement, null);
                        if (tagBinding != null)
                        {
                            _deviceId = tagBinding.TagName.Split('_')[0];
                            ObservableCollection<TagType> tagBindings =
                                type.GetProperty("TagBindings").GetValue(uiElement, null) as ObservableCollection<TagType>;

                            Dictionary<string, string> tagValues = new Dictionary<string, string>();

                            _controls.Add(element);
                            _controlPropertyMap.Add(element, bindingInfo.UIControl.Field);

                            foreach (TagType tag in tagBindings)
                            {
                                if (_bTagObserverInitialised)
                                {
                                    string tagId = _deviceId + '_' + tag.Id;
                                    string tagValue = RegisterForTag(tagId, element);
                                    tagValues.Add(tagId, tagValue);
                                }
                            }

                            PropertyInfo itemInfo = type.GetProperty(bindingInfo.UIControl.Field);
                            if (itemInfo != null)
                            {
                                itemInfo.SetValue(uiElement, tagValues, null);
                            }

                            itemInfo = null;
                            itemInfo = type.GetProperty("UserName");
                            if (itemInfo != null)
                            {
                                var userName = _viewModel.UserName;
                                itemInfo.SetValue(uiElement, userName, null);
                            }

                            var updateUserNameMethod = type.GetMethod("UpdateUserName");
                            if (updateUserNameMethod != null)
                            {
                                EventInfo eventInfo = _viewModel.GetType().GetEvent("SSTLoginUserNameChangedEvent");
                                //the update user name must have as a parameter in update user name SSTLoginEventArgs
                                var handler = System.Delegate.CreateDelegate(typeof(SSTLoginUserNameChangedEventHandler), updateUserNameMethod);
                                eventInfo.AddEventHandler(_viewModel, handler);
                            }
                        }
                    }
                    else if (element.GetType() == _viewModel.UiControls["GridControl"])
                    {
                        // Grid controls register each TagBindings entry under its own TagName with
                        // no device prefix, and the value map is keyed the same way, which is the
                        // key SetGridControlData later updates in place.
                        ObservableCollection<TagType> tagBindings =
                            type.GetProperty("TagBindings").GetValue(uiElement, null) as ObservableCollection<TagType>;

                        Dictionary<string, string> tagValues = new Dictionary<string, string>();

                        _controls.Add(element);
                        _controlPropertyMap.Add(element, bindingInfo.UIControl.Field);

                        foreach (TagType tag in tagBindings)
                        {
                            if (_bTagObserverInitialised)
                            {
                                string tagValue = RegisterForTag(tag.TagName, element);
                                tagValues.Add(tag.TagName, tagValue);
                            }
                        }

                        PropertyInfo itemInfo = type.GetProperty(bindingInfo.UIControl.Field);
                        if (itemInfo != null)
                        {
                            itemInfo.SetValue(uiElement, tagValues, null);
                        }
                    }
                    else if (element.GetType() == _viewModel.UiControls["StatusLEDControl"])
                    {
                        // Status LEDs register and key their values by plain TagName like grids;
                        // later values reach them through UpdateTagsValues rather than through
                        // this dictionary.
                        ObservableCollection<TagType> tagBindings =
                            type.GetProperty("TagBindings").GetValue(uiElement, null) as ObservableCollection<TagType>;

                        Dictionary<string, string> tagValues = new Dictionary<string, string>();

                        _controls.Add(element);
                        _controlPropertyMap.Add(element, bindingInfo.UIControl.Field);

                        foreach (TagType tag in tagBindings)
                        {
                            if (_bTagObserverInitialised)
                            {
                                string tagValue = RegisterForTag(tag.TagName, element);
                                tagValues.Add(tag.TagName, tagValue);
                            }
                        }

                        PropertyInfo itemInfo = type.GetProperty(bindingInfo.UIControl.Field);
                        if (itemInfo != null)
                        {
                            itemInfo.SetValue(uiElement, tagValues, null);
                        }
                    }
                    else if (element.GetType() == _viewModel.UiControls["DeviceOverviewControl"])
                    {
                        // Device overview controls follow the same plain-TagName registration, and
                        // later values also go through UpdateTagsValues.
                        ObservableCollection<TagType> tagBindings =
                            type.GetProperty("TagBindings").GetValue(uiElement, null) as ObservableCollection<TagType>;

                        Dictionary<string, string> tagValues = new Dictionary<string, string>();

                        _controls.Add(element);
                        _controlPropertyMap.Add(element, bindingInfo.UIControl.Field);

                        foreach (TagType tag in tagBindings)
                        {
                            if (_bTagObserverInitialised)
                            {
                                string tagValue = RegisterForTag(tag.TagName, element);
                                tagValues.Add(tag.TagName, tagValue);
                            }
                        }

                        PropertyInfo itemInfo = type.GetProperty(bindingInfo.UIControl.Field);
                        if (itemInfo != null)
                        {
                            itemInfo.SetValue(uiElement, tagValues, null);
                        }
                    }
                    else if (element.GetType() == _viewModel.UiControls["GaugeControl"])
                    {
                        // Like trend controls, gauges receive the observer and a one-time snapshot
                        // read, with no registration; unlike trends they also get the user name
                        // and the UpdateUserName subscription.
                        PropertyInfo itemInfo = null;

                        ObservableCollection<TagType> tagBindings =
                            type.GetProperty("TagBindings").GetValue(uiElement, null) as ObservableCollection<TagType>;


                        Dictionary<string, string> tagValues = new Dictionary<string, string>();

                        _controls.Add(element);
                        _controlPropertyMap.Add(element, bindingInfo.UIControl.Field);

                        foreach (TagType tag in tagBindings)
                        {
                            itemInfo = type.GetProperty("TagObserver");
                            if (itemInfo != null)
                            {
                                itemInfo.SetValue(uiElement, _tagObserver, null);
                            }

                            if (_bTagObserverInitialised)
                            {
                                string tagValue = _tagObserver.ReadTagValue(tag.TagName);
                                tagValues.Add(tag.TagName, tagValue);
                            }
                        }
                        itemInfo = null;
                        itemInfo = type.GetProperty(bindingInfo.UIControl.Field);
                        if (itemInfo != null)
                        {
                            itemInfo.SetValue(uiElement, tagValues, null);
                        }

                        itemInfo = null;
                        itemInfo = type.GetProperty("UserName");
                        if (itemInfo != null)
                        {
                            var userName = _viewModel.UserName;
                            itemInfo.SetValue(uiElement, userName, null);
                        }

                        var updateUserNameMethod = type.GetMethod("UpdateUserName");
                        if (updateUserNameMethod != null)
                        {
                            EventInfo eventInfo = _viewModel.GetType().GetEvent("SSTLoginUserNameChangedEvent");
                            //the update user name must have as a parameter in update user name SSTLoginEventArgs
                            var handler = System.Delegate.CreateDelegate(typeof(SSTLoginUserNameChangedEventHandler), updateUserNameMethod);
                            eventInfo.AddEventHandler(_viewModel, handler);
                        }
                    }
                    else
                    {
                        // Single-tag controls such as text boxes, labels and check boxes: without
                        // a TagBinding the control is neither listed nor bound. With one it is
                        // listed even when the observer is down, but it is registered and given
                        // its initial value through BindControl only when the observer is up.
                        TagType tagBinding = (TagType)type.GetProperty("TagBinding").GetValue(uiElement, null);
                        if (tagBinding != null)
                        {
                            _controls.Add(element);
                            _controlPropertyMap.Add(element, bindingInfo.UIControl.Field);

                            if (_bTagObserverInitialised)
                            {
                                string tagValue = RegisterForTag(tagBinding.TagName, element);
                                BindControl(element, bindingInfo.UIControl.Type, bindingInfo.UIControl.Field, tagValue);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the text controls from tag.
        /// </summary>
        /// <param name="Tag">The tag.</param>
        /// <returns></returns>
        private List<UIElement> GetTextControlsFromTag(string Tag)
        {
            // Keeps text boxes from _controls whose TagBinding.TagName equals the tag. The tag
            // test runs before the type test, so TagBinding is read by reflection from every bound
            // control, multi-tag kinds included.
            List<UIElement> elementList = new List<UIElement>();

            IEnumerable<UIElement> matchingControls = _controls.Where<UIElement>(control => ((TagType)control.GetType().GetProperty("TagBinding").GetValue(control, null)).TagName == Tag);
            if (matchingControls != null)
            {
                foreach (UIElement item in matchingControls)
                {
                    if (item.GetType() == _viewModel.UiControls["TextBox"]
                        )
                    {
                        elementList.Add(item);
                    }
                }
            }
            return elementList;
        }

        /// <summary>
        /// Gets the check box controls from tag.
        /// </summary>
        /// <param name="Tag">The tag.</param>
        /// <returns></returns>
        private List<UIElement> GetCheckBoxControlsFromTag(string Tag)
        {
            // Same two-stage filter as the text box lookup, keeping only controls of the exact
            // CheckBox plugin type.
            List<UIElement> elementList = new List<UIElement>();

            IEnumerable<UIElement> matchingControls = _controls.Where<UIElement>(control => ((TagType)control.GetType().GetProperty("TagBinding").GetValue(control, null)).TagName == Tag);
            if (matchingControls != null)
            {
                foreach (UIElement item in matchingControls)
                {
                    if (item.GetType() == _viewModel.UiControls["CheckBox"])
                    {
                        elementList.Add(item);
                    }
                }
            }
            return elementList;
        }

        /// <summary>
        /// Gets the System5 controls from tag.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <returns></returns>
        private List<UIElement> GetSystem5ControlsFromTag(string tagId)
        {
            // Multi-tag lookup: a control is added once per matching TagBindings entry, so a
            // control listing the same tag name twice is returned, and updated, twice.
            List<UIElement> elementList = new List<UIElement>();
            foreach (UIElement item in _controls)
            {
                if (item.GetType() == _viewModel.UiControls["System5Control"] ||
                    item.GetType() == _viewModel.UiControls["System5ControlOverview"])
                {
                    ObservableCollection<TagType> tagBindings =
                        item.GetType().GetProperty("TagBindings").GetValue(item, null) as ObservableCollection<TagType>;

                    foreach (TagType tag in tagBindings)
                    {
                        if (tag.TagName == tagId)
                        {
                            elementList.Add(item);
                        }
                    }
                }
            }

            return elementList;
        }

        /// <summary>
        /// Gets the VideoDisplay controls from tag.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <returns></returns>
        private List<UIElement> GetVideoDisplayControlsFromTag(string tagId)
        {
            // Same per-entry TagName match as the System5 lookup, limited to the
            // VideoDisplayControl plugin type.
            List<UIElement> elementList = new List<UIElement>();
            foreach (UIElement item in _controls)
            {
                if (item.GetType() == _viewModel.UiControls["VideoDisplayControl"])
                {
                    ObservableCollection<TagType> tagBindings =
                        item.GetType().GetProperty("TagBindings").GetValue(item, null) as ObservableCollection<TagType>;

                    foreach (TagType tag in tagBindings)
                    {
                        if (tag.TagName == tagId)
                        {
                            elementList.Add(item);
                        }
                    }
                }
            }

            return elementList;
        }

        /// <summary>
        /// Gets the LsphdDisplay controls from tag.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <returns></returns>
        private List<UIElement> GetLsphdDisplayControlsFromTag(string tagId)
        {
            // Same per-entry TagName match, limited to the LsphdDisplayControl plugin type.
            List<UIElement> elementList = new List<UIElement>();
            foreach (UIElement item in _controls)
            {
                if (item.GetType() == _viewModel.UiControls["LsphdDisplayControl"])
                {
                    ObservableCollection<TagType> tagBindings =
                        item.GetType().GetProperty("TagBindings").GetValue(item, null) as ObservableCollection<TagType>;

                    foreach (TagType tag in tagBindings)
                    {
                        if (tag.TagName == tagId)
                        {
                            elementList.Add(item);
                        }
                    }
                }
            }

            return elementList;
        }
        
        /// <summary>
        /// Gets the Grid controls from tag.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <returns></returns>
        private List<UIElement> GetGridControlsFromTag(string tagId)
        {
            // Same per-entry TagName match, limited to the GridControl plugin type; the key
            // matched here is the one LoadBindings used in the grid's value map.
            List<UIElement> elementList = new List<UIElement>();
            foreach (UIElement item in _controls)
            {
                if (item.GetType() == _viewModel.UiControls["GridControl"])
                {
                    ObservableCollection<TagType> tagBindings =
                        item.GetType().GetProperty("TagBindings").GetValue(item, null) as ObservableCollection<TagType>;

                    foreach (TagType tag in tagBindings)
                    {
                        if (tag.TagName == tagId)
                        {
                            elementList.Add(item);
                        }
                    }
                }
            }

            return elementList;
        }

        /// <summary>
        /// Gets the label controls from tag.
        /// </summary>
        /// <param name="Tag">The tag.</param>
        /// <returns></returns>
        private List<UIElement> GetLabelControlsFromTag(string Tag)
        {
            // Same two-stage filter as the text box lookup, keeping only controls of the exact
            // Label plugin type.
            List<UIElement> elementList = new List<UIElement>();

            IEnumerable<UIElement> matchingControls = _controls.Where<UIElement>(control => ((TagType)control.GetType().GetProperty("TagBinding").GetValue(control, null)).TagName == Tag);
            if (matchingControls != null)
            {
                foreach (UIElement item in matchingControls)
                {
                    if (item.GetType() == _viewModel.UiControls["Label"])
                    {
                        elementList.Add(item);
                    }                    
                }
            }
            return elementList;
        }

        /// <summary>
        /// Gets the StatusLED controls from tag.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <returns></returns>
        private List<UIElement> GetStatusLEDControlsFromTag(string tagId)
        {
            // Same per-entry TagName match, limited to the StatusLEDControl plugin type.
            List<UIElement> elementList = new List<UIElement>();
            foreach (UIElement item in _controls)
            {
                if (item.GetType() == _viewModel.UiControls["StatusLEDControl"])
                {
                    ObservableCollection<TagType> tagBindings =
                        item.GetType().GetProperty("TagBindings").GetValue(item, null) as ObservableCollection<TagType>;

                    foreach (TagType tag in tagBindings)
                    {
                        if (tag.TagName == tagId)
                        {
                            elementList.Add(item);
                        }
                    }
                }
            }

            return elementList;
        }

        /// <summary>
        /// Gets the DeviceOverview controls from tag.
        /// </summary>
        /// <param name="tagId">The tag id.</param>
        /// <returns></returns>
        private List<UIElement> GetDeviceOverviewControlsFromTag(string tagId)
        {
            // Same per-entry TagName match, limited to the DeviceOverviewControl plugin type.
            List<UIElement> elementList = new List<UIElement>();
            foreach (UIElement item in _controls)
            {
                if (item.GetType() == _viewModel.UiControls["DeviceOverviewControl"])
                {
                    ObservableCollection<TagType> tagBindings =
                        item.GetType().GetProperty("TagBindings").GetValue(item, null) as ObservableCollection<TagType>;

                    foreach (TagType tag in tagBindings)
                    {
                        if (tag.TagName == tagId)
                        {
                            elementList.Add(item);
                        }
                    }
                }
            }

            return elementList;
        }

        /// <summary>
        /// Binds the control.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="controlType">Type of the control.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        private void BindControl(UIElement element, string controlType, string property, string value)
        {
            // Sets a single-tag control's initial value. An empty tag value falls back to the
            // property's current value as text, so the designed content stays. Types whose name
            // contains Button are skipped; types containing CheckBox get the text parsed as a
            // Boolean, so True checks the box and on leaves it unchecked; all other types receive
            // the string.
            Type type = _viewModel.UiControls[controlType];
            UIElement uiElement = element;
            string valueString = value;
            if (value == string.Empty)
            {
                valueString = (type.GetProperty(property).GetValue(uiElement, null)).ToString();
            }
            PropertyInfo propertyInfo = type.GetProperty(property);
            if (propertyInfo != null)
            {
                if (type.ToString().Contains("Button"))
                {
                    // Do not bind to buttons
                }
                else if (type.ToString().Contains("CheckBox"))
                {
                    Boolean isChecked = false;
                    Boolean.TryParse(valueString, out isChecked);
                    propertyInfo.SetValue(uiElement, isChecked, null);
                }
                else
                {
                    propertyInfo.SetValue(uiElement, valueString, null);
                }
            }
        }

        /// <summary>
        /// Sets the text box control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        /// <param name="control">The control.</param>
        private void SetTextBoxControlData(string id, string value, UIElement control)
        {
            // Queues the property write on the control's dispatcher at Normal priority, so callers
            // on any thread reach the UI thread and the write happens after this method returns.
            // The property name comes from _controlPropertyMap, which must hold the control.
            Type type = control.GetType();
            if (type != null)
            {
                string propertyName = _controlPropertyMap[control];
                PropertyInfo propInfo = type.GetProperty(propertyName);
                if (propInfo != null)
                {
                    control.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object param)
                    {
                        propInfo.SetValue(control, value, null);
                        return null;
                    }), value);
                }
            }
        }

        /// <summary>
        /// Sets the check box control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        /// <param name="control">The control.</param>
        private void SetCheckBoxControlData(string id, string value, UIElement control)
        {
            // Like the text box setter, but the value is parsed with Boolean.Parse inside the
            // dispatcher callback, which accepts true or false in any letter case with surrounding
            // spaces.
            Type type = control.GetType();
            if (type != null)
            {
                string propertyName = _controlPropertyMap[control];
                PropertyInfo propInfo = type.GetProperty(propertyName);
                if (propInfo != null)
                {
                    control.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object param)
                    {
                        propInfo.SetValue(control, Boolean.Parse(value), null);
                        return null;
                    }), value);
                }
            }
        }

        /// <summary>
        /// Sets the grid control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        /// <param name="control">The control.</param>
        private void SetGridControlData(string id, string value, UIElement control)
        {
            // The grid property is not replaced: the callback fetches the control's existing value
            // dictionary, the one LoadBindings assigned, and sets or adds the entry for this tag
            // in place. A plain Dictionary raises no change notification for that update.
            Type type = control.GetType();
            if (type != null)
            {
                string propertyName = _controlPropertyMap[control];
                PropertyInfo propInfo = type.GetProperty(propertyName);
                if (propInfo != null)
                {
                    control.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object param)
                    {
                        Dictionary<string, string> tagValues = (Dictionary<string, string>)propInfo.GetValue(control, null);
                        tagValues[id] = value;
                        return null;
                    }), value);
                }
            }
        }

        /// <summary>
        /// Sets the label control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        /// <param name="control">The control.</param>
        private void SetLabelControlData(string id, string value, UIElement control)
        {
            // Same as the text box setter: the string goes to the mapped property through the
            // control's dispatcher.
            Type type = control.GetType();
            if (type != null)
            {
                string propertyName = _controlPropertyMap[control];
                PropertyInfo propInfo = type.GetProperty(propertyName);
                if (propInfo != null)
                {
                    control.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object param)
                    {
                        propInfo.SetValue(control, value, null);
                        return null;
                    }), value);
                }
            }
        }

        /// <summary>
        /// Sets the System5 control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        /// <param name="control">The control.</param>
        private void SetSystem5ControlData(string id, string value, UIElement control)
        {
            // Calls the control's UpdateTagsValues(id, value) by reflection, directly on the
            // calling thread; a type without that method ignores the value.
            Type type = control.GetType();
            if (type != null)
            {
                MethodInfo updateTagsValuesMethod = type.GetMethod("UpdateTagsValues");
                if (updateTagsValuesMethod != null)
                {
                    object[] parameters = new object[] { id, value };
                    updateTagsValuesMethod.Invoke(control, parameters);
                }
            }
        }

        /// <summary>
        /// Sets the VideoDisplay control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        /// <param name="control">The control.</param>
        private void SetVideoDisplayControlData(string id, string value, UIElement control)
        {
            // Same reflective UpdateTagsValues call as SetSystem5ControlData.
            Type type = control.GetType();
            if (type != null)
            {
                MethodInfo updateTagsValuesMethod = type.GetMethod("UpdateTagsValues");
                if (updateTagsValuesMethod != null)
                {
                    object[] parameters = new object[] { id, value };
                    updateTagsValuesMethod.Invoke(control, parameters);
                }
            }
        }

        /// <summary>
        /// Sets the LsphdDisplay control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        /// <param name="control">The control.</param>
        private void SetLsphdDisplayControlData(string id, string value, UIElement control)
        {
            Type type = control.GetType();
            if (type != null)
            {
                MethodInfo updateTagsValuesMethod = type.GetMethod("UpdateTagsValues");
                if (updateTagsValuesMethod != null)
                {
                    object[] parameters = new object[] { id, value };
                    updateTagsValuesMethod.Invoke(control, parameters);
                }
            }
        }

        /// <summary>
        /// Sets the Status LED control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        /// <param name="control">The control.</param>
        private void SetStatusLEDControlData(string id, string value, UIElement control)
        {
            Type type = control.GetType();
            if (type != null)
            {
                MethodInfo updateTagsValuesMethod = type.GetMethod("UpdateTagsValues");
                if (updateTagsValuesMethod != null)
                {
                    object[] parameters = new object[] { id, value };
                    updateTagsValuesMethod.Invoke(control, parameters);
                }
            }
        }

        /// <summary>
        /// Sets the DeviceOverview control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        /// <param name="control">The control.</param>
        private void SetDeviceOverviewControlData(string id, string value, UIElement control)
        {
            Type type = control.GetType();
            if (type != null)
            {
                MethodInfo updateTagsValuesMethod = type.GetMethod("UpdateTagsValues");
                if (updateTagsValuesMethod != null)
                {
                    object[] parameters = new object[] { id, value };
                    updateTagsValuesMethod.Invoke(control, parameters);
                }
            }
        }

        /// <summary>
        /// Handles the event actions.
        /// </summary>
        /// <param name="Source">The source.</param>
        private void HandleEventActions(object Source)
        {
            // Maps the source's exact runtime type back to a plugin display name and runs
            // PerformActions with it; types not listed here, such as the video, grid or gauge
            // plugins, trigger no action.
            if (Source.GetType() == _viewModel.UiControls["Label"])
            {
                PerformActions(Source, "Label");
            }
            else if (Source.GetType() == _viewModel.UiControls["TextBox"])
            {
                PerformActions(Source, "TextBox");
            }
            else if (Source.GetType() == _viewModel.UiControls["Button"])
            {
                PerformActions(Source, "Button");
            }
            else if (Source.GetType() == _viewModel.UiControls["CheckBox"])
            {
                PerformActions(Source, "CheckBox");
            }
           else if (Source.GetType() == _viewModel.UiControls["StatusLEDControl"])
            {
                PerformActions(Source, "StatusLEDControl");
            }
            else if (Source.GetType() == _viewModel.UiControls["DeviceOverviewControl"])
            {
                PerformActions(Source, "DeviceOverviewControl");
            }
            else if (Source.GetType() == _viewModel.UiControls["IPAddress"])
            {
                PerformActions(Source, "IPAddress");
            }
            else if (Source.GetType() == _viewModel.UiControls["System5Control"])
            {
                PerformActions(Source, "System5Control");
            }
            else if (Source.GetType() == _viewModel.UiControls["System5ControlOverview"])
            {
                PerformActions(Source, "System5ControlOverview");
            }
        }

        /// <summary>
        /// Performs the action
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="controlType">Type of the control.</param>
        private void PerformActions(object source, string controlType)
        {
            // The action is the control's own EventAction property, read by reflection as a
            // string; check boxes always run the Checked case whatever it says. Recognised actions
            // are ShowTooltip, Exit, Set, Get, ShowWindow and Checked, and any other value does
            // nothing.
            Type type = _viewModel.UiControls[controlType];
            object uiElement = source;
            string action = (((string)type.GetProperty("EventAction").GetValue(uiElement, null)).ToString());

            if (type == _viewModel.UiControls["CheckBox"])
            {
                action = "Checked";
            }
          
            switch (action)
            {
                case "ShowTooltip":
                    // The tooltip becomes the control's own ToString text.
                    type.GetProperty("ToolTip").SetValue(uiElement, source.ToString(), null);
                    break;

                case "Exit":
                    // Closes the root of the control's visual tree when that root is a Window; for
                    // a control on the main window that root is this window, so OnClosing runs and
                    // the application shuts down.
                    DependencyObject topLevelWindow = GetTopLevelControl(uiElement as DependencyObject);
                    if (topLevelWindow != null)
                    {
                        (topLevelWindow as Window).Close();
                    }
                    break;

                case "Set":
                    if (_bTagObserverInitialised)
                    {
                        // Set on a text box writes the text from its mapped property to its
                        // TagBinding tag, then makes the nearest focusable logical ancestor the
                        // focused element of the text box's focus scope, or clears it when none is
                        // found.
                        if (uiElement.GetType() == _viewModel.UiControls["TextBox"])
                        {
                            string value = GetTextBoxControlData((type.GetProperty("TagBinding").GetValue(uiElement, null) as TagType).TagName,
                                                                    uiElement as UIElement);
                            if (_bTagObserverInitialised)
                            {
                                _tagObserver.WriteTagValue((type.GetProperty("TagBinding").GetValue(uiElement, null) as TagType).TagName, value);
                            }

                            FrameworkElement FocusScopeElement = (uiElement as FrameworkElement).Parent as FrameworkElement;
                            // Parents are followed through FrameworkElement.Parent, the logical
                            // tree; the loop stops at the first Focusable ancestor or runs off the
                            // top, leaving null.
                            while (FocusScopeElement != null)
                            {
                                if (FocusScopeElement != null && FocusScopeElement.Focusable)
                                {
                                    break;
                                }
                                FocusScopeElement = FocusScopeElement.Parent as FrameworkElement;
                            }
                            //Additional code to set the FocusManager FocusedElement to the window for the textbx control type
                            DependencyObject scope = System.Windows.Input.FocusManager.GetFocusScope(uiElement as FrameworkElement);
                            System.Windows.Input.FocusManager.SetFocusedElement(scope, FocusScopeElement as IInputElement);

                        }
                        // IP address controls read their text the same way and write it to their
                        // TagBinding tag; without a TagBinding nothing is written.
                        if (uiElement.GetType() == _viewModel.UiControls["IPAddress"])
                        {
                            TagType tagIp = type.GetProperty("TagBinding").GetValue(uiElement, null) as TagType;
                            {
                                string valueIP = string.Empty;
                                if (tagIp != null)
                                {
                                    valueIP = GetTextBoxControlData(
                                                (type.GetProperty("TagBinding").GetValue(uiElement, null) as TagType).TagName,
                                                uiElement as UIElement);

                                    if (_bTagObserverInitialised)
                                    {
                                        _tagObserver.WriteTagValue(tagIp.TagName, valueIP);
                                    }
                                }
                            }
                        }
                    }
                    break;

                case "Get":
                    // Get reads the control's TagBinding tag once and pushes the value to every
                    // text box bound to the same tag through the dispatcher; the triggering
                    // control changes only if it is one of those text boxes.
                    TagType tagBinding = (TagType)type.GetProperty("TagBinding").GetValue(uiElement, null);

                    if (_bTagObserverInitialised)
                    {
                        //Read the value of the TagBinding from the TagObserver and bind the controls that are subscribed to this event.
                        string value = string.Empty;
                        if (_bTagObserverInitialised)
                        {
                            value = _tagObserver.ReadTagValue(tagBinding.TagName);
                        }
                        List<UIElement> elements = GetTextControlsFromTag(tagBinding.TagName);
                        foreach (var itemElement in elements)
                        {
                            Type itemType = itemElement.GetType();
                            if (itemType == _viewModel.UiControls["TextBox"])
                            {
                                SetTextBoxControlData(tagBinding.TagName, value, itemElement);
                            }
                        }
                    }
                    break;

                case "ShowWindow":
                    // ShowWindow brings an open window with the bound title to the front: it is
                    // shown if hidden, restored if minimized, activated, and briefly made topmost
                    // so it rises above other windows without staying there. With no open window
                    // of that title, LoadWindow builds the view from the solution definition.
                    string title = type.GetProperty("WindowBinding").GetValue(uiElement, null).ToString();
                    bool isWindowFound = false;

                    foreach (Window window in System.Windows.Application.Current.Windows)
                    {
                        if (window.Title == title)
                        {
                            isWindowFound = true;
                            if (!window.IsVisible)
                            {
                                window.Show();
                            }
                            if (window.WindowState == WindowState.Minimized)
                            {
                                window.WindowState = WindowState.Normal;
                            }
                            window.Activate();
                            // Hack for Bug 12218
                            window.Topmost = true;
                            window.Topmost = false;
                            window.Focus();
                            break;
                        }
                    }

                    if (!isWindowFound)
                    {
                        LoadWindow(title, false);
                    }
                    break;

                case "Checked":
                    // Checked writes the box's IsChecked state as True or False to its TagBinding
                    // tag; both checking and unchecking end up here.
                    TagType tagCheckBox = (TagType)type.GetProperty("TagBinding").GetValue(uiElement, null);
                    {
                        if (_bTagObserverInitialised)
                        {
                            if (uiElement.GetType() == _viewModel.UiControls["CheckBox"] && tagCheckBox != null)
                            {
                                Boolean value = GetCheckBoxControlData(tagCheckBox.TagName, uiElement as UIElement);
                                if (_bTagObserverInitialised)
                                {
                                    _tagObserver.WriteTagValue(tagCheckBox.TagName, value.ToString());
                                }
                            }
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the top level control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        private DependencyObject GetTopLevelControl(DependencyObject control)
        {
            // Follows VisualTreeHelper.GetParent until it returns null and returns the last
            // ancestor found; a control with no visual parent gives null rather than itself.
            DependencyObject tmp = control;

            DependencyObject parent = null;
            while ((tmp = VisualTreeHelper.GetParent(tmp)) != null)
            {
                parent = tmp;
            }
            return parent;
        }


        /// <summary>
        /// Loads the window with given Title.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="isSavingDefaultLayout">Whether the main window layout is saved afterwards.</param>
        private void LoadWindow(string title, Boolean isSavingDefaultLayout)
        {            
            // All work is queued on the UI dispatcher, so the method returns before the view
            // exists. The first application-area window with the given title is built, and a title
            // with no match does nothing. A Canvas root becomes a pop-up or a document pane; any
            // other root is treated as a nested RadDocking described by DockingConfiguration.xml.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object param)
            {                
                var windows = SolutionConfig.SolutionWindows.Where(window => window.WindowType == "ApplicationArea");
                foreach (var window in windows)
                {                    
                    if (window.Title == title)
                    {
                        string xamlStr = window.UiDefinition;
                        string mainWindowUIXaml = TrimXAML(xamlStr);
                        StringReader sr = new StringReader(mainWindowUIXaml);
                        XmlReader xmlReader = XmlReader.Create(sr);
                        object loadedXamlObject = XamlReader.Load(xmlReader);

                        // If the UserInterface Loaded is a Canvas then use the 'old' Window structure
                        if (loadedXamlObject is Canvas)
                        {
                            Canvas canvas = loadedXamlObject as Canvas;
                            ReplaceStackPanelWithDisplayControl(canvas);
                            ReplaceGenericSSTControlsWithControls(canvas);

                            if (_bTagObserverInitialised)
                            {
                                LoadSystemConfiguration(canvas);
                            }

                            Viewbox viewbox = new Viewbox();
                            viewbox.Child = canvas;
                            Grid grid = new Grid();
                            grid.Background = Brushes.LightGray;                            
                            grid.Children.Add(viewbox);
                            //Check whether the main interface uses the old canvas method or a docking panel.
                            if ((gridUI.Children[0] as Viewbox).Child is Canvas)
                            {
                                // A canvas-based main UI shows the view as a RadWindow pop-up
                                // centred on this window, headed with the localized title.
                                RadWindow popUpWindow = new RadWindow();                                    
                                popUpWindow.Owner = this;
                                popUpWindow.Header = GetlocalizedStringfromSolutionResources(title);
                                popUpWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                                // The pop-up is the canvas size plus 10 each way. A Modal window
                                // style opens it with ShowDialog, which blocks this dispatcher
                                // callback until it closes; any other style uses Show.
                                popUpWindow.Width = canvas.Width + 10;
                                popUpWindow.Height = canvas.Height + 10;
                                popUpWindow.Background = canvas.Background;
                                popUpWindow.Content = grid;

                                // When the pop-up closes, its controls are unloaded, their
                                // persistence captured and their tags released.
                                popUpWindow.PreviewClosed += PopUpWindow_PreviewClosed;
                                Thread.Sleep(200);
                                if (window.WindowStyle == "Modal")
                                    popUpWindow.ShowDialog();
                                else
                                    popUpWindow.Show();
                            }
                            else
                            {

                                // A docking-based main UI gets the view as a document pane in
                                // MainGroup, titled, headed and serialised under the localized
                                // title, and then turned into a floating pane.
                                RadDocumentPane newPane = new RadDocumentPane();
                                newPane.Title = GetlocalizedStringfromSolutionResources(title);
                                newPane.Header = GetlocalizedStringfromSolutionResources(title);

                                newPane.Background = canvas.Background;
                                newPane.Content = grid;

                                DataTemplate titleTemplate = (DataTemplate)this.FindResource("TitleTemplate");
                                newPane.TitleTemplate = titleTemplate;
                                DataTemplate headerTemplate = (DataTemplate)this.FindResource("HeaderTemplate");
                                newPane.HeaderTemplate = headerTemplate;

                                // The serialization tag identifies the pane in saved layouts, and
                                // here it is the localized title.
                                RadDocking.SetSerializationTag(newPane, GetlocalizedStringfromSolutionResources(title));
                                MainGroup.AddItem(newPane, DockPosition.Center);
                                Thread.Sleep(200);
                                newPane.MakeFloatingDockable();
                            }
                        }//End of type Canvas
                        else
                        {
                            // Nested docking view: the DockingConfiguration entry whose
                            // ParentWindowName equals the title gives size and layout file; each
                            // pane is filled from the application-area window with the pane's
                            // title, the last match winning, and the docking is shown in a
                            // RadWindow 18 wider and 40 taller than configured.
                            string dockingConfigPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "DockingConfiguration.xml");
                            DockingConfiguration dockingConfig = DockingConfiguration.LoadFromFile(dockingConfigPath);
                            DockType parentWindow = null;
                            foreach (var DockWindow in dockingConfig.Dock)
                            {
                                if (DockWindow.ParentWindowName == title)
                                {
                                    parentWindow = DockWindow;
                                    break;
                                }
                            }
                            RadDocking windowDocking = new RadDocking();
                            windowDocking.Width = parentWindow.ParentWindowWidth;
                            windowDocking.Height = parentWindow.ParentWindowHeight;

                            string layoutPath = dockingConfigPath.Replace("DockingConfiguration.xml", parentWindow.Layout);
                            string layoutText = File.ReadAllText(layoutPath);

                            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(layoutText));
                            using (stream)
                            {
                                stream.Seek(0, SeekOrigin.Begin);
                                windowDocking.LoadLayout(stream);
                            }

                            foreach (var pane in windowDocking.Panes)
                            {                                
                                Canvas windowCanvas = null;
                                foreach (var windowRule in windows)
                                {
                                    if (windowRule.Title == pane.Title.ToString())
                                    {
                                        xamlStr = windowRule.UiDefinition;
                                        mainWindowUIXaml = TrimXAML(xamlStr);
                                        sr = new StringReader(mainWindowUIXaml);
                                        xmlReader = XmlReader.Create(sr);
                                        windowCanvas = (Canvas)XamlReader.Load(xmlReader);
                                        ReplaceStackPanelWithDisplayControl(windowCanvas);
                                        ReplaceGenericSSTControlsWithControls(windowCanvas);

                                        if (_bTagObserverInitialised)
                                        {
                                            LoadSystemConfiguration(windowCanvas);
                                        }
                                    }
                                }

                                Viewbox viewbox = new Viewbox();

                                viewbox.Child = windowCanvas;
                                pane.Content = new Grid();
                                (pane.Content as Grid).Background = Brushes.LightGray;
                                (pane.Content as Grid).Children.Add(viewbox);
                            }


                            RadWindow popUpWindow = new RadWindow();
                            popUpWindow.Width = parentWindow.ParentWindowWidth + 18;
                            popUpWindow.Height = parentWindow.ParentWindowHeight + 40;
                            popUpWindow.Owner = this;
                            popUpWindow.Header = GetlocalizedStringfromSolutionResources(title);
                            popUpWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                            Viewbox dockingViewbox = new Viewbox();
                            dockingViewbox.Child = windowDocking;
                            Grid popUpGrid = new Grid();
                            popUpGrid.Children.Add(dockingViewbox);
                            popUpWindow.Background = Brushes.LightGray;
                            popUpWindow.Content = popUpGrid;

                            popUpWindow.PreviewClosed += PopUpWindow_PreviewClosed;

                            // Pane titles are translated once the content exists;
                            // UpdateLanguageToPaneTitles reads the pop-up Grid's first child, the
                            // Viewbox around windowDocking.
                            UpdateLanguageToPaneTitles(popUpWindow.Content as Grid);

                            Thread.Sleep(200);
                            if (window.WindowStyle == "Modal")
                                popUpWindow.ShowDialog();
                            else
                                popUpWindow.Show();
                        }
                        // In the shown code only AddNewView passes true, so the new view is stored
                        // in the main window's layout; the delayed save runs off the UI thread and
                        // SaveMainWindowDockingLayout marshals it back.
                        if (isSavingDefaultLayout)
                        {
                            //The layout is not fully loaded when the save method comes
                            //This is added to give it some time to load and then save the changes
                            new Task(() =>
                            {
                                Thread.Sleep(500);
                                // Save the layout of the docking
                                SaveMainWindowDockingLayout();
                            }).Start();
                        }
                        // Stops after the first window with this title, so a later window with the
                        // same title is never built.
                        break;
                    }
                }
                return null;
            }), null);

        }

        /// <summary>
        /// For each closed pane: detach it, queue the unloading of its controls and tags, and
        /// delete the view from the solution configuration when it is user-deletable.
        /// </summary>
        private void NewPane_Closed(object sender, StateChangeEventArgs e)
        {
            foreach (var pane  in e.Panes)
            {
                // Remove pane from docking window.
                pane.RemoveFromParent();
                UnloadWindow(pane.Content);
                RemoveNewView(pane.Title.ToString(), pane.Content);
            }
        }

        /// <summary>
        /// Asks whether to remove the view and cancels the closing when not confirmed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="StateChangeEventArgs"/> instance containing the event data.</param>
        private void NewPane_PreviewClosed(object sender, StateChangeEventArgs e)
        {
            // Marks the event handled, which cancels the close, unless isConfirmed is true. The
            // flag is set from the dialog's Closed callback and read directly after
            // RadWindow.Confirm returns.
            bool isConfirmed = false;
            DialogParameters dialogParameter = new DialogParameters();
            dialogParameter.Header = SolutionRunTimeStrings.Confirm;
            dialogParameter.OkButtonContent = SolutionRunTimeStrings.Yes;
            dialogParameter.CancelButtonContent = SolutionRunTimeStrings.No;
            dialogParameter.DialogStartupLocation = WindowStartupLocation.CenterOwner;
            dialogParameter.Owner = this;
            dialogParameter.Content = SolutionRunTimeStrings.AreYouSureYouWantToRemoveTheView;
            dialogParameter.Closed += delegate (object s, WindowClosedEventArgs args)
            {
                var result = args.DialogResult;
                if (result.HasValue)
                {
                    isConfirmed = args.DialogResult.Value;
                }
            };
            RadWindow.Confirm(dialogParameter);
            if (!isConfirmed)
            {
                e.Handled = true;
            }
        }

        private void PopUpWindow_PreviewClosed(object sender, WindowPreviewClosedEventArgs e)
        {
            // The RadWindow's content is the Grid built in LoadWindow, in the shape UnloadWindow
            // expects.
            UnloadWindow((((RadWindow)sender).Content));
        }

        /// <summary>
        /// Unloads the window.
        /// </summary>
        /// <param name="content">The content of the window.</param>
        private void UnloadWindow(object content)
        {
            // Queued on the dispatcher, so it runs after the close handler returns. For a canvas
            // view, or each pane's canvas in a nested docking view, every direct child leaves
            // _controls and _controlPropertyMap, its settings are captured for the save at exit,
            // and its tag references are released; removing a child that was never bound changes
            // nothing.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object param)
            {
                if ((((content as Grid).Children[0]) as Viewbox).Child is Canvas)
                {
                    Canvas canvas = (((content as Grid).Children[0]) as Viewbox).Child as Canvas;
                    foreach (var item in canvas.Children)
                    {
                        _controls.Remove(item as UIElement);
                        _controlPropertyMap.Remove(item as UIElement);
                        GetPersistenceSettingsFromControl(item as FrameworkElement);

                        // Each control releases the tags it registered when it was bound. Counts
                        // are decremented, not cleared, so tags shared with other views stay live.
                        UnRegisterControlTags(item as UIElement);
                    }
                }
                else
                {
                    RadDocking docking = (((content as Grid).Children[0]) as Viewbox).Child as RadDocking;
                    var userPanes = docking.Panes;
                    foreach (var userPane in userPanes)
                    {
                        Canvas canvas = ((((userPane.Content as Grid).Children[0]) as Viewbox).Child) as Canvas;
                        foreach (var item in canvas.Children)
                        {
                            _controls.Remove(item as UIElement);
                            _controlPropertyMap.Remove(item as UIElement);
                            GetPersistenceSettingsFromControl(item as FrameworkElement);

                            UnRegisterControlTags(item as UIElement);
                        }
                    }
                }
                Thread.Sleep(200);
                return null;
            }), null);
        }


        /// <summary>
        /// Gets the text box control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="control">The textbox control.</param>
        /// <returns> The value </returns>
        private String GetTextBoxControlData(string id, UIElement control)
        {
            // Reads the control's mapped property by reflection and returns it as text; the
            // control must be in _controlPropertyMap. Null comes back only when the mapped
            // property does not exist on the type.
            Type type = control.GetType();
            if (type != null)
            {
                string propertyName = _controlPropertyMap[control];
                PropertyInfo propInfo = type.GetProperty(propertyName);
                if (propInfo != null)
                {
                    return propInfo.GetValue(control, null).ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the check box control data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="control">The check box control.</param>
        /// <returns> The value </returns>
        private Boolean GetCheckBoxControlData(string id, UIElement control)
        {
            // Ignores the binding map and reads IsChecked directly, passing it through its text
            // form and Boolean.Parse; false is returned when the type has no IsChecked property.
            Type type = control.GetType();
            if (type != null)
            {
                string propertyName = "IsChecked";
                PropertyInfo propInfo = type.GetProperty(propertyName);
                if (propInfo != null)
                {
                    String value = propInfo.GetValue(control, null).ToString();
                    return Boolean.Parse(value);
                }
            }
            return false;
        }

        #region Docking

        /// <summary>
        /// Maximizes the pane.
        /// </summary>
        /// <param name="title">The title.</param>
        private void MaximizePane(string title)
        {
            // Iterates over a copy because panes are detached and re-added during the loop. The
            // pane with the matching title goes to MainGroup at the centre; every other pane goes
            // to BottomGroup at the bottom and is unpinned, which collapses it to an auto-hide
            // tab.
            List<RadPane> panes = Docking.Panes.ToList();
            foreach (RadPane pane in panes)
            {
                pane.RemoveFromParent();
                if (pane.Title.ToString() == title)
                {
                    MainGroup.AddItem(pane, DockPosition.Center);
                }
                else
                {
                    BottomGroup.AddItem(pane, DockPosition.Bottom);
                    pane.IsPinned = false;
                }
            }
        }

        /// <summary>
        /// Saves the docking layout.
        /// </summary>
        /// <param name="path">The path.</param>
        private void SaveDockingLayout(string path)
        {
            // Serialises the Docking layout to XML text, then maps translated pane titles back to
            // their keys in every Header and Title attribute, so Header="Tendencias" becomes
            // Header="Trends" when that pair was recorded. Any failure shows an error alert
            // instead of propagating.
            try
            {
                MemoryStream stream = new MemoryStream();
                Docking.SaveLayout(stream);
                stream.Seek(0, SeekOrigin.Begin);
                StreamReader readStream = new StreamReader(stream);
                string layoutXml = readStream.ReadToEnd();

                foreach (var item in _paneTitlesDictionary)
                {
                    layoutXml = layoutXml.Replace("Header=\"" + item.Key + "\"", "Header=\"" + item.Value + "\"");
                    layoutXml = layoutXml.Replace("Title=\"" + item.Key + "\"", "Title=\"" + item.Value + "\"");
                }

                File.WriteAllText(path, layoutXml);
            }
            catch (Exception)
            {
                RadWindow.Alert(new DialogParameters()
                {
                    Header = SolutionRunTimeStrings.Error,
                    OkButtonContent = SolutionRunTimeStrings.Ok,
                    DialogStartupLocation = WindowStartupLocation.CenterOwner,
                    Owner = this,
                    Content = SolutionRunTimeStrings.UnableToSaveDockingConfiguration
                });

            }

        }

        /// <summary>
        /// Saves the main window docking layout.
        /// </summary>
        private void SaveMainWindowDockingLayout()
        {
            // Can be called from worker threads: Dispatcher.Invoke runs the save synchronously on
            // the UI thread that owns Docking and blocks the caller until it finishes.
            string dockingConfigPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "ApplicationWindowDockingConfiguration.xml");
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object param)
            {
                SaveDockingLayout(dockingConfigPath);
                return null;
            }), null);
        }

        /// <summary>
        /// Loads the docking layout.
        /// </summary>
        /// <param name="path">The path.</param>
        private void LoadDockingLayout(string path)
        {
            // Detaches every pane, keeping its Grid by title, and loads the chosen layout after
            // translating its Header and Title attributes. Each loaded pane then gets its old Grid
            // when the title matches, or a fresh canvas from the application-area window of that
            // title; panes with neither are removed. Two panes sharing a title make grids.Add
            // throw, which leads to the catch.
            Dictionary<string, Grid> grids = new Dictionary<string, Grid>();
            // Each pane's group is kept, so that a file that cannot be loaded puts the panes back.
            Dictionary<RadPane, RadPaneGroup> paneGroups = new Dictionary<RadPane, RadPaneGroup>();
            try
            {
                List<RadPane> panes = Docking.Panes.ToList();
                foreach (RadPane pane in panes)
                {
                    paneGroups.Add(pane, pane.Parent as RadPaneGroup);
                    pane.RemoveFromParent();
                    grids.Add(pane.Title.ToString(), pane.Content as Grid);
                    // The content is cleared so the Grid has no parent and can be given to the
                    // newly loaded pane of the same title.
                    pane.Content = null;
                }

                if (File.Exists(path))
                {
                    string stringLoaded = File.ReadAllText(path);
                    // The reverse of SaveDockingLayout: each resource key in a Header or Title
                    // attribute is replaced by its translation, so Title="Trends" becomes
                    // Title="Tendencias".
                    foreach (var item in _solutionResourceDictionary)
                    {
                        stringLoaded = stringLoaded.Replace("Header=\"" + item.Key + "\"", "Header=\"" + item.Value + "\"");
                        stringLoaded = stringLoaded.Replace("Title=\"" + item.Key + "\"", "Title=\"" + item.Value + "\"");
                    }

                    MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(stringLoaded));
                    using (stream)
                    {
                        stream.Seek(0, SeekOrigin.Begin);
                        Docking.LoadLayout(stream);
                    }

                    // Panes without content are collected here and removed after the loop, so
                    // Docking.Panes is not changed while it is being enumerated.
                    List<RadPane> orphanPanes = new List<RadPane>();

                    foreach (var pane in Docking.Panes)
                    {
                        var dataTemplateTitle = (DataTemplate)this.FindResource("TitleTemplate");
                        pane.TitleTemplate = dataTemplateTitle;
                        var dataTemplateHeader = (DataTemplate)this.FindResource("HeaderTemplate");
                        pane.HeaderTemplate = dataTemplateHeader;

                        if (grids.Keys.Contains(pane.Title.ToString()))
                        {
                            pane.Content = grids[pane.Title.ToString()];
                        }
                        else
                        {
                            var windows = SolutionConfig.SolutionWindows.Where(window => window.WindowType == "ApplicationArea");
                            bool bIsWindonwRuleApplied = false;
                            foreach (var window in windows)
                            {
                                if (window.Title == pane.Title.ToString())
                                {
                                    string xamlStr = window.UiDefinition;
                                    string mainWindowUIXaml = TrimXAML(xamlStr);
                                    StringReader sr = new StringReader(mainWindowUIXaml);
                                    XmlReader xmlReader = XmlReader.Create(sr);
                                    var windowCanvas = XamlReader.Load(xmlReader);
                                    ReplaceStackPanelWithDisplayControl(windowCanvas as Canvas);
                                    ReplaceGenericSSTControlsWithControls(windowCanvas as Canvas);

                                    if (_bTagObserverInitialised)
                                    {
                                        LoadSystemConfiguration(windowCanvas as Canvas);
                                    }

                                    Viewbox viewbox = new Viewbox();
                                    viewbox.Child = windowCanvas as Canvas;
                                    Grid windowGrid = new Grid();
                                    windowGrid.Children.Add(viewbox);
                                    pane.Background = (windowCanvas as Canvas).Background;
                                    pane.Content = windowGrid;
                                    bIsWindonwRuleApplied = true;
                                    break;
                                }
                            }
                            // Saving Docking Pane, to remove later
                            if (!bIsWindonwRuleApplied)
                            {
                                orphanPanes.Add(pane);
                            }
                        }
                    }
                    foreach (var orphanPane in orphanPanes)
                    {
                        orphanPane.RemoveFromParent();
                    }
                }
                else
                {
                    RadWindow.Alert(new DialogParameters()
                    {
                        Header = SolutionRunTimeStrings.Error,
                        OkButtonContent = SolutionRunTimeStrings.Ok,
                        DialogStartupLocation = WindowStartupLocation.CenterOwner,
                        Owner = this,
                        Content = SolutionRunTimeStrings.UnableToLoadDockingConfiguration
                    });
                }
            }
            catch (Exception)
            {
                // Panes the failed load left out go back into their groups with their content.
                foreach (KeyValuePair<RadPane, RadPaneGroup> paneGroup in paneGroups)
                {
                    RadPane pane = paneGroup.Key;
                    if (pane.Parent == null && paneGroup.Value != null)
                    {
                        // A kept Grid is put back only if it has no parent, so content already
                        // placed in a newly loaded pane is not moved a second time.
                        if (pane.Content == null && grids.ContainsKey(pane.Title.ToString()) && grids[pane.Title.ToString()].Parent == null)
                        {
                            pane.Content = grids[pane.Title.ToString()];
                        }
                        paneGroup.Value.Items.Add(pane);
                    }
                }
                RadWindow.Alert(new DialogParameters()
                {
                    Header = SolutionRunTimeStrings.Error,
                    OkButtonContent = SolutionRunTimeStrings.Ok,
                    DialogStartupLocation = WindowStartupLocation.CenterOwner,
                    Owner = this,
                    Content = SolutionRunTimeStrings.UnableToLoadDockingConfiguration
                });
            }
        }

        /// <summary>
        /// Loads the Connection Configuration Window
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void StatusBarItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the connection configuration dialog modally, owned by this window.
            ConnectionConfigurationWindow connectionWindow = new ConnectionConfigurationWindow();
            connectionWindow.Owner = this;
            connectionWindow.ShowDialog();
        }

        #endregion


        #region RadMenu items

        #region File Events

        /// <summary>
        /// Handles the Click event of the MenuItemOnlineHelp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.RadRoutedEventArgs"/> instance containing the event data.</param>
        private void MenuItemOnlineHelp_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Opens the online help index page for the current UI culture name, such as en-US,
            // with iexplore.exe and the runas verb; every failure, including a missing browser or
            // a declined elevation prompt, is swallowed.
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = "iexplore.exe";
                process.StartInfo.Verb = "runas";

                //Index page
                string helpFilePath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "OnlineHelp", System.Threading.Thread.CurrentThread.CurrentUICulture.Name, "index.htm");

                process.StartInfo.Arguments = helpFilePath;
                process.Start();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Loads the layout of the Docking runtime.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The routed event.</param>
        private void LoadlayoutMenuItem_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // The chosen file is passed to LoadDockingLayout only when the dialog returns true;
            // cancelling leaves the layout as it is.
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.FileName = ""; // Default file name
            dlg.DefaultExt = ".xml"; // Default file extension
            dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal); ; // Default folder
            dlg.Filter = "XML documents (.xml)|*.xml"; // Filter files by extension

            // Show open file dialog box
            bool? result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                LoadDockingLayout(dlg.FileName);
            }
        }

        /// <summary>
        /// Saves the layout of the Docking runtime.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The routed event.</param>
        private void SaveLayoutMenuItem_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // The default-layout checkbox and the dialog result are read after the modal dialog
            // has closed. When confirmed without the box ticked, a file is chosen with a save
            // dialog; with it ticked, the layout overwrites
            // ApplicationWindowDockingConfiguration.xml and a notice tells the user it is now the
            // default.
            bool bsaveAsdefaultUI = false;
            SaveUILayoutWindow saveUILayoutWindow = new SaveUILayoutWindow();
            saveUILayoutWindow.Owner = this;
            saveUILayoutWindow.ShowDialog();
                bsaveAsdefaultUI = (Boolean)saveUILayoutWindow.chkDefaultUILayout.IsChecked;
                var dialogResult = saveUILayoutWindow.DialogResult;
            if (dialogResult == true)
            {
                if (!bsaveAsdefaultUI)
                {
                    Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

                    dlg.FileName = ""; // Default file name
                    dlg.DefaultExt = ".xml"; // Default file extension
                    dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal); ; // Default folder
                    dlg.Filter = "XML documents (.xml)|*.xml"; // Filter files by extension

                    // Show save file dialog box
                    bool? result = dlg.ShowDialog();

                    // Process save file dialog box results
                    if (result == true)
                    {
                        SaveDockingLayout(dlg.FileName);
                    }
                }
                else
                {
                    string dockingConfigPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "ApplicationWindowDockingConfiguration.xml");
                    SaveDockingLayout(dockingConfigPath);
                    DalneTec.SST.PresentationLayer.Common.RadMessageBox radMessageBox = new DalneTec.SST.PresentationLayer.Common.RadMessageBox();
                    radMessageBox.Owner = this;
                    radMessageBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    radMessageBox.DisplayDialog(SolutionRunTimeStrings.CurrentUILayoutIsDefaultUILayout);
                }
            }
        }

        /// <summary>
        /// Resets to default layout of the Docking runtime.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The routed event.</param>
        private void ResetLayoutMenuItem_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Restores the layout named by the Application Window entry of
            // DockingConfiguration.xml: panes are detached with their Grids kept by title, the
            // layout is loaded at the configured size, titles are translated, and each pane
            // receives its old Grid or a newly built canvas.
            Dictionary<string, Grid> grids = new Dictionary<string, Grid>();
            List<RadPane> panes = Docking.Panes.ToList();
            foreach (RadPane pane in panes)
            {
                pane.RemoveFromParent();
                grids.Add(pane.Title.ToString(), pane.Content as Grid);
                pane.Content = null;
            }

            string dockingConfigPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "DockingConfiguration.xml");
            if (File.Exists(dockingConfigPath))
            {
                DockingConfiguration dockingConfig = DockingConfiguration.LoadFromFile(dockingConfigPath);

                DockType parentWindow = null;
                foreach (var window in dockingConfig.Dock)
                {
                    if (window.ParentWindowName == "Application Window")
                    {
                        parentWindow = window;
                        break;
                    }
                }
                if (parentWindow == null)
                {
                    return;
                }
                Docking.Width = parentWindow.ParentWindowWidth;
                Docking.Height = parentWindow.ParentWindowHeight;

                string layoutPath = dockingConfigPath.Replace("DockingConfiguration.xml", parentWindow.Layout);
                string layoutText = File.ReadAllText(layoutPath);

                MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(layoutText));
                using (stream)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    Docking.LoadLayout(stream);
                }

                foreach (var pane in Docking.Panes)
                {
                    var dataTemplateTitle = (DataTemplate)this.FindResource("TitleTemplate");
                    pane.TitleTemplate = dataTemplateTitle;
                    var dataTemplateHeader = (DataTemplate)this.FindResource("HeaderTemplate");
                    pane.HeaderTemplate = dataTemplateHeader;
                    // Translation happens before the Grid lookup, and grids is keyed by the titles
                    // the panes showed before the reset, which were already translated, so a pane
                    // whose translated title matches gets its old content back.
                    if (_solutionResourceDictionary.ContainsKey(pane.Title.ToString()))
                    {
                        pane.Header = pane.Title = _solutionResourceDictionary[pane.Title.ToString()];
                    }

                    if (grids.Keys.Contains(pane.Title.ToString()))
                    {
                        pane.Content = grids[pane.Title.ToString()];
                    }
                    else
                    {

                        // A pane with neither kept content nor a window of the same title is left
                        // without content.
                        var windows = SolutionConfig.SolutionWindows.Where(window => window.WindowType == "ApplicationArea");
                        foreach (var window in windows)
                        {
                            if (window.Title == pane.Title.ToString())
                            {
                                string xamlStr = window.UiDefinition;
                                string mainWindowUIXaml = TrimXAML(xamlStr);
                                StringReader sr = new StringReader(mainWindowUIXaml);
                                XmlReader xmlReader = XmlReader.Create(sr);
                                var windowCanvas = XamlReader.Load(xmlReader);
                                ReplaceStackPanelWithDisplayControl(windowCanvas as Canvas);
                                ReplaceGenericSSTControlsWithControls(windowCanvas as Canvas);

                                if (_bTagObserverInitialised)
                                {
                                    LoadSystemConfiguration(windowCanvas as Canvas);
                                }

                                Viewbox viewbox = new Viewbox();
                                viewbox.Child = windowCanvas as Canvas;
                                Grid windowGrid = new Grid();
                                windowGrid.Children.Add(viewbox);
                                pane.Background = (windowCanvas as Canvas).Background;
                                pane.Content = windowGrid;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the device.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The routed event.</param>
        private void LoadDeviceMenuItem_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Writes the chosen path to the tag formed from _deviceId and _LoadConfiguration, for
            // example Dev1_LoadConfiguration after a device control bound to Dev1_ tags.
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.FileName = ""; // Default file name
            dlg.DefaultExt = ".xml"; // Default file extension
            dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal); ; // Default folder
            dlg.Filter = "XML documents (.xml)|*.xml"; // Filter files by extension

            // Show open file dialog box
            bool? result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                // Load Settings from dlg.FileName
                _tagObserver.WriteTagValue(_deviceId + "_LoadConfiguration", dlg.FileName);
            }
        }

        /// <summary>
        /// Saves the device.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The routed event.</param>
        private void SaveDeviceMenuItem_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Writes the chosen path to the tag formed from _deviceId and _SaveConfiguration, for
            // example Dev1_SaveConfiguration; the suggested file name is DeviceConfiguration.xml.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

            dlg.FileName = "DeviceConfiguration.xml"; // Default file name
            dlg.DefaultExt = ".xml"; // Default file extension
            dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal); ; // Default folder
            dlg.Filter = "XML documents (.xml)|*.xml"; // Filter files by extension

            // Show save file dialog box
            bool? result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save Settings to dlg.FileName
                _tagObserver.WriteTagValue(_deviceId + "_SaveConfiguration", dlg.FileName);
            }
        }
        #endregion



        /// <summary>
        /// Resets to default settings of the Docking runtime.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The routed event.</param>
        private void ResetSettingsMenuItem_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Only records the request: the confirmation result becomes
            // _isResettingPersistenceSettings, which makes OnClosing delete the persistence file
            // instead of saving it, and the user is told to restart. A later unconfirmed run sets
            // the flag back to false.
            bool isConfirmed = false;
            DialogParameters dialogParameters = new DialogParameters();
            dialogParameters.Header = SolutionRunTimeStrings.Confirm;
            dialogParameters.OkButtonContent = SolutionRunTimeStrings.Ok;
            dialogParameters.CancelButtonContent = SolutionRunTimeStrings.Cancel;
            dialogParameters.DialogStartupLocation = WindowStartupLocation.CenterOwner;
            dialogParameters.Owner = this;
            dialogParameters.Content = SolutionRunTimeStrings.WantToResetUserSettings;
            dialogParameters.Closed += delegate(object s, WindowClosedEventArgs args)
            {
                var result = args.DialogResult;
                if (result.HasValue)
                {
                    isConfirmed = args.DialogResult.Value;
                }
            };
            RadWindow.Confirm(dialogParameters);

            _isResettingPersistenceSettings = isConfirmed;
            if (_isResettingPersistenceSettings)
            {
                RadWindow.Alert(new DialogParameters()
                {
                    Header = SolutionRunTimeStrings.Confirm,
                    OkButtonContent = SolutionRunTimeStrings.Ok,
                    DialogStartupLocation = WindowStartupLocation.CenterOwner,
                    Owner = this,
                    Content = SolutionRunTimeStrings.RestartApplicationForDefaultUserSettings
                });
            }
        }

        private void DockingLayoutCheck()
        {
            // Compares the current layout, with titles mapped back as in SaveDockingLayout, to the
            // saved default layout after stripping IsInOpenWindow="True" and
            // IsInOpenWindow="False" from both, so that attribute alone never counts as a change.
            // If they differ and the user confirms, the unstripped layout is written. A missing
            // default file does nothing, and every exception is swallowed.
            try
            {
                MemoryStream stream = new MemoryStream();
                Docking.SaveLayout(stream);
                stream.Seek(0, SeekOrigin.Begin);
                StreamReader readStream = new StreamReader(stream);
                string layoutXml = readStream.ReadToEnd();

                foreach (var item in _paneTitlesDictionary)
                {
                    layoutXml = layoutXml.Replace("Header=\"" + item.Key + "\"", "Header=\"" + item.Value + "\"");
                    layoutXml = layoutXml.Replace("Title=\"" + item.Key + "\"", "Title=\"" + item.Value + "\"");
                }

                string dockingConfigPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "ApplicationWindowDockingConfiguration.xml");
                string dConfigFile = string.Empty;
                if (File.Exists(dockingConfigPath))
                {
                    dConfigFile = File.ReadAllText(dockingConfigPath);
                    string savedLayoutToCompare = dConfigFile.Replace("IsInOpenWindow=\"True\"", "");
                    savedLayoutToCompare = savedLayoutToCompare.Replace("IsInOpenWindow=\"False\"", "");

                    string layoutXmlToCompare = layoutXml.Replace("IsInOpenWindow=\"True\"", "");
                    layoutXmlToCompare = layoutXmlToCompare.Replace("IsInOpenWindow=\"False\"", "");

                    bool bEqual = layoutXmlToCompare.Equals(savedLayoutToCompare, StringComparison.InvariantCulture);

                    if (!bEqual)
                    {
                        bool isConfirmed = false;
                        DialogParameters dialogParameters = new DialogParameters();
                        dialogParameters.Header = SolutionRunTimeStrings.Confirm;
                        dialogParameters.OkButtonContent = SolutionRunTimeStrings.Yes;
                        dialogParameters.CancelButtonContent = SolutionRunTimeStrings.No;
                        dialogParameters.DialogStartupLocation = WindowStartupLocation.CenterOwner;
                        dialogParameters.Content = SolutionRunTimeStrings.DoYouWantToSetAsDefaultUILayoutPermanently + "\n";
                        dialogParameters.Closed += delegate (object s, WindowClosedEventArgs args)
                        {
                            var result = args.DialogResult;
                            if (result.HasValue)
                            {
                                isConfirmed = args.DialogResult.Value;
                            }
                        };
                        RadWindow.Confirm(dialogParameters);

                        if (isConfirmed)
                        {
                            File.WriteAllText(dockingConfigPath, layoutXml);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Change the Language of the runtime to the selected item in the Language combobox
        /// </summary>
        /// <param name="sender">The Language Combobox</param>
        /// <param name="e">The SelectionChangedEventArgs</param>
        private void LanguageChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected language is saved only when the view model flags the change for saving;
            // it takes effect after a restart because the UI culture is set only in the
            // constructor.
            if (_viewModel.IsSavingLanguageChange)
            {
                _viewModel.SaveLanguageConfiguration();
                RadWindow.Alert(new DialogParameters()
                {
                    Header = SolutionRunTimeStrings.Confirm,
                    OkButtonContent = SolutionRunTimeStrings.Ok,
                    DialogStartupLocation = WindowStartupLocation.CenterOwner,
                    Owner = this,
                    Content = SolutionRunTimeStrings.RestartApplicationForNewLanguage
                });
            }

        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            // Restarts the flashing storyboard each time it completes while no device is
            // connected, so the flash loops until IsDeviceConnected is true; BeginInvoke queues
            // the restart instead of starting it inside the Completed handler.
            Storyboard connectionStatusFlash = (Storyboard)this.Resources["ConnectionStatusFlashing"];
            if (!_viewModel.IsDeviceConnected)
            {
                connectionStatusFlash.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object param)
                {
                    connectionStatusFlash.Begin();
                    return null;
                }), null);
            }
        }

        #region Title Bar Events

        private void SRTClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SRTRestore_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Normal;
        }

        private void SRTMaximize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Maximized;
        }

        private void SRTMinimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove may only be called while the left button is down, hence the check; other
            // buttons do nothing.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void win_SourceInitialized(object sender, EventArgs e)
        {
            // Installs WindowProc on the native window so the maximized bounds can be adjusted;
            // the handle exists from SourceInitialized on.
            IntPtr handle = (new System.Windows.Interop.WindowInteropHelper(this)).Handle;
            System.Windows.Interop.HwndSource.FromHwnd(handle).AddHook(new System.Windows.Interop.HwndSourceHook(WindowProc));
        }

        /// <summary>
        /// Native placement calls used to restore and save the window's position, size and state
        /// between runs.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// Monitor queries used by WmGetMinMaxInfo; GetMonitorInfo fills the MONITORINFO object
        /// passed in, whose cbSize is preset.
        /// </summary>
        [DllImport("user32", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);
        [DllImport("User32")]
        internal static extern IntPtr MonitorFromWindow(IntPtr handle, Int32 flags);

        private static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // A single message kind is handled, by WmGetMinMaxInfo, and marked handled so the
            // default window procedure does not process it; every message returns zero.
            switch (msg)
            {
                case 0x0024:
                    WmGetMinMaxInfo(hwnd, lParam);
                    handled = true;
                    break;
            }

            return (IntPtr)0;
        }

        private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            // Reads the structure from lParam, fits the maximized position and size to the work
            // area of the monitor nearest the window, sets a minimum tracking size, and writes the
            // structure back. Position is relative to the monitor's origin: a 40-pixel taskbar
            // along the top of a 1920 by 1080 monitor gives position (0, 40) and size 1920 by
            // 1040.
            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));

            // Adjust the maximized size and position to fit the work area of the correct monitor
            int MONITOR_DEFAULTTONEAREST = 0x00000002;
            IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);

            if (monitor != IntPtr.Zero)
            {

                MONITORINFO monitorInfo = new MONITORINFO();

                GetMonitorInfo(monitor, monitorInfo);
                RECT rcWorkArea = monitorInfo.rcWork;
                RECT rcMonitorArea = monitorInfo.rcMonitor;

                mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);

                // Both dimensions share one value, so the window cannot be resized below 700
                // pixels in either direction; without a monitor the structure is written back
                // unchanged.
                mmi.ptMinTrackSize.x = mmi.ptMinTrackSize.y = 700;
            }
            Marshal.StructureToPtr(mmi, lParam, true);
        }

        /// <summary>
        /// Sequential layout of four ints in left, top, right, bottom order, matching the native
        /// rectangle so it can be marshalled directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public static readonly RECT Empty = new RECT();

            public int Width
            {
                get { return Math.Abs(right - left); ; }  // Abs needed for BIDI OS
            }
            public int Height
            {
                get { return bottom - top; }
            }

            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }


            public RECT(RECT rcSrc)
            {
                this.left = rcSrc.left;
                this.top = rcSrc.top;
                this.right = rcSrc.right;
                this.bottom = rcSrc.bottom;
            }

            /// <summary>
            /// Empty means zero or negative width or height, so left 10 and right 10 is empty even
            /// when top is less than bottom.
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    return left >= right || top >= bottom;
                }
            }
            /// <summary>
            /// Prints RECT {Empty} only when all four fields are zero, otherwise every field.
            /// </summary>
            public override string ToString()
            {
                if (this == RECT.Empty)
                {
                    return "RECT {Empty}";
                }
                return "RECT { left : " + left + " / top : " + top + " / right : " + right + " / bottom : " + bottom + " }";
            }

            public override bool Equals(object obj)
            {
                if (!(obj is RECT))
                {
                    return false;
                }
                return (this == (RECT)obj);
            }
            /// <summary>
            /// Sums the field hashes, so equal rectangles hash alike, and rectangles with the same
            /// field sum also collide, such as (1, 2, 3, 4) and (4, 3, 2, 1).
            /// </summary>
            public override int GetHashCode()
            {
                return left.GetHashCode() + top.GetHashCode() + right.GetHashCode() + bottom.GetHashCode();
            }

            /// <summary>
            /// Field-by-field equality; Equals delegates here after checking that the object is a
            /// RECT.
            /// </summary>
            public static bool operator ==(RECT rect1, RECT rect2)
            {
                return (rect1.left == rect2.left && rect1.top == rect2.top && rect1.right == rect2.right && rect1.bottom == rect2.bottom);
            }

            public static bool operator !=(RECT rect1, RECT rect2)
            {
                return !(rect1 == rect2);
            }
        }

        /// <summary>
        /// Native point of two ints in x, y order, used for every member of MINMAXINFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// cbSize is preset to the marshalled size of this class, which GetMonitorInfo requires
        /// before it fills the two rectangles.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class MONITORINFO
        {
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
            public RECT rcMonitor = new RECT();
            public RECT rcWork = new RECT();
            public int dwFlags = 0;
        } 

        /// <summary>
        /// The field order must match the native structure, because WmGetMinMaxInfo copies it to
        /// and from unmanaged memory by layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }

        #endregion


        #endregion


        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Raises PropertyChanged only when a handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Window.Closing" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs" /> that contains the event data.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Shutdown runs in a fixed order: stop the trial timer, offer to keep a changed
            // layout, release all tags and uninitialise the observer, delete or gather and save
            // persistence, show the uninitialization dialog, save the placement, then shut down.
            // Persistence is gathered after the observer is gone and reads only control
            // properties.
            _viewModel.StopTrialCountdownTimer();

            DockingLayoutCheck();

            try
            {
                // Observer teardown errors are swallowed so persistence and placement are still
                // saved.
                if ((_tagObserver != null) && (_bTagObserverInitialised))
                {
                    UnRegisterAllTags();
                    _tagObserver.Uninitialize();
                    _bTagObserverInitialised = false;
                    _tagObserver = null;
                }
            }
            catch { }

            // A confirmed reset discards everything gathered this session, because the file is
            // deleted instead of written.
            if (_isResettingPersistenceSettings)
            {
                DeletePersistenceSettingsXML();
            }
            else
            {
                UpdatePersistenceSettings(gridUI);
                SavePersistenceSettingsToXML();
            }
            UninitializationWindow uninitializationWindow = new UninitializationWindow();
            uninitializationWindow.ShowDialog();
            // Placement is read while the native window still exists, before the application shuts
            // down.
            SaveWindowLocation();
            //The settings file needs to be copied over to the Shared Solutions folder           
            if (Properties.Settings.Default.IsClosedOnStartUpWizard)
            {
                // When the startup wizard set IsClosedOnStartUpWizard, template files are copied
                // into the solution folder and a new instance is started before this one shuts
                // down.
                _viewModel.CopyFilesFromTemplatesToSSTSolutionFolder();
                System.Windows.Forms.Application.Restart();
            }            
            Application.Current.Shutdown();
        }

        #region Window Saved Location support
        private void LoadWindowLocation()
        {
            try
            {
                // Restores the placement saved by SaveWindowLocation. The structure length must be
                // set for SetWindowPlacement, flags are cleared, and a minimized state becomes
                // normal. It runs from Window_Loaded, when the native handle already exists; any
                // error leaves the default position.
                WINDOWPLACEMENT placement = Properties.Settings.Default.WindowPlacement;
                // Nothing saved yet (first start): the all-zero default would hide the window (SW_HIDE).
                if (placement.showCmd == 0) return;
                placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                placement.flags = 0;
                placement.showCmd = (placement.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : placement.showCmd);
                IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                SetWindowPlacement(hwnd, ref placement);
            }
            catch { }
        }

        private void SaveWindowLocation()
        {
            // Captures the native window's position, size and state, including the normal bounds
            // of a maximized window, into the application settings and saves them at once.
            WINDOWPLACEMENT placement;
            GetWindowPlacement(new System.Windows.Interop.WindowInteropHelper(this).Handle, out placement);
            Properties.Settings.Default.WindowPlacement = placement;
            Properties.Settings.Default.Save();
        }
        #endregion

        private void MenuItemAbout_Click(object sender, RoutedEventArgs e)
        {
            DalneTec.SST.PresentationLayer.Common.RadMessageBox radMessageBox = new DalneTec.SST.PresentationLayer.Common.RadMessageBox();
            radMessageBox.Owner = this;
            radMessageBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            radMessageBox.CancelButtonVisibility = Visibility.Collapsed;
            radMessageBox.DisplayDialog(_viewModel.SolutionName + "  " + _viewModel.SolutionVersionNumber +
                      "\n\n" + SolutionRunTimeStrings.DalneTecProductCopyright +
                      "\n\n" + SolutionConfig.CopyrightYear);


        }

        private void UAMRadMenuItem_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Invoke on this window's own dispatcher from a click runs the callback synchronously.
            // The guest user name gets the access-level window; any other user gets user
            // management, both working on the shared view model.
            Dispatcher.Invoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object param)
            {
                if (_viewModel.UserName == "SST Guest")
                {
                    UserAccessWindow userAccessLevelWindow = new UserAccessWindow(_viewModel);
                    userAccessLevelWindow.Owner = this;
                    userAccessLevelWindow.ShowDialog();
                }
                else
                {
                    UserManagementWindow userManagementWindow = new UserManagementWindow();
                    userManagementWindow.Owner = this;
                    userManagementWindow.RunTimeVM = _viewModel;
                    userManagementWindow.ShowDialog();
                }
                return null;
            }), null);
        }        

        /// <summary>
        /// Each wired mouse, key and check box handler forwards the routed event's Source to
        /// HandleEventActions, so the action comes from the control's own EventAction property.
        /// </summary>
        private void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleEventActions(e.Source);
        }

        private void MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleEventActions(e.Source);
        }

        private void MouseEnter(object sender, MouseEventArgs e)
        {
            HandleEventActions(e.Source);
        }

        private void MouseLeave(object sender, MouseEventArgs e)
        {
            HandleEventActions(e.Source);
        }

        private void KeyDown(object sender, KeyEventArgs e)
        {
            //Do not perform any actions on esc key.
            if (e.Key == Key.Return)
            {
                // Only the Return key runs the control's action.
                HandleEventActions(e.Source);
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            HandleEventActions(e.Source);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            HandleEventActions(e.Source);
        }

        #region EventHandlers

        #region Docking Pane Events

        /// <summary>
        /// Handles the Click event of the RadButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void RadButton_Click_1(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds the title of the pane to maximize.
            string title = (sender as RadButton).Tag.ToString();
            MaximizePane(title);
        }

        #endregion

        /// <summary>
        /// Handles the Click event of the Devices control. Pulls up BrowseDevicesWindow to allow users to see discovered
        /// or connected devices, and switch, add, or remove connections.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.RadRoutedEventArgs"/> instance containing the event data.</param>
        private void Devices_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {            
            // Requests fresh connected and discovered device lists, sets IsBrowsing for five
            // seconds from a background task, and opens the modal browse window; the connected
            // list is requested again once it closes. IsBrowsing is cleared on the pool thread
            // whether or not the window is still open.
            RefreshConnectedTree();
            RefreshDiscoveryTree();
            _viewModel.IsBrowsing = true;
            Task t = new Task(() =>
            {
                Thread.Sleep(5000);
                _viewModel.IsBrowsing = false;
            });
            t.Start();
            BrowseDevicesWindow browseWindow = new BrowseDevicesWindow();
            browseWindow.Owner = this;
            browseWindow.ViewModel = _viewModel;
            browseWindow.ShowDialog();

            //Refresh the main list after closing browse windows
            RefreshConnectedTree();
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the pane header image.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The image's Tag holds the title of the pane to maximize, as with the pane button.
            string title = (sender as Image).Tag.ToString();
            MaximizePane(title);
        }

        #region ControlSpecific EventHandlers

        /// <summary>
        /// Menu Data Logger
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuDataLogger_Click(object sender, RadRoutedEventArgs e)
        {
            // The guest user is refused with an alert. Otherwise the data logger view model is
            // reloaded from the configuration file on every opening and shares this window's
            // language dictionary before the modal window opens centred on screen.
            if (_viewModel.UserName == "SST Guest")
            {
                RadWindow.Alert(new DialogParameters
                {
                    Header = SolutionRunTimeStrings.Error,
                    OkButtonContent = SolutionRunTimeStrings.Ok,
                    DialogStartupLocation = WindowStartupLocation.CenterOwner,
                    Owner = this,
                    Content = SolutionRunTimeStrings.GuestLogIn+ "\n\n"+SolutionRunTimeStrings.LoginWithHigherUserLevel
                });
                return;
            }
            _viewModelDataLogger.SystemLoggingConfiguration = SystemLoggingConfigurationType.LoadFromFile(_viewModel.DataConfigurationPath);
            _viewModelDataLogger.IsDesignMode = false;
            _viewModelDataLogger.SolutionResourceDictionary = _solutionResourceDictionary;
            _viewModelDataLogger.DataConfigPath = _viewModel.DataConfigurationPath;
            DataLogger dataloggerWindow = new DataLogger();
            dataloggerWindow.Owner = this;
            dataloggerWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;            
            dataloggerWindow.ShowDialog();
        }
        #region RadMenuItems
        #region File
        /// <summary>
        /// Handles the Click event of the MenuItemFileExit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void MenuItemFileExit_Click(object sender, RoutedEventArgs e)
        {
            // Close runs OnClosing, which performs the whole shutdown sequence.
            Close();
        }
        #endregion

        #endregion

        #region Refresh TreeView

        internal void RefreshDiscoveryTree()
        {
            // Device-layer requests are command texts written to the DLCmd tag; results arrive as
            // updates of the device-list tags in OnUserInterfaceDataChanged. These helpers use
            // _tagObserver without the initialised check.
            _tagObserver.WriteTagValue("DLCmd", "SD");
        }

        internal void RefreshConnectedTree()
        {
            _tagObserver.WriteTagValue("DLCmd", "CDIL");
        }
        #endregion Refresh TreeView
        #region Device Layer Specific Endpoints

        internal void ChangeDeviceLayerDevices()
        {
            // Sends the connected list's text form after a CD: prefix; nothing is sent while the
            // list is null.
            if (_viewModel.ConnectedDeviceInfoList != null)
            {
                _tagObserver.WriteTagValue("DLCmd", "CD:" + _viewModel.ConnectedDeviceInfoList.ToString());
            }
        }
        internal void AddDeviceLayerDevice(string strDevInfo)
        {
            // Sends the caller's device text after an AD: prefix.
            _tagObserver.WriteTagValue("DLCmd", "AD:" + strDevInfo);
        }

        internal void RemoveDeviceLayerDevices(string strDeviceNames)
        {
            // Sends the caller's device names after an RD: prefix.
            _tagObserver.WriteTagValue("DLCmd", "RD:" + strDeviceNames);
        }

        internal void LoadAllDeviceConfiguration(string path)
        {
            // The path goes to DLPath before the command, since the command text itself carries no
            // path.
            _tagObserver.WriteTagValue("DLPath", path);
            _tagObserver.WriteTagValue("DLCmd", "LADC");
        }

        internal void SaveAllDeviceConfiguration(string path)
        {
            _tagObserver.WriteTagValue("DLPath", path);
            _tagObserver.WriteTagValue("DLCmd", "SADC");
        }

        internal void LoadDeviceConfiguration(string path, string deviceName)
        {
            // Device-specific variants add the device name after the colon, so device Dev1 gives
            // LDC:Dev1, with the path written first as in the all-device variants.
            _tagObserver.WriteTagValue("DLPath", path);
            _tagObserver.WriteTagValue("DLCmd", "LDC:" + deviceName);
        }

        internal void SaveDeviceConfiguration(string path, string deviceName)
        {
            _tagObserver.WriteTagValue("DLPath", path);
            _tagObserver.WriteTagValue("DLCmd", "SDC:" + deviceName);
        }
        # endregion
        #endregion

        /// <summary>
        /// Handles the PaneStateChange event of the Docking control.
        /// HACK for expanding the Docking pane, on Floating.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.RadRoutedEventArgs"/> instance containing the event data.</param>
        private void Docking_PaneStateChange(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // When a document pane becomes floating, its tool window is sized to 600 by 600;
            // docked panes and panes of other types are left unchanged.
            var pane = e.OriginalSource as RadDocumentPane;
            if (pane != null && pane.IsFloating)
            {
                var window = DockingLogicalTreeHelper.GetParentToolWindow(pane);
                if (window != null)
                {
                    window.Height = window.Width = 600;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the MenuODI control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.RadRoutedEventArgs"/> instance containing the event data.</param>
        private void MenuODI_Click(object sender, RadRoutedEventArgs e)
        {
            // Opens OpenDataInterfaceWindow modally, handing it the shared view model.
            OpenDataInterfaceWindow odiWindow = new OpenDataInterfaceWindow();
            odiWindow.Owner = this;
            odiWindow.ViewModel = _viewModel;
            odiWindow.ShowDialog();
        }

        /// <summary>
        /// Handles the Click event of the AddView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.RadRoutedEventArgs"/> instance containing the event data.</param>
        private void AddViewMenuItem_Click(object sender, RadRoutedEventArgs e)
        {
            AddViewWindow addViewWindow = new AddViewWindow();
            addViewWindow.Owner = this;
            // Preselects the first control type marked available, or null when none is, before the
            // dialog opens on the shared view model.
            _viewModel.SelectedControlType = _viewModel.RuntimeEditingConfiguration.AvailableControlTypes.Where(ct => ct.IsAvailable).FirstOrDefault();
            addViewWindow.ViewModel = _viewModel;
            addViewWindow.ShowDialog();
        }

        /// <summary>
        /// Handles the Click event of the MenuStartupWizard control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.RadRoutedEventArgs"/> instance containing the event data.</param>
        private void MenuStartupWizard_Click(object sender, RadRoutedEventArgs e)
        {
            // Unlike the first-run path, this opens the wizard directly and leaves NoStartUpWizard
            // unchanged.
            StartupWizardWindow startupWizardWindow = new StartupWizardWindow();
            startupWizardWindow.Owner = this;
            startupWizardWindow.ShowDialog();
        }
        #endregion

        /// <summary>
        /// Adds the new view.
        /// </summary>
        /// <param name="viewName">Name of the view.</param>
        internal void AddNewView(string viewName)
        {            
            // Creates one control of the selected type, saves an event entry and a binding entry
            // for it, wraps it in a new canvas, stores the canvas as a user-deletable
            // application-area window in the solution configuration, and opens it through
            // LoadWindow with a layout save.
            Type type = _viewModel.UiControls[_viewModel.SelectedControlType.DisplayName];
            Object instance = Activator.CreateInstance(type);
            // NextControlNumber is incremented before use, so names continue after the controls
            // counted in LoadRunTime: a count of 8 names the new gauge GaugeControl9.
            type.GetProperty("Name").SetValue(instance, _viewModel.SelectedControlType.DisplayName + (++_viewModel.NextControlNumber), null);
            type.GetProperty("Width").SetValue(instance, _viewModel.UiControlsPlugins[_viewModel.SelectedControlType.DisplayName].Width, null);
            type.GetProperty("Height").SetValue(instance, _viewModel.UiControlsPlugins[_viewModel.SelectedControlType.DisplayName].Height, null);
            type.GetProperty("TagBinding").SetValue(instance, _viewModel.BoundTag, null);

            // Every type receives the selected TagBinding; only multi-bind types also receive the
            // selected TagBindings collection.
            if (_viewModel.SelectedControlType.Binding == BindingType.MultiBind)
            {
                type.GetProperty("TagBindings").SetValue(instance, _viewModel.BoundTags, null);
            }

            if(_viewModel.SelectedControlType.DisplayName == "VideoDisplayControl")
            {
                // Video displays default to the common camera source, stored as its int value.
                type.GetProperty("CameraType").SetValue(instance, ((int)(VideoSourceType.Commoncamera)), null);
            }

            EventHandlerInfoControl eh = new EventHandlerInfoControl();
            eh.ControlId = (instance as FrameworkElement).Name;
            eh.Type = _viewModel.SelectedControlType.DisplayName;
            EventHandlerInfoControlEventActionMap eventMap = new EventHandlerInfoControlEventActionMap();

            // The event entry records the control's default Event and EventAction, so
            // MapEventActions wires it by name when the view is loaded below; the event
            // configuration file is rewritten at once.
            eventMap.Event = type.GetProperty("Event").GetValue(instance, null).ToString();
            eventMap.Action = type.GetProperty("EventAction").GetValue(instance, null).ToString();
            eh.EventActionMap.Add(eventMap);
            _viewModel.EventInfo.Control.Add(eh);
            string ehPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "EventHandlerConfiguration.xml");
            _viewModel.EventInfo.SaveToFile(ehPath);

            // The binding entry ties the control's name to the plugin's BindedProperty, which
            // LoadBindings uses as the Field to push tag values into; the binding file is
            // rewritten at once.
            BindingInfoBinding bindInfo = new BindingInfoBinding();
            bindInfo.Id = (instance as FrameworkElement).Name;
            bindInfo.UIControl.Type = _viewModel.SelectedControlType.DisplayName;
            bindInfo.UIControl.Field = _viewModel.UiControlsPlugins[_viewModel.SelectedControlType.DisplayName].BindedProperty;
            TagType tagBinding = type.GetProperty("TagBinding").GetValue(instance, null) as TagType;
            if (tagBinding != null)
            {
                bindInfo.BindingSource.PropertyName = tagBinding.TagName;
            }

            _viewModel.BindInfo.Binding.Add(bindInfo);
            string biPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "BindingConfiguration.xml");
            _viewModel.BindInfo.SaveToFile(biPath);

            Canvas canvas = null;
            // System5Control gets a fixed 320 by 420 canvas with the control at (60, 100); other
            // types get the control's size plus 10, with the control at (5, 5), so a 200 by 100
            // control gets a 210 by 110 canvas.
            if (_viewModel.SelectedControlType.DisplayName == "System5Control")
            {
                canvas = new Canvas()
                {                    
                    Width = 320,
                    Height = 420,
                    Background = Brushes.LightGray
                };
                canvas.Children.Add(instance as UIElement);
                Canvas.SetLeft(instance as UIElement, 60);
                Canvas.SetTop(instance as UIElement, 100);
            }
            else
            {
                var width = (double)type.GetProperty("Width").GetValue(instance, null);
                var height = (double)type.GetProperty("Height").GetValue(instance, null);
                //Create a new Canvas
                canvas = new Canvas()
                {                    
                    Width = width + 10,
                    Height = height + 10,
                    Background = Brushes.LightGray
                };
                canvas.Children.Add(instance as UIElement);
                Canvas.SetLeft(instance as UIElement, 5);
                Canvas.SetTop(instance as UIElement, 5);
            }
            
            // Replaceable plugin controls become generic placeholders before the canvas is written
            // with XamlWriter; loading turns them back through
            // ReplaceGenericSSTControlsWithControls.
            ReplaceControlsWithGenericSSTControls(canvas);

            //Convert the Canvas to a form runtime can load
            string xamlString = XamlWriter.Save(canvas);
            xamlString = xamlString.Replace("Name=\"LayoutRoot\"", "");
            xamlString = xamlString.Replace("Name=\"_bitmapImage\"", "");
            //Add this Canvas as a new window 
            SbWindow viewWindow = new SbWindow();
            viewWindow.Title = viewName;
            viewWindow.WindowType = "ApplicationArea";
            viewWindow.WindowStyle = "Modeless";
            viewWindow.WindowOwner = "SRT";
            viewWindow.CanUserDeleteWindow = "True";
            viewWindow.UiDefinition = xamlString;

            // The window is added and saved before LoadWindow, which looks the view up by title in
            // SolutionWindows; with two views of the same title the first one is opened.
            SolutionConfig.SolutionWindows.Add(viewWindow);
            SolutionConfig.SaveSolutionConfiguration();

            //Load the new window
            LoadWindow(viewWindow.Title, true);
        }

        /// <summary>
        /// Removes the new view and its event handler and binding configuration.
        /// </summary>
        /// <param name="title">Title of the view.</param>
        /// <param name="content">The content of the view.</param>
        internal void RemoveNewView(string title, object content)
        {
            // Only the first window marked user-deletable with this exact title is removed. Then,
            // for each direct child of the view's canvas, the event-handler and binding entries
            // named after it are removed and each file is rewritten, and the main layout is saved
            // again after 500 ms off the UI thread.
            var windows = SolutionConfig.SolutionWindows.Where(window => window.CanUserDeleteWindow == "True" && window.Title == title);
            if (windows != null && windows.Count() > 0)
            {
                SolutionConfig.SolutionWindows.Remove(windows.ElementAt(0));
                SolutionConfig.SaveSolutionConfiguration();

                // The content must be the pane's Grid whose first child is a Viewbox around a
                // Canvas, as LoadWindow builds it.
                System.Windows.Controls.Canvas canvas = (((content as Grid).Children[0]) as Viewbox).Child as System.Windows.Controls.Canvas;
                IEnumerator enumerator = canvas.Children.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    FrameworkElement element = (FrameworkElement)enumerator.Current;

                    var eventInfoControl = _viewModel.EventInfo.Control;
                    var eventHandlerInfo = eventInfoControl.FirstOrDefault<EventHandlerInfoControl>(ctrl => ctrl.ControlId == element.Name);
                    if (eventHandlerInfo != null)
                    {
                        _viewModel.EventInfo.Control.Remove(eventHandlerInfo);
                        string ehPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "EventHandlerConfiguration.xml");
                        _viewModel.EventInfo.SaveToFile(ehPath);
                    }

                    var bindingInfo = _viewModel.BindInfo.Binding;
                    var bindingInfoControl = bindingInfo.FirstOrDefault<BindingInfoBinding>(b => b.Id == element.Name);
                    if (bindingInfoControl != null)
                    {                    
                        _viewModel.BindInfo.Binding.Remove(bindingInfoControl);
                        string biPath = Path.Combine("C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName, "SystemConfiguration", "BindingConfiguration.xml");
                        _viewModel.BindInfo.SaveToFile(biPath);
                    }
                }
                var task = new Task(() =>
                {
                    Thread.Sleep(500);
                    SaveMainWindowDockingLayout();
                });
                task.Start();
            }
        }

        #endregion

        #endregion
    }
}
