namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlRootAttribute("PersistenceConfiguration", Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PersistenceConfigurationType : EntityBase<PersistenceConfigurationType> {
        private ObservableCollection<PersistenceSettingType> persistennceSettingField;
        public PersistenceConfigurationType() {
            this.persistennceSettingField = new ObservableCollection<PersistenceSettingType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("PersistennceSetting")]
        public ObservableCollection<PersistenceSettingType> PersistennceSetting {
            get {
                return this.persistennceSettingField;
            }
            set {
                if ((this.persistennceSettingField != null)) {
                    if ((this.persistennceSettingField.Equals(value) != true)) {
                        this.persistennceSettingField = value;
                        this.OnPropertyChanged("PersistennceSetting");
                    }
                }
                else {
                    this.persistennceSettingField = value;
                    this.OnPropertyChanged("PersistennceSetting");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PersistenceSettingType : EntityBase<PersistenceSettingType> {
        private string controlNameField;
        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ControlName {
            get {
                return this.controlNameField;
            }
            set {
                if ((this.controlNameField != null)) {
                    if ((this.controlNameField.Equals(value) != true)) {
                        this.controlNameField = value;
                        this.OnPropertyChanged("ControlName");
                    }
                }
                else {
                    this.controlNameField = value;
                    this.OnPropertyChanged("ControlName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                if ((this.valueField != null)) {
                    if ((this.valueField.Equals(value) != true)) {
                        this.valueField = value;
                        this.OnPropertyChanged("Value");
                    }
                }
                else {
                    this.valueField = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }
    }
}
