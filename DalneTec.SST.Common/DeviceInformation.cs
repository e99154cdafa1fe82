namespace DalneTec.SST.Common {
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Xml.Serialization;
    
    [System.Xml.Serialization.XmlRootAttribute("DeviceInformation", Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeviceInformation : EntityBase<DeviceInformation> {
        private string nameField;
        private string typeField;
        private string ipAddressField;
        private string operationalModeField;
        private bool isErrorField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                if ((this.nameField != null)) {
                    if ((this.nameField.Equals(value) != true)) {
                        this.nameField = value;
                        this.OnPropertyChanged("Name");
                    }
                }
                else {
                    this.nameField = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                if ((this.typeField != null)) {
                    if ((this.typeField.Equals(value) != true)) {
                        this.typeField = value;
                        this.OnPropertyChanged("Type");
                    }
                }
                else {
                    this.typeField = value;
                    this.OnPropertyChanged("Type");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IpAddress {
            get {
                return this.ipAddressField;
            }
            set {
                if ((this.ipAddressField != null)) {
                    if ((this.ipAddressField.Equals(value) != true)) {
                        this.ipAddressField = value;
                        this.OnPropertyChanged("IpAddress");
                    }
                }
                else {
                    this.ipAddressField = value;
                    this.OnPropertyChanged("IpAddress");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OperationalMode {
            get {
                return this.operationalModeField;
            }
            set {
                if ((this.operationalModeField != null)) {
                    if ((this.operationalModeField.Equals(value) != true)) {
                        this.operationalModeField = value;
                        this.OnPropertyChanged("OperationalMode");
                    }
                }
                else {
                    this.operationalModeField = value;
                    this.OnPropertyChanged("OperationalMode");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsError {
            get {
                return this.isErrorField;
            }
            set {
                if ((this.isErrorField.Equals(value) != true)) {
                    this.isErrorField = value;
                    this.OnPropertyChanged("IsError");
                }
            }
        }

        /// <summary>
        /// The device-layer wire form: this device's XML.
        /// </summary>
        public override string ToString() {
            return this.Serialize();
        }
    }
    
    /// <summary>
    /// The devices a device-layer tag (DLDDIL, DLCDIL) or command ("CD:") carries, as XML.
    /// </summary>
    public class DeviceInformationList : ObservableCollection<DeviceInformation> {
        private static XmlSerializer serializer = new XmlSerializer(typeof(DeviceInformationList), new XmlRootAttribute("DeviceInformationList"));

        /// <summary>
        /// Reads the list from its XML; null or empty text gives an empty list.
        /// </summary>
        public static DeviceInformationList FromString(string xml) {
            if (string.IsNullOrEmpty(xml)) {
                return new DeviceInformationList();
            }
            using (StringReader reader = new StringReader(xml)) {
                return (DeviceInformationList)serializer.Deserialize(reader);
            }
        }

        public override string ToString() {
            using (StringWriter writer = new StringWriter()) {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
