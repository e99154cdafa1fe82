/*
 * Exercises RunTimeViewModel's configuration work on a fresh copy of the example solution. The
 * constructor copies the solution and loads its Demo.cfg, and Dispose deletes the copy, so every
 * test starts from the template files. GetInstance hands out one shared view model, so each test
 * first resets the properties it later reads, for example by nulling BindInfo or by assigning
 * TagsForBinding. Calls that start tag list updates run through RunWithItsTasks, which waits for
 * those tasks before the asserts. The logging test adds a DataLoggerHost that writes what it
 * receives to a temp file, so the saved XML and the sent XML can be compared.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DalneTec.SST.Common;
using DalneTec.SST.Common.Settings;
using DalneTec.SST.PresentationLayer;
using DataLoggerModule;
using Xunit;

namespace DalneTec.SST.Tests
{
    /// <summary>
    /// RunTimeViewModel's configuration jobs on a copy of the example solution. The view model is
    /// a singleton, so each test sets the state it reads.
    /// </summary>
    [Collection("Solution")]
    public class RunTimeViewModelTests : IDisposable
    {
        /// <summary>
        /// The solution folder that the constructor loads Demo.cfg from; ConfigurationFile builds
        /// paths under its SystemConfiguration subfolder.
        /// </summary>
        private static readonly string SolutionFolder = Path.Combine("C:\\SoftwareSolutionToolkit", "Demo");
        /// <summary>
        /// The shared singleton: whatever one test sets survives into the next, which is why each
        /// test resets its own inputs.
        /// </summary>
        private readonly RunTimeViewModel _viewModel = RunTimeViewModel.GetInstance();

        public RunTimeViewModelTests()
        {
            // The copy is made first so that Demo.cfg exists at SolutionPath when the
            // configuration is loaded.
            CommonDocumentTests.CopyExampleSolution();
            SolutionConfig.SolutionPath = Path.Combine(SolutionFolder, "Demo.cfg");
            SolutionConfig.LoadSolutionConfiguration();
        }

        public void Dispose()
        {
            // Removes the copied solution, so files a test rewrites, such as the language or
            // logging configuration, do not carry into the next test of the collection.
            CommonDocumentTests.DeleteExampleSolution();
        }

        private static string ConfigurationFile(string name)
        {
            return Path.Combine(SolutionFolder, "SystemConfiguration", name);
        }

        /// <summary>
        /// Runs the action with the tasks it starts (the tag list updates; Task.Start uses the
        /// current scheduler) queued behind it on one exclusive scheduler, and returns when they
        /// have all run, so no update runs late into another test.
        /// </summary>
        private static void RunWithItsTasks(Action action)
        {
            ConcurrentExclusiveSchedulerPair schedulers = new ConcurrentExclusiveSchedulerPair();
            // Inside the action, TaskScheduler.Current is the exclusive scheduler, so any
            // Task.Start there queues on it. Wait returns once the action itself has finished, but
            // its tasks may still be pending.
            Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, schedulers.ExclusiveScheduler).Wait();
            // Complete stops the pair from accepting new tasks, and Completion ends only after
            // every task already queued has run; the later asserts rely on this.
            schedulers.Complete();
            schedulers.Completion.Wait();
        }

        [Fact]
        public void LoadConfigurationsReadsTheSolutionsFiles()
        {
            // Both are nulled so that the NotNull asserts show LoadConfigurations set them, and
            // not an earlier test on the singleton.
            _viewModel.BindInfo = null;
            _viewModel.EventInfo = null;

            _viewModel.LoadConfigurations();

            Assert.NotNull(_viewModel.BindInfo);
            Assert.NotNull(_viewModel.EventInfo);
            // The target directory is the solution folder itself, and the logging file lies in its
            // SystemConfiguration folder.
            Assert.Equal(SolutionFolder, _viewModel.TargetDirectory);
            Assert.Equal(ConfigurationFile("DataLoggingConfiguration.xml"), _viewModel.DataConfigurationPath);
        }

        [Fact]
        public void RuntimeEditingFillsTheTagsOfConnectedDevicesOfKnownTypes()
        {
            // Of these two devices, only the System5 one is expected to yield a TagConfiguration;
            // the SSTCamera entry is left out.
            DeviceInformationList devices = new DeviceInformationList();
            devices.Add(new DeviceInformation { Name = "Spot1", Type = "System5" });
            devices.Add(new DeviceInformation { Name = "Cam1", Type = "SSTCamera" });

            RunWithItsTasks(() =>
            {
                // The configuration is cleared so the MaximumDevices assert checks a fresh load.
                // The setup runs inside RunWithItsTasks so the tag updates it starts have finished
                // before the asserts.
                _viewModel.RuntimeEditingConfiguration = null;
                _viewModel.ConnectedDeviceInfoList = devices;
                _viewModel.LoadRuntimeEditingConfiguration();
            });

            // The copied example solution gives 4 devices, and the System5 device yields IPAddress
            // and Temperature in that order.
            Assert.Equal(4, _viewModel.RuntimeEditingConfiguration.MaximumDevices);
            TagConfiguration tags = Assert.Single(_viewModel.TagsForBinding);
            Assert.Equal("Spot1", tags.DeviceName);
            Assert.Equal(new[] { "IPAddress", "Temperature" }, tags.Tag.Select(t => t.TagName));
            // With no filter set, the filtered list is the very same collection instance, not a
            // copy.
            Assert.Same(_viewModel.TagsForBinding, _viewModel.FilteredTagsForBinding);
        }

        [Fact]
        public void ChosenLanguageIsStoredAsSelectedAndLoadedBack()
        {
            // The template offers en-US and de-DE, and en-US is the current language.
            _viewModel.LoadLanguageConfiguration();
            Assert.Equal(new[] { "en-US", "de-DE" }, _viewModel.SupportedLanguages.Select(l => l.Culture));
            Assert.Equal("German", _viewModel.SupportedLanguages[1].Name);
            Assert.Equal("en-US", _viewModel.CurrentLanguage.Culture);

            _viewModel.CurrentLanguage = _viewModel.SupportedLanguages[1];
            _viewModel.SaveLanguageConfiguration();
            // The saved file holds exactly one Language entry, and its IsSelected follows the
            // choice: true here for de-DE, and false below after switching back to en-US.
            Assert.True(LanguageConfiguration.LoadFromFile(ConfigurationFile("LanguageConfiguration.xml")).Language.Single().IsSelected);

            // Reloading makes the stored choice the current language and clears the selection on
            // the first entry.
            _viewModel.LoadLanguageConfiguration();
            Assert.Equal("de-DE", _viewModel.CurrentLanguage.Culture);
            Assert.False(_viewModel.SupportedLanguages[0].IsSelected);

            _viewModel.CurrentLanguage = _viewModel.SupportedLanguages[0];
            _viewModel.SaveLanguageConfiguration();
            Assert.False(LanguageConfiguration.LoadFromFile(ConfigurationFile("LanguageConfiguration.xml")).Language.Single().IsSelected);
        }

        [Fact]
        public void FilteredTagsAreBoundOnceAndRemovedWhenSelected()
        {
            // Both devices carry a Temperature tag and the camera also has a Zoom tag. BoundTags
            // starts empty, so the bound list reflects only this test.
            TagConfiguration spot = new TagConfiguration { DeviceName = "Spot1" };
            spot.Tag.Add(new TagType { Id = "Temperature", TagName = "Temperature" });
            TagConfiguration cam = new TagConfiguration { DeviceName = "Cam1" };
            cam.Tag.Add(new TagType { Id = "Temperature", TagName = "Temperature" });
            cam.Tag.Add(new TagType { Id = "Zoom", TagName = "Zoom" });
            _viewModel.TagsForBinding = new ObservableCollection<TagConfiguration> { spot, cam };
            _viewModel.BoundTags = new ObservableCollection<TagType>();

            // Setting FilterText refilters at once and ignores case: TEMP keeps Temperature on
            // both devices and drops Zoom.
            _viewModel.FilterText = "TEMP";
            _viewModel.SelectedFilterDevice = null;
            Assert.Equal(new[] { "Spot1", "Cam1" }, _viewModel.FilteredTagsForBinding.Select(c => c.DeviceName));
            Assert.All(_viewModel.FilteredTagsForBinding, c => Assert.Equal("Temperature", Assert.Single(c.Tag).TagName));

            // The device filter narrows the list to Cam1 while the text filter still applies,
            // which leaves one device with one tag.
            _viewModel.SelectedFilterDevice = "Cam1";
            Assert.Equal("Temperature", Assert.Single(Assert.Single(_viewModel.FilteredTagsForBinding).Tag).TagName);

            // With the text cleared and the search run again, only the Cam1 device filter applies,
            // so both camera tags return.
            _viewModel.FilterText = string.Empty;
            _viewModel.SearchedFilterText();
            TagConfiguration filtered = Assert.Single(_viewModel.FilteredTagsForBinding);
            Assert.Equal(new[] { "Temperature", "Zoom" }, filtered.Tag.Select(t => t.TagName));

            filtered.Tag[0].IsSelect = true;
            filtered.Tag[1].IsSelect = true;
            _viewModel.AddToBoundTags();
            // Zoom is selected again after the first add cleared every selection; adding it a
            // second time must not bind it twice.
            filtered.Tag[1].IsSelect = true;
            _viewModel.AddToBoundTags();
            Assert.Equal(new[] { "Temperature", "Zoom" }, _viewModel.BoundTags.Select(t => t.TagName));
            Assert.All(filtered.Tag, t => Assert.False(t.IsSelect));

            _viewModel.BoundTags[1].IsSelect = true;
            _viewModel.RemoveFromBoundTags();
            // The bound Temperature is the camera's own TagType instance, and removing Zoom also
            // resets its IsSelect on the source tag.
            Assert.Same(cam.Tag[0], Assert.Single(_viewModel.BoundTags));
            Assert.False(cam.Tag[1].IsSelect);
        }

        [Fact]
        public void DevicesAreAddedToAndRemovedFromTheLoggingConfigurationAndSent()
        {
            string receivedFile = Path.GetTempFileName();
            // The logger writes each configuration it receives to this temp file; after every
            // change, the file must equal the serialized XML saved on disk.
            DataLoggerHost dataLogger = new DataLoggerHost(receivedFile);
            dataLogger.Start();
            try
            {
                // Prepares the view model in three steps: the configurations, then runtime editing
                // with its background updates drained, then the tags offered for logging.
                _viewModel.LoadConfigurations();
                RunWithItsTasks(_viewModel.LoadRuntimeEditingConfiguration);
                _viewModel.LoadTagsForLoggingVisible();
                string path = _viewModel.DataConfigurationPath;

                _viewModel.AddDeviceLoggingConfigurationToXml(new DeviceInformation { Name = "Spot1", Type = "System5" });
                _viewModel.AddDeviceLoggingConfigurationToXml(new DeviceInformation { Name = "Spot2", Type = "System5" });

                SystemLoggingConfigurationType saved = SystemLoggingConfigurationType.LoadFromFile(path);
                Assert.Equal(new[] { "Spot1", "Spot2" }, saved.DeviceLoggingConfiguration.Select(d => d.DeviceName));
                Assert.All(saved.DeviceLoggingConfiguration, d => Assert.Equal("Continuous", d.LoggingMode));
                // Of the two System5 tags only Temperature is logged. It is named device_tag, so
                // Spot1_Temperature, and is disabled, Continuous and a DataTag.
                TagLoggingConfigurationType tag = Assert.Single(saved.DeviceLoggingConfiguration[0].TagLoggingConfiguration);
                Assert.Equal("Spot1_Temperature", tag.TagName);
                Assert.False(tag.LogEnabled);
                Assert.Equal("Continuous", tag.LoggingMode);
                Assert.Equal("DataTag", tag.TagStatus);
                Assert.Equal(saved.Serialize(), File.ReadAllText(receivedFile));

                // Spot2's tag is logged on a trigger from Spot1.
                saved.TriggerLoggingConfiguration.Add(new TriggerLoggingConfigurationType { TriggerName = "Trigger1", TriggerSource = "Spot1_Temperature" });
                // The file is rewritten directly so that Spot2's tag depends on a trigger whose
                // source is a Spot1 tag.
                saved.DeviceLoggingConfiguration[1].TagLoggingConfiguration[0].LoggingMode = "Trigger1";
                saved.SaveToFile(path);

                // Removing Spot1 is expected to drop the trigger sourced from its tag, set the
                // dependent tag back to Continuous, and send the result again.
                _viewModel.RemoveDevicesLoggingConfigurationFromXml("Spot1");

                saved = SystemLoggingConfigurationType.LoadFromFile(path);
                Assert.Equal("Spot2", Assert.Single(saved.DeviceLoggingConfiguration).DeviceName);
                Assert.Empty(saved.TriggerLoggingConfiguration);
                Assert.Equal("Continuous", saved.DeviceLoggingConfiguration[0].TagLoggingConfiguration[0].LoggingMode);
                Assert.Equal(saved.Serialize(), File.ReadAllText(receivedFile));
            }
            finally
            {
                dataLogger.Stop();
                File.Delete(receivedFile);
            }
        }

        [Fact]
        public void TemplateTreeOfTheChosenNumberOfDevicesIsCopiedIntoTheSolution()
        {
            _viewModel.LoadConfigurations();
            // The chosen count picks the template tree; after the copy, the runtime editing file
            // reports 2 devices instead of the example's 4.
            _viewModel.Noofdevices = 2;

            _viewModel.CopyFilesFromTemplatesToSSTSolutionFolder();

            Assert.Equal(2, RuntimeEditingConfigurationType.LoadFromFile(ConfigurationFile("RuntimeEditingConfiguration.xml")).MaximumDevices);
        }
    }
}
