namespace DalneTec.SST.Common {
    using System;
    using System.Xml.Serialization;
    using System.Collections.ObjectModel;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EventHandlerInfo : EntityBase<EventHandlerInfo> {
        private ObservableCollection<EventHandlerInfoControl> controlField;
        public EventHandlerInfo() {
            this.controlField = new ObservableCollection<EventHandlerInfoControl>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Control")]
        public ObservableCollection<EventHandlerInfoControl> Control {
            get {
                return this.controlField;
            }
            set {
                if ((this.controlField != null)) {
                    if ((this.controlField.Equals(value) != true)) {
                        this.controlField = value;
                        this.OnPropertyChanged("Control");
                    }
                }
                else {
                    this.controlField = value;
                    this.OnPropertyChanged("Control");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EventHandlerInfoControl : EntityBase<EventHandlerInfoControl> {
        private string controlIdField;
        private string typeField;
        private ObservableCollection<EventHandlerInfoControlEventActionMap> eventActionMapField;
        public EventHandlerInfoControl() {
            this.eventActionMapField = new ObservableCollection<EventHandlerInfoControlEventActionMap>();
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ControlId {
            get {
                return this.controlIdField;
            }
            set {
                if ((this.controlIdField != null)) {
                    if ((this.controlIdField.Equals(value) != true)) {
                        this.controlIdField = value;
                        this.OnPropertyChanged("ControlId");
                    }
                }
                else {
                    this.controlIdField = value;
                    this.OnPropertyChanged("ControlId");
                }
            }
        }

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

        [System.Xml.Serialization.XmlElementAttribute("EventActionMap")]
        public ObservableCollection<EventHandlerInfoControlEventActionMap> EventActionMap {
            get {
                return this.eventActionMapField;
            }
            set {
                if ((this.eventActionMapField != null)) {
                    if ((this.eventActionMapField.Equals(value) != true)) {
                        this.eventActionMapField = value;
                        this.OnPropertyChanged("EventActionMap");
                    }
                }
                else {
                    this.eventActionMapField = value;
                    this.OnPropertyChanged("EventActionMap");
                }
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18034")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EventHandlerInfoControlEventActionMap : EntityBase<EventHandlerInfoControlEventActionMap> {
        private string eventField;
        private string actionField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Event {
            get {
                return this.eventField;
            }
            set {
                if ((this.eventField != null)) {
                    if ((this.eventField.Equals(value) != true)) {
                        this.eventField = value;
                        this.OnPropertyChanged("Event");
                    }
                }
                else {
                    this.eventField = value;
                    this.OnPropertyChanged("Event");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Action {
            get {
                return this.actionField;
            }
            set {
                if ((this.actionField != null)) {
                    if ((this.actionField.Equals(value) != true)) {
                        this.actionField = value;
                        this.OnPropertyChanged("Action");
                    }
                }
                else {
                    this.actionField = value;
                    this.OnPropertyChanged("Action");
                }
            }
        }
    }
}
