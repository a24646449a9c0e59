namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DataTemplateViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.DataProducts.DataTemplateView" +
                            "Res", typeof(DataTemplateViewRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, ci);
            for (var i = 0; i < tokens.Length; i += 2)
            {
                val = val.Replace(tokens[i], tokens[i + 1]);
            }
            return val;
        }

        public static string AddLengthFields {
            get {
                return GetResourceString("AddLengthFields");
            }
        }
        
        public static string AddLengthFieldsDescription {
            get {
                return GetResourceString("AddLengthFieldsDescription");
            }
        }
        
        public static string AddSummaryFields {
            get {
                return GetResourceString("AddSummaryFields");
            }
        }
        
        public static string AddSummaryFieldsDescription {
            get {
                return GetResourceString("AddSummaryFieldsDescription");
            }
        }
        
        public static string ChooseLRSDataProductType {
            get {
                return GetResourceString("ChooseLRSDataProductType");
            }
        }
        
        public static string ChooseLRSDataProductTypeDescription {
            get {
                return GetResourceString("ChooseLRSDataProductTypeDescription");
            }
        }
        
        public static string CompleteAndSaveTemplate {
            get {
                return GetResourceString("CompleteAndSaveTemplate");
            }
        }
        
        public static string CompleteAndSaveTemplateDescription {
            get {
                return GetResourceString("CompleteAndSaveTemplateDescription");
            }
        }
        
        public static string DataProductType {
            get {
                return GetResourceString("DataProductType");
            }
        }
        
        public static string DataProductTypeLabel {
            get {
                return GetResourceString("DataProductTypeLabel");
            }
        }
        
        public static string LearnAboutLengthDataTemplate {
            get {
                return GetResourceString("LearnAboutLengthDataTemplate");
            }
        }

        public static string LearnAboutRouteLogDataTemplate
        {
            get
            {
                return GetResourceString("LearnAboutRouteLogDataTemplate");
            }
        }

        public static string LearnAboutFeatureCountDataTemplate
        {
            get
            {
                return GetResourceString("LearnAboutFeatureCountDataTemplate");
            }
        }

        public static string Length {
            get {
                return GetResourceString("Length");
            }
        }
        
        public static string SetTemplateProperties {
            get {
                return GetResourceString("SetTemplateProperties");
            }
        }
        
        public static string SetTemplatePropertiesDescription {
            get {
                return GetResourceString("SetTemplatePropertiesDescription");
            }
        }
        
        public static string Network {
            get {
                return GetResourceString("Network");
            }
        }

        public static string NetworkLabel {
            get {
                return GetResourceString("NetworkLabel");
            }
        }
        
        public static string Properties {
            get {
                return GetResourceString("Properties");
            }
        }
        
        public static string Template {
            get {
                return GetResourceString("Template");
            }
        }

        public static string TemplateLabel
        {
            get
            {
                return GetResourceString("TemplateLabel");
            }
        }

        public static string Description {
            get {
                return GetResourceString("Description");
            }
        }

        public static string DescriptionLabel
        {
            get
            {
                return GetResourceString("DescriptionLabel");
            }
        }

        public static string BrowseTemplateLocationTooltip
        {
            get
            {
                return GetResourceString("BrowseTemplateLocationTooltip");
            }
        }

        public static string JsonFileExtension {
            get {
                return GetResourceString("JsonFileExtension");
            }
        }
        
        public static string LRSDataTemplate {
            get {
                return GetResourceString("LRSDataTemplate");
            }
        }
        
        public static string DataProductDesigner {
            get {
                return GetResourceString("DataProductDesigner");
            }
        }
        
        public static string InvalidJsonFile {
            get {
                return GetResourceString("InvalidJsonFile");
            }
        }

        public static string OKActionButtonText
        {
            get
            {
                return GetResourceString("OKActionButtonText");
            }
        }

        public static string TemplateDescriptionCharCountAndTotal
        {
            get
            {
                return GetResourceString("TemplateDescriptionCharCountAndTotal");
            }
        }

        public static string NetworkNotFound
        {
            get
            {
                return GetResourceString("NetworkNotFound");
            }
        }

        public static string LayerNotFound
        {
            get
            {
                return GetResourceString("LayerNotFound");
            }
        }

        public static string SavedTemplateSuccessfully
        {
            get
            {
                return GetResourceString("SavedTemplateSuccessfully");
            }
        }

        public static string Preview
        {
            get
            {
                return GetResourceString("Preview");
            }
        }

        public static string Close
        {
            get
            {
                return GetResourceString("Close");
            }
        }

        public static string SummaryFields
        {
            get
            {
                return GetResourceString("SummaryFields");
            }
        }

        public static string Level
        {
            get
            {
                return GetResourceString("Level");
            }
        }

        public static string Name
        {
            get
            {
                return GetResourceString("Name");
            }
        }

        public static string SummaryLayer
        {
            get
            {
                return GetResourceString("SummaryLayer");
            }
        }

        public static string Field
        {
            get
            {
                return GetResourceString("Field");
            }
        }

        public static string RouteIdentifier
        {
            get
            {
                return GetResourceString("RouteIdentifier");
            }
        }

        public static string FilterExpression
        {
            get
            {
                return GetResourceString("FilterExpression");
            }
        }

        public static string SummarizeUnclassifiedValues
        {
            get
            {
                return GetResourceString("SummarizeUnclassifiedValues");
            }
        }

        public static string CalculateRowAndColumnTotals
        {
            get
            {
                return GetResourceString("CalculateRowAndColumnTotals");
            }
        }

        public static string DisplayValueMap
        {
            get
            {
                return GetResourceString("DisplayValueMap");
            }
        }

        public static string FieldValue
        {
            get
            {
                return GetResourceString("FieldValue");
            }
        }

        public static string DisplayValue
        {
            get
            {
                return GetResourceString("DisplayValue");
            }
        }

        public static string Apply
        {
            get
            {
                return GetResourceString("Apply");
            }
        }

        public static string Delete
        {
            get
            {
                return GetResourceString("Delete");
            }
        }

        public static string Add
        {
            get
            {
                return GetResourceString("Add");
            }
        }

        public static string LengthFields
        {
            get
            {
                return GetResourceString("LengthFields");
            }
        }

        public static string LengthLayer
        {
            get
            {
                return GetResourceString("LengthLayer");
            }
        }

        public static string FeatureCountFields
        {
            get
            {
                return GetResourceString("FeatureCountFields");
            }
        }

        public static string FeatureCountLayer
        {
            get
            {
                return GetResourceString("FeatureCountLayer");
            }
        }

        public static string SelectionMethod
        {
            get
            {
                return GetResourceString("SelectionMethod");
            }
        }

        public static string NameInTable
        {
            get
            {
                return GetResourceString("NameInTable");
            }
        }

        public static string SingleValue
        {
            get
            {
                return GetResourceString("SingleValue");
            }
        }

        public static string UniqueValues
        {
            get
            {
                return GetResourceString("UniqueValues");
            }
        }

        public static string DuplicateNameFound
        {
            get
            {
                return GetResourceString("DuplicateNameFound");
            }
        }

        public static string DuplicateNameFoundInUniqueValues
        {
            get
            {
                return GetResourceString("DuplicateNameFoundInUniqueValues");
            }
        }

        public static string DuplicateNameFoundInLengthFields
        {
            get
            {
                return GetResourceString("DuplicateNameFoundInLengthFields");
            }
        }

        public static string DuplicateNameFoundInBothUniqueValuesAndLengthFields
        {
            get
            {
                return GetResourceString("DuplicateNameFoundInBothUniqueValuesAndLengthFields");
            }
        }

        public static string RequiredField
        {
            get
            {
                return GetResourceString("RequiredField");
            }
        }

        public static string SelectFields
        {
            get
            {
                return GetResourceString("SelectFields");
            }
        }

        public static string Value
        {
            get
            {
                return GetResourceString("Value");
            }
        }

        public static string NullValue
        {
            get
            {
                return GetResourceString("NullValue");
            }
        }

        public static string NullName
        {
            get
            {
                return GetResourceString("NullName");
            }
        }

        public static string NoUniqueValues
        {
            get
            {
                return GetResourceString("NoUniqueValues");
            }
        }

        public static string Empty
        {
            get
            {
                return GetResourceString("Empty");
            }
        }

        public static string AddRouteFieldsTitle
        {
            get
            {
                return GetResourceString("AddRouteFieldsTitle");
            }
        }

        public static string AddRouteFieldsDescription
        {
            get
            {
                return GetResourceString("AddRouteFieldsDescription");
            }
        }

        public static string AddFeatureCountFieldsTitle
        {
            get
            {
                return GetResourceString("AddFeatureCountFieldsTitle");
            }
        }

        public static string AddFeatureCountFieldsDescription
        {
            get
            {
                return GetResourceString("AddFeatureCountFieldsDescription");
            }
        }

        public static string AddLogFieldsTitle
        {
            get
            {
                return GetResourceString("AddLogFieldsTitle");
            }
        }

        public static string AddLogFieldsDescription
        {
            get
            {
                return GetResourceString("AddLogFieldsDescription");
            }
        }

        public static string AddLocationFieldsTitle
        {
            get
            {
                return GetResourceString("AddLocationFieldsTitle");
            }
        }

        public static string AddLocationFieldsDescription
        {
            get
            {
                return GetResourceString("AddLocationFieldsDescription");
            }
        }

        public static string AddReferentFieldsTitle
        {
            get
            {
                return GetResourceString("AddReferentFieldsTitle");
            }
        }

        public static string AddReferentFieldsDescription
        {
            get
            {
                return GetResourceString("AddReferentFieldsDescription");
            }
        }

        public static string RouteLog
        {
            get
            {
                return GetResourceString("RouteLog");
            }
        }

        public static string FeatureCount
        {
            get
            {
                return GetResourceString("FeatureCount");
            }
        }

        public static string Route
        {
            get
            {
                return GetResourceString("Route");
            }
        }

        public static string LineName
        {
            get
            {
                return GetResourceString("LineName");
            }
        }

        public static string InformativeText
        {
            get
            {
                return GetResourceString("InformativeText");
            }
        }

        public static string FeatureBeginText
        {
            get
            {
                return GetResourceString("FeatureBeginText");
            }
        }

        public static string FeatureEndText
        {
            get
            {
                return GetResourceString("FeatureEndText");
            }
        }

        public static string FieldValuePrefix
        {
            get
            {
                return GetResourceString("FieldValuePrefix");
            }
        }

        public static string FieldValueSuffix
        {
            get
            {
                return GetResourceString("FieldValueSuffix");
            }
        }

        public static string LogFields
        {
            get
            {
                return GetResourceString("LogFields");
            }
        }

        public static string LocationFields
        {
            get
            {
                return GetResourceString("LocationFields");
            }
        }

        public static string Layer
        {
            get
            {
                return GetResourceString("Layer");
            }
        }

        public static string Referents
        {
            get
            {
                return GetResourceString("Referents");
            }
        }

        public static string ReferentLocatedAt
        {
            get
            {
                return GetResourceString("ReferentLocatedAt");
            }
        }

        public static string None
        {
            get
            {
                return GetResourceString("None");
            }
        }

        public static string NearestUpstream
        {
            get
            {
                return GetResourceString("NearestUpstream");
            }
        }

        public static string Nearest
        {
            get
            {
                return GetResourceString("Nearest");
            }
        }

        public static string Offset
        {
            get
            {
                return GetResourceString("Offset");
            }
        }

        public static string OffsetUnit
        {
            get
            {
                return GetResourceString("OffsetUnit");
            }
        }

        public static string Location
        {
            get
            {
                return GetResourceString("Location");
            }
        }

        public static string MergeCoincidentEvents
        {
            get
            {
                return GetResourceString("MergeCoincidentEvents");
            }
        }

        public static string Begin
        {
            get
            {
                return GetResourceString("Begin");
            }
        }

        public static string End
        {
            get
            {
                return GetResourceString("End");
            }
        }

        public static string Referent
        {
            get
            {
                return GetResourceString("Referent");
            }
        }

        public static string AddingSameLayerTwiceNotAllowed
        {
            get
            {
                return GetResourceString("AddingSameLayerTwiceNotAllowed");
            }
        }
    }
}
