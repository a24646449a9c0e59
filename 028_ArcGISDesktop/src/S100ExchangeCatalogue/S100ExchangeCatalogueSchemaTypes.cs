// The ISO 19115-3 / ISO 19139 metadata types and the S-100 exchange catalogue types that the generated
// classes of this folder name: their elements and attributes as the schemas give them.
namespace S100ExchangeCatalogue
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
    public abstract class AbstractObject_Type : object, System.ComponentModel.INotifyPropertyChanged {
        private string idField;
        private string uuidField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get { return this.idField; }
            set { this.idField = value; this.RaisePropertyChanged("id"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uuid {
            get { return this.uuidField; }
            set { this.uuidField = value; this.RaisePropertyChanged("uuid"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
    public class CodeListValue_Type : object, System.ComponentModel.INotifyPropertyChanged {
        private string codeListField;
        private string codeListValueField;
        private string codeSpaceField;
        private string ValueField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
        public string codeList {
            get { return this.codeListField; }
            set { this.codeListField = value; this.RaisePropertyChanged("codeList"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string codeListValue {
            get { return this.codeListValueField; }
            set { this.codeListValueField = value; this.RaisePropertyChanged("codeListValue"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string codeSpace {
            get { return this.codeSpaceField; }
            set { this.codeSpaceField = value; this.RaisePropertyChanged("codeSpace"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get { return this.ValueField; }
            set { this.ValueField = value; this.RaisePropertyChanged("Value"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
    public class DateTime_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private System.DateTime DateTimeField;
        private string nilReasonField;
        /// <remarks/>
        public System.DateTime DateTime {
            get { return this.DateTimeField; }
            set { this.DateTimeField = value; this.RaisePropertyChanged("DateTime"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
    public class Date_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private string DateField;
        private string nilReasonField;
        /// <remarks/>
        public string Date {
            get { return this.DateField; }
            set { this.DateField = value; this.RaisePropertyChanged("Date"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/lan/1.0")]
    public class PT_FreeText_PropertyType : CharacterString_PropertyType {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0")]
    public abstract class Abstract_OnlineResource_Type : AbstractObject_Type {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Organisation_Type : AbstractCI_Party_Type {
        private MD_BrowseGraphic_PropertyType[] logoField;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("logo")]
        public MD_BrowseGraphic_PropertyType[] logo {
            get { return this.logoField; }
            set { this.logoField = value; this.RaisePropertyChanged("logo"); }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Individual_Type : AbstractCI_Party_Type {
        private CharacterString_PropertyType positionNameField;
        /// <remarks/>
        public CharacterString_PropertyType positionName {
            get { return this.positionNameField; }
            set { this.positionNameField = value; this.RaisePropertyChanged("positionName"); }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class AbstractCI_Party_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private AbstractCI_Party_Type AbstractCI_PartyField;
        private string nilReasonField;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CI_Individual", typeof(CI_Individual_Type))]
        [System.Xml.Serialization.XmlElementAttribute("CI_Organisation", typeof(CI_Organisation_Type))]
        public AbstractCI_Party_Type AbstractCI_Party {
            get { return this.AbstractCI_PartyField; }
            set { this.AbstractCI_PartyField = value; this.RaisePropertyChanged("AbstractCI_Party"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Contact_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CI_Contact_Type CI_ContactField;
        private string nilReasonField;
        /// <remarks/>
        public CI_Contact_Type CI_Contact {
            get { return this.CI_ContactField; }
            set { this.CI_ContactField = value; this.RaisePropertyChanged("CI_Contact"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Telephone_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CI_Telephone_Type CI_TelephoneField;
        private string nilReasonField;
        /// <remarks/>
        public CI_Telephone_Type CI_Telephone {
            get { return this.CI_TelephoneField; }
            set { this.CI_TelephoneField = value; this.RaisePropertyChanged("CI_Telephone"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Address_Type : AbstractObject_Type {
        private CharacterString_PropertyType[] deliveryPointField;
        private CharacterString_PropertyType cityField;
        private CharacterString_PropertyType administrativeAreaField;
        private CharacterString_PropertyType postalCodeField;
        private CharacterString_PropertyType countryField;
        private CharacterString_PropertyType[] electronicMailAddressField;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("deliveryPoint")]
        public CharacterString_PropertyType[] deliveryPoint {
            get { return this.deliveryPointField; }
            set { this.deliveryPointField = value; this.RaisePropertyChanged("deliveryPoint"); }
        }
        /// <remarks/>
        public CharacterString_PropertyType city {
            get { return this.cityField; }
            set { this.cityField = value; this.RaisePropertyChanged("city"); }
        }
        /// <remarks/>
        public CharacterString_PropertyType administrativeArea {
            get { return this.administrativeAreaField; }
            set { this.administrativeAreaField = value; this.RaisePropertyChanged("administrativeArea"); }
        }
        /// <remarks/>
        public CharacterString_PropertyType postalCode {
            get { return this.postalCodeField; }
            set { this.postalCodeField = value; this.RaisePropertyChanged("postalCode"); }
        }
        /// <remarks/>
        public CharacterString_PropertyType country {
            get { return this.countryField; }
            set { this.countryField = value; this.RaisePropertyChanged("country"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("electronicMailAddress")]
        public CharacterString_PropertyType[] electronicMailAddress {
            get { return this.electronicMailAddressField; }
            set { this.electronicMailAddressField = value; this.RaisePropertyChanged("electronicMailAddress"); }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Address_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CI_Address_Type CI_AddressField;
        private string nilReasonField;
        /// <remarks/>
        public CI_Address_Type CI_Address {
            get { return this.CI_AddressField; }
            set { this.CI_AddressField = value; this.RaisePropertyChanged("CI_Address"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_OnlineResource_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CI_OnlineResource_Type CI_OnlineResourceField;
        private string nilReasonField;
        /// <remarks/>
        public CI_OnlineResource_Type CI_OnlineResource {
            get { return this.CI_OnlineResourceField; }
            set { this.CI_OnlineResourceField = value; this.RaisePropertyChanged("CI_OnlineResource"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_OnLineFunctionCode_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CodeListValue_Type CI_OnLineFunctionCodeField;
        private string nilReasonField;
        /// <remarks/>
        public CodeListValue_Type CI_OnLineFunctionCode {
            get { return this.CI_OnLineFunctionCodeField; }
            set { this.CI_OnLineFunctionCodeField = value; this.RaisePropertyChanged("CI_OnLineFunctionCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_TelephoneTypeCode_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CodeListValue_Type CI_TelephoneTypeCodeField;
        private string nilReasonField;
        /// <remarks/>
        public CodeListValue_Type CI_TelephoneTypeCode {
            get { return this.CI_TelephoneTypeCodeField; }
            set { this.CI_TelephoneTypeCodeField = value; this.RaisePropertyChanged("CI_TelephoneTypeCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_RoleCode_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CodeListValue_Type CI_RoleCodeField;
        private string nilReasonField;
        /// <remarks/>
        public CodeListValue_Type CI_RoleCode {
            get { return this.CI_RoleCodeField; }
            set { this.CI_RoleCodeField = value; this.RaisePropertyChanged("CI_RoleCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Responsibility_Type : AbstractObject_Type {
        private CI_RoleCode_PropertyType roleField;
        private AbstractCI_Party_PropertyType[] partyField;
        /// <remarks/>
        public CI_RoleCode_PropertyType role {
            get { return this.roleField; }
            set { this.roleField = value; this.RaisePropertyChanged("role"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("party")]
        public AbstractCI_Party_PropertyType[] party {
            get { return this.partyField; }
            set { this.partyField = value; this.RaisePropertyChanged("party"); }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Responsibility_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CI_Responsibility_Type CI_ResponsibilityField;
        private string nilReasonField;
        /// <remarks/>
        public CI_Responsibility_Type CI_Responsibility {
            get { return this.CI_ResponsibilityField; }
            set { this.CI_ResponsibilityField = value; this.RaisePropertyChanged("CI_Responsibility"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Citation_Type : Abstract_Citation_Type {
        private CharacterString_PropertyType titleField;
        private CharacterString_PropertyType editionField;
        /// <remarks/>
        public CharacterString_PropertyType title {
            get { return this.titleField; }
            set { this.titleField = value; this.RaisePropertyChanged("title"); }
        }
        /// <remarks/>
        public CharacterString_PropertyType edition {
            get { return this.editionField; }
            set { this.editionField = value; this.RaisePropertyChanged("edition"); }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Date_Type : Abstract_TypedDate_Type {
        private Date_PropertyType dateField;
        private CI_DateTypeCode_PropertyType1 dateTypeField;
        /// <remarks/>
        public Date_PropertyType date {
            get { return this.dateField; }
            set { this.dateField = value; this.RaisePropertyChanged("date"); }
        }
        /// <remarks/>
        public CI_DateTypeCode_PropertyType1 dateType {
            get { return this.dateTypeField; }
            set { this.dateTypeField = value; this.RaisePropertyChanged("dateType"); }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
    public class CI_Series_Type : AbstractObject_Type {
        private CharacterString_PropertyType nameField;
        private CharacterString_PropertyType issueIdentificationField;
        private CharacterString_PropertyType pageField;
        /// <remarks/>
        public CharacterString_PropertyType name {
            get { return this.nameField; }
            set { this.nameField = value; this.RaisePropertyChanged("name"); }
        }
        /// <remarks/>
        public CharacterString_PropertyType issueIdentification {
            get { return this.issueIdentificationField; }
            set { this.issueIdentificationField = value; this.RaisePropertyChanged("issueIdentification"); }
        }
        /// <remarks/>
        public CharacterString_PropertyType page {
            get { return this.pageField; }
            set { this.pageField = value; this.RaisePropertyChanged("page"); }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CI_DateTypeCode_PropertyType", Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0")]
    public class CI_DateTypeCode_PropertyType1 : object, System.ComponentModel.INotifyPropertyChanged {
        private CodeListValue_Type CI_DateTypeCodeField;
        private string nilReasonField;
        /// <remarks/>
        public CodeListValue_Type CI_DateTypeCode {
            get { return this.CI_DateTypeCodeField; }
            set { this.CI_DateTypeCodeField = value; this.RaisePropertyChanged("CI_DateTypeCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CI_Date_PropertyType", Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0")]
    public class CI_Date_PropertyType2 : object, System.ComponentModel.INotifyPropertyChanged {
        private CI_Date_Type1 CI_DateField;
        private string nilReasonField;
        /// <remarks/>
        public CI_Date_Type1 CI_Date {
            get { return this.CI_DateField; }
            set { this.CI_DateField = value; this.RaisePropertyChanged("CI_Date"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CI_OnlineResource_PropertyType", Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0")]
    public class CI_OnlineResource_PropertyType2 : object, System.ComponentModel.INotifyPropertyChanged {
        private CI_OnlineResource_Type CI_OnlineResourceField;
        private string nilReasonField;
        /// <remarks/>
        public CI_OnlineResource_Type CI_OnlineResource {
            get { return this.CI_OnlineResourceField; }
            set { this.CI_OnlineResourceField = value; this.RaisePropertyChanged("CI_OnlineResource"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CI_PresentationFormCode_PropertyType", Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0")]
    public class CI_PresentationFormCode_PropertyType2 : object, System.ComponentModel.INotifyPropertyChanged {
        private CodeListValue_Type CI_PresentationFormCodeField;
        private string nilReasonField;
        /// <remarks/>
        public CodeListValue_Type CI_PresentationFormCode {
            get { return this.CI_PresentationFormCodeField; }
            set { this.CI_PresentationFormCodeField = value; this.RaisePropertyChanged("CI_PresentationFormCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CI_Responsibility_PropertyType", Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0")]
    public class CI_Responsibility_PropertyType1 : object, System.ComponentModel.INotifyPropertyChanged {
        private CI_Responsibility_Type CI_ResponsibilityField;
        private string nilReasonField;
        /// <remarks/>
        public CI_Responsibility_Type CI_Responsibility {
            get { return this.CI_ResponsibilityField; }
            set { this.CI_ResponsibilityField = value; this.RaisePropertyChanged("CI_Responsibility"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CI_Series_PropertyType", Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0")]
    public class CI_Series_PropertyType2 : object, System.ComponentModel.INotifyPropertyChanged {
        private CI_Series_Type CI_SeriesField;
        private string nilReasonField;
        /// <remarks/>
        public CI_Series_Type CI_Series {
            get { return this.CI_SeriesField; }
            set { this.CI_SeriesField = value; this.RaisePropertyChanged("CI_Series"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0")]
    public class Abstract_Citation_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private Abstract_Citation_Type Abstract_CitationField;
        private string nilReasonField;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CI_Citation", typeof(CI_Citation_Type), Namespace="http://standards.iso.org/iso/19115/-3/cit/2.0")]
        [System.Xml.Serialization.XmlElementAttribute("CI_Citation", typeof(CI_Citation_Type2), Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0")]
        public Abstract_Citation_Type Abstract_Citation {
            get { return this.Abstract_CitationField; }
            set { this.Abstract_CitationField = value; this.RaisePropertyChanged("Abstract_Citation"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0")]
    public class Abstract_Responsibility_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CI_Responsibility_Type CI_ResponsibilityField;
        private string nilReasonField;
        /// <remarks/>
        public CI_Responsibility_Type CI_Responsibility {
            get { return this.CI_ResponsibilityField; }
            set { this.CI_ResponsibilityField = value; this.RaisePropertyChanged("CI_Responsibility"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0")]
    public class MD_BrowseGraphic_Type : AbstractObject_Type {
        private CharacterString_PropertyType fileNameField;
        private CharacterString_PropertyType fileDescriptionField;
        private CharacterString_PropertyType fileTypeField;
        /// <remarks/>
        public CharacterString_PropertyType fileName {
            get { return this.fileNameField; }
            set { this.fileNameField = value; this.RaisePropertyChanged("fileName"); }
        }
        /// <remarks/>
        public CharacterString_PropertyType fileDescription {
            get { return this.fileDescriptionField; }
            set { this.fileDescriptionField = value; this.RaisePropertyChanged("fileDescription"); }
        }
        /// <remarks/>
        public CharacterString_PropertyType fileType {
            get { return this.fileTypeField; }
            set { this.fileTypeField = value; this.RaisePropertyChanged("fileType"); }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0")]
    public class MD_BrowseGraphic_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private MD_BrowseGraphic_Type MD_BrowseGraphicField;
        private string nilReasonField;
        /// <remarks/>
        public MD_BrowseGraphic_Type MD_BrowseGraphic {
            get { return this.MD_BrowseGraphicField; }
            set { this.MD_BrowseGraphicField = value; this.RaisePropertyChanged("MD_BrowseGraphic"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0")]
    public class MD_Identifier_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private MD_Identifier_Type MD_IdentifierField;
        private string nilReasonField;
        /// <remarks/>
        public MD_Identifier_Type MD_Identifier {
            get { return this.MD_IdentifierField; }
            set { this.MD_IdentifierField = value; this.RaisePropertyChanged("MD_Identifier"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mco/1.0")]
    public class MD_RestrictionCode_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CodeListValue_Type MD_RestrictionCodeField;
        private string nilReasonField;
        /// <remarks/>
        public CodeListValue_Type MD_RestrictionCode {
            get { return this.MD_RestrictionCodeField; }
            set { this.MD_RestrictionCodeField = value; this.RaisePropertyChanged("MD_RestrictionCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mmi/1.0")]
    public class MD_MaintenanceFrequencyCode_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CodeListValue_Type MD_MaintenanceFrequencyCodeField;
        private string nilReasonField;
        /// <remarks/>
        public CodeListValue_Type MD_MaintenanceFrequencyCode {
            get { return this.MD_MaintenanceFrequencyCodeField; }
            set { this.MD_MaintenanceFrequencyCodeField = value; this.RaisePropertyChanged("MD_MaintenanceFrequencyCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mmi/1.0")]
    public class MD_MaintenanceInformation_Type : AbstractObject_Type {
        private MD_MaintenanceFrequencyCode_PropertyType maintenanceAndUpdateFrequencyField;
        private CharacterString_PropertyType[] maintenanceNoteField;
        /// <remarks/>
        public MD_MaintenanceFrequencyCode_PropertyType maintenanceAndUpdateFrequency {
            get { return this.maintenanceAndUpdateFrequencyField; }
            set { this.maintenanceAndUpdateFrequencyField = value; this.RaisePropertyChanged("maintenanceAndUpdateFrequency"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("maintenanceNote")]
        public CharacterString_PropertyType[] maintenanceNote {
            get { return this.maintenanceNoteField; }
            set { this.maintenanceNoteField = value; this.RaisePropertyChanged("maintenanceNote"); }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mmi/1.0")]
    public class MD_MaintenanceInformation_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private MD_MaintenanceInformation_Type MD_MaintenanceInformationField;
        private string nilReasonField;
        /// <remarks/>
        public MD_MaintenanceInformation_Type MD_MaintenanceInformation {
            get { return this.MD_MaintenanceInformationField; }
            set { this.MD_MaintenanceInformationField = value; this.RaisePropertyChanged("MD_MaintenanceInformation"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/lan/1.0")]
    public class PT_Locale_Type : AbstractObject_Type {
        private LanguageCode_PropertyType languageField;
        private CountryCode_PropertyType countryField;
        private MD_CharacterSetCode_PropertyType characterEncodingField;
        /// <remarks/>
        public LanguageCode_PropertyType language {
            get { return this.languageField; }
            set { this.languageField = value; this.RaisePropertyChanged("language"); }
        }
        /// <remarks/>
        public CountryCode_PropertyType country {
            get { return this.countryField; }
            set { this.countryField = value; this.RaisePropertyChanged("country"); }
        }
        /// <remarks/>
        public MD_CharacterSetCode_PropertyType characterEncoding {
            get { return this.characterEncodingField; }
            set { this.characterEncodingField = value; this.RaisePropertyChanged("characterEncoding"); }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/lan/1.0")]
    public class LanguageCode_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CodeListValue_Type LanguageCodeField;
        private string nilReasonField;
        /// <remarks/>
        public CodeListValue_Type LanguageCode {
            get { return this.LanguageCodeField; }
            set { this.LanguageCodeField = value; this.RaisePropertyChanged("LanguageCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/lan/1.0")]
    public class CountryCode_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CodeListValue_Type CountryCodeField;
        private string nilReasonField;
        /// <remarks/>
        public CodeListValue_Type CountryCode {
            get { return this.CountryCodeField; }
            set { this.CountryCodeField = value; this.RaisePropertyChanged("CountryCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/lan/1.0")]
    public class MD_CharacterSetCode_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CodeListValue_Type MD_CharacterSetCodeField;
        private string nilReasonField;
        /// <remarks/>
        public CodeListValue_Type MD_CharacterSetCode {
            get { return this.MD_CharacterSetCodeField; }
            set { this.MD_CharacterSetCodeField = value; this.RaisePropertyChanged("MD_CharacterSetCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CodeListValue_Type", Namespace="http://www.isotc211.org/2005/gco")]
    public class CodeListValue_Type1 : object, System.ComponentModel.INotifyPropertyChanged {
        private string codeListField;
        private string codeListValueField;
        private string codeSpaceField;
        private string ValueField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
        public string codeList {
            get { return this.codeListField; }
            set { this.codeListField = value; this.RaisePropertyChanged("codeList"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string codeListValue {
            get { return this.codeListValueField; }
            set { this.codeListValueField = value; this.RaisePropertyChanged("codeListValue"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string codeSpace {
            get { return this.codeSpaceField; }
            set { this.codeSpaceField = value; this.RaisePropertyChanged("codeSpace"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get { return this.ValueField; }
            set { this.ValueField = value; this.RaisePropertyChanged("Value"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Integer_PropertyType", Namespace="http://www.isotc211.org/2005/gco")]
    public class Integer_PropertyType1 : object, System.ComponentModel.INotifyPropertyChanged {
        private string IntegerField;
        private string nilReasonField;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.isotc211.org/2005/gco", DataType="integer")]
        public string Integer {
            get { return this.IntegerField; }
            set { this.IntegerField = value; this.RaisePropertyChanged("Integer"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml/3.2")]
    public class LengthType : object, System.ComponentModel.INotifyPropertyChanged {
        private string uomField;
        private double ValueField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
        public string uom {
            get { return this.uomField; }
            set { this.uomField = value; this.RaisePropertyChanged("uom"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public double Value {
            get { return this.ValueField; }
            set { this.ValueField = value; this.RaisePropertyChanged("Value"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="EX_Extent_Type", Namespace="http://www.isotc211.org/2005/gmd")]
    public class EX_Extent_Type1 : object, System.ComponentModel.INotifyPropertyChanged {
        private CharacterString_PropertyType descriptionField;
        private string idField;
        private string uuidField;
        /// <remarks/>
        public CharacterString_PropertyType description {
            get { return this.descriptionField; }
            set { this.descriptionField = value; this.RaisePropertyChanged("description"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get { return this.idField; }
            set { this.idField = value; this.RaisePropertyChanged("id"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uuid {
            get { return this.uuidField; }
            set { this.uuidField = value; this.RaisePropertyChanged("uuid"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.isotc211.org/2005/gmd")]
    public class MD_AggregateInformation_Type : object, System.ComponentModel.INotifyPropertyChanged {
        private DS_AssociationTypeCode_PropertyType1 associationTypeField;
        private DS_InitiativeTypeCode_PropertyType1 initiativeTypeField;
        private string idField;
        private string uuidField;
        /// <remarks/>
        public DS_AssociationTypeCode_PropertyType1 associationType {
            get { return this.associationTypeField; }
            set { this.associationTypeField = value; this.RaisePropertyChanged("associationType"); }
        }
        /// <remarks/>
        public DS_InitiativeTypeCode_PropertyType1 initiativeType {
            get { return this.initiativeTypeField; }
            set { this.initiativeTypeField = value; this.RaisePropertyChanged("initiativeType"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get { return this.idField; }
            set { this.idField = value; this.RaisePropertyChanged("id"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uuid {
            get { return this.uuidField; }
            set { this.uuidField = value; this.RaisePropertyChanged("uuid"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MD_RepresentativeFraction_Type", Namespace="http://www.isotc211.org/2005/gmd")]
    public class MD_RepresentativeFraction_Type1 : object, System.ComponentModel.INotifyPropertyChanged {
        private Integer_PropertyType1 denominatorField;
        private string idField;
        private string uuidField;
        /// <remarks/>
        public Integer_PropertyType1 denominator {
            get { return this.denominatorField; }
            set { this.denominatorField = value; this.RaisePropertyChanged("denominator"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get { return this.idField; }
            set { this.idField = value; this.RaisePropertyChanged("id"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uuid {
            get { return this.uuidField; }
            set { this.uuidField = value; this.RaisePropertyChanged("uuid"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_ExchangeCatalogueIdentifier : object, System.ComponentModel.INotifyPropertyChanged {
        private string identifierField;
        private System.DateTime dateTimeField;
        /// <remarks/>
        public string identifier {
            get { return this.identifierField; }
            set { this.identifierField = value; this.RaisePropertyChanged("identifier"); }
        }
        /// <remarks/>
        public System.DateTime dateTime {
            get { return this.dateTimeField; }
            set { this.dateTimeField = value; this.RaisePropertyChanged("dateTime"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_CataloguePointofContact : object, System.ComponentModel.INotifyPropertyChanged {
        private CharacterString_PropertyType organizationField;
        private CI_Telephone_PropertyType phoneField;
        private CI_Address_PropertyType addressField;
        /// <remarks/>
        public CharacterString_PropertyType organization {
            get { return this.organizationField; }
            set { this.organizationField = value; this.RaisePropertyChanged("organization"); }
        }
        /// <remarks/>
        public CI_Telephone_PropertyType phone {
            get { return this.phoneField; }
            set { this.phoneField = value; this.RaisePropertyChanged("phone"); }
        }
        /// <remarks/>
        public CI_Address_PropertyType address {
            get { return this.addressField; }
            set { this.addressField = value; this.RaisePropertyChanged("address"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_DatasetDiscoveryMetadataDigitalSignatureValue : object, System.ComponentModel.INotifyPropertyChanged {
        private string idField;
        private string certificateRefField;
        private string ValueField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get { return this.idField; }
            set { this.idField = value; this.RaisePropertyChanged("id"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string certificateRef {
            get { return this.certificateRefField; }
            set { this.certificateRefField = value; this.RaisePropertyChanged("certificateRef"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get { return this.ValueField; }
            set { this.ValueField = value; this.RaisePropertyChanged("Value"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_CatalogueDiscoveryMetadataDigitalSignatureValue : object, System.ComponentModel.INotifyPropertyChanged {
        private string idField;
        private string certificateRefField;
        private string ValueField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get { return this.idField; }
            set { this.idField = value; this.RaisePropertyChanged("id"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string certificateRef {
            get { return this.certificateRefField; }
            set { this.certificateRefField = value; this.RaisePropertyChanged("certificateRef"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get { return this.ValueField; }
            set { this.ValueField = value; this.RaisePropertyChanged("Value"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/se/5.2")]
    public class S100_SE_SchemeAdministratorType : object, System.ComponentModel.INotifyPropertyChanged {
        private string idField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get { return this.idField; }
            set { this.idField = value; this.RaisePropertyChanged("id"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/se/5.2")]
    public class S100_SE_CertificateType : object, System.ComponentModel.INotifyPropertyChanged {
        private string idField;
        private string issuerField;
        private byte[] ValueField;
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get { return this.idField; }
            set { this.idField = value; this.RaisePropertyChanged("id"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string issuer {
            get { return this.issuerField; }
            set { this.issuerField = value; this.RaisePropertyChanged("issuer"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute(DataType="base64Binary")]
        public byte[] Value {
            get { return this.ValueField; }
            set { this.ValueField = value; this.RaisePropertyChanged("Value"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/se/5.2")]
    public class S100_SE_CertificateContainerType : object, System.ComponentModel.INotifyPropertyChanged {
        private S100_SE_SchemeAdministratorType schemeAdministratorField;
        private S100_SE_CertificateType[] certificateField;
        /// <remarks/>
        public S100_SE_SchemeAdministratorType schemeAdministrator {
            get { return this.schemeAdministratorField; }
            set { this.schemeAdministratorField = value; this.RaisePropertyChanged("schemeAdministrator"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("certificate")]
        public S100_SE_CertificateType[] certificate {
            get { return this.certificateField; }
            set { this.certificateField = value; this.RaisePropertyChanged("certificate"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_SupportFileDiscoveryMetadata : object, System.ComponentModel.INotifyPropertyChanged {
        private string fileNameField;
        private CharacterString_PropertyType descriptionField;
        private string editionNumberField;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string fileName {
            get { return this.fileNameField; }
            set { this.fileNameField = value; this.RaisePropertyChanged("fileName"); }
        }
        /// <remarks/>
        public CharacterString_PropertyType description {
            get { return this.descriptionField; }
            set { this.descriptionField = value; this.RaisePropertyChanged("description"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string editionNumber {
            get { return this.editionNumberField; }
            set { this.editionNumberField = value; this.RaisePropertyChanged("editionNumber"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_ClassificationCode_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private string S100_ClassificationCodeField;
        private string nilReasonField;
        /// <remarks/>
        public string S100_ClassificationCode {
            get { return this.S100_ClassificationCodeField; }
            set { this.S100_ClassificationCodeField = value; this.RaisePropertyChanged("S100_ClassificationCode"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_Usage_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private CharacterString_PropertyType specificUsageField;
        private CI_Responsibility_PropertyType[] userContactInfoField;
        private string nilReasonField;
        /// <remarks/>
        public CharacterString_PropertyType specificUsage {
            get { return this.specificUsageField; }
            set { this.specificUsageField = value; this.RaisePropertyChanged("specificUsage"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("userContactInfo")]
        public CI_Responsibility_PropertyType[] userContactInfo {
            get { return this.userContactInfoField; }
            set { this.userContactInfoField = value; this.RaisePropertyChanged("userContactInfo"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_EncodingFormat_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        private S100_EncodingFormat ValueField;
        private string nilReasonField;
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public S100_EncodingFormat Value {
            get { return this.ValueField; }
            set { this.ValueField = value; this.RaisePropertyChanged("Value"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get { return this.nilReasonField; }
            set { this.nilReasonField = value; this.RaisePropertyChanged("nilReason"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_GeographicBoundingBox_Type : object, System.ComponentModel.INotifyPropertyChanged {
        private decimal westBoundLongitudeField;
        private decimal eastBoundLongitudeField;
        private decimal southBoundLatitudeField;
        private decimal northBoundLatitudeField;
        /// <remarks/>
        public decimal westBoundLongitude {
            get { return this.westBoundLongitudeField; }
            set { this.westBoundLongitudeField = value; this.RaisePropertyChanged("westBoundLongitude"); }
        }
        /// <remarks/>
        public decimal eastBoundLongitude {
            get { return this.eastBoundLongitudeField; }
            set { this.eastBoundLongitudeField = value; this.RaisePropertyChanged("eastBoundLongitude"); }
        }
        /// <remarks/>
        public decimal southBoundLatitude {
            get { return this.southBoundLatitudeField; }
            set { this.southBoundLatitudeField = value; this.RaisePropertyChanged("southBoundLatitude"); }
        }
        /// <remarks/>
        public decimal northBoundLatitude {
            get { return this.northBoundLatitudeField; }
            set { this.northBoundLatitudeField = value; this.RaisePropertyChanged("northBoundLatitude"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_TemporalExtent : object, System.ComponentModel.INotifyPropertyChanged {
        private System.DateTime timeInstantBeginField;
        private System.DateTime timeInstantEndField;
        /// <remarks/>
        public System.DateTime timeInstantBegin {
            get { return this.timeInstantBeginField; }
            set { this.timeInstantBeginField = value; this.RaisePropertyChanged("timeInstantBegin"); }
        }
        /// <remarks/>
        public System.DateTime timeInstantEnd {
            get { return this.timeInstantEndField; }
            set { this.timeInstantEndField = value; this.RaisePropertyChanged("timeInstantEnd"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public class S100_DataCoverage : object, System.ComponentModel.INotifyPropertyChanged {
        private string IDField;
        private string minimumDisplayScaleField;
        private string maximumDisplayScaleField;
        /// <remarks/>
        public string ID {
            get { return this.IDField; }
            set { this.IDField = value; this.RaisePropertyChanged("ID"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string minimumDisplayScale {
            get { return this.minimumDisplayScaleField; }
            set { this.minimumDisplayScaleField = value; this.RaisePropertyChanged("minimumDisplayScale"); }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string maximumDisplayScale {
            get { return this.maximumDisplayScaleField; }
            set { this.maximumDisplayScaleField = value; this.RaisePropertyChanged("maximumDisplayScale"); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public enum S100_Purpose {
        newDataset,
        newEdition,
        update,
        reissue,
        cancellation,
        delta,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public enum S100_NavigationPurpose {
        port,
        transit,
        overview,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public enum S100_CompliancyCategory {
        category1,
        category2,
        category3,
        category4,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public enum S100_ProtectionScheme {
        S100p15,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    public enum S100_EncodingFormat {
        [System.Xml.Serialization.XmlEnumAttribute("ISO/IEC 8211")]
        ISOIEC8211,
        GML,
        HDF5,
        undefined,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/se/5.2")]
    public enum S100_SE_DigitalSignatureReference {
        dsa,
        [System.Xml.Serialization.XmlEnumAttribute("ecdsa-256-sha2")]
        ecdsa256sha2,
        [System.Xml.Serialization.XmlEnumAttribute("ecdsa-384-sha2")]
        ecdsa384sha2,
    }
}
