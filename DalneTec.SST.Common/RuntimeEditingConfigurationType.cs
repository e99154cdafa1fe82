namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlRootAttribute("RuntimeEditingConfiguration", Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RuntimeEditingConfigurationType : EntityBase<RuntimeEditingConfigurationType> {
        private int maximumDevicesField;
        private ObservableCollection<DeviceTypeType> availableDeviceTypesField;
        private ObservableCollection<ControlTypeType> availableControlTypesField;
        public RuntimeEditingConfigurationType() {
            this.availableDeviceTypesField = new ObservableCollection<DeviceTypeType>();
            this.availableControlTypesField = new ObservableCollection<ControlTypeType>();
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaximumDevices {
            get {
                return this.maximumDevicesField;
            }
            set {
                if ((this.maximumDevicesField.Equals(value) != true)) {
                    this.maximumDevicesField = value;
                    this.OnPropertyChanged("MaximumDevices");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("DeviceType", IsNullable=false)]
        public ObservableCollection<DeviceTypeType> AvailableDeviceTypes {
            get {
                return this.availableDeviceTypesField;
            }
            set {
                if ((this.availableDeviceTypesField != null)) {
                    if ((this.availableDeviceTypesField.Equals(value) != true)) {
                        this.availableDeviceTypesField = value;
                        this.OnPropertyChanged("AvailableDeviceTypes");
                    }
                }
                else {
                    this.availableDeviceTypesField = value;
                    this.OnPropertyChanged("AvailableDeviceTypes");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("ControlType", IsNullable=false)]
        public ObservableCollection<ControlTypeType> AvailableControlTypes {
            get {
                return this.availableControlTypesField;
            }
            set {
                if ((this.availableControlTypesField != null)) {
                    if ((this.availableControlTypesField.Equals(value) != true)) {
                        this.availableControlTypesField = value;
                        this.OnPropertyChanged("AvailableControlTypes");
                    }
                }
                else {
                    this.availableControlTypesField = value;
                    this.OnPropertyChanged("AvailableControlTypes");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeviceTypeType : EntityBase<DeviceTypeType> {
        private string nameField;
        private bool isAvailableField;
        private string tagsPathField;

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
        public bool IsAvailable {
            get {
                return this.isAvailableField;
            }
            set {
                if ((this.isAvailableField.Equals(value) != true)) {
                    this.isAvailableField = value;
                    this.OnPropertyChanged("IsAvailable");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TagsPath {
            get {
                return this.tagsPathField;
            }
            set {
                if ((this.tagsPathField != null)) {
                    if ((this.tagsPathField.Equals(value) != true)) {
                        this.tagsPathField = value;
                        this.OnPropertyChanged("TagsPath");
                    }
                }
                else {
                    this.tagsPathField = value;
                    this.OnPropertyChanged("TagsPath");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ControlTypeType : EntityBase<ControlTypeType> {
        private BindingType bindingField;
        private string displayNameField;
        private bool isAvailableField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BindingType Binding {
            get {
                return this.bindingField;
            }
            set {
                if ((this.bindingField.Equals(value) != true)) {
                    this.bindingField = value;
                    this.OnPropertyChanged("Binding");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DisplayName {
            get {
                return this.displayNameField;
            }
            set {
                if ((this.displayNameField != null)) {
                    if ((this.displayNameField.Equals(value) != true)) {
                        this.displayNameField = value;
                        this.OnPropertyChanged("DisplayName");
                    }
                }
                else {
                    this.displayNameField = value;
                    this.OnPropertyChanged("DisplayName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsAvailable {
            get {
                return this.isAvailableField;
            }
            set {
                if ((this.isAvailableField.Equals(value) != true)) {
                    this.isAvailableField = value;
                    this.OnPropertyChanged("IsAvailable");
                }
            }
        }
    }
}
