namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlRootAttribute("SystemLoggingConfiguration", Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SystemLoggingConfigurationType : EntityBase<SystemLoggingConfigurationType> {
        private ObservableCollection<DeviceLoggingConfigurationType> deviceLoggingConfigurationField;
        private ObservableCollection<TriggerLoggingConfigurationType> triggerLoggingConfigurationField;
        public SystemLoggingConfigurationType() {
            this.deviceLoggingConfigurationField = new ObservableCollection<DeviceLoggingConfigurationType>();
            this.triggerLoggingConfigurationField = new ObservableCollection<TriggerLoggingConfigurationType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("DeviceLoggingConfiguration")]
        public ObservableCollection<DeviceLoggingConfigurationType> DeviceLoggingConfiguration {
            get {
                return this.deviceLoggingConfigurationField;
            }
            set {
                if ((this.deviceLoggingConfigurationField != null)) {
                    if ((this.deviceLoggingConfigurationField.Equals(value) != true)) {
                        this.deviceLoggingConfigurationField = value;
                        this.OnPropertyChanged("DeviceLoggingConfiguration");
                    }
                }
                else {
                    this.deviceLoggingConfigurationField = value;
                    this.OnPropertyChanged("DeviceLoggingConfiguration");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("TriggerLoggingConfiguration")]
        public ObservableCollection<TriggerLoggingConfigurationType> TriggerLoggingConfiguration {
            get {
                return this.triggerLoggingConfigurationField;
            }
            set {
                if ((this.triggerLoggingConfigurationField != null)) {
                    if ((this.triggerLoggingConfigurationField.Equals(value) != true)) {
                        this.triggerLoggingConfigurationField = value;
                        this.OnPropertyChanged("TriggerLoggingConfiguration");
                    }
                }
                else {
                    this.triggerLoggingConfigurationField = value;
                    this.OnPropertyChanged("TriggerLoggingConfiguration");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeviceLoggingConfigurationType : EntityBase<DeviceLoggingConfigurationType> {
        private string deviceNameField;
        private string loggingModeField;
        private System.TimeSpan tsTimeField;
        private ObservableCollection<TagLoggingConfigurationType> tagLoggingConfigurationField;
        public DeviceLoggingConfigurationType() {
            this.tagLoggingConfigurationField = new ObservableCollection<TagLoggingConfigurationType>();
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceName {
            get {
                return this.deviceNameField;
            }
            set {
                if ((this.deviceNameField != null)) {
                    if ((this.deviceNameField.Equals(value) != true)) {
                        this.deviceNameField = value;
                        this.OnPropertyChanged("DeviceName");
                    }
                }
                else {
                    this.deviceNameField = value;
                    this.OnPropertyChanged("DeviceName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LoggingMode {
            get {
                return this.loggingModeField;
            }
            set {
                if ((this.loggingModeField != null)) {
                    if ((this.loggingModeField.Equals(value) != true)) {
                        this.loggingModeField = value;
                        this.OnPropertyChanged("LoggingMode");
                    }
                }
                else {
                    this.loggingModeField = value;
                    this.OnPropertyChanged("LoggingMode");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.TimeSpan TsTime {
            get {
                return this.tsTimeField;
            }
            set {
                if ((this.tsTimeField.Equals(value) != true)) {
                    this.tsTimeField = value;
                    this.OnPropertyChanged("TsTime");
                }
            }
        }

        /// <summary>
        /// TsTime in the XML, as xs:duration text, since XmlSerializer writes no TimeSpan value.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("TsTime")]
        public string TsTimeText {
            get {
                return System.Xml.XmlConvert.ToString(this.tsTimeField);
            }
            set {
                this.TsTime = System.Xml.XmlConvert.ToTimeSpan(value);
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("TagLoggingConfiguration")]
        public ObservableCollection<TagLoggingConfigurationType> TagLoggingConfiguration {
            get {
                return this.tagLoggingConfigurationField;
            }
            set {
                if ((this.tagLoggingConfigurationField != null)) {
                    if ((this.tagLoggingConfigurationField.Equals(value) != true)) {
                        this.tagLoggingConfigurationField = value;
                        this.OnPropertyChanged("TagLoggingConfiguration");
                    }
                }
                else {
                    this.tagLoggingConfigurationField = value;
                    this.OnPropertyChanged("TagLoggingConfiguration");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TagLoggingConfigurationType : EntityBase<TagLoggingConfigurationType> {
        private bool logEnabledField;
        private string loggingModeField;
        private string tagNameField;
        private string tagStatusField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool LogEnabled {
            get {
                return this.logEnabledField;
            }
            set {
                if ((this.logEnabledField.Equals(value) != true)) {
                    this.logEnabledField = value;
                    this.OnPropertyChanged("LogEnabled");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LoggingMode {
            get {
                return this.loggingModeField;
            }
            set {
                if ((this.loggingModeField != null)) {
                    if ((this.loggingModeField.Equals(value) != true)) {
                        this.loggingModeField = value;
                        this.OnPropertyChanged("LoggingMode");
                    }
                }
                else {
                    this.loggingModeField = value;
                    this.OnPropertyChanged("LoggingMode");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TagName {
            get {
                return this.tagNameField;
            }
            set {
                if ((this.tagNameField != null)) {
                    if ((this.tagNameField.Equals(value) != true)) {
                        this.tagNameField = value;
                        this.OnPropertyChanged("TagName");
                    }
                }
                else {
                    this.tagNameField = value;
                    this.OnPropertyChanged("TagName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TagStatus {
            get {
                return this.tagStatusField;
            }
            set {
                if ((this.tagStatusField != null)) {
                    if ((this.tagStatusField.Equals(value) != true)) {
                        this.tagStatusField = value;
                        this.OnPropertyChanged("TagStatus");
                    }
                }
                else {
                    this.tagStatusField = value;
                    this.OnPropertyChanged("TagStatus");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TriggerLoggingConfigurationType : EntityBase<TriggerLoggingConfigurationType> {
        private string triggerNameField;
        private string triggerSourceField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TriggerName {
            get {
                return this.triggerNameField;
            }
            set {
                if ((this.triggerNameField != null)) {
                    if ((this.triggerNameField.Equals(value) != true)) {
                        this.triggerNameField = value;
                        this.OnPropertyChanged("TriggerName");
                    }
                }
                else {
                    this.triggerNameField = value;
                    this.OnPropertyChanged("TriggerName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TriggerSource {
            get {
                return this.triggerSourceField;
            }
            set {
                if ((this.triggerSourceField != null)) {
                    if ((this.triggerSourceField.Equals(value) != true)) {
                        this.triggerSourceField = value;
                        this.OnPropertyChanged("TriggerSource");
                    }
                }
                else {
                    this.triggerSourceField = value;
                    this.OnPropertyChanged("TriggerSource");
                }
            }
        }
    }
}
