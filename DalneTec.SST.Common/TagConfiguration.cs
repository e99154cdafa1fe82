namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TagConfiguration : EntityBase<TagConfiguration> {
        private string deviceNameField;
        private ObservableCollection<TagType> tagField;
        public TagConfiguration() {
            this.tagField = new ObservableCollection<TagType>();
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

        [System.Xml.Serialization.XmlElementAttribute("Tag")]
        public ObservableCollection<TagType> Tag {
            get {
                return this.tagField;
            }
            set {
                if ((this.tagField != null)) {
                    if ((this.tagField.Equals(value) != true)) {
                        this.tagField = value;
                        this.OnPropertyChanged("Tag");
                    }
                }
                else {
                    this.tagField = value;
                    this.OnPropertyChanged("Tag");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TagType : EntityBase<TagType> {
        private string idField;
        private string tagNameField;
        private string tagNameAliasField;
        private TagStatusType statusField;
        private bool isSelectField;
        private bool loggingVisibleField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                if ((this.idField != null)) {
                    if ((this.idField.Equals(value) != true)) {
                        this.idField = value;
                        this.OnPropertyChanged("Id");
                    }
                }
                else {
                    this.idField = value;
                    this.OnPropertyChanged("Id");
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
        public string TagNameAlias {
            get {
                return this.tagNameAliasField;
            }
            set {
                if ((this.tagNameAliasField != null)) {
                    if ((this.tagNameAliasField.Equals(value) != true)) {
                        this.tagNameAliasField = value;
                        this.OnPropertyChanged("TagNameAlias");
                    }
                }
                else {
                    this.tagNameAliasField = value;
                    this.OnPropertyChanged("TagNameAlias");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TagStatusType Status {
            get {
                return this.statusField;
            }
            set {
                if ((this.statusField.Equals(value) != true)) {
                    this.statusField = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsSelect {
            get {
                return this.isSelectField;
            }
            set {
                if ((this.isSelectField.Equals(value) != true)) {
                    this.isSelectField = value;
                    this.OnPropertyChanged("IsSelect");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool LoggingVisible {
            get {
                return this.loggingVisibleField;
            }
            set {
                if ((this.loggingVisibleField.Equals(value) != true)) {
                    this.loggingVisibleField = value;
                    this.OnPropertyChanged("LoggingVisible");
                }
            }
        }
    }
}
