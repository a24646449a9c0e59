namespace S100ExchangeCatalogue
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public partial class S100_Phone_Type : CI_Telephone_Type {
        
        private string isoTypeField;

        public S100_Phone_Type() {
            this.isoTypeField = "cit:CI_Telephone";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string isoType {
            get {
                return this.isoTypeField;
            }
            set {
                this.isoTypeField = value;
                RaisePropertyChanged("isoType");
            }
        }
    }
}
