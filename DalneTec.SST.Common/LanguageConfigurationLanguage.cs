namespace DalneTec.SST.Common {
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LanguageConfigurationLanguage : EntityBase<LanguageConfigurationLanguage> {
        private string nameField;
        private string cultureField;
        private bool isAvailableField;
        private bool isSelectedField;
        private string imagePathField;
        private string xLIFFPathField;
        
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
        public string Culture {
            get {
                return this.cultureField;
            }
            set {
                if ((this.cultureField != null)) {
                    if ((this.cultureField.Equals(value) != true)) {
                        this.cultureField = value;
                        this.OnPropertyChanged("Culture");
                    }
                }
                else {
                    this.cultureField = value;
                    this.OnPropertyChanged("Culture");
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
        public bool IsSelected {
            get {
                return this.isSelectedField;
            }
            set {
                if ((this.isSelectedField.Equals(value) != true)) {
                    this.isSelectedField = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ImagePath {
            get {
                return this.imagePathField;
            }
            set {
                if ((this.imagePathField != null)) {
                    if ((this.imagePathField.Equals(value) != true)) {
                        this.imagePathField = value;
                        this.OnPropertyChanged("ImagePath");
                    }
                }
                else {
                    this.imagePathField = value;
                    this.OnPropertyChanged("ImagePath");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string XLIFFPath {
            get {
                return this.xLIFFPathField;
            }
            set {
                if ((this.xLIFFPathField != null)) {
                    if ((this.xLIFFPathField.Equals(value) != true)) {
                        this.xLIFFPathField = value;
                        this.OnPropertyChanged("XLIFFPath");
                    }
                }
                else {
                    this.xLIFFPathField = value;
                    this.OnPropertyChanged("XLIFFPath");
                }
            }
        }
    }
}
