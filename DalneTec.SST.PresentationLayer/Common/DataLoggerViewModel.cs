using System.Collections.Generic;
using System.ComponentModel;
using DalneTec.SST.Common;
using DalneTec.SST.PresentationLayer.Common.Resources;

namespace DalneTec.SST.PresentationLayer.Common
{
    /// <summary>
    /// Holds the data logging configuration that the DataLogger window edits. Names no WPF type,
    /// so its save runs outside the UI as well.
    /// </summary>
    public class DataLoggerViewModel : INotifyPropertyChanged
    {
        private static DataLoggerViewModel _singleInstance;

        private SystemLoggingConfigurationType _systemLoggingConfiguration;

        /// <summary>
        /// Gets the single instance of DataLoggerViewModel.
        /// </summary>
        public static DataLoggerViewModel GetViewModelInstance()
        {
            if (_singleInstance == null)
            {
                _singleInstance = new DataLoggerViewModel();
            }

            return _singleInstance;
        }

        /// <summary>
        /// Gets or sets the logging configuration being edited.
        /// </summary>
        public SystemLoggingConfigurationType SystemLoggingConfiguration
        {
            get { return _systemLoggingConfiguration; }
            set
            {
                _systemLoggingConfiguration = value;
                OnPropertyChanged("SystemLoggingConfiguration");
            }
        }

        public bool IsDesignMode { get; set; }

        public Dictionary<string, string> SolutionResourceDictionary { get; set; }

        /// <summary>
        /// Gets or sets the path of DataLoggingConfiguration.xml.
        /// </summary>
        public string DataConfigPath { get; set; }

        /// <summary>
        /// Gets the modes a tag or device can log in: continuously or on one of the triggers.
        /// </summary>
        public List<string> LoggingModes
        {
            get
            {
                List<string> modes = new List<string>();
                modes.Add(PresentationLayerCommonStrings.Continuous);
                foreach (TriggerLoggingConfigurationType trigger in SystemLoggingConfiguration.TriggerLoggingConfiguration)
                {
                    modes.Add(trigger.TriggerName);
                }
                return modes;
            }
        }

        /// <summary>
        /// Writes the configuration to its file and sends it to the data logger module.
        /// </summary>
        public void SaveSystemLoggingConfiguration()
        {
            SystemLoggingConfiguration.SaveToFile(DataConfigPath);

            string serializedData = SystemLoggingConfiguration.Serialize();
            DataLoggingConfigClient client = new DataLoggingConfigClient();
            client.SetDataLoggingConfigData(serializedData);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
