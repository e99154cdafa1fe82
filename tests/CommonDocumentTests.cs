using System;
using System.IO;
using System.Linq;
using DalneTec.SST.Common;
using DalneTec.SST.Common.Settings;
using Xunit;

namespace DalneTec.SST.Tests
{
    /// <summary>
    /// The configuration documents, the solution file and the device lists as the runtime reads
    /// and writes them. Tests using the example solution share the "Solution" collection, since
    /// they use the same folder and the static SolutionConfig.
    /// </summary>
    [Collection("Solution")]
    public class CommonDocumentTests
    {
        private static readonly string SolutionFolder = Path.Combine("C:\\SoftwareSolutionToolkit", "Demo");

        /// <summary>
        /// Copies the example solution (copied to the test output as example/Demo) to where the
        /// code looks for it.
        /// </summary>
        internal static void CopyExampleSolution()
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example", "Demo");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // Keeps the path below the source folder by dropping the folder and its separator:
                // ".../example/Demo/SystemConfiguration/a.xml" gives "SystemConfiguration/a.xml".
                string target = Path.Combine(SolutionFolder, file.Substring(source.Length + 1));
                // File.Copy does not create missing folders, so each target folder is made first.
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // Overwrite, so a copy left behind by an earlier failed run does not stop this
                // one.
                File.Copy(file, target, true);
            }
        }

        internal static void DeleteExampleSolution()
        {
            // Recursive, and it throws when the folder is missing, so call it only after
            // CopyExampleSolution.
            Directory.Delete(SolutionFolder, true);
        }

        [Fact]
        public void LoggingConfigurationRoundTripsThroughItsFile()
        {
            SystemLoggingConfigurationType configuration = new SystemLoggingConfigurationType();
            DeviceLoggingConfigurationType device = new DeviceLoggingConfigurationType();
            device.DeviceName = "Spot1";
            device.LoggingMode = "Continuous";
            // 1 minute 30 seconds (90 s) checks that a non-zero TsTime survives the round trip.
            device.TsTime = new TimeSpan(0, 1, 30);
            device.TagLoggingConfiguration.Add(new TagLoggingConfigurationType { LogEnabled = true, LoggingMode = "Trigger1", TagName = "Spot1_Temperature", TagStatus = "DataTag" });
            configuration.DeviceLoggingConfiguration.Add(device);
            configuration.TriggerLoggingConfiguration.Add(new TriggerLoggingConfigurationType { TriggerName = "Trigger1", TriggerSource = "Spot1_Alarm" });
            // GetTempFileName creates an empty file, which the finally block always removes.
            string path = Path.GetTempFileName();
            try
            {
                configuration.SaveToFile(path);
                SystemLoggingConfigurationType loaded = SystemLoggingConfigurationType.LoadFromFile(path);

                DeviceLoggingConfigurationType loadedDevice = loaded.DeviceLoggingConfiguration.Single();
                Assert.Equal("Spot1", loadedDevice.DeviceName);
                Assert.Equal(new TimeSpan(0, 1, 30), loadedDevice.TsTime);
                TagLoggingConfigurationType tag = loadedDevice.TagLoggingConfiguration.Single();
                Assert.True(tag.LogEnabled);
                Assert.Equal("Trigger1", tag.LoggingMode);
                Assert.Equal("Spot1_Temperature", tag.TagName);
                Assert.Equal("Spot1_Alarm", loaded.TriggerLoggingConfiguration.Single().TriggerSource);
                // Comparing the whole serialized document also catches fields that are not
                // asserted one by one.
                Assert.Equal(configuration.Serialize(), loaded.Serialize());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SolutionConfigLoadsTheExampleAndSavesANewViewBack()
        {
            CopyExampleSolution();
            try
            {
                // SolutionConfig is static, so the path must be set before each load.
                SolutionConfig.SolutionPath = Path.Combine(SolutionFolder, "Demo.cfg");
                SolutionConfig.LoadSolutionConfiguration();
                Assert.Equal("Demo", SolutionConfig.SolutionName);
                Assert.True(SolutionConfig.LicenseRequired);
                Assert.Equal("ApplicationArea", SolutionConfig.SolutionWindows[0].WindowType);
                Assert.Contains("<Canvas", SolutionConfig.SolutionWindows[0].UiDefinition);
                Assert.Contains(SolutionConfig.SolutionWindows, w => w.Title == "Status Bar Editor");

                SolutionConfig.SolutionWindows.Add(new SbWindow { Title = "View1", WindowType = "ApplicationArea", WindowStyle = "Modeless", WindowOwner = "SRT", CanUserDeleteWindow = "True", UiDefinition = "<Canvas Width=\"10\" />" });
                SolutionConfig.SaveSolutionConfiguration();
                // Cleared so the count below can only come from the reload, not from the list
                // still in memory.
                SolutionConfig.SolutionWindows = null;
                SolutionConfig.LoadSolutionConfiguration();

                // The example has two windows, so the saved view is appended as the third.
                Assert.Equal(3, SolutionConfig.SolutionWindows.Count);
                SbWindow view = SolutionConfig.SolutionWindows[2];
                Assert.Equal("View1", view.Title);
                Assert.Equal("True", view.CanUserDeleteWindow);
                Assert.Equal("<Canvas Width=\"10\" />", view.UiDefinition);
                Assert.Equal("Demo", SolutionConfig.SolutionName);
            }
            finally
            {
                DeleteExampleSolution();
            }
        }

        [Fact]
        public void DeviceInformationListTravelsAsItsString()
        {
            DeviceInformationList list = new DeviceInformationList();
            list.Add(new DeviceInformation { Name = "Spot1", Type = "System5", IpAddress = "127.0.0.1", OperationalMode = "Server" });
            list.Add(new DeviceInformation { Name = "Cam1", Type = "SSTCamera", IpAddress = "127.0.0.1", OperationalMode = "Client" });

            // The list has to survive being written with ToString and read back with FromString.
            DeviceInformationList read = DeviceInformationList.FromString(list.ToString());

            Assert.Equal(new[] { "Spot1", "Cam1" }, read.Select(d => d.Name));
            Assert.Equal(new[] { "System5", "SSTCamera" }, read.Select(d => d.Type));
            Assert.All(read, d => Assert.Equal("127.0.0.1", d.IpAddress));
            Assert.Equal(new[] { "Server", "Client" }, read.Select(d => d.OperationalMode));
            // Both a null string and an empty string give an empty list.
            Assert.Empty(DeviceInformationList.FromString(null));
            Assert.Empty(DeviceInformationList.FromString(string.Empty));
        }
    }
}
