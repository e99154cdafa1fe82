namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApplicationUsageConfiguration : EntityBase<ApplicationUsageConfiguration> {
        private ObservableCollection<SSTApplicationUsageDataType> applicationUsageDataField;
        public ApplicationUsageConfiguration() {
            this.applicationUsageDataField = new ObservableCollection<SSTApplicationUsageDataType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("ApplicationUsageData")]
        public ObservableCollection<SSTApplicationUsageDataType> ApplicationUsageData {
            get {
                return this.applicationUsageDataField;
            }
            set {
                if ((this.applicationUsageDataField != null)) {
                    if ((this.applicationUsageDataField.Equals(value) != true)) {
                        this.applicationUsageDataField = value;
                        this.OnPropertyChanged("ApplicationUsageData");
                    }
                }
                else {
                    this.applicationUsageDataField = value;
                    this.OnPropertyChanged("ApplicationUsageData");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SSTApplicationUsageDataType : EntityBase<SSTApplicationUsageDataType> {
        private string applicationNameField;
        private System.DateTime firstUsageDateField;
        private int noOfHoursRunField;
        private bool isTrialExpiredField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ApplicationName {
            get {
                return this.applicationNameField;
            }
            set {
                if ((this.applicationNameField != null)) {
                    if ((this.applicationNameField.Equals(value) != true)) {
                        this.applicationNameField = value;
                        this.OnPropertyChanged("ApplicationName");
                    }
                }
                else {
                    this.applicationNameField = value;
                    this.OnPropertyChanged("ApplicationName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime FirstUsageDate {
            get {
                return this.firstUsageDateField;
            }
            set {
                if ((this.firstUsageDateField.Equals(value) != true)) {
                    this.firstUsageDateField = value;
                    this.OnPropertyChanged("FirstUsageDate");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NoOfHoursRun {
            get {
                return this.noOfHoursRunField;
            }
            set {
                if ((this.noOfHoursRunField.Equals(value) != true)) {
                    this.noOfHoursRunField = value;
                    this.OnPropertyChanged("NoOfHoursRun");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsTrialExpired {
            get {
                return this.isTrialExpiredField;
            }
            set {
                if ((this.isTrialExpiredField.Equals(value) != true)) {
                    this.isTrialExpiredField = value;
                    this.OnPropertyChanged("IsTrialExpired");
                }
            }
        }
    }
}
