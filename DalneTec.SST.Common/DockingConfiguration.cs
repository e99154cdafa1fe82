namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DockingConfiguration : EntityBase<DockingConfiguration> {
        private ObservableCollection<DockType> dockField;
        public DockingConfiguration() {
            this.dockField = new ObservableCollection<DockType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Dock")]
        public ObservableCollection<DockType> Dock {
            get {
                return this.dockField;
            }
            set {
                if ((this.dockField != null)) {
                    if ((this.dockField.Equals(value) != true)) {
                        this.dockField = value;
                        this.OnPropertyChanged("Dock");
                    }
                }
                else {
                    this.dockField = value;
                    this.OnPropertyChanged("Dock");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DockType : EntityBase<DockType> {
        private string parentWindowNameField;
        private string layoutField;
        private double parentWindowWidthField;
        private double parentWindowHeightField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ParentWindowName {
            get {
                return this.parentWindowNameField;
            }
            set {
                if ((this.parentWindowNameField != null)) {
                    if ((this.parentWindowNameField.Equals(value) != true)) {
                        this.parentWindowNameField = value;
                        this.OnPropertyChanged("ParentWindowName");
                    }
                }
                else {
                    this.parentWindowNameField = value;
                    this.OnPropertyChanged("ParentWindowName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Layout {
            get {
                return this.layoutField;
            }
            set {
                if ((this.layoutField != null)) {
                    if ((this.layoutField.Equals(value) != true)) {
                        this.layoutField = value;
                        this.OnPropertyChanged("Layout");
                    }
                }
                else {
                    this.layoutField = value;
                    this.OnPropertyChanged("Layout");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ParentWindowWidth {
            get {
                return this.parentWindowWidthField;
            }
            set {
                if ((this.parentWindowWidthField.Equals(value) != true)) {
                    this.parentWindowWidthField = value;
                    this.OnPropertyChanged("ParentWindowWidth");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ParentWindowHeight {
            get {
                return this.parentWindowHeightField;
            }
            set {
                if ((this.parentWindowHeightField.Equals(value) != true)) {
                    this.parentWindowHeightField = value;
                    this.OnPropertyChanged("ParentWindowHeight");
                }
            }
        }
    }
}
