namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ControlSettingsConfiguration : EntityBase<ControlSettingsConfiguration> {
        private ObservableCollection<ControlSettingsCategoryType> controlSettingsCategoryField;
        public ControlSettingsConfiguration() {
            this.controlSettingsCategoryField = new ObservableCollection<ControlSettingsCategoryType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("ControlSettingsCategory")]
        public ObservableCollection<ControlSettingsCategoryType> ControlSettingsCategory {
            get {
                return this.controlSettingsCategoryField;
            }
            set {
                if ((this.controlSettingsCategoryField != null)) {
                    if ((this.controlSettingsCategoryField.Equals(value) != true)) {
                        this.controlSettingsCategoryField = value;
                        this.OnPropertyChanged("ControlSettingsCategory");
                    }
                }
                else {
                    this.controlSettingsCategoryField = value;
                    this.OnPropertyChanged("ControlSettingsCategory");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ControlSettingsCategoryType : EntityBase<ControlSettingsCategoryType> {
        private ObservableCollection<ControlSettingType> controlSettingField;
        public ControlSettingsCategoryType() {
            this.controlSettingField = new ObservableCollection<ControlSettingType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("ControlSetting")]
        public ObservableCollection<ControlSettingType> ControlSetting {
            get {
                return this.controlSettingField;
            }
            set {
                if ((this.controlSettingField != null)) {
                    if ((this.controlSettingField.Equals(value) != true)) {
                        this.controlSettingField = value;
                        this.OnPropertyChanged("ControlSetting");
                    }
                }
                else {
                    this.controlSettingField = value;
                    this.OnPropertyChanged("ControlSetting");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ControlSettingType : EntityBase<ControlSettingType> {
        private string tagIdField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tagId {
            get {
                return this.tagIdField;
            }
            set {
                if ((this.tagIdField != null)) {
                    if ((this.tagIdField.Equals(value) != true)) {
                        this.tagIdField = value;
                        this.OnPropertyChanged("tagId");
                    }
                }
                else {
                    this.tagIdField = value;
                    this.OnPropertyChanged("tagId");
                }
            }
        }
    }
}
