using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace S100ExchangeCatalogue
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0")]
    [System.Xml.Serialization.XmlRootAttribute("MD_ScopeDescription", Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0", IsNullable=false)]
    public class MD_ScopeDescription_Type : AbstractObject_Type {
        
        private CharacterString_PropertyType itemField;
        
        private ItemChoiceType1 itemElementNameField;
        
        [System.Xml.Serialization.XmlElementAttribute("attributeInstances", typeof(CharacterString_PropertyType))]
        [System.Xml.Serialization.XmlElementAttribute("attributes", typeof(CharacterString_PropertyType))]
        [System.Xml.Serialization.XmlElementAttribute("dataset", typeof(CharacterString_PropertyType))]
        [System.Xml.Serialization.XmlElementAttribute("featureInstances", typeof(CharacterString_PropertyType))]
        [System.Xml.Serialization.XmlElementAttribute("features", typeof(CharacterString_PropertyType))]
        [System.Xml.Serialization.XmlElementAttribute("other", typeof(CharacterString_PropertyType))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public CharacterString_PropertyType Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
                this.RaisePropertyChanged("Item");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType1 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
                this.RaisePropertyChanged("ItemElementName");
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CI_Citation_Type2))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CI_Citation_Type))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0")]
    public abstract class Abstract_Citation_Type : AbstractObject_Type {
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("CI_Citation", Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CI_Citation_Type", Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0")]
    public class CI_Citation_Type2 : Abstract_Citation_Type {
        
        private CharacterString_PropertyType titleField;
        
        private CharacterString_PropertyType[] alternateTitleField;
        
        private CI_Date_PropertyType2[] dateField;
        
        private CharacterString_PropertyType editionField;
        
        private DateTime_PropertyType editionDateField;
        
        private MD_Identifier_PropertyType[] identifierField;
        
        private CI_Responsibility_PropertyType1[] citedResponsiblePartyField;

        private CI_PresentationFormCode_PropertyType2[] presentationFormField;
        
        private CI_Series_PropertyType2 seriesField;
        
        private CharacterString_PropertyType[] otherCitationDetailsField;
        
        private CharacterString_PropertyType iSBNField;
        
        private CharacterString_PropertyType iSSNField;
        
        private CI_OnlineResource_PropertyType2[] onlineResourceField;
        
        private MD_BrowseGraphic_PropertyType[] graphicField;
        
        public CharacterString_PropertyType title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
                this.RaisePropertyChanged("title");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("alternateTitle")]
        public CharacterString_PropertyType[] alternateTitle {
            get {
                return this.alternateTitleField;
            }
            set {
                this.alternateTitleField = value;
                this.RaisePropertyChanged("alternateTitle");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("date")]
        public CI_Date_PropertyType2[] date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
                this.RaisePropertyChanged("date");
            }
        }
        
        public CharacterString_PropertyType edition {
            get {
                return this.editionField;
            }
            set {
                this.editionField = value;
                this.RaisePropertyChanged("edition");
            }
        }
        
        public DateTime_PropertyType editionDate {
            get {
                return this.editionDateField;
            }
            set {
                this.editionDateField = value;
                this.RaisePropertyChanged("editionDate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("identifier")]
        public MD_Identifier_PropertyType[] identifier {
            get {
                return this.identifierField;
            }
            set {
                this.identifierField = value;
                this.RaisePropertyChanged("identifier");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("citedResponsibleParty")]
        public CI_Responsibility_PropertyType1[] citedResponsibleParty {
            get {
                return this.citedResponsiblePartyField;
            }
            set {
                this.citedResponsiblePartyField = value;
                this.RaisePropertyChanged("citedResponsibleParty");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("presentationForm")]
        public CI_PresentationFormCode_PropertyType2[] presentationForm {
            get {
                return this.presentationFormField;
            }
            set {
                this.presentationFormField = value;
                this.RaisePropertyChanged("presentationForm");
            }
        }
        
        public CI_Series_PropertyType2 series {
            get {
                return this.seriesField;
            }
            set {
                this.seriesField = value;
                this.RaisePropertyChanged("series");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("otherCitationDetails")]
        public CharacterString_PropertyType[] otherCitationDetails {
            get {
                return this.otherCitationDetailsField;
            }
            set {
                this.otherCitationDetailsField = value;
                this.RaisePropertyChanged("otherCitationDetails");
            }
        }
        
        public CharacterString_PropertyType ISBN {
            get {
                return this.iSBNField;
            }
            set {
                this.iSBNField = value;
                this.RaisePropertyChanged("ISBN");
            }
        }
        
        public CharacterString_PropertyType ISSN {
            get {
                return this.iSSNField;
            }
            set {
                this.iSSNField = value;
                this.RaisePropertyChanged("ISSN");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("onlineResource")]
        public CI_OnlineResource_PropertyType2[] onlineResource {
            get {
                return this.onlineResourceField;
            }
            set {
                this.onlineResourceField = value;
                this.RaisePropertyChanged("onlineResource");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("graphic")]
        public MD_BrowseGraphic_PropertyType[] graphic {
            get {
                return this.graphicField;
            }
            set {
                this.graphicField = value;
                this.RaisePropertyChanged("graphic");
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CI_Date_Type1))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CI_Date_Type))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0")]
    public abstract class Abstract_TypedDate_Type : AbstractObject_Type {
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("CI_Date", Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CI_Date_Type", Namespace="http://standards.iso.org/iso/19115/-3/cit/1.0")]
    public class CI_Date_Type1 : Abstract_TypedDate_Type {
        
        private Date_PropertyType dateField;
        
        private CI_DateTypeCode_PropertyType1 dateTypeField;
        
        public Date_PropertyType date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
                this.RaisePropertyChanged("date");
            }
        }
        
        public CI_DateTypeCode_PropertyType1 dateType {
            get {
                return this.dateTypeField;
            }
            set {
                this.dateTypeField = value;
                this.RaisePropertyChanged("dateType");
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0")]
    [System.Xml.Serialization.XmlRootAttribute("MD_Identifier", Namespace="http://standards.iso.org/iso/19115/-3/mcc/1.0", IsNullable=false)]
    public class MD_Identifier_Type : AbstractObject_Type {
        
        private Abstract_Citation_PropertyType authorityField;
        
        private CharacterString_PropertyType codeField;
        
        private CharacterString_PropertyType codeSpaceField;
        
        private CharacterString_PropertyType versionField;
        
        private CharacterString_PropertyType descriptionField;
        
        public Abstract_Citation_PropertyType authority {
            get {
                return this.authorityField;
            }
            set {
                this.authorityField = value;
                this.RaisePropertyChanged("authority");
            }
        }
        
        public CharacterString_PropertyType code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
                this.RaisePropertyChanged("code");
            }
        }
        
        public CharacterString_PropertyType codeSpace {
            get {
                return this.codeSpaceField;
            }
            set {
                this.codeSpaceField = value;
                this.RaisePropertyChanged("codeSpace");
            }
        }
        
        public CharacterString_PropertyType version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
                this.RaisePropertyChanged("version");
            }
        }
        
        public CharacterString_PropertyType description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.RaisePropertyChanged("description");
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/mco/1.0")]
    [System.Xml.Serialization.XmlRootAttribute("MD_Releasability", Namespace="http://standards.iso.org/iso/19115/-3/mco/1.0", IsNullable=false)]
    public class MD_Releasability_Type : AbstractObject_Type {
        
        private Abstract_Responsibility_PropertyType[] addresseeField;
        
        private CharacterString_PropertyType statementField;
        
        private MD_RestrictionCode_PropertyType[] disseminationConstraintsField;
        
        [System.Xml.Serialization.XmlElementAttribute("addressee")]
        public Abstract_Responsibility_PropertyType[] addressee {
            get {
                return this.addresseeField;
            }
            set {
                this.addresseeField = value;
                this.RaisePropertyChanged("addressee");
            }
        }
        
        public CharacterString_PropertyType statement {
            get {
                return this.statementField;
            }
            set {
                this.statementField = value;
                this.RaisePropertyChanged("statement");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("disseminationConstraints")]
        public MD_RestrictionCode_PropertyType[] disseminationConstraints {
            get {
                return this.disseminationConstraintsField;
            }
            set {
                this.disseminationConstraintsField = value;
                this.RaisePropertyChanged("disseminationConstraints");
            }
        }
    }
}
