namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LanguageConfiguration : EntityBase<LanguageConfiguration> {
        private ObservableCollection<LanguageConfigurationLanguage> languageField;
        public LanguageConfiguration() {
            this.languageField = new ObservableCollection<LanguageConfigurationLanguage>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Language", Order=0)]
        public ObservableCollection<LanguageConfigurationLanguage> Language {
            get {
                return this.languageField;
            }
            set {
                if ((this.languageField != null)) {
                    if ((this.languageField.Equals(value) != true)) {
                        this.languageField = value;
                        this.OnPropertyChanged("Language");
                    }
                }
                else {
                    this.languageField = value;
                    this.OnPropertyChanged("Language");
                }
            }
        }
    }
}
