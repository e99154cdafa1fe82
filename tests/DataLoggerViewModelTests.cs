using System.IO;
using DalneTec.SST.Common;
using DalneTec.SST.PresentationLayer.Common;
using DataLoggerModule;
using Xunit;

namespace DalneTec.SST.Tests
{
    /// <summary>
    /// The data logger screen's save, against the data logger stand-in.
    /// </summary>
    [Collection("Services")]
    public class DataLoggerViewModelTests
    {
        [Fact]
        public void SaveWritesTheFileAndSendsItToTheDataLogger()
        {
            string configFile = Path.GetTempFileName();
            string receivedFile = Path.GetTempFileName();
            DataLoggerHost dataLogger = new DataLoggerHost(receivedFile);
            dataLogger.Start();
            try
            {
                SystemLoggingConfigurationType configuration = new SystemLoggingConfigurationType();
                DeviceLoggingConfigurationType device = new DeviceLoggingConfigurationType { DeviceName = "Spot1", LoggingMode = "Continuous" };
                device.TagLoggingConfiguration.Add(new TagLoggingConfigurationType { TagName = "Spot1_Temperature", LogEnabled = true, LoggingMode = "Continuous" });
                configuration.DeviceLoggingConfiguration.Add(device);
                // The view model is shared, so both the configuration and the path are set before
                // saving.
                DataLoggerViewModel viewModel = DataLoggerViewModel.GetViewModelInstance();
                viewModel.SystemLoggingConfiguration = configuration;
                viewModel.DataConfigPath = configFile;

                viewModel.SaveSystemLoggingConfiguration();

                SystemLoggingConfigurationType saved = SystemLoggingConfigurationType.LoadFromFile(configFile);
                Assert.True(saved.DeviceLoggingConfiguration[0].TagLoggingConfiguration[0].LogEnabled);
                Assert.Equal(configuration.Serialize(), File.ReadAllText(receivedFile));
            }
            finally
            {
                // Stopped first, because the other tests in this collection use the same fixed
                // port.
                dataLogger.Stop();
                File.Delete(configFile);
                File.Delete(receivedFile);
            }
        }
    }
}
