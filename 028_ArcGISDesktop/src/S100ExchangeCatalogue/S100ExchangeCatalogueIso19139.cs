using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace S100ExchangeCatalogue {
    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(TypeName="MD_RestrictionCode_PropertyType", Namespace="http://www.isotc211.org/2005/gmd")]
    public class MD_RestrictionCode_PropertyType1 : object, INotifyPropertyChanged {
        
        private CodeListValue_Type1 mD_RestrictionCodeField;
        
        private string nilReasonField;
        
        public CodeListValue_Type1 MD_RestrictionCode {
            get {
                return this.mD_RestrictionCodeField;
            }
            set {
                this.mD_RestrictionCodeField = value;
                this.RaisePropertyChanged("MD_RestrictionCode");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(TypeName="MD_ClassificationCode_PropertyType", Namespace="http://www.isotc211.org/2005/gmd")]
    public class MD_ClassificationCode_PropertyType1 : object, INotifyPropertyChanged {
        
        private CodeListValue_Type1 mD_ClassificationCodeField;
        
        private string nilReasonField;
        
        public CodeListValue_Type1 MD_ClassificationCode {
            get {
                return this.mD_ClassificationCodeField;
            }
            set {
                this.mD_ClassificationCodeField = value;
                this.RaisePropertyChanged("MD_ClassificationCode");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(Namespace="http://www.isotc211.org/2005/gmd")]
    public class MD_AggregateInformation_PropertyType : object, INotifyPropertyChanged {
        
        private MD_AggregateInformation_Type mD_AggregateInformationField;
        
        private string uuidrefField;
        
        private string nilReasonField;
        
        public MD_AggregateInformation_Type MD_AggregateInformation {
            get {
                return this.mD_AggregateInformationField;
            }
            set {
                this.mD_AggregateInformationField = value;
                this.RaisePropertyChanged("MD_AggregateInformation");
            }
        }
        
        [XmlAttribute()]
        public string uuidref {
            get {
                return this.uuidrefField;
            }
            set {
                this.uuidrefField = value;
                this.RaisePropertyChanged("uuidref");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(TypeName="DS_AssociationTypeCode_PropertyType", Namespace="http://www.isotc211.org/2005/gmd")]
    public class DS_AssociationTypeCode_PropertyType1 : object, INotifyPropertyChanged {
        
        private CodeListValue_Type1 dS_AssociationTypeCodeField;
        
        private string nilReasonField;
        
        public CodeListValue_Type1 DS_AssociationTypeCode {
            get {
                return this.dS_AssociationTypeCodeField;
            }
            set {
                this.dS_AssociationTypeCodeField = value;
                this.RaisePropertyChanged("DS_AssociationTypeCode");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(TypeName="DS_InitiativeTypeCode_PropertyType", Namespace="http://www.isotc211.org/2005/gmd")]
    public class DS_InitiativeTypeCode_PropertyType1 : object, INotifyPropertyChanged {
        
        private CodeListValue_Type1 dS_InitiativeTypeCodeField;
        
        private string nilReasonField;
        
        public CodeListValue_Type1 DS_InitiativeTypeCode {
            get {
                return this.dS_InitiativeTypeCodeField;
            }
            set {
                this.dS_InitiativeTypeCodeField = value;
                this.RaisePropertyChanged("DS_InitiativeTypeCode");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(TypeName="MD_SpatialRepresentationTypeCode_PropertyType", Namespace="http://www.isotc211.org/2005/gmd")]
    public class MD_SpatialRepresentationTypeCode_PropertyType1 : object, INotifyPropertyChanged {
        
        private CodeListValue_Type1 mD_SpatialRepresentationTypeCodeField;
        
        private string nilReasonField;
        
        public CodeListValue_Type1 MD_SpatialRepresentationTypeCode {
            get {
                return this.mD_SpatialRepresentationTypeCodeField;
            }
            set {
                this.mD_SpatialRepresentationTypeCodeField = value;
                this.RaisePropertyChanged("MD_SpatialRepresentationTypeCode");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(TypeName="MD_Resolution_PropertyType", Namespace="http://www.isotc211.org/2005/gmd")]
    public class MD_Resolution_PropertyType1 : object, INotifyPropertyChanged {
        
        private MD_Resolution_Type1 mD_ResolutionField;
        
        private string nilReasonField;
        
        public MD_Resolution_Type1 MD_Resolution {
            get {
                return this.mD_ResolutionField;
            }
            set {
                this.mD_ResolutionField = value;
                this.RaisePropertyChanged("MD_Resolution");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(TypeName="MD_Resolution_Type", Namespace="http://www.isotc211.org/2005/gmd")]
    [XmlRoot("MD_Resolution", Namespace="http://www.isotc211.org/2005/gmd", IsNullable=false)]
    public class MD_Resolution_Type1 : object, INotifyPropertyChanged {
        
        private object itemField;
        
        [XmlElement("distance", typeof(Distance_PropertyType1))]
        [XmlElement("equivalentScale", typeof(MD_RepresentativeFraction_PropertyType1))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
                this.RaisePropertyChanged("Item");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(TypeName="Distance_PropertyType", Namespace="http://www.isotc211.org/2005/gco")]
    public class Distance_PropertyType1 : object, INotifyPropertyChanged {
        
        private LengthType distanceField;
        
        private string nilReasonField;
        
        public LengthType Distance {
            get {
                return this.distanceField;
            }
            set {
                this.distanceField = value;
                this.RaisePropertyChanged("Distance");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(TypeName="MD_RepresentativeFraction_PropertyType", Namespace="http://www.isotc211.org/2005/gmd")]
    public class MD_RepresentativeFraction_PropertyType1 : object, INotifyPropertyChanged {
        
        private MD_RepresentativeFraction_Type1 mD_RepresentativeFractionField;
        
        private string uuidrefField;
        
        private string nilReasonField;
        
        public MD_RepresentativeFraction_Type1 MD_RepresentativeFraction {
            get {
                return this.mD_RepresentativeFractionField;
            }
            set {
                this.mD_RepresentativeFractionField = value;
                this.RaisePropertyChanged("MD_RepresentativeFraction");
            }
        }
        
        [XmlAttribute()]
        public string uuidref {
            get {
                return this.uuidrefField;
            }
            set {
                this.uuidrefField = value;
                this.RaisePropertyChanged("uuidref");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(TypeName="MD_TopicCategoryCode_PropertyType", Namespace="http://www.isotc211.org/2005/gmd")]
    public class MD_TopicCategoryCode_PropertyType1 : object, INotifyPropertyChanged {
        
        private MD_TopicCategoryCode_Type1 mD_TopicCategoryCodeField;
        
        private string nilReasonField;
        
        public MD_TopicCategoryCode_Type1 MD_TopicCategoryCode {
            get {
                return this.mD_TopicCategoryCodeField;
            }
            set {
                this.mD_TopicCategoryCodeField = value;
                this.RaisePropertyChanged("MD_TopicCategoryCode");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable()]
    [GeneratedCode("xsd", "4.8.4161.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlType(Namespace="http://www.isotc211.org/2005/gmd")]
    public class EX_Extent_PropertyType : object, INotifyPropertyChanged {
        
        private EX_Extent_Type1 eX_ExtentField;
        
        private string uuidrefField;
        
        private string nilReasonField;
        
        public EX_Extent_Type1 EX_Extent {
            get {
                return this.eX_ExtentField;
            }
            set {
                this.eX_ExtentField = value;
                this.RaisePropertyChanged("EX_Extent");
            }
        }
        
        [XmlAttribute()]
        public string uuidref {
            get {
                return this.uuidrefField;
            }
            set {
                this.uuidrefField = value;
                this.RaisePropertyChanged("uuidref");
            }
        }
        
        [XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.isotc211.org/2005/gco")]
        public string nilReason {
            get {
                return this.nilReasonField;
            }
            set {
                this.nilReasonField = value;
                this.RaisePropertyChanged("nilReason");
            }
        }
        
        public event PropertyChangedEventHandler? PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
