namespace S100ExchangeCatalogue
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    [System.Xml.Serialization.XmlRootAttribute("CI_OnlineResource", Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0", IsNullable=false)]
    public partial class CI_OnlineResource_Type : Abstract_OnlineResource_Type {
        
        private CharacterString_PropertyType linkageField;
        
        private CharacterString_PropertyType protocolField;
        
        private CharacterString_PropertyType applicationProfileField;
        
        private CharacterString_PropertyType nameField;
        
        private CharacterString_PropertyType descriptionField;
        
        private CI_OnLineFunctionCode_PropertyType functionField;
        
        private CharacterString_PropertyType protocolRequestField;
        
        /// <remarks/>
        public CharacterString_PropertyType linkage {
            get {
                return this.linkageField;
            }
            set {
                this.linkageField = value;
                RaisePropertyChanged("linkage");
            }
        }
        
        /// <remarks/>
        public CharacterString_PropertyType protocol {
            get {
                return this.protocolField;
            }
            set {
                this.protocolField = value;
                RaisePropertyChanged("protocol");
            }
        }
        
        /// <remarks/>
        public CharacterString_PropertyType applicationProfile {
            get {
                return this.applicationProfileField;
            }
            set {
                this.applicationProfileField = value;
                RaisePropertyChanged("applicationProfile");
            }
        }
        
        /// <remarks/>
        public CharacterString_PropertyType name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                RaisePropertyChanged("name");
            }
        }
        
        /// <remarks/>
        public CharacterString_PropertyType description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                RaisePropertyChanged("description");
            }
        }
        
        /// <remarks/>
        public CI_OnLineFunctionCode_PropertyType function {
            get {
                return this.functionField;
            }
            set {
                this.functionField = value;
                RaisePropertyChanged("function");
            }
        }
        
        /// <remarks/>
        public CharacterString_PropertyType protocolRequest {
            get {
                return this.protocolRequestField;
            }
            set {
                this.protocolRequestField = value;
                RaisePropertyChanged("protocolRequest");
            }
        }
    }
}
