namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InitializationConfiguration : EntityBase<InitializationConfiguration> {
        private ObservableCollection<InitializationConfigurationModule> initializationSequenceField;
        public InitializationConfiguration() {
            this.initializationSequenceField = new ObservableCollection<InitializationConfigurationModule>();
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Module", IsNullable=false)]
        public ObservableCollection<InitializationConfigurationModule> InitializationSequence {
            get {
                return this.initializationSequenceField;
            }
            set {
                if ((this.initializationSequenceField != null)) {
                    if ((this.initializationSequenceField.Equals(value) != true)) {
                        this.initializationSequenceField = value;
                        this.OnPropertyChanged("InitializationSequence");
                    }
                }
                else {
                    this.initializationSequenceField = value;
                    this.OnPropertyChanged("InitializationSequence");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InitializationConfigurationModule : EntityBase<InitializationConfigurationModule> {
        private string displayNameField;
        private string assemblyNameField;
        private string userNameField;
        private string passwordField;
        private string computerNameField;
        private int initializationPriorityField;
        private int exitPriorityField;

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
        public string AssemblyName {
            get {
                return this.assemblyNameField;
            }
            set {
                if ((this.assemblyNameField != null)) {
                    if ((this.assemblyNameField.Equals(value) != true)) {
                        this.assemblyNameField = value;
                        this.OnPropertyChanged("AssemblyName");
                    }
                }
                else {
                    this.assemblyNameField = value;
                    this.OnPropertyChanged("AssemblyName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                if ((this.userNameField != null)) {
                    if ((this.userNameField.Equals(value) != true)) {
                        this.userNameField = value;
                        this.OnPropertyChanged("UserName");
                    }
                }
                else {
                    this.userNameField = value;
                    this.OnPropertyChanged("UserName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                if ((this.passwordField != null)) {
                    if ((this.passwordField.Equals(value) != true)) {
                        this.passwordField = value;
                        this.OnPropertyChanged("Password");
                    }
                }
                else {
                    this.passwordField = value;
                    this.OnPropertyChanged("Password");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ComputerName {
            get {
                return this.computerNameField;
            }
            set {
                if ((this.computerNameField != null)) {
                    if ((this.computerNameField.Equals(value) != true)) {
                        this.computerNameField = value;
                        this.OnPropertyChanged("ComputerName");
                    }
                }
                else {
                    this.computerNameField = value;
                    this.OnPropertyChanged("ComputerName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int InitializationPriority {
            get {
                return this.initializationPriorityField;
            }
            set {
                if ((this.initializationPriorityField.Equals(value) != true)) {
                    this.initializationPriorityField = value;
                    this.OnPropertyChanged("InitializationPriority");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ExitPriority {
            get {
                return this.exitPriorityField;
            }
            set {
                if ((this.exitPriorityField.Equals(value) != true)) {
                    this.exitPriorityField = value;
                    this.OnPropertyChanged("ExitPriority");
                }
            }
        }
    }
}
