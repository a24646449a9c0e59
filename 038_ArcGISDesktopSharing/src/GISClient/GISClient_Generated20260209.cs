namespace GISClient {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class EllipseElement : GraphicElement {
        
        private Geometry rectangleField;
        
        private bool lockedField;
        
        private bool lockedFieldSpecified;
        
        private bool fixedAspectRatioField;
        
        private bool fixedAspectRatioFieldSpecified;
        
        private string nameField;
        
        private string typeField;
        
        private bool autoTransformField;
        
        private bool autoTransformFieldSpecified;
        
        private double referenceScaleField;
        
        private bool referenceScaleFieldSpecified;
        
        private Symbol symbolField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Geometry Rectangle {
            get {
                return rectangleField;
            }
            set {
                rectangleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Locked {
            get {
                return lockedField;
            }
            set {
                lockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LockedSpecified {
            get {
                return lockedFieldSpecified;
            }
            set {
                lockedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FixedAspectRatio {
            get {
                return fixedAspectRatioField;
            }
            set {
                fixedAspectRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedAspectRatioSpecified {
            get {
                return fixedAspectRatioFieldSpecified;
            }
            set {
                fixedAspectRatioFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get {
                return nameField;
            }
            set {
                nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Type {
            get {
                return typeField;
            }
            set {
                typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool AutoTransform {
            get {
                return autoTransformField;
            }
            set {
                autoTransformField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoTransformSpecified {
            get {
                return autoTransformFieldSpecified;
            }
            set {
                autoTransformFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double ReferenceScale {
            get {
                return referenceScaleField;
            }
            set {
                referenceScaleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReferenceScaleSpecified {
            get {
                return referenceScaleFieldSpecified;
            }
            set {
                referenceScaleFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Symbol Symbol {
            get {
                return symbolField;
            }
            set {
                symbolField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class CircleElement : GraphicElement {
        
        private Geometry rectangleField;
        
        private bool lockedField;
        
        private bool lockedFieldSpecified;
        
        private bool fixedAspectRatioField;
        
        private bool fixedAspectRatioFieldSpecified;
        
        private string nameField;
        
        private string typeField;
        
        private bool autoTransformField;
        
        private bool autoTransformFieldSpecified;
        
        private double referenceScaleField;
        
        private bool referenceScaleFieldSpecified;
        
        private Symbol symbolField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Geometry Rectangle {
            get {
                return rectangleField;
            }
            set {
                rectangleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Locked {
            get {
                return lockedField;
            }
            set {
                lockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LockedSpecified {
            get {
                return lockedFieldSpecified;
            }
            set {
                lockedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FixedAspectRatio {
            get {
                return fixedAspectRatioField;
            }
            set {
                fixedAspectRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedAspectRatioSpecified {
            get {
                return fixedAspectRatioFieldSpecified;
            }
            set {
                fixedAspectRatioFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get {
                return nameField;
            }
            set {
                nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Type {
            get {
                return typeField;
            }
            set {
                typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool AutoTransform {
            get {
                return autoTransformField;
            }
            set {
                autoTransformField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoTransformSpecified {
            get {
                return autoTransformFieldSpecified;
            }
            set {
                autoTransformFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double ReferenceScale {
            get {
                return referenceScaleField;
            }
            set {
                referenceScaleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReferenceScaleSpecified {
            get {
                return referenceScaleFieldSpecified;
            }
            set {
                referenceScaleFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Symbol Symbol {
            get {
                return symbolField;
            }
            set {
                symbolField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class LineElement : GraphicElement {
        
        private string nameField;
        
        private string typeField;
        
        private bool autoTransformField;
        
        private bool autoTransformFieldSpecified;
        
        private double referenceScaleField;
        
        private bool referenceScaleFieldSpecified;
        
        private Symbol symbolField;
        
        private Geometry lineField;
        
        private bool lockedField;
        
        private bool lockedFieldSpecified;
        
        private bool fixedAspectRatioField;
        
        private bool fixedAspectRatioFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get {
                return nameField;
            }
            set {
                nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Type {
            get {
                return typeField;
            }
            set {
                typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool AutoTransform {
            get {
                return autoTransformField;
            }
            set {
                autoTransformField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoTransformSpecified {
            get {
                return autoTransformFieldSpecified;
            }
            set {
                autoTransformFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double ReferenceScale {
            get {
                return referenceScaleField;
            }
            set {
                referenceScaleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReferenceScaleSpecified {
            get {
                return referenceScaleFieldSpecified;
            }
            set {
                referenceScaleFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Symbol Symbol {
            get {
                return symbolField;
            }
            set {
                symbolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Geometry Line {
            get {
                return lineField;
            }
            set {
                lineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Locked {
            get {
                return lockedField;
            }
            set {
                lockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LockedSpecified {
            get {
                return lockedFieldSpecified;
            }
            set {
                lockedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FixedAspectRatio {
            get {
                return fixedAspectRatioField;
            }
            set {
                fixedAspectRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedAspectRatioSpecified {
            get {
                return fixedAspectRatioFieldSpecified;
            }
            set {
                fixedAspectRatioFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class MapServerLegendPatch {
        
        private double widthField;
        
        private double heightField;
        
        private double imageDPIField;
        
        private LinePatch linePatchField;
        
        private AreaPatch areaPatchField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Width {
            get {
                return widthField;
            }
            set {
                widthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double Height {
            get {
                return heightField;
            }
            set {
                heightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double ImageDPI {
            get {
                return imageDPIField;
            }
            set {
                imageDPIField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LinePatch LinePatch {
            get {
                return linePatchField;
            }
            set {
                linePatchField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AreaPatch AreaPatch {
            get {
                return areaPatchField;
            }
            set {
                areaPatchField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    public class MapServerInfo {
        
        private string nameField;
        
        private string descriptionField;
        
        private Envelope fullExtentField;
        
        private Envelope extentField;
        
        private SpatialReference spatialReferenceField;
        
        private MapLayerInfo[] mapLayerInfosField;
        
        private Color backgroundColorField;
        
        private MapServerBookmark[] bookmarksField;
        
        private MapDescription defaultMapDescriptionField;
        
        private esriUnits unitsField;
        
        private esriImageReturnType supportedImageReturnTypesField;
        
        private FillSymbol backgroundSymbolField;
        
        private string copyrightTextField;
        
        private StandaloneTableInfo[] standaloneTableInfosField;
        
        private StandaloneTableDescription[] standaloneTableDescriptionsField;
        
        private TimeExtent fullTimeExtentField;
        
        private double defaultTimeStepIntervalField;
        
        private bool defaultTimeStepIntervalFieldSpecified;
        
        private esriTimeUnits defaultTimeStepIntervalUnitsField;
        
        private bool defaultTimeStepIntervalUnitsFieldSpecified;
        
        private double defaultTimeWindowField;
        
        private bool defaultTimeWindowFieldSpecified;
        
        private bool supportsDynamicLayersField;
        
        private bool supportsDynamicLayersFieldSpecified;
        
        private bool hasLiveDataField;
        
        private bool hasLiveDataFieldSpecified;
        
        private double minScaleField;
        
        private bool minScaleFieldSpecified;
        
        private double maxScaleField;
        
        private bool maxScaleFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get {
                return nameField;
            }
            set {
                nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description {
            get {
                return descriptionField;
            }
            set {
                descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Envelope FullExtent {
            get {
                return fullExtentField;
            }
            set {
                fullExtentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Envelope Extent {
            get {
                return extentField;
            }
            set {
                extentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SpatialReference SpatialReference {
            get {
                return spatialReferenceField;
            }
            set {
                spatialReferenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public MapLayerInfo[] MapLayerInfos {
            get {
                return mapLayerInfosField;
            }
            set {
                mapLayerInfosField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Color BackgroundColor {
            get {
                return backgroundColorField;
            }
            set {
                backgroundColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public MapServerBookmark[] Bookmarks {
            get {
                return bookmarksField;
            }
            set {
                bookmarksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MapDescription DefaultMapDescription {
            get {
                return defaultMapDescriptionField;
            }
            set {
                defaultMapDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public esriUnits Units {
            get {
                return unitsField;
            }
            set {
                unitsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public esriImageReturnType SupportedImageReturnTypes {
            get {
                return supportedImageReturnTypesField;
            }
            set {
                supportedImageReturnTypesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FillSymbol BackgroundSymbol {
            get {
                return backgroundSymbolField;
            }
            set {
                backgroundSymbolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CopyrightText {
            get {
                return copyrightTextField;
            }
            set {
                copyrightTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public StandaloneTableInfo[] StandaloneTableInfos {
            get {
                return standaloneTableInfosField;
            }
            set {
                standaloneTableInfosField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public StandaloneTableDescription[] StandaloneTableDescriptions {
            get {
                return standaloneTableDescriptionsField;
            }
            set {
                standaloneTableDescriptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TimeExtent FullTimeExtent {
            get {
                return fullTimeExtentField;
            }
            set {
                fullTimeExtentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DefaultTimeStepInterval {
            get {
                return defaultTimeStepIntervalField;
            }
            set {
                defaultTimeStepIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultTimeStepIntervalSpecified {
            get {
                return defaultTimeStepIntervalFieldSpecified;
            }
            set {
                defaultTimeStepIntervalFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public esriTimeUnits DefaultTimeStepIntervalUnits {
            get {
                return defaultTimeStepIntervalUnitsField;
            }
            set {
                defaultTimeStepIntervalUnitsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultTimeStepIntervalUnitsSpecified {
            get {
                return defaultTimeStepIntervalUnitsFieldSpecified;
            }
            set {
                defaultTimeStepIntervalUnitsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double DefaultTimeWindow {
            get {
                return defaultTimeWindowField;
            }
            set {
                defaultTimeWindowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultTimeWindowSpecified {
            get {
                return defaultTimeWindowFieldSpecified;
            }
            set {
                defaultTimeWindowFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool SupportsDynamicLayers {
            get {
                return supportsDynamicLayersField;
            }
            set {
                supportsDynamicLayersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SupportsDynamicLayersSpecified {
            get {
                return supportsDynamicLayersFieldSpecified;
            }
            set {
                supportsDynamicLayersFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool HasLiveData {
            get {
                return hasLiveDataField;
            }
            set {
                hasLiveDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasLiveDataSpecified {
            get {
                return hasLiveDataFieldSpecified;
            }
            set {
                hasLiveDataFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double MinScale {
            get {
                return minScaleField;
            }
            set {
                minScaleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinScaleSpecified {
            get {
                return minScaleFieldSpecified;
            }
            set {
                minScaleFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double MaxScale {
            get {
                return maxScaleField;
            }
            set {
                maxScaleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxScaleSpecified {
            get {
                return maxScaleFieldSpecified;
            }
            set {
                maxScaleFieldSpecified = value;
            }
        }
    }
}
