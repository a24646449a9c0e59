namespace S100ExchangeCatalogue {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4161.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.iho.int/s100/xc/5.2", IsNullable=false)]
    public class S100_ExchangeCatalogue : object, System.ComponentModel.INotifyPropertyChanged {
        
        private S100_ExchangeCatalogueIdentifier identifierField;
        
        private S100_CataloguePointofContact contactField;
        
        private S100_ProductSpecification[] productSpecificationField;
        
        private PT_Locale_PropertyType defaultLocaleField;
        
        private PT_Locale_PropertyType[] otherLocaleField;
        
        private CharacterString_PropertyType exchangeCatalogueDescriptionField;
        
        private CharacterString_PropertyType exchangeCatalogueCommentField;
        
        private S100_SE_CertificateContainerType[] certificatesField;
        
        private string dataServerIdentifierField;
        
        private S100_DatasetDiscoveryMetadata[] datasetDiscoveryMetadataField;
        
        private S100_SupportFileDiscoveryMetadata[] supportFileDiscoveryMetadataField;
        
        private S100_CatalogueDiscoveryMetadata[] catalogueDiscoveryMetadataField;
        
        /// <summary>
        /// Merges other into this, tracking changes for PropertyChanged notification.
        /// Where this holds no array yet, the other array is taken over as it is.
        /// Otherwise unique new items are added by concatenating into the existing array.
        /// Shows a warning message if any files already exist.
        /// </summary>
        public void Merge(S100_ExchangeCatalogue other) {
            if (other == null) {
                throw new System.ArgumentNullException("other");
            }
            if (object.ReferenceEquals(other, this)) {
                return;
            }

            System.Collections.Generic.List<string> warnings = new System.Collections.Generic.List<string>();

            if (other.productSpecification != null && this.productSpecification == null) {
                this.productSpecification = other.productSpecification;
            }
            else {
                System.Collections.Generic.List<S100_ProductSpecification> unique = new System.Collections.Generic.List<S100_ProductSpecification>();
                foreach (S100_ProductSpecification ps in other.productSpecification ?? System.Linq.Enumerable.Empty<S100_ProductSpecification>()) {
                    if (!System.Linq.Enumerable.Any(this.productSpecification, p =>
                        string.Equals(p.name, ps.name, System.StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(p.version, ps.version, System.StringComparison.OrdinalIgnoreCase))) {
                        unique.Add(ps);
                    }
                }
                if (unique.Count > 0) {
                    this.productSpecification = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(this.productSpecification, unique));
                }
            }

            if (other.otherLocale != null && this.otherLocale == null) {
                this.otherLocale = other.otherLocale;
            }
            else {
                System.Collections.Generic.List<PT_Locale_PropertyType> unique = new System.Collections.Generic.List<PT_Locale_PropertyType>();
                foreach (PT_Locale_PropertyType locale in other.otherLocale ?? System.Linq.Enumerable.Empty<PT_Locale_PropertyType>()) {
                    if (!System.Linq.Enumerable.Any(this.otherLocale, l =>
                        string.Equals(l.PT_Locale.language?.LanguageCode?.codeListValue, locale.PT_Locale.language?.LanguageCode?.codeListValue, System.StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(l.PT_Locale.country?.CountryCode?.codeListValue, locale.PT_Locale.country?.CountryCode?.codeListValue, System.StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(l.PT_Locale.characterEncoding?.MD_CharacterSetCode?.codeListValue, locale.PT_Locale.characterEncoding?.MD_CharacterSetCode?.codeListValue, System.StringComparison.OrdinalIgnoreCase))) {
                        unique.Add(locale);
                    }
                }
                if (unique.Count > 0) {
                    this.otherLocale = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(this.otherLocale, unique));
                }
            }

            if (other.certificates != null && this.certificates == null) {
                this.certificates = other.certificates;
            }
            else {
                System.Collections.Generic.List<S100_SE_CertificateContainerType> unique = new System.Collections.Generic.List<S100_SE_CertificateContainerType>();
                foreach (S100_SE_CertificateContainerType certContainer in other.certificates ?? System.Linq.Enumerable.Empty<S100_SE_CertificateContainerType>()) {
                    S100_SE_CertificateContainerType existing = System.Linq.Enumerable.FirstOrDefault(
                        System.Linq.Enumerable.Where(this.certificates, c => string.Equals(c.schemeAdministrator.id, certContainer.schemeAdministrator.id, System.StringComparison.OrdinalIgnoreCase)));
                    if (existing == null) {
                        unique.Add(certContainer);
                    }
                    else {
                        foreach (S100_SE_CertificateType cert in certContainer.certificate) {
                            if (!System.Linq.Enumerable.Any(existing.certificate, c =>
                                string.Equals(c.id, cert.id, System.StringComparison.OrdinalIgnoreCase) &&
                                string.Equals(c.issuer, cert.issuer, System.StringComparison.OrdinalIgnoreCase) &&
                                System.MemoryExtensions.SequenceEqual((System.ReadOnlySpan<byte>)c.Value, (System.ReadOnlySpan<byte>)cert.Value))) {
                                existing.certificate = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(existing.certificate, new[] { cert }));
                            }
                        }
                    }
                }
                if (unique.Count > 0) {
                    this.certificates = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(this.certificates, unique));
                }
            }

            if (other.datasetDiscoveryMetadata != null && this.datasetDiscoveryMetadata == null) {
                this.datasetDiscoveryMetadata = other.datasetDiscoveryMetadata;
            }
            else {
                System.Collections.Generic.List<S100_DatasetDiscoveryMetadata> unique = new System.Collections.Generic.List<S100_DatasetDiscoveryMetadata>();
                foreach (S100_DatasetDiscoveryMetadata ddm in other.datasetDiscoveryMetadata ?? System.Linq.Enumerable.Empty<S100_DatasetDiscoveryMetadata>()) {
                    if (!System.Linq.Enumerable.Any(this.datasetDiscoveryMetadata, d =>
                        string.Equals(d.fileName, ddm.fileName, System.StringComparison.OrdinalIgnoreCase))) {
                        unique.Add(ddm);
                    }
                    else {
                        warnings.Add("Dataset " + ddm.fileName + " already exists in the exchange set.");
                    }
                }
                if (unique.Count > 0) {
                    this.datasetDiscoveryMetadata = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(this.datasetDiscoveryMetadata, unique));
                }
            }

            if (other.supportFileDiscoveryMetadata != null && this.supportFileDiscoveryMetadata == null) {
                this.supportFileDiscoveryMetadata = other.supportFileDiscoveryMetadata;
            }
            else {
                System.Collections.Generic.List<S100_SupportFileDiscoveryMetadata> unique = new System.Collections.Generic.List<S100_SupportFileDiscoveryMetadata>();
                foreach (S100_SupportFileDiscoveryMetadata sfm in other.supportFileDiscoveryMetadata ?? System.Linq.Enumerable.Empty<S100_SupportFileDiscoveryMetadata>()) {
                    if (!System.Linq.Enumerable.Any(this.supportFileDiscoveryMetadata, s =>
                        string.Equals(s.fileName, sfm.fileName, System.StringComparison.OrdinalIgnoreCase))) {
                        unique.Add(sfm);
                    }
                    else {
                        warnings.Add("Support file " + sfm.fileName + " already exists in the exchange set.");
                    }
                }
                if (unique.Count > 0) {
                    this.supportFileDiscoveryMetadata = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(this.supportFileDiscoveryMetadata, unique));
                }
            }

            if (other.catalogueDiscoveryMetadata != null && this.catalogueDiscoveryMetadata == null) {
                this.catalogueDiscoveryMetadata = other.catalogueDiscoveryMetadata;
            }
            else {
                System.Collections.Generic.List<S100_CatalogueDiscoveryMetadata> unique = new System.Collections.Generic.List<S100_CatalogueDiscoveryMetadata>();
                foreach (S100_CatalogueDiscoveryMetadata cdm in other.catalogueDiscoveryMetadata ?? System.Linq.Enumerable.Empty<S100_CatalogueDiscoveryMetadata>()) {
                    if (!System.Linq.Enumerable.Any(this.catalogueDiscoveryMetadata, c =>
                        string.Equals(c.fileName, cdm.fileName, System.StringComparison.OrdinalIgnoreCase))) {
                        unique.Add(cdm);
                    }
                    else {
                        warnings.Add("Catalogue file " + cdm.fileName + " already exists in the exchange set.");
                    }
                }
                if (unique.Count > 0) {
                    this.catalogueDiscoveryMetadata = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(this.catalogueDiscoveryMetadata, unique));
                }
            }

            if (warnings.Count > 0) {
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(string.Join(System.Environment.NewLine, warnings), "Warning", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Call after changing the support file array in place to notify property listeners,
        /// since the property setter is not called then.
        /// </summary>
        public void NotifySupportFileDiscoveryMetadataPropertyChanged() {
            if (this.supportFileDiscoveryMetadata != null) {
                this.RaisePropertyChanged("supportFileDiscoveryMetadata");
            }
        }

        /// <summary>
        /// Call after changing the dataset array in place to notify property listeners,
        /// since the property setter is not called then.
        /// </summary>
        public void NotifyDatasetDiscoveryMetadataPropertyChanged() {
            if (this.datasetDiscoveryMetadata != null) {
                this.RaisePropertyChanged("datasetDiscoveryMetadata");
            }
        }

        /// <summary>
        /// Call after changing the catalogue array in place to notify property listeners,
        /// since the property setter is not called then.
        /// </summary>
        public void NotifyCatalogueDiscoveryMetadataPropertyChanged() {
            if (this.catalogueDiscoveryMetadata != null) {
                this.RaisePropertyChanged("catalogueDiscoveryMetadata");
            }
        }

        /// <remarks/>
        public S100_ExchangeCatalogueIdentifier identifier {
            get {
                return this.identifierField;
            }
            set {
                this.identifierField = value;
                this.RaisePropertyChanged("identifier");
            }
        }
        
        /// <remarks/>
        public S100_CataloguePointofContact contact {
            get {
                return this.contactField;
            }
            set {
                this.contactField = value;
                this.RaisePropertyChanged("contact");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("productSpecification")]
        public S100_ProductSpecification[] productSpecification {
            get {
                return this.productSpecificationField;
            }
            set {
                this.productSpecificationField = value;
                this.RaisePropertyChanged("productSpecification");
            }
        }
        
        /// <remarks/>
        public PT_Locale_PropertyType defaultLocale {
            get {
                return this.defaultLocaleField;
            }
            set {
                this.defaultLocaleField = value;
                this.RaisePropertyChanged("defaultLocale");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        public CharacterString_PropertyType exchangeCatalogueDescription {
            get {
                return this.exchangeCatalogueDescriptionField;
            }
            set {
                this.exchangeCatalogueDescriptionField = value;
                this.RaisePropertyChanged("exchangeCatalogueDescription");
            }
        }
        
        /// <remarks/>
        public CharacterString_PropertyType exchangeCatalogueComment {
            get {
                return this.exchangeCatalogueCommentField;
            }
            set {
                this.exchangeCatalogueCommentField = value;
                this.RaisePropertyChanged("exchangeCatalogueComment");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("certificates")]
        public S100_SE_CertificateContainerType[] certificates {
            get {
                return this.certificatesField;
            }
            set {
                this.certificatesField = value;
                this.RaisePropertyChanged("certificates");
            }
        }
        
        /// <remarks/>
        public string dataServerIdentifier {
            get {
                return this.dataServerIdentifierField;
            }
            set {
                this.dataServerIdentifierField = value;
                this.RaisePropertyChanged("dataServerIdentifier");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public S100_DatasetDiscoveryMetadata[] datasetDiscoveryMetadata {
            get {
                return this.datasetDiscoveryMetadataField;
            }
            set {
                this.datasetDiscoveryMetadataField = value;
                this.RaisePropertyChanged("datasetDiscoveryMetadata");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public S100_SupportFileDiscoveryMetadata[] supportFileDiscoveryMetadata {
            get {
                return this.supportFileDiscoveryMetadataField;
            }
            set {
                this.supportFileDiscoveryMetadataField = value;
                this.RaisePropertyChanged("supportFileDiscoveryMetadata");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public S100_CatalogueDiscoveryMetadata[] catalogueDiscoveryMetadata {
            get {
                return this.catalogueDiscoveryMetadataField;
            }
            set {
                this.catalogueDiscoveryMetadataField = value;
                this.RaisePropertyChanged("catalogueDiscoveryMetadata");
            }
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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PT_FreeText_PropertyType))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://standards.iso.org/iso/19115/-3/gco/1.0")]
    public class CharacterString_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string characterStringField;
        
        private string nilReasonField;
        
        /// <remarks/>
        public string CharacterString {
            get {
                return this.characterStringField;
            }
            set {
                this.characterStringField = value;
                this.RaisePropertyChanged("CharacterString");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.iho.int/s100/xc/5.2", IsNullable=false)]
    public class S100_CatalogueDiscoveryMetadata : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string fileNameField;
        
        private S100_Purpose purposeField;
        
        private bool purposeFieldSpecified;
        
        private string editionNumberField;
        
        private S100_CatalogueScope scopeField;
        
        private string versionNumberField;
        
        private System.DateTime issueDateField;
        
        private S100_ProductSpecification productSpecificationField;
        
        private S100_SE_DigitalSignatureReference_PropertyType digitalSignatureReferenceField;
        
        private S100_CatalogueDiscoveryMetadataDigitalSignatureValue[] digitalSignatureValueField;
        
        private bool compressionFlagField;
        
        private PT_Locale_PropertyType defaultLocaleField;
        
        private PT_Locale_PropertyType[] otherLocaleField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string fileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
                this.RaisePropertyChanged("fileName");
            }
        }
        
        /// <remarks/>
        public S100_Purpose purpose {
            get {
                return this.purposeField;
            }
            set {
                this.purposeField = value;
                this.RaisePropertyChanged("purpose");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string editionNumber {
            get {
                return this.editionNumberField;
            }
            set {
                this.editionNumberField = value;
                this.RaisePropertyChanged("editionNumber");
            }
        }
        
        /// <remarks/>
        public S100_CatalogueScope scope {
            get {
                return this.scopeField;
            }
            set {
                this.scopeField = value;
                this.RaisePropertyChanged("scope");
            }
        }
        
        /// <remarks/>
        public string versionNumber {
            get {
                return this.versionNumberField;
            }
            set {
                this.versionNumberField = value;
                this.RaisePropertyChanged("versionNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime issueDate {
            get {
                return this.issueDateField;
            }
            set {
                this.issueDateField = value;
                this.RaisePropertyChanged("issueDate");
            }
        }
        
        /// <remarks/>
        public S100_ProductSpecification productSpecification {
            get {
                return this.productSpecificationField;
            }
            set {
                this.productSpecificationField = value;
                this.RaisePropertyChanged("productSpecification");
            }
        }
        
        /// <remarks/>
        public S100_SE_DigitalSignatureReference_PropertyType digitalSignatureReference {
            get {
                return this.digitalSignatureReferenceField;
            }
            set {
                this.digitalSignatureReferenceField = value;
                this.RaisePropertyChanged("digitalSignatureReference");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("digitalSignatureValue")]
        public S100_CatalogueDiscoveryMetadataDigitalSignatureValue[] digitalSignatureValue {
            get {
                return this.digitalSignatureValueField;
            }
            set {
                this.digitalSignatureValueField = value;
                this.RaisePropertyChanged("digitalSignatureValue");
            }
        }
        
        /// <remarks/>
        public bool compressionFlag {
            get {
                return this.compressionFlagField;
            }
            set {
                this.compressionFlagField = value;
                this.RaisePropertyChanged("compressionFlag");
            }
        }
        
        /// <remarks/>
        public PT_Locale_PropertyType defaultLocale {
            get {
                return this.defaultLocaleField;
            }
            set {
                this.defaultLocaleField = value;
                this.RaisePropertyChanged("defaultLocale");
            }
        }
        
        /// <remarks/>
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/xc/5.2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.iho.int/s100/xc/5.2", IsNullable=false)]
    public class S100_ProductSpecification : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nameField;
        
        private string versionField;
        
        private System.DateTime dateField;
        
        private bool dateFieldSpecified;
        
        private string productIdentifierField;
        
        private string numberField;
        
        private S100_CompliancyCategory compliancyCategoryField;
        
        private bool compliancyCategoryFieldSpecified;
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }
        
        /// <remarks/>
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
                this.RaisePropertyChanged("version");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
                this.RaisePropertyChanged("date");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateSpecified {
            get {
                return this.dateFieldSpecified;
            }
            set {
                this.dateFieldSpecified = value;
                this.RaisePropertyChanged("dateSpecified");
            }
        }
        
        /// <remarks/>
        public string productIdentifier {
            get {
                return this.productIdentifierField;
            }
            set {
                this.productIdentifierField = value;
                this.RaisePropertyChanged("productIdentifier");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
                this.RaisePropertyChanged("number");
            }
        }
        
        /// <remarks/>
        public S100_CompliancyCategory compliancyCategory {
            get {
                return this.compliancyCategoryField;
            }
            set {
                this.compliancyCategoryField = value;
                this.RaisePropertyChanged("compliancyCategory");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool compliancyCategorySpecified {
            get {
                return this.compliancyCategoryFieldSpecified;
            }
            set {
                this.compliancyCategoryFieldSpecified = value;
                this.RaisePropertyChanged("compliancyCategorySpecified");
            }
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
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.iho.int/s100/se/5.2")]
    public class S100_SE_DigitalSignatureReference_PropertyType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nilReasonField;
        
        private S100_SE_DigitalSignatureReference valueField;
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public S100_SE_DigitalSignatureReference Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
