namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UserAccessConfiguration : EntityBase<UserAccessConfiguration> {
        private ObservableCollection<UserType> userField;
        public UserAccessConfiguration() {
            this.userField = new ObservableCollection<UserType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("User")]
        public ObservableCollection<UserType> User {
            get {
                return this.userField;
            }
            set {
                if ((this.userField != null)) {
                    if ((this.userField.Equals(value) != true)) {
                        this.userField = value;
                        this.OnPropertyChanged("User");
                    }
                }
                else {
                    this.userField = value;
                    this.OnPropertyChanged("User");
                }
            }
        }
    }
}
