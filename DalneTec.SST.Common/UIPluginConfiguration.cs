namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UIPluginConfiguration : EntityBase<UIPluginConfiguration> {
        private string pathField;
        private ObservableCollection<UIPluginConfigurationPlugin> pluginField;
        public UIPluginConfiguration() {
            this.pluginField = new ObservableCollection<UIPluginConfigurationPlugin>();
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string path {
            get {
                return this.pathField;
            }
            set {
                if ((this.pathField != null)) {
                    if ((this.pathField.Equals(value) != true)) {
                        this.pathField = value;
                        this.OnPropertyChanged("path");
                    }
                }
                else {
                    this.pathField = value;
                    this.OnPropertyChanged("path");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Plugin")]
        public ObservableCollection<UIPluginConfigurationPlugin> Plugin {
            get {
                return this.pluginField;
            }
            set {
                if ((this.pluginField != null)) {
                    if ((this.pluginField.Equals(value) != true)) {
                        this.pluginField = value;
                        this.OnPropertyChanged("Plugin");
                    }
                }
                else {
                    this.pluginField = value;
                    this.OnPropertyChanged("Plugin");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UIPluginConfigurationPlugin : EntityBase<UIPluginConfigurationPlugin> {
        private string assemblyNameField;
        private string classNameField;
        private string displayNameField;
        private string bindedPropertyField;
        private bool isReplacableField;
        private double widthField;
        private double heightField;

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
        public string ClassName {
            get {
                return this.classNameField;
            }
            set {
                if ((this.classNameField != null)) {
                    if ((this.classNameField.Equals(value) != true)) {
                        this.classNameField = value;
                        this.OnPropertyChanged("ClassName");
                    }
                }
                else {
                    this.classNameField = value;
                    this.OnPropertyChanged("ClassName");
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
        public string BindedProperty {
            get {
                return this.bindedPropertyField;
            }
            set {
                if ((this.bindedPropertyField != null)) {
                    if ((this.bindedPropertyField.Equals(value) != true)) {
                        this.bindedPropertyField = value;
                        this.OnPropertyChanged("BindedProperty");
                    }
                }
                else {
                    this.bindedPropertyField = value;
                    this.OnPropertyChanged("BindedProperty");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsReplacable {
            get {
                return this.isReplacableField;
            }
            set {
                if ((this.isReplacableField.Equals(value) != true)) {
                    this.isReplacableField = value;
                    this.OnPropertyChanged("IsReplacable");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Width {
            get {
                return this.widthField;
            }
            set {
                if ((this.widthField.Equals(value) != true)) {
                    this.widthField = value;
                    this.OnPropertyChanged("Width");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Height {
            get {
                return this.heightField;
            }
            set {
                if ((this.heightField.Equals(value) != true)) {
                    this.heightField = value;
                    this.OnPropertyChanged("Height");
                }
            }
        }
    }
}
