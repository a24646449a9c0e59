namespace S100ExchangeCatalogue
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CI_Organisation_Type))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CI_Individual_Type))]
    public abstract partial class AbstractCI_Party_Type : AbstractObject_Type {
        
        private CharacterString_PropertyType nameField;
        
        private CI_Contact_PropertyType[] contactInfoField;
        
        private MD_Identifier_PropertyType[] partyIdentifierField;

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
        [System.Xml.Serialization.XmlElementAttribute("contactInfo")]
        public CI_Contact_PropertyType[] contactInfo {
            get {
                return this.contactInfoField;
            }
            set {
                this.contactInfoField = value;
                RaisePropertyChanged("contactInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("partyIdentifier")]
        public MD_Identifier_PropertyType[] partyIdentifier {
            get {
                return this.partyIdentifierField;
            }
            set {
                this.partyIdentifierField = value;
                RaisePropertyChanged("partyIdentifier");
            }
        }
    }
}
