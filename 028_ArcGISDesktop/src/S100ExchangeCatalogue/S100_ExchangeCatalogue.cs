using System.Xml.Serialization;
using System;
using System.ComponentModel;
using System.Diagnostics;


namespace S100ExchangeCatalogue
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.iho.int/s100/xc/5.2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.iho.int/s100/xc/5.2", IsNullable = false)]
    public class S100_DatasetDiscoveryMetadata : System.ComponentModel.INotifyPropertyChanged
    {

        private string fileNameField;

        private CharacterString_PropertyType descriptionField;

        private string datasetIDField;

        private bool compressionFlagField;

        private bool dataProtectionField;

        private S100_ProtectionScheme protectionSchemeField;

        private bool protectionSchemeFieldSpecified;

        private S100_SE_DigitalSignatureReference_PropertyType digitalSignatureReferenceField;

        private S100_DatasetDiscoveryMetadataDigitalSignatureValue[] digitalSignatureValueField;

        private bool copyrightField;

        private S100_ClassificationCode_PropertyType classificationField;

        private S100_Purpose purposeField;

        private bool purposeFieldSpecified;
        
        private bool notForNavigationField;

        private S100_Usage_PropertyType specificUsageField;

        private string editionNumberField;

        private string updateNumberField;

        private string updateApplicationDateField;
        
        private string referenceIDField;

        private System.DateTime issueDateField;

        private System.DateTime issueTimeField;

        private bool issueTimeFieldSpecified;

        private S100_GeographicBoundingBox_Type boundingBoxField;

        private S100_TemporalExtent temporalExtentField;

        private S100_ProductSpecification productSpecificationField;
        
        private CI_Responsibility_PropertyType producingAgencyField;

        private string producerCodeField;

        private S100_EncodingFormat_PropertyType encodingFormatField;

        private S100_DataCoverage[] dataCoverageField;

        private CharacterString_PropertyType commentField;

        private PT_Locale_PropertyType defaultLocaleField;

        private PT_Locale_PropertyType[] otherLocaleField;

        private CI_Responsibility_PropertyType metadataPointOfContactField;

        private System.DateTime metadataDateStampField;

        private bool metadataDateStampFieldSpecified;

        private bool replacedDataField;

        private bool replacedDataFieldSpecified;

        private string[] dataReplacementField;

        private S100_NavigationPurpose[] navigationPurposeField;
        
        private MD_MaintenanceInformation_PropertyType resourceMaintenanceField;

        [System.Xml.Serialization.XmlElementAttribute(DataType = "anyURI")]
        public string fileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
                this.RaisePropertyChanged("fileName");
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

        [System.Xml.Serialization.XmlElementAttribute(DataType = "anyURI")]
        public string datasetID {
            get {
                return this.datasetIDField;
            }
            set {
                this.datasetIDField = value;
                this.RaisePropertyChanged("datasetID");
            }
        }

        public bool compressionFlag {
            get {
                return this.compressionFlagField;
            }
            set {
                this.compressionFlagField = value;
                this.RaisePropertyChanged("compressionFlag");
            }
        }

        public bool dataProtection {
            get {
                return this.dataProtectionField;
            }
            set {
                this.dataProtectionField = value;
                this.RaisePropertyChanged("dataProtection");
            }
        }

        public S100_ProtectionScheme protectionScheme {
            get {
                return this.protectionSchemeField;
            }
            set {
                this.protectionSchemeField = value;
                this.RaisePropertyChanged("protectionScheme");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool protectionSchemeSpecified {
            get {
                return this.protectionSchemeFieldSpecified;
            }
            set {
                this.protectionSchemeFieldSpecified = value;
                this.RaisePropertyChanged("protectionSchemeSpecified");
            }
        }

        public S100_SE_DigitalSignatureReference_PropertyType digitalSignatureReference {
            get {
                return this.digitalSignatureReferenceField;
            }
            set {
                this.digitalSignatureReferenceField = value;
                this.RaisePropertyChanged("digitalSignatureReference");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("digitalSignatureValue")]
        public S100_DatasetDiscoveryMetadataDigitalSignatureValue[] digitalSignatureValue {
            get {
                return this.digitalSignatureValueField;
            }
            set {
                this.digitalSignatureValueField = value;
                this.RaisePropertyChanged("digitalSignatureValue");
            }
        }

        public bool copyright {
            get {
                return this.copyrightField;
            }
            set {
                this.copyrightField = value;
                this.RaisePropertyChanged("copyright");
            }
        }

        public S100_ClassificationCode_PropertyType classification {
            get {
                return this.classificationField;
            }
            set {
                this.classificationField = value;
                this.RaisePropertyChanged("classification");
            }
        }

        public S100_Purpose purpose {
            get {
                return this.purposeField;
            }
            set {
                this.purposeField = value;
                this.RaisePropertyChanged("purpose");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool purposeSpecified {
            get {
                return this.purposeFieldSpecified;
            }
            set {
                this.purposeFieldSpecified = value;
                this.RaisePropertyChanged("purposeSpecified");
            }
        }

        public bool notForNavigation {
            get {
                return this.notForNavigationField;
            }
            set {
                this.notForNavigationField = value;
                this.RaisePropertyChanged("notForNavigation");
            }
        }

        public S100_Usage_PropertyType specificUsage {
            get {
                return this.specificUsageField;
            }
            set {
                this.specificUsageField = value;
                this.RaisePropertyChanged("specificUsage");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
        public string editionNumber {
            get {
                return this.editionNumberField;
            }
            set {
                this.editionNumberField = value;
                this.RaisePropertyChanged("editionNumber");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string updateNumber {
            get {
                return this.updateNumberField;
            }
            set {
                this.updateNumberField = value;
                this.RaisePropertyChanged("updateNumber");
            }
        }

        public string updateApplicationDate {
            get {
                return this.updateApplicationDateField;
            }
            set {
                this.updateApplicationDateField = value;
                this.RaisePropertyChanged("updateApplicationDate");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "anyURI")]
        public string referenceID {
            get {
                return this.referenceIDField;
            }
            set {
                this.referenceIDField = value;
                this.RaisePropertyChanged("referenceID");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime issueDate {
            get {
                return this.issueDateField;
            }
            set {
                this.issueDateField = value;
                this.RaisePropertyChanged("issueDate");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "time")]
        public System.DateTime issueTime {
            get {
                return this.issueTimeField;
            }
            set {
                this.issueTimeField = value;
                this.RaisePropertyChanged("issueTime");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool issueTimeSpecified {
            get {
                return this.issueTimeFieldSpecified;
            }
            set {
                this.issueTimeFieldSpecified = value;
                this.RaisePropertyChanged("issueTimeSpecified");
            }
        }

        public S100_GeographicBoundingBox_Type boundingBox {
            get {
                return this.boundingBoxField;
            }
            set {
                this.boundingBoxField = value;
                this.RaisePropertyChanged("boundingBox");
            }
        }

        public S100_TemporalExtent temporalExtent {
            get {
                return this.temporalExtentField;
            }
            set {
                this.temporalExtentField = value;
                this.RaisePropertyChanged("temporalExtent");
            }
        }

        public S100_ProductSpecification productSpecification {
            get {
                return this.productSpecificationField;
            }
            set {
                this.productSpecificationField = value;
                this.RaisePropertyChanged("productSpecification");
            }
        }

        public CI_Responsibility_PropertyType producingAgency {
            get {
                return this.producingAgencyField;
            }
            set {
                this.producingAgencyField = value;
                this.RaisePropertyChanged("producingAgency");
            }
        }

        public string producerCode {
            get {
                return this.producerCodeField;
            }
            set {
                this.producerCodeField = value;
                this.RaisePropertyChanged("producerCode");
            }
        }

        public S100_EncodingFormat_PropertyType encodingFormat {
            get {
                return this.encodingFormatField;
            }
            set {
                this.encodingFormatField = value;
                this.RaisePropertyChanged("encodingFormat");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("dataCoverage")]
        public S100_DataCoverage[] dataCoverage {
            get {
                return this.dataCoverageField;
            }
            set {
                this.dataCoverageField = value;
                this.RaisePropertyChanged("dataCoverage");
            }
        }

        public CharacterString_PropertyType comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
                this.RaisePropertyChanged("comment");
            }
        }

        public PT_Locale_PropertyType defaultLocale {
            get {
                return this.defaultLocaleField;
            }
            set {
                this.defaultLocaleField = value;
                this.RaisePropertyChanged("defaultLocale");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("otherLocale")]
        public PT_Locale_PropertyType[] otherLocale {
            get {
                return this.otherLocaleField;
            }
            set {
                this.otherLocaleField = value;
                this.RaisePropertyChanged("otherLocale");
            }
        }

        public CI_Responsibility_PropertyType metadataPointOfContact {
            get {
                return this.metadataPointOfContactField;
            }
            set {
                this.metadataPointOfContactField = value;
                this.RaisePropertyChanged("metadataPointOfContact");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime metadataDateStamp {
            get {
                return this.metadataDateStampField;
            }
            set {
                this.metadataDateStampField = value;
                this.RaisePropertyChanged("metadataDateStamp");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool metadataDateStampSpecified {
            get {
                return this.metadataDateStampFieldSpecified;
            }
            set {
                this.metadataDateStampFieldSpecified = value;
                this.RaisePropertyChanged("metadataDateStampSpecified");
            }
        }

        public bool replacedData {
            get {
                return this.replacedDataField;
            }
            set {
                this.replacedDataField = value;
                this.RaisePropertyChanged("replacedData");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool replacedDataSpecified {
            get {
                return this.replacedDataFieldSpecified;
            }
            set {
                this.replacedDataFieldSpecified = value;
                this.RaisePropertyChanged("replacedDataSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("dataReplacement")]
        public string[] dataReplacement {
            get {
                return this.dataReplacementField;
            }
            set {
                this.dataReplacementField = value;
                this.RaisePropertyChanged("dataReplacement");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("navigationPurpose")]
        public S100_NavigationPurpose[] navigationPurpose {
            get {
                return this.navigationPurposeField;
            }
            set {
                this.navigationPurposeField = value;
                this.RaisePropertyChanged("navigationPurpose");
            }
        }

        public MD_MaintenanceInformation_PropertyType resourceMaintenance {
            get {
                return resourceMaintenanceField;
            }

            set {
                resourceMaintenanceField = value;
                RaisePropertyChanged("resourceMaintenance");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/lan/1.0")]
    public class PT_Locale_PropertyType : System.ComponentModel.INotifyPropertyChanged {

        private PT_Locale_Type pT_LocaleField;

        private string uuidrefField;

        private string nilReasonField;
        
        public PT_Locale_PropertyType()
        {
            PT_Locale = new PT_Locale_Type
            {
                language = new LanguageCode_PropertyType
                {
                    LanguageCode = new CodeListValue_Type
                    {
                        codeList = @"https://schemas.s100dev.net/schemas/S100/5.1.0/resources/Codelists/cat/codelists.xml#S100_MD_LanguageCode",
                        codeListValue = @"eng"
                    }
                },
                characterEncoding = new MD_CharacterSetCode_PropertyType
                {
                    MD_CharacterSetCode = new CodeListValue_Type
                    {
                        codeList = @"https://schemas.s100dev.net/schemas/S100/5.1.0/resources/Codelists/cat/codelists.xml#S100_MD_CharacterSetCode",
                        codeListValue = @"UTF-8",
                        Value = @"UTF-8"
                    }
                }
            };
        }

        public PT_Locale_Type PT_Locale {
            get {
                return this.pT_LocaleField;
            }
            set {
                this.pT_LocaleField = value;
                this.RaisePropertyChanged("PT_Locale");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uuidref {
            get {
                return this.uuidrefField;
            }
            set {
                this.uuidrefField = value;
                this.RaisePropertyChanged("uuidref");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
