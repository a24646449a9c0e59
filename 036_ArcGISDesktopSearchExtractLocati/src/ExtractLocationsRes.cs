/*
 * Returns each string in the calling thread's current UI culture at the moment it is read. Every
 * property passes its own name, as a literal key, to one shared ResourceManager. The manager is
 * built on first use from the resources embedded in this assembly and kept for the life of the
 * process. No string is cached per property, so code that changes CurrentUICulture gets the new
 * language on its next read, while a string already copied into a field keeps the old one.
 */
namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// The extract locations strings, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class ExtractLocationsRes
    {
        /// <summary>
        /// Null until ResourceManager is first read; after that it holds the one manager that every
        /// lookup goes through.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The base name must equal the manifest name of the embedded .resources file; otherwise
        /// the first lookup throws MissingManifestResourceException rather than returning null.
        /// ResourceManager caches its resource set per culture, so building it once here is enough.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Search.ExtractLocations.ExtractLocationsRes", typeof(ExtractLocationsRes).Assembly));

        /// <summary>
        /// The lookup falls back from the UI culture through its parent cultures to the neutral
        /// resources, so a culture with no satellite assembly still gets a string. A key missing
        /// from every set returns null, not an exception, and each property passes that null on
        /// unchanged.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        /// <summary>
        /// The key is a string literal, not nameof, so renaming a resource entry needs the same
        /// change here. A mismatch shows up only as a null at run time, never as a build error.
        /// </summary>
        public static string AllowedTerms_AfterDay => GetResourceString("AllowedTerms_AfterDay");

        public static string AllowedTerms_AfterMonth => GetResourceString("AllowedTerms_AfterMonth");

        public static string AllowedTerms_AfterYear => GetResourceString("AllowedTerms_AfterYear");

        /// <summary>
        /// The twelve month names are separate keys scattered through the alphabetical order. None
        /// is taken from DateTimeFormat, so their spelling comes only from the resource files.
        /// </summary>
        public static string AllowedTerms_April => GetResourceString("AllowedTerms_April");

        public static string AllowedTerms_August => GetResourceString("AllowedTerms_August");

        public static string AllowedTerms_BeforeDay => GetResourceString("AllowedTerms_BeforeDay");

        public static string AllowedTerms_BeforeMonth => GetResourceString("AllowedTerms_BeforeMonth");

        public static string AllowedTerms_BeforeMonthName => GetResourceString("AllowedTerms_BeforeMonthName");

        public static string AllowedTerms_BeforeYear => GetResourceString("AllowedTerms_BeforeYear");

        /// <summary>
        /// BetweenLatLon, Decimal, Degrees, Minutes and Seconds each also have a
        /// UseStandardSymbols_ key with the same suffix further down. The two sets are looked up
        /// independently and may differ.
        /// </summary>
        public static string AllowedTerms_BetweenLatLon => GetResourceString("AllowedTerms_BetweenLatLon");

        public static string AllowedTerms_December => GetResourceString("AllowedTerms_December");

        public static string AllowedTerms_Decimal => GetResourceString("AllowedTerms_Decimal");

        public static string AllowedTerms_DecimalDegrees => GetResourceString("AllowedTerms_DecimalDegrees");

        public static string AllowedTerms_Degrees => GetResourceString("AllowedTerms_Degrees");

        /// <summary>
        /// East, North, South and West are four separate keys. No property here combines them, so
        /// any grouping is left to the reader.
        /// </summary>
        public static string AllowedTerms_East => GetResourceString("AllowedTerms_East");

        public static string AllowedTerms_February => GetResourceString("AllowedTerms_February");

        public static string AllowedTerms_January => GetResourceString("AllowedTerms_January");

        public static string AllowedTerms_July => GetResourceString("AllowedTerms_July");

        public static string AllowedTerms_June => GetResourceString("AllowedTerms_June");

        public static string AllowedTerms_March => GetResourceString("AllowedTerms_March");

        public static string AllowedTerms_May => GetResourceString("AllowedTerms_May");

        /// <summary>
        /// This key and MetersUnit further down are distinct entries and may hold different text.
        /// </summary>
        public static string AllowedTerms_Meters => GetResourceString("AllowedTerms_Meters");

        public static string AllowedTerms_Minutes => GetResourceString("AllowedTerms_Minutes");

        public static string AllowedTerms_North => GetResourceString("AllowedTerms_North");

        public static string AllowedTerms_November => GetResourceString("AllowedTerms_November");

        public static string AllowedTerms_October => GetResourceString("AllowedTerms_October");

        public static string AllowedTerms_Ordinals => GetResourceString("AllowedTerms_Ordinals");

        /// <summary>
        /// PreLat, PreLon, PreX and PreY are independent keys. A translation that leaves one out
        /// affects only that property, which then falls back to the neutral string.
        /// </summary>
        public static string AllowedTerms_PreLat => GetResourceString("AllowedTerms_PreLat");

        public static string AllowedTerms_PreLon => GetResourceString("AllowedTerms_PreLon");

        public static string AllowedTerms_PreX => GetResourceString("AllowedTerms_PreX");

        public static string AllowedTerms_PreY => GetResourceString("AllowedTerms_PreY");

        public static string AllowedTerms_Seconds => GetResourceString("AllowedTerms_Seconds");

        public static string AllowedTerms_September => GetResourceString("AllowedTerms_September");

        public static string AllowedTerms_South => GetResourceString("AllowedTerms_South");

        public static string AllowedTerms_West => GetResourceString("AllowedTerms_West");

        /// <summary>
        /// The fill-in form, invalid and save-changes keys come in Message plus Title or Caption
        /// pairs. Each half is its own lookup, so a localized title can appear beside a
        /// neutral-language message when only one entry of the pair is translated.
        /// </summary>
        public static string AttributeFillInFormMessage => GetResourceString("AttributeFillInFormMessage");

        public static string AttributeFillInFormTitle => GetResourceString("AttributeFillInFormTitle");

        public static string Attributes => GetResourceString("Attributes");

        public static string BlankLine => GetResourceString("BlankLine");

        public static string Cancel => GetResourceString("Cancel");

        /// <summary>
        /// The seven settings names (Chinese, English, French, German, Japanese, Russian, Spanish)
        /// are ordinary keys. The language a reader sees follows the UI culture, not the language
        /// each name refers to.
        /// </summary>
        public static string ChineseSettingsName => GetResourceString("ChineseSettingsName");

        public static string CreateNewTemplate => GetResourceString("CreateNewTemplate");

        public static string CurrentMap => GetResourceString("CurrentMap");

        public static string DefaultFileName => GetResourceString("DefaultFileName");

        public static string EnglishSettingsName => GetResourceString("EnglishSettingsName");

        public static string EntireDocument => GetResourceString("EntireDocument");

        public static string ErrorEditing => GetResourceString("ErrorEditing");

        public static string ErrorFeatureClass => GetResourceString("ErrorFeatureClass");

        public static string ErrorGDB => GetResourceString("ErrorGDB");

        public static string ErrorRetrievingFC => GetResourceString("ErrorRetrievingFC");

        public static string ErrorShapefile => GetResourceString("ErrorShapefile");

        public static string ErrorUnexpected => GetResourceString("ErrorUnexpected");

        /// <summary>
        /// Export, Import and the plain LocateXT keys each exist for the template, custom
        /// attributes and custom locations files. Save and SaveAs have keys only for the custom
        /// attributes and custom locations files, with no template key.
        /// </summary>
        public static string ExportLocateXTCustomAttributesFile => GetResourceString("ExportLocateXTCustomAttributesFile");

        public static string ExportLocateXTCustomLocationsFile => GetResourceString("ExportLocateXTCustomLocationsFile");

        public static string ExportLocateXTTemplateFile => GetResourceString("ExportLocateXTTemplateFile");

        public static string FeatureClass => GetResourceString("FeatureClass");

        /// <summary>
        /// The eight FieldType_ keys cover Date, Double, GUID, Integer, Single, SmallInteger,
        /// String and XML. A field type outside these has no string here.
        /// </summary>
        public static string FieldType_Date => GetResourceString("FieldType_Date");

        public static string FieldType_Double => GetResourceString("FieldType_Double");

        public static string FieldType_GUID => GetResourceString("FieldType_GUID");

        public static string FieldType_Integer => GetResourceString("FieldType_Integer");

        public static string FieldType_Single => GetResourceString("FieldType_Single");

        public static string FieldType_SmallInteger => GetResourceString("FieldType_SmallInteger");

        public static string FieldType_String => GetResourceString("FieldType_String");

        public static string FieldType_XML => GetResourceString("FieldType_XML");

        public static string FrenchSettingsName => GetResourceString("FrenchSettingsName");

        public static string GermanSettingsName => GetResourceString("GermanSettingsName");

        public static string ImportLocateXTCustomAttributesFile => GetResourceString("ImportLocateXTCustomAttributesFile");

        public static string ImportLocateXTCustomLocationsFile => GetResourceString("ImportLocateXTCustomLocationsFile");

        public static string ImportLocateXTTemplateFile => GetResourceString("ImportLocateXTTemplateFile");

        public static string InvalidDataCaption => GetResourceString("InvalidDataCaption");

        public static string InvalidDataMessage => GetResourceString("InvalidDataMessage");

        public static string InvalidTermsCaption => GetResourceString("InvalidTermsCaption");

        public static string InvalidTermsMessage => GetResourceString("InvalidTermsMessage");

        public static string InvalidUnitsCaption => GetResourceString("InvalidUnitsCaption");

        public static string InvalidUnitsMessage => GetResourceString("InvalidUnitsMessage");

        public static string JapaneseSettingsName => GetResourceString("JapaneseSettingsName");

        public static string KeepAll => GetResourceString("KeepAll");

        public static string KeepFirst => GetResourceString("KeepFirst");

        public static string KeywordFillInFormMessage => GetResourceString("KeywordFillInFormMessage");

        public static string KeywordFillInFormTitle => GetResourceString("KeywordFillInFormTitle");

        public static string KeywordItself => GetResourceString("KeywordItself");

        public static string LocateXTCustomAttributesFile => GetResourceString("LocateXTCustomAttributesFile");

        public static string LocateXTCustomLocationsFile => GetResourceString("LocateXTCustomLocationsFile");

        public static string LocateXTTemplateFile => GetResourceString("LocateXTTemplateFile");

        public static string Locations => GetResourceString("Locations");

        public static string MetersUnit => GetResourceString("MetersUnit");

        public static string NearLocations => GetResourceString("NearLocations");

        public static string NewFeatureClass => GetResourceString("NewFeatureClass");

        public static string NewFile => GetResourceString("NewFile");

        public static string NewShapefile => GetResourceString("NewShapefile");

        public static string NewTemplateName => GetResourceString("NewTemplateName");

        public static string NoLicense => GetResourceString("NoLicense");

        public static string NoMatch => GetResourceString("NoMatch");

        public static string NumberChars => GetResourceString("NumberChars");

        public static string NumberLines => GetResourceString("NumberLines");

        public static string NumberWords => GetResourceString("NumberWords");

        public static string OpeningFile => GetResourceString("OpeningFile");

        public static string OrganizeTemplates => GetResourceString("OrganizeTemplates");

        public static string RadiansUnit => GetResourceString("RadiansUnit");

        public static string ResetTemplate => GetResourceString("ResetTemplate");

        public static string RussianSettingsName => GetResourceString("RussianSettingsName");

        public static string Save => GetResourceString("Save");

        public static string SaveAgainMessage => GetResourceString("SaveAgainMessage");

        public static string SaveAgainTitle => GetResourceString("SaveAgainTitle");

        public static string SaveAs => GetResourceString("SaveAs");

        public static string SaveAsLocateXTCustomAttributesFile => GetResourceString("SaveAsLocateXTCustomAttributesFile");

        public static string SaveAsLocateXTCustomLocationsFile => GetResourceString("SaveAsLocateXTCustomLocationsFile");

        public static string SaveAttributeChangesMessage => GetResourceString("SaveAttributeChangesMessage");

        public static string SaveAttributeChangesTitle => GetResourceString("SaveAttributeChangesTitle");

        public static string SaveChangesMessage => GetResourceString("SaveChangesMessage");

        public static string SaveChangesTitle => GetResourceString("SaveChangesTitle");

        public static string SaveKeywordChangesMessage => GetResourceString("SaveKeywordChangesMessage");

        public static string SaveKeywordChangesTitle => GetResourceString("SaveKeywordChangesTitle");

        public static string SaveLocateXTCustomAttributesFile => GetResourceString("SaveLocateXTCustomAttributesFile");

        public static string SaveLocateXTCustomLocationsFile => GetResourceString("SaveLocateXTCustomLocationsFile");

        public static string SavingFile => GetResourceString("SavingFile");

        public static string SelectedFeatures => GetResourceString("SelectedFeatures");

        public static string Shapefile => GetResourceString("Shapefile");

        public static string SpanishSettingsName => GetResourceString("SpanishSettingsName");

        public static string StopString => GetResourceString("StopString");

        public static string UpdateTemplate => GetResourceString("UpdateTemplate");

        /// <summary>
        /// Nothing enumerates the resource set, so adding a string means adding both the resource
        /// entry and a property in this class.
        /// </summary>
        public static string UseStandardSymbols_BetweenLatLon => GetResourceString("UseStandardSymbols_BetweenLatLon");

        public static string UseStandardSymbols_Decimal => GetResourceString("UseStandardSymbols_Decimal");

        public static string UseStandardSymbols_Degrees => GetResourceString("UseStandardSymbols_Degrees");

        public static string UseStandardSymbols_Minutes => GetResourceString("UseStandardSymbols_Minutes");

        public static string UseStandardSymbols_Seconds => GetResourceString("UseStandardSymbols_Seconds");
    }
}
