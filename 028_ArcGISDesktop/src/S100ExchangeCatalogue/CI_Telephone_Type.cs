namespace S100ExchangeCatalogue
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    [System.Xml.Serialization.XmlRootAttribute("CI_Telephone", Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0", IsNullable=false)]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(S100_Phone_Type))]
    public partial class CI_Telephone_Type : AbstractObject_Type {
        
        private CharacterString_PropertyType numberField;
        
        private CI_TelephoneTypeCode_PropertyType numberTypeField;
        
        /// <remarks/>
        public CharacterString_PropertyType number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
                RaisePropertyChanged("number");
            }
        }
        
        /// <remarks/>
        public CI_TelephoneTypeCode_PropertyType numberType {
            get {
                return this.numberTypeField;
            }
            set {
                this.numberTypeField = value;
                RaisePropertyChanged("numberType");
            }
        }
    }
}
