namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LicenseConfiguration : EntityBase<LicenseConfiguration> {
        private string activationCodeField;
        private string licenseCodeField;
        private int machineCodeField;
        private string emailField;
        private string firstNameField;
        private string lastNameField;
        private string organisationField;
        private string titleField;
        private string productDescriptionField;
        private string productVersionField;
        private bool sendMeInfoField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ActivationCode {
            get {
                return this.activationCodeField;
            }
            set {
                if ((this.activationCodeField != null)) {
                    if ((this.activationCodeField.Equals(value) != true)) {
                        this.activationCodeField = value;
                        this.OnPropertyChanged("ActivationCode");
                    }
                }
                else {
                    this.activationCodeField = value;
                    this.OnPropertyChanged("ActivationCode");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LicenseCode {
            get {
                return this.licenseCodeField;
            }
            set {
                if ((this.licenseCodeField != null)) {
                    if ((this.licenseCodeField.Equals(value) != true)) {
                        this.licenseCodeField = value;
                        this.OnPropertyChanged("LicenseCode");
                    }
                }
                else {
                    this.licenseCodeField = value;
                    this.OnPropertyChanged("LicenseCode");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MachineCode {
            get {
                return this.machineCodeField;
            }
            set {
                if ((this.machineCodeField.Equals(value) != true)) {
                    this.machineCodeField = value;
                    this.OnPropertyChanged("MachineCode");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Email {
            get {
                return this.emailField;
            }
            set {
                if ((this.emailField != null)) {
                    if ((this.emailField.Equals(value) != true)) {
                        this.emailField = value;
                        this.OnPropertyChanged("Email");
                    }
                }
                else {
                    this.emailField = value;
                    this.OnPropertyChanged("Email");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                if ((this.firstNameField != null)) {
                    if ((this.firstNameField.Equals(value) != true)) {
                        this.firstNameField = value;
                        this.OnPropertyChanged("FirstName");
                    }
                }
                else {
                    this.firstNameField = value;
                    this.OnPropertyChanged("FirstName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                if ((this.lastNameField != null)) {
                    if ((this.lastNameField.Equals(value) != true)) {
                        this.lastNameField = value;
                        this.OnPropertyChanged("LastName");
                    }
                }
                else {
                    this.lastNameField = value;
                    this.OnPropertyChanged("LastName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Organisation {
            get {
                return this.organisationField;
            }
            set {
                if ((this.organisationField != null)) {
                    if ((this.organisationField.Equals(value) != true)) {
                        this.organisationField = value;
                        this.OnPropertyChanged("Organisation");
                    }
                }
                else {
                    this.organisationField = value;
                    this.OnPropertyChanged("Organisation");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Title {
            get {
                return this.titleField;
            }
            set {
                if ((this.titleField != null)) {
                    if ((this.titleField.Equals(value) != true)) {
                        this.titleField = value;
                        this.OnPropertyChanged("Title");
                    }
                }
                else {
                    this.titleField = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductDescription {
            get {
                return this.productDescriptionField;
            }
            set {
                if ((this.productDescriptionField != null)) {
                    if ((this.productDescriptionField.Equals(value) != true)) {
                        this.productDescriptionField = value;
                        this.OnPropertyChanged("ProductDescription");
                    }
                }
                else {
                    this.productDescriptionField = value;
                    this.OnPropertyChanged("ProductDescription");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductVersion {
            get {
                return this.productVersionField;
            }
            set {
                if ((this.productVersionField != null)) {
                    if ((this.productVersionField.Equals(value) != true)) {
                        this.productVersionField = value;
                        this.OnPropertyChanged("ProductVersion");
                    }
                }
                else {
                    this.productVersionField = value;
                    this.OnPropertyChanged("ProductVersion");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool SendMeInfo {
            get {
                return this.sendMeInfoField;
            }
            set {
                if ((this.sendMeInfoField.Equals(value) != true)) {
                    this.sendMeInfoField = value;
                    this.OnPropertyChanged("SendMeInfo");
                }
            }
        }
    }
}
