namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeviceConfiguration : EntityBase<DeviceConfiguration> {
        private ObservableCollection<DeviceConfigurationDevice> deviceField;
        public DeviceConfiguration() {
            this.deviceField = new ObservableCollection<DeviceConfigurationDevice>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Device")]
        public ObservableCollection<DeviceConfigurationDevice> Device {
            get {
                return this.deviceField;
            }
            set {
                if ((this.deviceField != null)) {
                    if ((this.deviceField.Equals(value) != true)) {
                        this.deviceField = value;
                        this.OnPropertyChanged("Device");
                    }
                }
                else {
                    this.deviceField = value;
                    this.OnPropertyChanged("Device");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeviceConfigurationDevice : EntityBase<DeviceConfigurationDevice> {
        private ObservableCollection<DeviceConfigurationDeviceConnectionConfiguration> connectionConfigurationField;
        public DeviceConfigurationDevice() {
            this.connectionConfigurationField = new ObservableCollection<DeviceConfigurationDeviceConnectionConfiguration>();
        }

        [System.Xml.Serialization.XmlElementAttribute("ConnectionConfiguration")]
        public ObservableCollection<DeviceConfigurationDeviceConnectionConfiguration> ConnectionConfiguration {
            get {
                return this.connectionConfigurationField;
            }
            set {
                if ((this.connectionConfigurationField != null)) {
                    if ((this.connectionConfigurationField.Equals(value) != true)) {
                        this.connectionConfigurationField = value;
                        this.OnPropertyChanged("ConnectionConfiguration");
                    }
                }
                else {
                    this.connectionConfigurationField = value;
                    this.OnPropertyChanged("ConnectionConfiguration");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeviceConfigurationDeviceConnectionConfiguration : EntityBase<DeviceConfigurationDeviceConnectionConfiguration> {
        private string nameField;
        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                if ((this.nameField != null)) {
                    if ((this.nameField.Equals(value) != true)) {
                        this.nameField = value;
                        this.OnPropertyChanged("name");
                    }
                }
                else {
                    this.nameField = value;
                    this.OnPropertyChanged("name");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                if ((this.valueField != null)) {
                    if ((this.valueField.Equals(value) != true)) {
                        this.valueField = value;
                        this.OnPropertyChanged("value");
                    }
                }
                else {
                    this.valueField = value;
                    this.OnPropertyChanged("value");
                }
            }
        }
    }
}
