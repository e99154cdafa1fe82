namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BindingInfo : EntityBase<BindingInfo> {
        private ObservableCollection<BindingInfoBinding> bindingField;
        public BindingInfo() {
            this.bindingField = new ObservableCollection<BindingInfoBinding>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Binding")]
        public ObservableCollection<BindingInfoBinding> Binding {
            get {
                return this.bindingField;
            }
            set {
                if ((this.bindingField != null)) {
                    if ((this.bindingField.Equals(value) != true)) {
                        this.bindingField = value;
                        this.OnPropertyChanged("Binding");
                    }
                }
                else {
                    this.bindingField = value;
                    this.OnPropertyChanged("Binding");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BindingInfoBinding : EntityBase<BindingInfoBinding> {
        private string idField;
        private BindingInfoBindingUIControl uIControlField;
        private BindingInfoBindingBindingSource bindingSourceField;
        public BindingInfoBinding() {
            this.uIControlField = new BindingInfoBindingUIControl();
            this.bindingSourceField = new BindingInfoBindingBindingSource();
        }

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

        [System.Xml.Serialization.XmlElementAttribute()]
        public BindingInfoBindingUIControl UIControl {
            get {
                return this.uIControlField;
            }
            set {
                if ((this.uIControlField != null)) {
                    if ((this.uIControlField.Equals(value) != true)) {
                        this.uIControlField = value;
                        this.OnPropertyChanged("UIControl");
                    }
                }
                else {
                    this.uIControlField = value;
                    this.OnPropertyChanged("UIControl");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public BindingInfoBindingBindingSource BindingSource {
            get {
                return this.bindingSourceField;
            }
            set {
                if ((this.bindingSourceField != null)) {
                    if ((this.bindingSourceField.Equals(value) != true)) {
                        this.bindingSourceField = value;
                        this.OnPropertyChanged("BindingSource");
                    }
                }
                else {
                    this.bindingSourceField = value;
                    this.OnPropertyChanged("BindingSource");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BindingInfoBindingUIControl : EntityBase<BindingInfoBindingUIControl> {
        private string typeField;
        private string fieldField;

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
        public string Field {
            get {
                return this.fieldField;
            }
            set {
                if ((this.fieldField != null)) {
                    if ((this.fieldField.Equals(value) != true)) {
                        this.fieldField = value;
                        this.OnPropertyChanged("Field");
                    }
                }
                else {
                    this.fieldField = value;
                    this.OnPropertyChanged("Field");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BindingInfoBindingBindingSource : EntityBase<BindingInfoBindingBindingSource> {
        private string propertyNameField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyName {
            get {
                return this.propertyNameField;
            }
            set {
                if ((this.propertyNameField != null)) {
                    if ((this.propertyNameField.Equals(value) != true)) {
                        this.propertyNameField = value;
                        this.OnPropertyChanged("PropertyName");
                    }
                }
                else {
                    this.propertyNameField = value;
                    this.OnPropertyChanged("PropertyName");
                }
            }
        }
    }
}
