namespace S100ExchangeCatalogue
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    [System.Xml.Serialization.XmlRootAttribute("CI_Contact", Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0", IsNullable=false)]
    public partial class CI_Contact_Type : AbstractObject_Type {
        
        private CI_Telephone_PropertyType[] phoneField;
        
        private CI_Address_PropertyType[] addressField;
        
        private CI_OnlineResource_PropertyType[] onlineResourceField;
        
        private CharacterString_PropertyType[] hoursOfServiceField;
        
        private CharacterString_PropertyType contactInstructionsField;
        
        private CharacterString_PropertyType contactTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("phone")]
        public CI_Telephone_PropertyType[] phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
                RaisePropertyChanged("phone");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("address")]
        public CI_Address_PropertyType[] address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
                RaisePropertyChanged("address");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("onlineResource")]
        public CI_OnlineResource_PropertyType[] onlineResource {
            get {
                return this.onlineResourceField;
            }
            set {
                this.onlineResourceField = value;
                RaisePropertyChanged("onlineResource");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("hoursOfService")]
        public CharacterString_PropertyType[] hoursOfService {
            get {
                return this.hoursOfServiceField;
            }
            set {
                this.hoursOfServiceField = value;
                RaisePropertyChanged("hoursOfService");
            }
        }
        
        /// <remarks/>
        public CharacterString_PropertyType contactInstructions {
            get {
                return this.contactInstructionsField;
            }
            set {
                this.contactInstructionsField = value;
                RaisePropertyChanged("contactInstructions");
            }
        }

        /// <remarks/>
        public CharacterString_PropertyType contactType {
            get {
                return this.contactTypeField;
            }
            set {
                this.contactTypeField = value;
                RaisePropertyChanged("contactType");
            }
        }
    }
}
