namespace ArcGIS.Desktop.Internal.Mapping.Properties {
    
    
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            var str = ResourceManager.GetString(key, culture);

            for (int t = 0; t < tokens.Length; t += 2)
                str = str.Replace(tokens[t], tokens[t + 1]);

            // Protect this by using try/catch because we want to fail
            // gracefully if anything goes wrong and keep ArcGIS Pro as default
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
            return str;
        }

        /// <summary>
        ///   Looks up a localized string similar to Class Breaks.
        /// </summary>
        public static string ClassBreaks {
            get {
                return Resources.GetResourceString("ClassBreaks");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get Map Info....
        /// </summary>
        public static string GetMapInfoProgress {
            get {
                return Resources.GetResourceString("GetMapInfoProgress");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred converting to .
        /// </summary>
        public static string DocConversionErrorMsg {
            get {
                return Resources.GetResourceString("DocConversionErrorMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bad layer, check source data..
        /// </summary>
        public static string LayerTip_Broken {
            get {
                return Resources.GetResourceString("LayerTip_Broken");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer not visible..
        /// </summary>
        public static string LayerTip_NotVisible {
            get {
                return Resources.GetResourceString("LayerTip_NotVisible");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent off/out of scale..
        /// </summary>
        public static string LayerTip_ParentOff {
            get {
                return Resources.GetResourceString("LayerTip_ParentOff");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Esri CybeRix Documents (*.mxd)|*.mxd|All Files|*.*.
        /// </summary>
        public static string MapFileFilter {
            get {
                return Resources.GetResourceString("MapFileFilter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Files.
        /// </summary>
        public static string AllFiles_Desc {
            get {
                return Resources.GetResourceString("AllFiles_Desc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Esri CybeRix Document.
        /// </summary>
        public static string MXDFile_Desc {
            get {
                return Resources.GetResourceString("MXDFile_Desc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  is not installed.  The MapRotate View Navigation Mode requires .
        /// </summary>
        public static string NavOptions_Error1 {
            get {
                return Resources.GetResourceString("NavOptions_Error1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  default navigation mode has been set..
        /// </summary>
        public static string NavOptions_Error2 {
            get {
                return Resources.GetResourceString("NavOptions_Error2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Navigation Mode Unavailable.
        /// </summary>
        public static string NavOptions_ErrorCaption {
            get {
                return Resources.GetResourceString("NavOptions_ErrorCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Yet Implemented.
        /// </summary>
        public static string NYI {
            get {
                return Resources.GetResourceString("NYI");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Untitled.
        /// </summary>
        public static string Project_Untitled {
            get {
                return Resources.GetResourceString("Project_Untitled");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove ?.
        /// </summary>
        public static string RemoveLayerMsg {
            get {
                return Resources.GetResourceString("RemoveLayerMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Esri ArcGIS Files|*.esriPMP;*.esriText.
        /// </summary>
        public static string ArcGISFiles_Desc {
            get {
                return Resources.GetResourceString("ArcGISFiles_Desc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Esri CybeRix Document (*.mxd)|*.mxd|All Files|*.*.
        /// </summary>
        public static string DDDFile_Desc {
            get {
                return Resources.GetResourceString("DDDFile_Desc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the current project ''?.
        /// </summary>
        public static string ProjectDirtySavePromptFMT {
            get {
                return Resources.GetResourceString("ProjectDirtySavePromptFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error on project save!.
        /// </summary>
        public static string ProjectErrorOnSave {
            get {
                return Resources.GetResourceString("ProjectErrorOnSave");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save project as....
        /// </summary>
        public static string ProjectSaveAsCaption {
            get {
                return Resources.GetResourceString("ProjectSaveAsCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        public static string ProjectItem2DMapCat {
            get {
                return Resources.GetResourceString("ProjectItem2DMapCat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Any Esri ArcGIS map document.
        /// </summary>
        public static string ProjectItem2DMapDesc {
            get {
                return Resources.GetResourceString("ProjectItem2DMapDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        public static string ProjectItemUnknowCat {
            get {
                return Resources.GetResourceString("ProjectItemUnknowCat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Project Item.
        /// </summary>
        public static string ProjectItemUnknowDesc {
            get {
                return Resources.GetResourceString("ProjectItemUnknowDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string ProjectItemUnknowName {
            get {
                return Resources.GetResourceString("ProjectItemUnknowName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error on project open: .
        /// </summary>
        public static string ProjectErrorOnOpenFMT {
            get {
                return Resources.GetResourceString("ProjectErrorOnOpenFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open project....
        /// </summary>
        public static string ProjectOpenCaption {
            get {
                return Resources.GetResourceString("ProjectOpenCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single symbol.
        /// </summary>
        public static string SingleSymbol {
            get {
                return Resources.GetResourceString("SingleSymbol");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unique values.
        /// </summary>
        public static string UniqueValues {
            get {
                return Resources.GetResourceString("UniqueValues");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  more .
        /// </summary>
        public static string MoreUV {
            get {
                return Resources.GetResourceString("MoreUV");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown error occured..
        /// </summary>
        public static string UVR {
            get {
                return Resources.GetResourceString("UVR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Map Document....
        /// </summary>
        public static string MapImport_Title {
            get {
                return Resources.GetResourceString("MapImport_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error importing map document: .
        /// </summary>
        public static string ProjectErrorOnImportMapFMT {
            get {
                return Resources.GetResourceString("ProjectErrorOnImportMapFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CybeRix style file.
        /// </summary>
        public static string SXDFile_Desc {
            get {
                return Resources.GetResourceString("SXDFile_Desc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error closing project!.
        /// </summary>
        public static string ProjectErrorOnClose {
            get {
                return Resources.GetResourceString("ProjectErrorOnClose");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error removing an item from the project: .
        /// </summary>
        public static string ProjectErrorOnRemoveMapFMT {
            get {
                return Resources.GetResourceString("ProjectErrorOnRemoveMapFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading product framework with framework category ''.
        /// </summary>
        public static string Splash_LoadingFMT {
            get {
                return Resources.GetResourceString("Splash_LoadingFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error opening project dockpane.
        /// </summary>
        public static string Splash_StartupCreateProjDock {
            get {
                return Resources.GetResourceString("Splash_StartupCreateProjDock");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error creating project.
        /// </summary>
        public static string Splash_StartupCreateProject {
            get {
                return Resources.GetResourceString("Splash_StartupCreateProject");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while creating new project..
        /// </summary>
        public static string Startup_ErrorCreateProject {
            get {
                return Resources.GetResourceString("Startup_ErrorCreateProject");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: .
        /// </summary>
        public static string Exception_ErrorFMT {
            get {
                return Resources.GetResourceString("Exception_ErrorFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error loading summary for map: .
        /// </summary>
        public static string MapSummary_ErrorLoad {
            get {
                return Resources.GetResourceString("MapSummary_ErrorLoad");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error creating a new map: .
        /// </summary>
        public static string MapErrorCreateNew {
            get {
                return Resources.GetResourceString("MapErrorCreateNew");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alias.
        /// </summary>
        public static string Alias {
            get {
                return Resources.GetResourceString("Alias");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field alias.
        /// </summary>
        public static string AliasTooltip {
            get {
                return Resources.GetResourceString("AliasTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blob.
        /// </summary>
        public static string Blob {
            get {
                return Resources.GetResourceString("Blob");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currency.
        /// </summary>
        public static string Currency {
            get {
                return Resources.GetResourceString("Currency");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        public static string Custom {
            get {
                return Resources.GetResourceString("Custom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Type.
        /// </summary>
        public static string DataType {
            get {
                return Resources.GetResourceString("DataType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data type of the field.
        /// </summary>
        public static string DataTypeTooltip {
            get {
                return Resources.GetResourceString("DataTypeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string Date {
            get {
                return Resources.GetResourceString("Date");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direction.
        /// </summary>
        public static string Direction {
            get {
                return Resources.GetResourceString("Direction");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain.
        /// </summary>
        public static string Domain {
            get {
                return Resources.GetResourceString("Domain");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preset value constraint.
        /// </summary>
        public static string DomainTooltip {
            get {
                return Resources.GetResourceString("DomainTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double.
        /// </summary>
        public static string Double {
            get {
                return Resources.GetResourceString("Double");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Float.
        /// </summary>
        public static string Float {
            get {
                return Resources.GetResourceString("Float");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fraction.
        /// </summary>
        public static string Fraction {
            get {
                return Resources.GetResourceString("Fraction");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry.
        /// </summary>
        public static string Geometry {
            get {
                return Resources.GetResourceString("Geometry");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GlobalID.
        /// </summary>
        public static string GlobalID {
            get {
                return Resources.GetResourceString("GlobalID");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guid.
        /// </summary>
        public static string Guid {
            get {
                return Resources.GetResourceString("Guid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highlight.
        /// </summary>
        public static string Highlight {
            get {
                return Resources.GetResourceString("Highlight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highlights the area of the globe most relevant to the page..
        /// </summary>
        public static string HighlightTooltip {
            get {
                return Resources.GetResourceString("HighlightTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string Length {
            get {
                return Resources.GetResourceString("Length");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numeric or string field length, in bytes..
        /// </summary>
        public static string LengthTooltip {
            get {
                return Resources.GetResourceString("LengthTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Long.
        /// </summary>
        public static string Long {
            get {
                return Resources.GetResourceString("Long");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Value.
        /// </summary>
        public static string MaxValue {
            get {
                return Resources.GetResourceString("MaxValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum valid value for the domain. Non-editable..
        /// </summary>
        public static string MaxValueTooltip {
            get {
                return Resources.GetResourceString("MaxValueTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Value.
        /// </summary>
        public static string MinValue {
            get {
                return Resources.GetResourceString("MinValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum valid value for the domain. Non-editable..
        /// </summary>
        public static string MinValueTooltip {
            get {
                return Resources.GetResourceString("MinValueTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return Resources.GetResourceString("Name");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field name.
        /// </summary>
        public static string NameTooltip {
            get {
                return Resources.GetResourceString("NameTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string No {
            get {
                return Resources.GetResourceString("No");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nullable.
        /// </summary>
        public static string Nullable {
            get {
                return Resources.GetResourceString("Nullable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to True if the field can contain null values..
        /// </summary>
        public static string NullableTooltip {
            get {
                return Resources.GetResourceString("NullableTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number Format.
        /// </summary>
        public static string NumberFormat {
            get {
                return Resources.GetResourceString("NumberFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field&apos;s default numeric format. Non-editable..
        /// </summary>
        public static string NumberFormatTooltip {
            get {
                return Resources.GetResourceString("NumberFormatTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numeric.
        /// </summary>
        public static string Numeric {
            get {
                return Resources.GetResourceString("Numeric");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OID.
        /// </summary>
        public static string OID {
            get {
                return Resources.GetResourceString("OID");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Precision.
        /// </summary>
        public static string Precision {
            get {
                return Resources.GetResourceString("Precision");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field&apos;s precision. Non-editable..
        /// </summary>
        public static string PrecisionTooltip {
            get {
                return Resources.GetResourceString("PrecisionTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range Domain.
        /// </summary>
        public static string RangeDomain {
            get {
                return Resources.GetResourceString("RangeDomain");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to True if the field has a range domain..
        /// </summary>
        public static string RangeDomainTooltip {
            get {
                return Resources.GetResourceString("RangeDomainTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster.
        /// </summary>
        public static string Raster {
            get {
                return Resources.GetResourceString("Raster");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read-only.
        /// </summary>
        public static string ReadOnly {
            get {
                return Resources.GetResourceString("ReadOnly");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to True if the field is read-only, e.g. an OID or GUID field..
        /// </summary>
        public static string ReadOnlyTooltip {
            get {
                return Resources.GetResourceString("ReadOnlyTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale.
        /// </summary>
        public static string Scale {
            get {
                return Resources.GetResourceString("Scale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field&apos;s scale. Non-editable..
        /// </summary>
        public static string ScaleTooltip {
            get {
                return Resources.GetResourceString("ScaleTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scientific.
        /// </summary>
        public static string Scientific {
            get {
                return Resources.GetResourceString("Scientific");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short.
        /// </summary>
        public static string Short {
            get {
                return Resources.GetResourceString("Short");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String.
        /// </summary>
        public static string String {
            get {
                return Resources.GetResourceString("String");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subtype.
        /// </summary>
        public static string Subtype {
            get {
                return Resources.GetResourceString("Subtype");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to True if the field is one of the table&apos;s sub-typing fields..
        /// </summary>
        public static string SubtypeTooltip {
            get {
                return Resources.GetResourceString("SubtypeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string Unknown {
            get {
                return Resources.GetResourceString("Unknown");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string Yes {
            get {
                return Resources.GetResourceString("Yes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No project exists with path '' in the current location!.
        /// </summary>
        public static string Splash_ErrorOpenProjectNoExits {
            get {
                return Resources.GetResourceString("Splash_ErrorOpenProjectNoExits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening project .
        /// </summary>
        public static string Splash_StartupOpenProject {
            get {
                return Resources.GetResourceString("Splash_StartupOpenProject");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MultiPatch.
        /// </summary>
        public static string GeometryTypeMultiPatch {
            get {
                return Resources.GetResourceString("GeometryTypeMultiPatch");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multipoint.
        /// </summary>
        public static string GeometryTypeMultipoint {
            get {
                return Resources.GetResourceString("GeometryTypeMultipoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point.
        /// </summary>
        public static string GeometryTypePoint {
            get {
                return Resources.GetResourceString("GeometryTypePoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygon.
        /// </summary>
        public static string GeometryTypePolygon {
            get {
                return Resources.GetResourceString("GeometryTypePolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polyline.
        /// </summary>
        public static string GeometryTypePolyline {
            get {
                return Resources.GetResourceString("GeometryTypePolyline");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string Add {
            get {
                return Resources.GetResourceString("Add");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OK {
            get {
                return Resources.GetResourceString("OK");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string Open {
            get {
                return Resources.GetResourceString("Open");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select File Geodatabase....
        /// </summary>
        public static string SelectGeoDatabaseTitle {
            get {
                return Resources.GetResourceString("SelectGeoDatabaseTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database.
        /// </summary>
        public static string ProjectItemDatabaseCategory {
            get {
                return Resources.GetResourceString("ProjectItemDatabaseCategory");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enterprise Geodatabase Connection File.
        /// </summary>
        public static string ProjectItemGeoDatabaseDescription {
            get {
                return Resources.GetResourceString("ProjectItemGeoDatabaseDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Best.
        /// </summary>
        public static string AntiAliasingBest {
            get {
                return Resources.GetResourceString("AntiAliasingBest");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fastest.
        /// </summary>
        public static string AntiAliasingFast {
            get {
                return Resources.GetResourceString("AntiAliasingFast");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string AntiAliasingNone {
            get {
                return Resources.GetResourceString("AntiAliasingNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        public static string AntiAliasingNormal {
            get {
                return Resources.GetResourceString("AntiAliasingNormal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some data could not be loaded into your map..
        /// </summary>
        public static string AddData_Error {
            get {
                return Resources.GetResourceString("AddData_Error");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force.
        /// </summary>
        public static string TextAntialiasingForce {
            get {
                return Resources.GetResourceString("TextAntialiasingForce");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string TextAntialiasingNone {
            get {
                return Resources.GetResourceString("TextAntialiasingNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        public static string TextAntialiasingNormal {
            get {
                return Resources.GetResourceString("TextAntialiasingNormal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geoprocessing Toolbox.
        /// </summary>
        public static string ProjectItemToolboxDescription {
            get {
                return Resources.GetResourceString("ProjectItemToolboxDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool.
        /// </summary>
        public static string ProjectItemToolsCategory {
            get {
                return Resources.GetResourceString("ProjectItemToolsCategory");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Data...
        /// </summary>
        public static string AddDataTitle {
            get {
                return Resources.GetResourceString("AddDataTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Toolbox....
        /// </summary>
        public static string SelectToolboxTitle {
            get {
                return Resources.GetResourceString("SelectToolboxTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Three more dots (..., 3).
        /// </summary>
        public static string Info_MultipleLabelFMT {
            get {
                return Resources.GetResourceString("Info_MultipleLabelFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no select features. Hit Escape and try again.
        /// </summary>
        public static string Info_EmptyLabel {
            get {
                return Resources.GetResourceString("Info_EmptyLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project file not found: seems not to exist..
        /// </summary>
        public static string ProjectMissing {
            get {
                return Resources.GetResourceString("ProjectMissing");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error loading project.
        /// </summary>
        public static string ProjectOpenFailure {
            get {
                return Resources.GetResourceString("ProjectOpenFailure");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Multidimensional Raster).
        /// </summary>
        public static string SurfaceLabel {
            get {
                return Resources.GetResourceString("SurfaceLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have selected the same elevation source as the basemap..
        /// </summary>
        public static string DuplicateElevationSourceMsg {
            get {
                return Resources.GetResourceString("DuplicateElevationSourceMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred..
        /// </summary>
        public static string GenericError {
            get {
                return Resources.GetResourceString("GenericError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must select an elevation source..
        /// </summary>
        public static string SelectElevationSourceMsg {
            get {
                return Resources.GetResourceString("SelectElevationSourceMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An internal application error occurred. Contact your system administrator..
        /// </summary>
        public static string InternalApplicationErrorMsg {
            get {
                return Resources.GetResourceString("InternalApplicationErrorMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to save map. No map exists.
        /// </summary>
        public static string FailedToSaveMapErrorMsg {
            get {
                return Resources.GetResourceString("FailedToSaveMapErrorMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to modify project content. No ownership privileges..
        /// </summary>
        public static string ProjectSaveNoPermission {
            get {
                return Resources.GetResourceString("ProjectSaveNoPermission");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbols found: .
        /// </summary>
        public static string SymbolsFound {
            get {
                return Resources.GetResourceString("SymbolsFound");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer outside visible scale.  Current scale is .
        /// </summary>
        public static string LayerTip_Scale {
            get {
                return Resources.GetResourceString("LayerTip_Scale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A project with path '' is currently in use!.
        /// </summary>
        public static string ProjectInUse {
            get {
                return Resources.GetResourceString("ProjectInUse");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to none.
        /// </summary>
        public static string None {
            get {
                return Resources.GetResourceString("None");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening a new map.
        /// </summary>
        public static string OpeningNewMap {
            get {
                return Resources.GetResourceString("OpeningNewMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing table....
        /// </summary>
        public static string CloseTableProgress {
            get {
                return Resources.GetResourceString("CloseTableProgress");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading .
        /// </summary>
        public static string Loading {
            get {
                return Resources.GetResourceString("Loading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error retrieving basemap gallery.  . Check your active Portal Group settings in application Settings..
        /// </summary>
        public static string BasemapGalleryError {
            get {
                return Resources.GetResourceString("BasemapGalleryError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching : .
        /// </summary>
        public static string Searching {
            get {
                return Resources.GetResourceString("Searching");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto Select Related.
        /// </summary>
        public static string SelectionSettingAutoSelectRelatedRecords {
            get {
                return Resources.GetResourceString("SelectionSettingAutoSelectRelatedRecords");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear Selection on Scale and Filter Changes.
        /// </summary>
        public static string SelectionSettingClearInvisibleFeaturesOnNewSelection {
            get {
                return Resources.GetResourceString("SelectionSettingClearInvisibleFeaturesOnNewSelection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shapes or resultant shapes contained in the selection geometry.
        /// </summary>
        public static string SelectionSettingContains {
            get {
                return Resources.GetResourceString("SelectionSettingContains");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Selection Symbol Color.
        /// </summary>
        public static string SelectionSettingDefaultSelectionColor {
            get {
                return Resources.GetResourceString("SelectionSettingDefaultSelectionColor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection Settings Error.
        /// </summary>
        public static string SelectionSettingErrorCaption {
            get {
                return Resources.GetResourceString("SelectionSettingErrorCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to set  as the default: .
        /// </summary>
        public static string SelectionSettingErrorFormat {
            get {
                return Resources.GetResourceString("SelectionSettingErrorFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  failed to set MouseOption.  Error: .
        /// </summary>
        public static string SelectionSettingErrorMouseModeFormat {
            get {
                return Resources.GetResourceString("SelectionSettingErrorMouseModeFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shapes or resultant shapes containing at least a part of the selection geometry.
        /// </summary>
        public static string SelectionSettingIntersects {
            get {
                return Resources.GetResourceString("SelectionSettingIntersects");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left to Right Mouse Behaviour.
        /// </summary>
        public static string SelectionSettingLeftToRightMouseOption {
            get {
                return Resources.GetResourceString("SelectionSettingLeftToRightMouseOption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mouse Behaviour.
        /// </summary>
        public static string SelectionSettingMouseOption {
            get {
                return Resources.GetResourceString("SelectionSettingMouseOption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right to Left Mouse Behaviour.
        /// </summary>
        public static string SelectionSettingRightToLeftMouseOption {
            get {
                return Resources.GetResourceString("SelectionSettingRightToLeftMouseOption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Selection with Map and Scene Layers.
        /// </summary>
        public static string SelectionSettingSaveSelectionWithMaps {
            get {
                return Resources.GetResourceString("SelectionSettingSaveSelectionWithMaps");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Selection Symbols.
        /// </summary>
        public static string SelectionSettingScaleSelectionSymbols {
            get {
                return Resources.GetResourceString("SelectionSettingScaleSelectionSymbols");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Feature Selection Graphic on the Map.
        /// </summary>
        public static string SelectionSettingShowInteractiveSelectionGraphic {
            get {
                return Resources.GetResourceString("SelectionSettingShowInteractiveSelectionGraphic");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometries of selected features.
        /// </summary>
        public static string SelectionSettingSelectFeatureGeometry {
            get {
                return Resources.GetResourceString("SelectionSettingSelectFeatureGeometry");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Features: .
        /// </summary>
        public static string ReadoutSelectionCountFormat {
            get {
                return Resources.GetResourceString("ReadoutSelectionCountFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Rows: .
        /// </summary>
        public static string ReadoutTableSelectionCountFormat {
            get {
                return Resources.GetResourceString("ReadoutTableSelectionCountFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select by Radius.
        /// </summary>
        public static string RadiusDialogTitle {
            get {
                return Resources.GetResourceString("RadiusDialogTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Radius:.
        /// </summary>
        public static string RadiusLabel {
            get {
                return Resources.GetResourceString("RadiusLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bmp Image File (*.bmp).
        /// </summary>
        public static string MapExportDescriptionBmp {
            get {
                return Resources.GetResourceString("MapExportDescriptionBmp");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enhanced Metafile (*.emf).
        /// </summary>
        public static string MapExportDescriptionEmf {
            get {
                return Resources.GetResourceString("MapExportDescriptionEmf");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encapsulated PostScriptaccurate (*.eps).
        /// </summary>
        public static string MapExportDescriptionEps {
            get {
                return Resources.GetResourceString("MapExportDescriptionEps");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graphics Interchange Format (*.gif).
        /// </summary>
        public static string MapExportDescriptionGif {
            get {
                return Resources.GetResourceString("MapExportDescriptionGif");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to JPEG File Interchange Format (*.jpg).
        /// </summary>
        public static string MapExportDescriptionJpg {
            get {
                return Resources.GetResourceString("MapExportDescriptionJpg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portable Document Format(*.pdf).
        /// </summary>
        public static string MapExportDescriptionPdf {
            get {
                return Resources.GetResourceString("MapExportDescriptionPdf");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portable Network Graphics (*.png).
        /// </summary>
        public static string MapExportDescriptionPng {
            get {
                return Resources.GetResourceString("MapExportDescriptionPng");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scalable Graphics (*.svg).
        /// </summary>
        public static string MapExportDescriptionSvg {
            get {
                return Resources.GetResourceString("MapExportDescriptionSvg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TARGA (*.tga).
        /// </summary>
        public static string MapExportDescriptionTga {
            get {
                return Resources.GetResourceString("MapExportDescriptionTga");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tagged Image File Format (*.tif).
        /// </summary>
        public static string MapExportDescriptionTif {
            get {
                return Resources.GetResourceString("MapExportDescriptionTif");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Error: .
        /// </summary>
        public static string MapExportError {
            get {
                return Resources.GetResourceString("MapExportError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Map.
        /// </summary>
        public static string MapExportTitle {
            get {
                return Resources.GetResourceString("MapExportTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exporting Map....
        /// </summary>
        public static string MapExportProgressor {
            get {
                return Resources.GetResourceString("MapExportProgressor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was an error accessing bookmarks for map: .
        /// </summary>
        public static string BookmarkMenuError {
            get {
                return Resources.GetResourceString("BookmarkMenuError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New bookmark.
        /// </summary>
        public static string BookmarkDefaultName {
            get {
                return Resources.GetResourceString("BookmarkDefaultName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The bookmark name '{0}' already exists in the project. The bookmark will not be added..
        /// </summary>
        public static string BookmarkProjectDuplicateNameErrorFmt {
            get {
                return Resources.GetResourceString("BookmarkProjectDuplicateNameErrorFmt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to Create Bookmark.
        /// </summary>
        public static string BookmarkCreateError {
            get {
                return Resources.GetResourceString("BookmarkCreateError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        public static string BookmarkProjectGroup {
            get {
                return Resources.GetResourceString("BookmarkProjectGroup");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string BookmarkAllGroups {
            get {
                return Resources.GetResourceString("BookmarkAllGroups");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map: .
        /// </summary>
        public static string BookmarkMapGroupsFMT {
            get {
                return Resources.GetResourceString("BookmarkMapGroupsFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The bookmark name '{0}' already exists in the map. The bookmark will not be added..
        /// </summary>
        public static string BookmarkMapDuplicateNameErrorFmt {
            get {
                return Resources.GetResourceString("BookmarkMapDuplicateNameErrorFmt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This bookmark is currently unavailable. Check the source of its map or project..
        /// </summary>
        public static string BookmarkNonAvailable {
            get {
                return Resources.GetResourceString("BookmarkNonAvailable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to Update Bookmark.
        /// </summary>
        public static string BookmarkUpdateError {
            get {
                return Resources.GetResourceString("BookmarkUpdateError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Bookmark....
        /// </summary>
        public static string BookmarkViewModelStateCreating {
            get {
                return Resources.GetResourceString("BookmarkViewModelStateCreating");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting Bookmark....
        /// </summary>
        public static string BookmarkViewModelStateDeleting {
            get {
                return Resources.GetResourceString("BookmarkViewModelStateDeleting");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating Bookmark....
        /// </summary>
        public static string BookmarkViewModelStateUpdating {
            get {
                return Resources.GetResourceString("BookmarkViewModelStateUpdating");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer Properties.
        /// </summary>
        public static string LayerProperties_Title {
            get {
                return Resources.GetResourceString("LayerProperties_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Source Copied to Clipboard.
        /// </summary>
        public static string LayerProperties_DataSourceSummary_CopyToClipboard_NotificationMessage {
            get {
                return Resources.GetResourceString("LayerProperties_DataSourceSummary_CopyToClipboard_NotificationMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to multiple layers.
        /// </summary>
        public static string MultipleLayers {
            get {
                return Resources.GetResourceString("MultipleLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string PropertiesDialog_Caption {
            get {
                return Resources.GetResourceString("PropertiesDialog_Caption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties view is not supported for this item type..
        /// </summary>
        public static string PropertiesDialog_NotSupported {
            get {
                return Resources.GetResourceString("PropertiesDialog_NotSupported");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Empty.
        /// </summary>
        public static string Empty {
            get {
                return Resources.GetResourceString("Empty");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbol found.
        /// </summary>
        public static string SymbolFound {
            get {
                return Resources.GetResourceString("SymbolFound");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbol search stopped.
        /// </summary>
        public static string SymbolSearchStopped {
            get {
                return Resources.GetResourceString("SymbolSearchStopped");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Map Edit Sketch Symbol.
        /// </summary>
        public static string SketchOpCategoryName {
            get {
                return Resources.GetResourceString("SketchOpCategoryName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Sketch Symbol.
        /// </summary>
        public static string SketchOperationName {
            get {
                return Resources.GetResourceString("SketchOperationName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Properties.
        /// </summary>
        public static string MapProperties_Title {
            get {
                return Resources.GetResourceString("MapProperties_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Maps.
        /// </summary>
        public static string MultipleMaps {
            get {
                return Resources.GetResourceString("MultipleMaps");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Error.
        /// </summary>
        public static string ImportError {
            get {
                return Resources.GetResourceString("ImportError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D Globe.
        /// </summary>
        public static string ProjectItem3DGlobeDesc {
            get {
                return Resources.GetResourceString("ProjectItem3DGlobeDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maps2D Basemaps.
        /// </summary>
        public static string ProjectItem2dBasemapDesc {
            get {
                return Resources.GetResourceString("ProjectItem2dBasemapDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local scene.
        /// </summary>
        public static string ProjectItem3DSceneDesc {
            get {
                return Resources.GetResourceString("ProjectItem3DSceneDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current Scale.
        /// </summary>
        public static string CurrentScale {
            get {
                return Resources.GetResourceString("CurrentScale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (No unit codes available).
        /// </summary>
        public static string SelectUnitCodePrompt {
            get {
                return Resources.GetResourceString("SelectUnitCodePrompt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: {1}.
        /// </summary>
        public static string Measure3DDistanceFormat {
            get {
                return Resources.GetResourceString("Measure3DDistanceFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z Delta: {0}.
        /// </summary>
        public static string MeasureHeightDifferenceFormat {
            get {
                return Resources.GetResourceString("MeasureHeightDifferenceFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length does not reflect surface elevation..
        /// </summary>
        public static string MeasureInfoString1 {
            get {
                return Resources.GetResourceString("MeasureInfoString1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Ctrl key for 2D measure..
        /// </summary>
        public static string MeasureInfoString2 {
            get {
                return Resources.GetResourceString("MeasureInfoString2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: {1:F2}.
        /// </summary>
        public static string MeasureMapDistanceFormat {
            get {
                return Resources.GetResourceString("MeasureMapDistanceFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Length: .
        /// </summary>
        public static string MeasurePathLengthFormat {
            get {
                return Resources.GetResourceString("MeasurePathLengthFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length: .
        /// </summary>
        public static string MeasureSegmentFormat {
            get {
                return Resources.GetResourceString("MeasureSegmentFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Segment Length: .
        /// </summary>
        public static string MeasureSegmentLengthFormat {
            get {
                return Resources.GetResourceString("MeasureSegmentLengthFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sum: .
        /// </summary>
        public static string MeasureSumFormat {
            get {
                return Resources.GetResourceString("MeasureSumFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Length: .
        /// </summary>
        public static string MeasureTotalFormat {
            get {
                return Resources.GetResourceString("MeasureTotalFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to current selection.
        /// </summary>
        public static string SelectionSettingComboAdd {
            get {
                return Resources.GetResourceString("SelectionSettingComboAdd");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subset of the current selection.
        /// </summary>
        public static string SelectionSettingComboAnd {
            get {
                return Resources.GetResourceString("SelectionSettingComboAnd");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace the current selection.
        /// </summary>
        public static string SelectionSettingComboNew {
            get {
                return Resources.GetResourceString("SelectionSettingComboNew");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove from the current selection.
        /// </summary>
        public static string SelectionSettingComboRemove {
            get {
                return Resources.GetResourceString("SelectionSettingComboRemove");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection Combination Mode.
        /// </summary>
        public static string SelectionSettingCombinationMode {
            get {
                return Resources.GetResourceString("SelectionSettingCombinationMode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area: .
        /// </summary>
        public static string MeasureAreaFormat {
            get {
                return Resources.GetResourceString("MeasureAreaFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length: .
        /// </summary>
        public static string MeasureFeatureLengthFormat {
            get {
                return Resources.GetResourceString("MeasureFeatureLengthFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perimeter: .
        /// </summary>
        public static string MeasureFeaturePerimeterFormat {
            get {
                return Resources.GetResourceString("MeasureFeaturePerimeterFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure-Shape.
        /// </summary>
        public static string MeasurePolyonFeatureLabel {
            get {
                return Resources.GetResourceString("MeasurePolyonFeatureLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current area unit is and has no short notation, The area measure will not reflect the selected units..
        /// </summary>
        public static string MeasureNoAreaUnitMsg1 {
            get {
                return Resources.GetResourceString("MeasureNoAreaUnitMsg1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate System Settings.
        /// </summary>
        public static string MeasureNoAreaUnitMsg2 {
            get {
                return Resources.GetResourceString("MeasureNoAreaUnitMsg2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The current unit is and has no short notation, The length measure will not reflect the selected units..
        /// </summary>
        public static string MeasureNoLinearUnitMsg1 {
            get {
                return Resources.GetResourceString("MeasureNoLinearUnitMsg1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate System Settings.
        /// </summary>
        public static string MeasureNoLinearUnitMsg2 {
            get {
                return Resources.GetResourceString("MeasureNoLinearUnitMsg2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perimeter: .
        /// </summary>
        public static string MeasurePerimeterFormat {
            get {
                return Resources.GetResourceString("MeasurePerimeterFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating .
        /// </summary>
        public static string UpdatingBasemapLayer {
            get {
                return Resources.GetResourceString("UpdatingBasemapLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standalone Tables.
        /// </summary>
        public static string TOC_CategoryName_StandaloneTables {
            get {
                return Resources.GetResourceString("TOC_CategoryName_StandaloneTables");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2D Layers.
        /// </summary>
        public static string TOC_CategoryName_2DLayers {
            get {
                return Resources.GetResourceString("TOC_CategoryName_2DLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D Layers.
        /// </summary>
        public static string TOC_CategoryName_3DLayers {
            get {
                return Resources.GetResourceString("TOC_CategoryName_3DLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geographic Coordinate System: .
        /// </summary>
        public static string GeographicCoordinateSystem {
            get {
                return Resources.GetResourceString("GeographicCoordinateSystem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projected Coordinate System: .
        /// </summary>
        public static string ProjectedCoordinateSystem {
            get {
                return Resources.GetResourceString("ProjectedCoordinateSystem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The field&apos;s default value, if any..
        /// </summary>
        public static string DefaultValueTooltip {
            get {
                return Resources.GetResourceString("DefaultValueTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domains  .
        /// </summary>
        public static string DomainsPaneCaptionPrefix {
            get {
                return Resources.GetResourceString("DomainsPaneCaptionPrefix");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fields  .
        /// </summary>
        public static string FieldsPaneCaptionPrefix {
            get {
                return Resources.GetResourceString("FieldsPaneCaptionPrefix");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Value.
        /// </summary>
        public static string DefaultValue {
            get {
                return Resources.GetResourceString("DefaultValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subtypes  .
        /// </summary>
        public static string SubtypesPaneCaptionPrefix {
            get {
                return Resources.GetResourceString("SubtypesPaneCaptionPrefix");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subtype Code.
        /// </summary>
        public static string SubtypeCode {
            get {
                return Resources.GetResourceString("SubtypeCode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field subtype code. Non-editable..
        /// </summary>
        public static string SubtypeCodeTooltip {
            get {
                return Resources.GetResourceString("SubtypeCodeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generic.
        /// </summary>
        public static string GenericDomain {
            get {
                return Resources.GetResourceString("GenericDomain");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coded.
        /// </summary>
        public static string CodedValueDomain {
            get {
                return Resources.GetResourceString("CodedValueDomain");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string Default {
            get {
                return Resources.GetResourceString("Default");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return Resources.GetResourceString("Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Descriptive information for the domain..
        /// </summary>
        public static string DescriptionTooltip {
            get {
                return Resources.GetResourceString("DescriptionTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain Type.
        /// </summary>
        public static string DomainType {
            get {
                return Resources.GetResourceString("DomainType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the type of the domain..
        /// </summary>
        public static string DomainTypeTooltip {
            get {
                return Resources.GetResourceString("DomainTypeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Type.
        /// </summary>
        public static string FieldType {
            get {
                return Resources.GetResourceString("FieldType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of the field to which the domain applies..
        /// </summary>
        public static string FieldTypeTooltip {
            get {
                return Resources.GetResourceString("FieldTypeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge Policy.
        /// </summary>
        public static string MergePolicy {
            get {
                return Resources.GetResourceString("MergePolicy");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the merge policy that should be used..
        /// </summary>
        public static string MergePolicyTooltip {
            get {
                return Resources.GetResourceString("MergePolicyTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Owner.
        /// </summary>
        public static string Owner {
            get {
                return Resources.GetResourceString("Owner");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name of the object that created the domain..
        /// </summary>
        public static string OwnerTooltip {
            get {
                return Resources.GetResourceString("OwnerTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range.
        /// </summary>
        public static string Range {
            get {
                return Resources.GetResourceString("Range");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the split policy that should be used..
        /// </summary>
        public static string SplitPolicy {
            get {
                return Resources.GetResourceString("SplitPolicy");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split Policy.
        /// </summary>
        public static string SplitPolicyTooltip {
            get {
                return Resources.GetResourceString("SplitPolicyTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string DomainName {
            get {
                return Resources.GetResourceString("DomainName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name of the coded value domain. Coded value domain name&apos;s must be unique for all objects in a geodatabase. Assigning domains to fields is done by name..
        /// </summary>
        public static string DomainNameTooltip {
            get {
                return Resources.GetResourceString("DomainNameTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit State.
        /// </summary>
        public static string EditState {
            get {
                return Resources.GetResourceString("EditState");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changes must be committed or discarded before saving..
        /// </summary>
        public static string EditStateTooltip {
            get {
                return Resources.GetResourceString("EditStateTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Name.
        /// </summary>
        public static string FieldName {
            get {
                return Resources.GetResourceString("FieldName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field name.
        /// </summary>
        public static string FieldNameTooltip {
            get {
                return Resources.GetResourceString("FieldNameTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code.
        /// </summary>
        public static string DomainValueCode {
            get {
                return Resources.GetResourceString("DomainValueCode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain value code.
        /// </summary>
        public static string DomainValueCodeTooltip {
            get {
                return Resources.GetResourceString("DomainValueCodeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Value.
        /// </summary>
        public static string DomainValueMax {
            get {
                return Resources.GetResourceString("DomainValueMax");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain maximum value. Zero (0) if undefined..
        /// </summary>
        public static string DomainValueMaxTooltip {
            get {
                return Resources.GetResourceString("DomainValueMaxTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Value.
        /// </summary>
        public static string DomainValueMin {
            get {
                return Resources.GetResourceString("DomainValueMin");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain minimum value. Zero (0) if undefined..
        /// </summary>
        public static string DomainValueMinTooltip {
            get {
                return Resources.GetResourceString("DomainValueMinTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string DomainValueName {
            get {
                return Resources.GetResourceString("DomainValueName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain value name.
        /// </summary>
        public static string DomainValueNameTooltip {
            get {
                return Resources.GetResourceString("DomainValueNameTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .gdb.
        /// </summary>
        public static string FileGDBExtension {
            get {
                return Resources.GetResourceString("FileGDBExtension");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Standalone Tables.
        /// </summary>
        public static string MultipleStandaloneTables {
            get {
                return Resources.GetResourceString("MultipleStandaloneTables");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to StandAlone Table Properties.
        /// </summary>
        public static string StandaloneTableProperties_Title {
            get {
                return Resources.GetResourceString("StandaloneTableProperties_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Ground Surface).
        /// </summary>
        public static string GroundSurfaceLabel {
            get {
                return Resources.GetResourceString("GroundSurfaceLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening a new basemap.
        /// </summary>
        public static string OpeningNewBasemap {
            get {
                return Resources.GetResourceString("OpeningNewBasemap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basemap Properties.
        /// </summary>
        public static string BasemapProperties_Title {
            get {
                return Resources.GetResourceString("BasemapProperties_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set as Normal Basemap Layer.
        /// </summary>
        public static string ChangeBasemapLayerType_Title {
            get {
                return Resources.GetResourceString("ChangeBasemapLayerType_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set as Background Layer.
        /// </summary>
        public static string SetAsBackgroundLayer_Title {
            get {
                return Resources.GetResourceString("SetAsBackgroundLayer_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set as Top Reference Layer.
        /// </summary>
        public static string SetAsTopReferenceLayer_Title {
            get {
                return Resources.GetResourceString("SetAsTopReferenceLayer_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sharing Basemap Package.
        /// </summary>
        public static string SharingBasemapPackage_Title {
            get {
                return Resources.GetResourceString("SharingBasemapPackage_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Share selected layers as a basemap package..
        /// </summary>
        public static string SharingBasemapPackage_Tooltip {
            get {
                return Resources.GetResourceString("SharingBasemapPackage_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sharing Map Package.
        /// </summary>
        public static string SharingMapPackage_Title {
            get {
                return Resources.GetResourceString("SharingMapPackage_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Share selected layers as a map package for editing in your local geodatabase..
        /// </summary>
        public static string SharingMapPackage_Tooltip {
            get {
                return Resources.GetResourceString("SharingMapPackage_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display all tables and select &apos;Set as Background Layer&apos; to make masking tables the background..
        /// </summary>
        public static string SetAsBackgroundLayer_Tooltip {
            get {
                return Resources.GetResourceString("SetAsBackgroundLayer_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show all feature layers and select &apos;Set as Top Reference Layer&apos; for one or more features layers..
        /// </summary>
        public static string SetAsTopReferenceLayer_Tooltip {
            get {
                return Resources.GetResourceString("SetAsTopReferenceLayer_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Selectable.
        /// </summary>
        public static string TOC_CategoryName_NotSelectable {
            get {
                return Resources.GetResourceString("TOC_CategoryName_NotSelectable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selectable.
        /// </summary>
        public static string TOC_CategoryName_Selectable {
            get {
                return Resources.GetResourceString("TOC_CategoryName_Selectable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of features currently selected: {0:N0}.
        /// </summary>
        public static string TOC_SelectionCountTooltip {
            get {
                return Resources.GetResourceString("TOC_SelectionCountTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selectability.
        /// </summary>
        public static string TOC_BaseControlCaption {
            get {
                return Resources.GetResourceString("TOC_BaseControlCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection.
        /// </summary>
        public static string TOC_SelectionControlCaption {
            get {
                return Resources.GetResourceString("TOC_SelectionControlCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Snappable.
        /// </summary>
        public static string TOC_CategoryName_NotSnappable {
            get {
                return Resources.GetResourceString("TOC_CategoryName_NotSnappable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Snappable.
        /// </summary>
        public static string TOC_CategoryName_Snappable {
            get {
                return Resources.GetResourceString("TOC_CategoryName_Snappable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Snapping.
        /// </summary>
        public static string TOC_SnappingControlCaption {
            get {
                return Resources.GetResourceString("TOC_SnappingControlCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add A Style.
        /// </summary>
        public static string StylesAddAStyle {
            get {
                return Resources.GetResourceString("StylesAddAStyle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import style....
        /// </summary>
        public static string StylesImportStyle {
            get {
                return Resources.GetResourceString("StylesImportStyle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create a new style....
        /// </summary>
        public static string StylesNewStyle {
            get {
                return Resources.GetResourceString("StylesNewStyle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening a new scene.
        /// </summary>
        public static string OpeningNewScene {
            get {
                return Resources.GetResourceString("OpeningNewScene");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string StyleItemType_Color {
            get {
                return Resources.GetResourceString("StyleItemType_Color");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color Ramp.
        /// </summary>
        public static string StyleItemType_ColorRamp {
            get {
                return Resources.GetResourceString("StyleItemType_ColorRamp");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line Symbol.
        /// </summary>
        public static string StyleItemType_LineSymbol {
            get {
                return Resources.GetResourceString("StyleItemType_LineSymbol");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maplex Label Placement.
        /// </summary>
        public static string StyleItemType_MaplexLabelPlacement {
            get {
                return Resources.GetResourceString("StyleItemType_MaplexLabelPlacement");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to North Arrow.
        /// </summary>
        public static string StyleItemType_NorthArrow {
            get {
                return Resources.GetResourceString("StyleItemType_NorthArrow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Symbol.
        /// </summary>
        public static string StyleItemType_PointSymbol {
            get {
                return Resources.GetResourceString("StyleItemType_PointSymbol");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygon Symbol.
        /// </summary>
        public static string StyleItemType_PolygonSymbol {
            get {
                return Resources.GetResourceString("StyleItemType_PolygonSymbol");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mesh Symbol.
        /// </summary>
        public static string StyleItemType_MeshSymbol {
            get {
                return Resources.GetResourceString("StyleItemType_MeshSymbol");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Surround.
        /// </summary>
        public static string StyleItemType_MapSurround {
            get {
                return Resources.GetResourceString("StyleItemType_MapSurround");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Bar.
        /// </summary>
        public static string StyleItemType_ScaleBar {
            get {
                return Resources.GetResourceString("StyleItemType_ScaleBar");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard Label Placement.
        /// </summary>
        public static string StyleItemType_StandardLabelPlacement {
            get {
                return Resources.GetResourceString("StyleItemType_StandardLabelPlacement");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Symbol.
        /// </summary>
        public static string StyleItemType_TextSymbol {
            get {
                return Resources.GetResourceString("StyleItemType_TextSymbol");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string StyleItemType_Unknown {
            get {
                return Resources.GetResourceString("StyleItemType_Unknown");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selecting ... .
        /// </summary>
        public static string SelectingMsg {
            get {
                return Resources.GetResourceString("SelectingMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Labeling.
        /// </summary>
        public static string TOC_LabelingControlCaption {
            get {
                return Resources.GetResourceString("TOC_LabelingControlCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines the visibility of the {0} layer..
        /// </summary>
        public static string TOC_DefaultVisibilityTooltip {
            get {
                return Resources.GetResourceString("TOC_DefaultVisibilityTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines if feature labeling is enabled..
        /// </summary>
        public static string TOC_LabelClassVisibilityTooltip {
            get {
                return Resources.GetResourceString("TOC_LabelClassVisibilityTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines if labeling operates on all or selected features for the {0} layer..
        /// </summary>
        public static string TOC_LabelingVisibilityTooltip {
            get {
                return Resources.GetResourceString("TOC_LabelingVisibilityTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scaling to Selected....
        /// </summary>
        public static string MapZoomToSelected {
            get {
                return Resources.GetResourceString("MapZoomToSelected");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current view is refreshing....
        /// </summary>
        public static string ViewerIsDrawing {
            get {
                return Resources.GetResourceString("ViewerIsDrawing");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customize.
        /// </summary>
        public static string Customize {
            get {
                return Resources.GetResourceString("Customize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines which features can be selected for the {0} layer..
        /// </summary>
        public static string TOC_SelectabilityTooltip {
            get {
                return Resources.GetResourceString("TOC_SelectabilityTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines which features can be snapped for the {0} layer..
        /// </summary>
        public static string TOC_SnappingTooltip {
            get {
                return Resources.GetResourceString("TOC_SnappingTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string MapImport_Cancel {
            get {
                return Resources.GetResourceString("MapImport_Cancel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current distance units only..
        /// </summary>
        public static string DistanceCoordinateTooltip {
            get {
                return Resources.GetResourceString("DistanceCoordinateTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to North/East of current mapping reference..
        /// </summary>
        public static string XYCoordinateTooltip {
            get {
                return Resources.GetResourceString("XYCoordinateTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Absolute to zero..
        /// </summary>
        public static string ZCoordinateTooltip {
            get {
                return Resources.GetResourceString("ZCoordinateTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected basemap does not support this scene..
        /// </summary>
        public static string SelectedBasemapNoSupported {
            get {
                return Resources.GetResourceString("SelectedBasemapNoSupported");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening .
        /// </summary>
        public static string OpeningNamedMap {
            get {
                return Resources.GetResourceString("OpeningNamedMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No relates with this item.
        /// </summary>
        public static string NoRelates {
            get {
                return Resources.GetResourceString("NoRelates");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This bookmark is not usable: .
        /// </summary>
        public static string BookmarkNonUsable {
            get {
                return Resources.GetResourceString("BookmarkNonUsable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X: {0}.
        /// </summary>
        public static string MeasureFeaturePositionXFormat {
            get {
                return Resources.GetResourceString("MeasureFeaturePositionXFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y: {0}.
        /// </summary>
        public static string MeasureFeaturePositionYFormat {
            get {
                return Resources.GetResourceString("MeasureFeaturePositionYFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z: .
        /// </summary>
        public static string MeasureFeaturePositionZFormat {
            get {
                return Resources.GetResourceString("MeasureFeaturePositionZFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current view is identifying....
        /// </summary>
        public static string ViewerIsIdentifying {
            get {
                return Resources.GetResourceString("ViewerIsIdentifying");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The geometry definition has M.
        /// </summary>
        public static string GeometryDefinitionHasM {
            get {
                return Resources.GetResourceString("GeometryDefinitionHasM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The geometry definition has Z.
        /// </summary>
        public static string GeometryDefinitionHasZ {
            get {
                return Resources.GetResourceString("GeometryDefinitionHasZ");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The geometry definition is missing.
        /// </summary>
        public static string GeometryDefinitionMissing {
            get {
                return Resources.GetResourceString("GeometryDefinitionMissing");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown .
        /// </summary>
        public static string GeometryTypeUnkownFmt {
            get {
                return Resources.GetResourceString("GeometryTypeUnkownFmt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DBMSMapping = ESRI_SDE
        ///User = 
        ///Database=
        ///Authentication=Operating System Auth
        ///Host=
        ///Instance=sde:sqlserver:.
        /// </summary>
        public static string DBConnectionPropertiesFormatString {
            get {
                return Resources.GetResourceString("DBConnectionPropertiesFormatString");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No relates with object ID {0}..
        /// </summary>
        public static string NoRelatesMsg {
            get {
                return Resources.GetResourceString("NoRelatesMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Coordinate System....
        /// </summary>
        public static string ImportCS {
            get {
                return Resources.GetResourceString("ImportCS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot load the attachment: .
        /// </summary>
        public static string Info_LoadAttachmentErrorFmt {
            get {
                return Resources.GetResourceString("Info_LoadAttachmentErrorFmt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Attributes.
        /// </summary>
        public static string Info_Title {
            get {
                return Resources.GetResourceString("Info_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error opening view: .
        /// </summary>
        public static string ProjectErrorOpenView {
            get {
                return Resources.GetResourceString("ProjectErrorOpenView");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Syncing project with platform.
        /// </summary>
        public static string SyncingMapWithSource {
            get {
                return Resources.GetResourceString("SyncingMapWithSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attributes for   .
        /// </summary>
        public static string Info_caption_Fmt {
            get {
                return Resources.GetResourceString("Info_caption_Fmt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer: .
        /// </summary>
        public static string Info_LayerName_Fmt {
            get {
                return Resources.GetResourceString("Info_LayerName_Fmt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection .
        /// </summary>
        public static string SelectionSettingHeader {
            get {
                return Resources.GetResourceString("SelectionSettingHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basemap.
        /// </summary>
        public static string ProjectItem_DisplayType_cim_map_basemap {
            get {
                return Resources.GetResourceString("ProjectItem_DisplayType_cim_map_basemap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Globe.
        /// </summary>
        public static string ProjectItem_DisplayType_cim_map_globe {
            get {
                return Resources.GetResourceString("ProjectItem_DisplayType_cim_map_globe");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        public static string ProjectItem_DisplayType_cim_map_map {
            get {
                return Resources.GetResourceString("ProjectItem_DisplayType_cim_map_map");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scene.
        /// </summary>
        public static string ProjectItem_DisplayType_cim_map_scene {
            get {
                return Resources.GetResourceString("ProjectItem_DisplayType_cim_map_scene");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Label Placement.
        /// </summary>
        public static string StyleItemType_LabelPlacement {
            get {
                return Resources.GetResourceString("StyleItemType_LabelPlacement");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Approximate 1:X, X units to one unit displayed. Hover over layers in table of contents to see feature measurements..
        /// </summary>
        public static string ScaleControl3DTooltip {
            get {
                return Resources.GetResourceString("ScaleControl3DTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The source map item has changed since this map was created. Do you want to sync with the changes?.
        /// </summary>
        public static string SyncPortalSourceMapPrompt {
            get {
                return Resources.GetResourceString("SyncPortalSourceMapPrompt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync with source map.
        /// </summary>
        public static string SyncPortalSourceMap {
            get {
                return Resources.GetResourceString("SyncPortalSourceMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display Selection Chip below the Map.
        /// </summary>
        public static string SelectionSettingShowSelectionChip {
            get {
                return Resources.GetResourceString("SelectionSettingShowSelectionChip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about .
        /// </summary>
        public static string SelectionSettingLearnMoreAbout {
            get {
                return Resources.GetResourceString("SelectionSettingLearnMoreAbout");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple layers have displayed visibility, not set..
        /// </summary>
        public static string TOC_DiagramInconsistentTooltip {
            get {
                return Resources.GetResourceString("TOC_DiagramInconsistentTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite Existing File.
        /// </summary>
        public static string OverwriteExistingCaption {
            get {
                return Resources.GetResourceString("OverwriteExistingCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The destination file already exists.
        ///Do you want to overwrite it?.
        /// </summary>
        public static string OverwriteExistingFileMsg {
            get {
                return Resources.GetResourceString("OverwriteExistingFileMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address Locator Properties.
        /// </summary>
        public static string FindProviderProperties_Title {
            get {
                return Resources.GetResourceString("FindProviderProperties_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Locators.
        /// </summary>
        public static string MultipleFindProviders {
            get {
                return Resources.GetResourceString("MultipleFindProviders");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return Resources.GetResourceString("Cancel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string Export {
            get {
                return Resources.GetResourceString("Export");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        public static string Print {
            get {
                return Resources.GetResourceString("Print");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exporting {filename}....
        /// </summary>
        public static string ExportingMessage {
            get {
                return Resources.GetResourceString("ExportingMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing {printername}....
        /// </summary>
        public static string PrintingMessage {
            get {
                return Resources.GetResourceString("PrintingMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelling ....
        /// </summary>
        public static string CancelingMessage {
            get {
                return Resources.GetResourceString("CancelingMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading ... {zoomlevel} of {numbertodownload}.
        /// </summary>
        public static string DownloadingMessage {
            get {
                return Resources.GetResourceString("DownloadingMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Many to Many.
        /// </summary>
        public static string CardinalityManyToMany {
            get {
                return Resources.GetResourceString("CardinalityManyToMany");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One to Many.
        /// </summary>
        public static string CardinalityOneToMany {
            get {
                return Resources.GetResourceString("CardinalityOneToMany");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One to One.
        /// </summary>
        public static string CardinalityOneToOne {
            get {
                return Resources.GetResourceString("CardinalityOneToOne");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to KML.
        /// </summary>
        public static string TOC_CategoryName_KMLLayers {
            get {
                return Resources.GetResourceString("TOC_CategoryName_KMLLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple layers have displayed visibility set..
        /// </summary>
        public static string TOC_DiagramDirtyTooltip {
            get {
                return Resources.GetResourceString("TOC_DiagramDirtyTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locator Properties.
        /// </summary>
        public static string LocatorProperties_Title {
            get {
                return Resources.GetResourceString("LocatorProperties_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding Utility Network layer.
        /// </summary>
        public static string AddingUtilityNetworkLayer {
            get {
                return Resources.GetResourceString("AddingUtilityNetworkLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding Trace Network layer.
        /// </summary>
        public static string AddingTraceNetworkLayer {
            get {
                return Resources.GetResourceString("AddingTraceNetworkLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Participating Classes.
        /// </summary>
        public static string AddParticipatingClasses {
            get {
                return Resources.GetResourceString("AddParticipatingClasses");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Locator.
        /// </summary>
        public static string SelectLocator {
            get {
                return Resources.GetResourceString("SelectLocator");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend.
        /// </summary>
        public static string StyleItemType_Legend {
            get {
                return Resources.GetResourceString("StyleItemType_Legend");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grid.
        /// </summary>
        public static string StyleItemType_Grid {
            get {
                return Resources.GetResourceString("StyleItemType_Grid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Frame.
        /// </summary>
        public static string StyleItemType_TableFrame {
            get {
                return Resources.GetResourceString("StyleItemType_TableFrame");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend Item.
        /// </summary>
        public static string StyleItemType_LegendItem {
            get {
                return Resources.GetResourceString("StyleItemType_LegendItem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group Table Frame Field.
        /// </summary>
        public static string StyleItemType_TableFrameField {
            get {
                return Resources.GetResourceString("StyleItemType_TableFrameField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelling identification ....
        /// </summary>
        public static string IdentifyCanceling {
            get {
                return Resources.GetResourceString("IdentifyCanceling");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing results....
        /// </summary>
        public static string IdentifyProcessing {
            get {
                return Resources.GetResourceString("IdentifyProcessing");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identifying ....
        /// </summary>
        public static string IdentifyQuerying {
            get {
                return Resources.GetResourceString("IdentifyQuerying");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to active .
        /// </summary>
        public static string ProjectItemAddToX {
            get {
                return Resources.GetResourceString("ProjectItemAddToX");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh `{0}`..
        /// </summary>
        public static string ViewerRefreshTooltip {
            get {
                return Resources.GetResourceString("ViewerRefreshTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expected a projected or geographic coordinate system..
        /// </summary>
        public static string CoordinateSystemPickerGCSErrorMsg {
            get {
                return Resources.GetResourceString("CoordinateSystemPickerGCSErrorMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standalone Video.
        /// </summary>
        public static string TOC_CategoryName_StandaloneVideos {
            get {
                return Resources.GetResourceString("TOC_CategoryName_StandaloneVideos");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Grid.
        /// </summary>
        public static string MapGrid {
            get {
                return Resources.GetResourceString("MapGrid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stereo Map.
        /// </summary>
        public static string ProjectItem_DisplayType_cim_map_stereo {
            get {
                return Resources.GetResourceString("ProjectItem_DisplayType_cim_map_stereo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening a new Stereo Map.
        /// </summary>
        public static string OpeningNewStereoMap {
            get {
                return Resources.GetResourceString("OpeningNewStereoMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Offline Map.
        /// </summary>
        public static string OfflineProgressorMessageTakeMapOffline {
            get {
                return Resources.GetResourceString("OfflineProgressorMessageTakeMapOffline");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize Offline Map.
        /// </summary>
        public static string OfflineProgressorMessageSyncronizeOfflineMap {
            get {
                return Resources.GetResourceString("OfflineProgressorMessageSyncronizeOfflineMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing Replicas.
        /// </summary>
        public static string OfflineProgressorMessageRemoveReplicas {
            get {
                return Resources.GetResourceString("OfflineProgressorMessageRemoveReplicas");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Offline Map.
        /// </summary>
        public static string OfflineProgressorMessageDisconnectOfflineMap {
            get {
                return Resources.GetResourceString("OfflineProgressorMessageDisconnectOfflineMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize Replica.
        /// </summary>
        public static string OfflineProgressorMessageSynchronizeReplica {
            get {
                return Resources.GetResourceString("OfflineProgressorMessageSynchronizeReplica");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Failed.
        /// </summary>
        public static string DeleteFailed {
            get {
                return Resources.GetResourceString("DeleteFailed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        public static string Update {
            get {
                return Resources.GetResourceString("Update");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Map.
        /// </summary>
        public static string WebMap {
            get {
                return Resources.GetResourceString("WebMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This project item is linked to a Web Map. The Web Map has been updated since this map was last saved..
        /// </summary>
        public static string WebMapUpdateDetails {
            get {
                return Resources.GetResourceString("WebMapUpdateDetails");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your save to Web Map succeeded, but there was a problem updating this map with those saved changes. Browse to the Web Map and make a small edit, then save a second time and everything should sync up..
        /// </summary>
        public static string WebMapUpdateMessage {
            get {
                return Resources.GetResourceString("WebMapUpdateMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Scene.
        /// </summary>
        public static string WebScene {
            get {
                return Resources.GetResourceString("WebScene");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Map.
        /// </summary>
        public static string UpdateMap {
            get {
                return Resources.GetResourceString("UpdateMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Scene.
        /// </summary>
        public static string UpdateScene {
            get {
                return Resources.GetResourceString("UpdateScene");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your save to Web Scene succeeded, but there was a problem updating this scene with those saved changes. Browse to the Web Scene and make a small edit, then save a second time and everything should sync up..
        /// </summary>
        public static string WebSceneUpdateMessage {
            get {
                return Resources.GetResourceString("WebSceneUpdateMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  imported.
        /// </summary>
        public static string MapImportNotification_Imported {
            get {
                return Resources.GetResourceString("MapImportNotification_Imported");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Results.
        /// </summary>
        public static string MapImportNotification_ViewResults {
            get {
                return Resources.GetResourceString("MapImportNotification_ViewResults");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        public static string MapImportNotification_Details {
            get {
                return Resources.GetResourceString("MapImportNotification_Details");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Would you like to remove synchronization? This operation will destroy all replicas..
        /// </summary>
        public static string RemoveOfflineMapSyncPromptMsg {
            get {
                return Resources.GetResourceString("RemoveOfflineMapSyncPromptMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline Map Sync.
        /// </summary>
        public static string RemoveOfflineMapSyncPromptTitle {
            get {
                return Resources.GetResourceString("RemoveOfflineMapSyncPromptTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Creating Offline Map.
        /// </summary>
        public static string OfflineErrorMessageCreate {
            get {
                return Resources.GetResourceString("OfflineErrorMessageCreate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Removing Offline Map.
        /// </summary>
        public static string OfflineErrorMessageRemove {
            get {
                return Resources.GetResourceString("OfflineErrorMessageRemove");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Synchronizing Offline Map.
        /// </summary>
        public static string OfflineErrorMessageSynchronize {
            get {
                return Resources.GetResourceString("OfflineErrorMessageSynchronize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This project item is linked to a Web Scene. The Web Scene has been updated since this scene was last saved..
        /// </summary>
        public static string WebSceneUpdateDetails {
            get {
                return Resources.GetResourceString("WebSceneUpdateDetails");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Portal Item.
        /// </summary>
        public static string OpenPortalItem {
            get {
                return Resources.GetResourceString("OpenPortalItem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isometric.
        /// </summary>
        public static string SceneDrawingModeIsometric {
            get {
                return Resources.GetResourceString("SceneDrawingModeIsometric");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isometric (Parallel) perspective. Best used when closely examining a selected feature in a 3D scene..
        /// </summary>
        public static string SceneDrawingModeIsometricTooltip {
            get {
                return Resources.GetResourceString("SceneDrawingModeIsometricTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perspective.
        /// </summary>
        public static string SceneDrawingModePerspective {
            get {
                return Resources.GetResourceString("SceneDrawingModePerspective");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perspective rendering. Best used to reduce visual ambiguity or for screenshots..
        /// </summary>
        public static string SceneDrawingModePerspectiveTooltip {
            get {
                return Resources.GetResourceString("SceneDrawingModePerspectiveTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A more accurate earth model is available. Click here to reload the project. No saving required..
        /// </summary>
        public static string BetterStereoModelIsAvailableTooltip {
            get {
                return Resources.GetResourceString("BetterStereoModelIsAvailableTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Surfaces.
        /// </summary>
        public static string TOC_CategoryName_ElevationSurfaces {
            get {
                return Resources.GetResourceString("TOC_CategoryName_ElevationSurfaces");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening Map Properties.
        /// </summary>
        public static string SourceLabel {
            get {
                return Resources.GetResourceString("SourceLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pause map rendering..
        /// </summary>
        public static string PauseDrawingTooltip {
            get {
                return Resources.GetResourceString("PauseDrawingTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drawing has been manually paused - map graphics will no longer update..
        /// </summary>
        public static string DrawingPaused {
            get {
                return Resources.GetResourceString("DrawingPaused");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download Map Area.
        /// </summary>
        public static string DownloadMapCaption {
            get {
                return Resources.GetResourceString("DownloadMapCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A basemap layer is required to download a mobile map package for disconnected use.  Add a basemap layer, then download..
        /// </summary>
        public static string DownloadMapCheckBoxCaption {
            get {
                return Resources.GetResourceString("DownloadMapCheckBoxCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download Map - Tile.
        /// </summary>
        public static string DownloadMapTile {
            get {
                return Resources.GetResourceString("DownloadMapTile");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download Map - Vector.
        /// </summary>
        public static string DownloadMapVector {
            get {
                return Resources.GetResourceString("DownloadMapVector");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Download.
        /// </summary>
        public static string Download {
            get {
                return Resources.GetResourceString("Download");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected zoom level is {0} and exceeds the maximum zoom level of {1}. at a scale of {2} for map layer ''.
        /// </summary>
        public static string MaxScaleTileTooltipMessage {
            get {
                return Resources.GetResourceString("MaxScaleTileTooltipMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exceeding Scale Limit.
        /// </summary>
        public static string MaxScaleTileTooltipTitle {
            get {
                return Resources.GetResourceString("MaxScaleTileTooltipTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected zoom level is {0} and exceeds the maximum zoom level of {1}. at a scale of {2} for vector tile layer ''.
        /// </summary>
        public static string MaxScaleVectorTileTooltipMessage {
            get {
                return Resources.GetResourceString("MaxScaleVectorTileTooltipMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exceeding Scale Limit.
        /// </summary>
        public static string MaxScaleVectorTileTooltipTitle {
            get {
                return Resources.GetResourceString("MaxScaleVectorTileTooltipTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Source Properties.
        /// </summary>
        public static string ElevationSourceProperties_Title {
            get {
                return Resources.GetResourceString("ElevationSourceProperties_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Surface Properties.
        /// </summary>
        public static string ElevationSurfaceProperties_Title {
            get {
                return Resources.GetResourceString("ElevationSurfaceProperties_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Elevation Sources.
        /// </summary>
        public static string MulitpleElevationSources {
            get {
                return Resources.GetResourceString("MulitpleElevationSources");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Elevation Surfaces.
        /// </summary>
        public static string MultipleElevationSurfaces {
            get {
                return Resources.GetResourceString("MultipleElevationSurfaces");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moves the view to the specified extent and temporarily changes the color of the feature or graphic. Ctrl + G to enable shortkey. Shift + G or Escape to Close..
        /// </summary>
        public static string GotoXYFlashTooltip {
            get {
                return Resources.GetResourceString("GotoXYFlashTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Moves the view to the specified extent, without changing the scale. Ctrl + G to enable shortkey. Shift + G or escape to close..
        /// </summary>
        public static string GotoXYPanTooltip {
            get {
                return Resources.GetResourceString("GotoXYPanTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go To XY.
        /// </summary>
        public static string GotoXYTitle {
            get {
                return Resources.GetResourceString("GotoXYTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the units of measure for the displayed coordinate axes..
        /// </summary>
        public static string GotoXYUnitsTooltip {
            get {
                return Resources.GetResourceString("GotoXYUnitsTooltip");
            }
        }
        
        /// <summary>
        ///  Enter the X,Y Coordinates of the location you want to find. ESC to close..
        /// </summary>
        public static string GotoXYLocationTooltip {
            get {
                return Resources.GetResourceString("GotoXYLocationTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lat:.
        /// </summary>
        public static string GotoXYLatitudeLabel {
            get {
                return Resources.GetResourceString("GotoXYLatitudeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lon:.
        /// </summary>
        public static string GotoXYLongitudeLabel {
            get {
                return Resources.GetResourceString("GotoXYLongitudeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the Latitude of the position you want to go to. ESC to close. Example: 34 26 15.5 N.
        /// </summary>
        public static string GotoXYLatitudeTooltip {
            get {
                return Resources.GetResourceString("GotoXYLatitudeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the Longitude of the position you want to go to. ESC to close. Example: 24 29 13.8 W.
        /// </summary>
        public static string GotoXYLongitudeTooltip {
            get {
                return Resources.GetResourceString("GotoXYLongitudeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use the recent coordinate.
        /// </summary>
        public static string GotoXYRecentTooltip {
            get {
                return Resources.GetResourceString("GotoXYRecentTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X:.
        /// </summary>
        public static string GotoXY_XLabel {
            get {
                return Resources.GetResourceString("GotoXY_XLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y:.
        /// </summary>
        public static string GotoXY_YLabel {
            get {
                return Resources.GetResourceString("GotoXY_YLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair..
        /// </summary>
        public static string RepairStyleFile {
            get {
                return Resources.GetResourceString("RepairStyleFile");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string Apply {
            get {
                return Resources.GetResourceString("Apply");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension Style.
        /// </summary>
        public static string StyleItemType_DimensionStyle {
            get {
                return Resources.GetResourceString("StyleItemType_DimensionStyle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Standalone Video.
        /// </summary>
        public static string MultipleStandaloneVideos {
            get {
                return Resources.GetResourceString("MultipleStandaloneVideos");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to StandAlone Video Properties.
        /// </summary>
        public static string StandaloneVideoProperties_Title {
            get {
                return Resources.GetResourceString("StandaloneVideoProperties_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Number of Features Displayed:.
        /// </summary>
        public static string BinningThreshold_FeatureCount {
            get {
                return Resources.GetResourceString("BinningThreshold_FeatureCount");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Binning Scale:.
        /// </summary>
        public static string BinningThreshold_MaxScale {
            get {
                return Resources.GetResourceString("BinningThreshold_MaxScale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the maximum number of features to bin in the view..
        /// </summary>
        public static string BinningThreshold_FeatureCount_Tooltip {
            get {
                return Resources.GetResourceString("BinningThreshold_FeatureCount_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a map scale at which binning stops..
        /// </summary>
        public static string BinningThreshold_MaxScale_Tooltip {
            get {
                return Resources.GetResourceString("BinningThreshold_MaxScale_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Less..
        /// </summary>
        public static string Binning_MinSize_Decrease {
            get {
                return Resources.GetResourceString("Binning_MinSize_Decrease");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More..
        /// </summary>
        public static string Binning_MinSize_Increase {
            get {
                return Resources.GetResourceString("Binning_MinSize_Increase");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no more features to bin. Increase the maximum binning scale..
        /// </summary>
        public static string Binning_Size_Tooltip_NoMore {
            get {
                return Resources.GetResourceString("Binning_Size_Tooltip_NoMore");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More minimum label point size options available..
        /// </summary>
        public static string Binning_Size_Tooltip_More {
            get {
                return Resources.GetResourceString("Binning_Size_Tooltip_More");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unpacking...
        /// </summary>
        public static string Unpacking_Title {
            get {
                return Resources.GetResourceString("Unpacking_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum number of features can be increased or decreased using the properties option in the Map Contents view..
        /// </summary>
        public static string BinningThreshold_FeatureCount_DisabledTooltip {
            get {
                return Resources.GetResourceString("BinningThreshold_FeatureCount_DisabledTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This project item is linked to a Web Map. The Web Map has been updated since this map was last saved..
        /// </summary>
        public static string MapXUpdateDetails {
            get {
                return Resources.GetResourceString("MapXUpdateDetails");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This project item is linked to a Web Map Mobile Package. The Web Map Mobile Package has been updated since this map was last opened..
        /// </summary>
        public static string MPKXUpdateDetails {
            get {
                return Resources.GetResourceString("MPKXUpdateDetails");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The coordinates you provided are out of the range for the  coordinate system..
        /// </summary>
        public static string GotoXYInvalidCoordinateTooltip {
            get {
                return Resources.GetResourceString("GotoXYInvalidCoordinateTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flash To XY.
        /// </summary>
        public static string GotoXYFlashTooltipHeader {
            get {
                return Resources.GetResourceString("GotoXYFlashTooltipHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go To XY.
        /// </summary>
        public static string GotoXYPanTooltipHeader {
            get {
                return Resources.GetResourceString("GotoXYPanTooltipHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Link Charts.
        /// </summary>
        public static string MultipleLinkCharts {
            get {
                return Resources.GetResourceString("MultipleLinkCharts");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link Charts.
        /// </summary>
        public static string TOC_CategoryName_LinkCharts {
            get {
                return Resources.GetResourceString("TOC_CategoryName_LinkCharts");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Link Chart] Properties.
        /// </summary>
        public static string LinkChartProperties_Title {
            get {
                return Resources.GetResourceString("LinkChartProperties_Title");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New folder..
        /// </summary>
        public static string BookmarkDefaultFolderName {
            get {
                return Resources.GetResourceString("BookmarkDefaultFolderName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The bookmark folder name '{0}' already exists in the map. The bookmark folder will not be added..
        /// </summary>
        public static string BookmarkMapDuplicateFolderNameErrorFmt {
            get {
                return Resources.GetResourceString("BookmarkMapDuplicateFolderNameErrorFmt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add pushpin at the specified coordinate..
        /// </summary>
        public static string AddPushpinAtXYTooltip {
            get {
                return Resources.GetResourceString("AddPushpinAtXYTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Pushpin At XY.
        /// </summary>
        public static string AddPushpinAtXYTooltipHeader {
            get {
                return Resources.GetResourceString("AddPushpinAtXYTooltipHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a callout at the specified coordinate. A callout has a user-definable anchor point and is anchored to the map..
        /// </summary>
        public static string AddCalloutAtXYTooltip {
            get {
                return Resources.GetResourceString("AddCalloutAtXYTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a pushpin with a custom label at the specified coordinate..
        /// </summary>
        public static string AddLabeledPushpinAtXYTooltip {
            get {
                return Resources.GetResourceString("AddLabeledPushpinAtXYTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (ד {constantXValue}{constantXUnits}, ד {constantYValue}{constantYUnits}).
        /// </summary>
        public static string LocationMarkerNameFormat {
            get {
                return Resources.GetResourceString("LocationMarkerNameFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color Burn.
        /// </summary>
        public static string Blend_ColorBurn {
            get {
                return Resources.GetResourceString("Blend_ColorBurn");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color Combination.
        /// </summary>
        public static string Blend_ColorCombination {
            get {
                return Resources.GetResourceString("Blend_ColorCombination");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color Dodge.
        /// </summary>
        public static string Blend_ColorDodge {
            get {
                return Resources.GetResourceString("Blend_ColorDodge");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comparison.
        /// </summary>
        public static string Blend_Comparison {
            get {
                return Resources.GetResourceString("Blend_Comparison");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Darken.
        /// </summary>
        public static string Blend_Darken {
            get {
                return Resources.GetResourceString("Blend_Darken");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Darkening.
        /// </summary>
        public static string Blend_Darkening {
            get {
                return Resources.GetResourceString("Blend_Darkening");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Difference.
        /// </summary>
        public static string Blend_Difference {
            get {
                return Resources.GetResourceString("Blend_Difference");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Divergent.
        /// </summary>
        public static string Blend_Divergent {
            get {
                return Resources.GetResourceString("Blend_Divergent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hard Light.
        /// </summary>
        public static string Blend_HardLight {
            get {
                return Resources.GetResourceString("Blend_HardLight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighten.
        /// </summary>
        public static string Blend_Lighten {
            get {
                return Resources.GetResourceString("Blend_Lighten");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lightening.
        /// </summary>
        public static string Blend_Lightening {
            get {
                return Resources.GetResourceString("Blend_Lightening");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Luminosity.
        /// </summary>
        public static string Blend_Luminosity {
            get {
                return Resources.GetResourceString("Blend_Luminosity");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple values....
        /// </summary>
        public static string Blend_MultipleValues {
            get {
                return Resources.GetResourceString("Blend_MultipleValues");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string Blend_No {
            get {
                return Resources.GetResourceString("Blend_No");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screen.
        /// </summary>
        public static string Blend_Screen {
            get {
                return Resources.GetResourceString("Blend_Screen");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft Light.
        /// </summary>
        public static string Blend_SoftLight {
            get {
                return Resources.GetResourceString("Blend_SoftLight");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Layer.
        /// </summary>
        public static string Blend_Layer {
            get {
                return Resources.GetResourceString("Blend_Layer");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Feature.
        /// </summary>
        public static string Blend_Feature {
            get {
                return Resources.GetResourceString("Blend_Feature");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Linear Burn.
        /// </summary>
        public static string Blend_LinearBurn {
            get {
                return Resources.GetResourceString("Blend_LinearBurn");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Linear Dodge.
        /// </summary>
        public static string Blend_LinearDodge {
            get {
                return Resources.GetResourceString("Blend_LinearDodge");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Linear Light.
        /// </summary>
        public static string Blend_LinearLight {
            get {
                return Resources.GetResourceString("Blend_LinearLight");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pin Light.
        /// </summary>
        public static string Blend_PinLight {
            get {
                return Resources.GetResourceString("Blend_PinLight");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vivid Light.
        /// </summary>
        public static string Blend_VividLight {
            get {
                return Resources.GetResourceString("Blend_VividLight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Callout At XY.
        /// </summary>
        public static string AddCalloutAtXYTooltipHeader {
            get {
                return Resources.GetResourceString("AddCalloutAtXYTooltipHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Labeled Pushpin At XY.
        /// </summary>
        public static string AddLabeledPushpinAtXYTooltipHeader {
            get {
                return Resources.GetResourceString("AddLabeledPushpinAtXYTooltipHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Multiple Timelines.
        /// </summary>
        public static string MultipleTimelines {
            get {
                return Resources.GetResourceString("MultipleTimelines");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Timeline Properties.
        /// </summary>
        public static string TimelineProperties_Title {
            get {
                return Resources.GetResourceString("TimelineProperties_Title");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Timelines.
        /// </summary>
        public static string TOC_CategoryName_Timelines {
            get {
                return Resources.GetResourceString("TOC_CategoryName_Timelines");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reach.
        /// </summary>
        public static string ReachLabel {
            get {
                return Resources.GetResourceString("ReachLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Scale:.
        /// </summary>
        public static string ClusteringRibbon_ScaleLabel {
            get {
                return Resources.GetResourceString("ClusteringRibbon_ScaleLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Threshold at which features can be clustered into single features. The values are expressed as 1 : &lt;scale value&gt;.
        ///For example, at a scale of 1:50,000, you would enter 50000..
        /// </summary>
        public static string ClusteringRibbon_ScaleTooltip {
            get {
                return Resources.GetResourceString("ClusteringRibbon_ScaleTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More....
        /// </summary>
        public static string ClusteringRibbon_SliderHigh {
            get {
                return Resources.GetResourceString("ClusteringRibbon_SliderHigh");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Less....
        /// </summary>
        public static string ClusteringRibbon_SliderLow {
            get {
                return Resources.GetResourceString("ClusteringRibbon_SliderLow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pause 2D symbol animation..
        /// </summary>
        public static string PauseSymbolAnimationTooltip {
            get {
                return Resources.GetResourceString("PauseSymbolAnimationTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple layers have displayed visibility set..
        /// </summary>
        public static string TOC_DiagramLayersInconsistentTooltip {
            get {
                return Resources.GetResourceString("TOC_DiagramLayersInconsistentTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Int64.
        /// </summary>
        public static string Int64 {
            get {
                return Resources.GetResourceString("Int64");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Download Model.
        /// </summary>
        public static string DownloadModel {
            get {
                return Resources.GetResourceString("DownloadModel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download Scene Model.
        /// </summary>
        public static string DownloadModelTooltip {
            get {
                return Resources.GetResourceString("DownloadModelTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string DateOnly {
            get {
                return Resources.GetResourceString("DateOnly");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string TimeOnly {
            get {
                return Resources.GetResourceString("TimeOnly");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Timestamp with offset.
        /// </summary>
        public static string TimestampOffset {
            get {
                return Resources.GetResourceString("TimestampOffset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear Selected Features.
        /// </summary>
        public static string ClearSelectedFeatures {
            get {
                return Resources.GetResourceString("ClearSelectedFeatures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simulations.
        /// </summary>
        public static string TOC_CategoryName_Simulations {
            get {
                return Resources.GetResourceString("TOC_CategoryName_Simulations");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi-Select.
        /// </summary>
        public static string GroupType_Checkbox {
            get {
                return Resources.GetResourceString("GroupType_Checkbox");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can toggle between visible and hidden the layers inside the group, but it is not possible to set all sub layers to hidden..
        /// </summary>
        public static string GroupType_CheckboxTooltip {
            get {
                return Resources.GetResourceString("GroupType_CheckboxTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single-Select.
        /// </summary>
        public static string GroupType_Radio {
            get {
                return Resources.GetResourceString("GroupType_Radio");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only one layer inside the group can be visible. It is allowed to switch all layers to hidden..
        /// </summary>
        public static string GroupType_RadioTooltip {
            get {
                return Resources.GetResourceString("GroupType_RadioTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} - {1}.
        /// </summary>
        public static string MapSecondaryPaneTooltipFmt {
            get {
                return Resources.GetResourceString("MapSecondaryPaneTooltipFmt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area Legend Patch.
        /// </summary>
        public static string StyleItemType_AreaLegendPatch {
            get {
                return Resources.GetResourceString("StyleItemType_AreaLegendPatch");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line Legend Patch.
        /// </summary>
        public static string StyleItemType_LineLegendPatch {
            get {
                return Resources.GetResourceString("StyleItemType_LineLegendPatch");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to continue?.
        /// </summary>
        public static string DoYouWantToContinueTxt {
            get {
                return Resources.GetResourceString("DoYouWantToContinueTxt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fetching update information....
        /// </summary>
        public static string OfflineMapAreasProgressorFetchingUpdateInfo {
            get {
                return Resources.GetResourceString("OfflineMapAreasProgressorFetchingUpdateInfo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no scheduled updates..
        /// </summary>
        public static string OfflineMapAreasMessageBoxNoScheduledUpdates_Msg {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxNoScheduledUpdates_Msg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Scheduled Updates.
        /// </summary>
        public static string OfflineMapAreasMessageBoxNoScheduledUpdates_Title {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxNoScheduledUpdates_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Errors occurred while removing the map area..
        /// </summary>
        public static string OfflineMapAreasErrorMessageRemoveMapArea {
            get {
                return Resources.GetResourceString("OfflineMapAreasErrorMessageRemoveMapArea");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing map area....
        /// </summary>
        public static string OfflineMapAreasProgressorRemovingMapArea {
            get {
                return Resources.GetResourceString("OfflineMapAreasProgressorRemovingMapArea");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing Map Area.
        /// </summary>
        public static string OfflineMapAreasMessageBoxRemovingMapArea_Title {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxRemovingMapArea_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reopen required After completing the download, the project will be reopened..
        /// </summary>
        public static string OfflineMapAreasMessageBoxReopenRequired_Msg {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxReopenRequired_Msg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reopen Required.
        /// </summary>
        public static string OfflineMapAreasMessageBoxReopenRequired_Title {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxReopenRequired_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading  of data. Do you want to continue?.
        /// </summary>
        public static string OfflineMapAreasMessageBoxScheduledUpdatesSize_Msg {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxScheduledUpdatesSize_Msg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size of Scheduled Updates.
        /// </summary>
        public static string OfflineMapAreasMessageBoxScheduledUpdatesSize_Title {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxScheduledUpdatesSize_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to COMPLETED.
        /// </summary>
        public static string OfflineMapAreasPackagingStatus_Completed {
            get {
                return Resources.GetResourceString("OfflineMapAreasPackagingStatus_Completed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FAILED.
        /// </summary>
        public static string OfflineMapAreasPackagingStatus_Failed {
            get {
                return Resources.GetResourceString("OfflineMapAreasPackagingStatus_Failed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UNKNOWN.
        /// </summary>
        public static string OfflineMapAreasPackagingStatus_Unknown {
            get {
                return Resources.GetResourceString("OfflineMapAreasPackagingStatus_Unknown");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading scheduled updates....
        /// </summary>
        public static string OfflineMapAreasProgressorDownloadingScheduledUpdates {
            get {
                return Resources.GetResourceString("OfflineMapAreasProgressorDownloadingScheduledUpdates");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Syncing map area....
        /// </summary>
        public static string OfflineMapAreasProgressorSyncingMapArea {
            get {
                return Resources.GetResourceString("OfflineMapAreasProgressorSyncingMapArea");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelling... .
        /// </summary>
        public static string OfflineMapAreasProgressor_Cancelling {
            get {
                return Resources.GetResourceString("OfflineMapAreasProgressor_Cancelling");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no updates.
        /// </summary>
        public static string OfflineMapAreasSyncOption_NoUpdates {
            get {
                return Resources.GetResourceString("OfflineMapAreasSyncOption_NoUpdates");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to scheduled updates.
        /// </summary>
        public static string OfflineMapAreasSyncOption_ScheduledUpdates {
            get {
                return Resources.GetResourceString("OfflineMapAreasSyncOption_ScheduledUpdates");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to scheduled updates and upload new features.
        /// </summary>
        public static string OfflineMapAreasSyncOption_ScheduledUpdatesAndUploadNewFeatures {
            get {
                return Resources.GetResourceString("OfflineMapAreasSyncOption_ScheduledUpdatesAndUploadNewFeatures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to synchronization with the hosted feature service.
        /// </summary>
        public static string OfflineMapAreasSyncOption_SyncWithFS {
            get {
                return Resources.GetResourceString("OfflineMapAreasSyncOption_SyncWithFS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string OfflineMapAreasMessageBoxDeleteMapAreaFilesWarning_Title {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxDeleteMapAreaFilesWarning_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You need to remove the map area before you can delete the map area files. Removing the map area will erase any edits you made to map area feature layers on disk, but not the original feature services. Do you still want to remove the map area?.
        /// </summary>
        public static string OfflineMapAreasMessageBoxDeleteMapAreaFilesWarning_Msg {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxDeleteMapAreaFilesWarning_Msg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting map area files....
        /// </summary>
        public static string OfflineMapAreasProgressorDeletingMapAreaFiles {
            get {
                return Resources.GetResourceString("OfflineMapAreasProgressorDeletingMapAreaFiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Errors occurred while deleting the map area files..
        /// </summary>
        public static string OfflineMapAreasErrorMessageDeleteMapAreaFiles {
            get {
                return Resources.GetResourceString("OfflineMapAreasErrorMessageDeleteMapAreaFiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Errors occurred while removing the map area project item..
        /// </summary>
        public static string OfflineMapAreasErrorMessageRemoveMapAreaProjectItem {
            get {
                return Resources.GetResourceString("OfflineMapAreasErrorMessageRemoveMapAreaProjectItem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Errors occurred while synchronizing the map area..
        /// </summary>
        public static string OfflineMapAreasErrorMessageSynchronizeMapArea {
            get {
                return Resources.GetResourceString("OfflineMapAreasErrorMessageSynchronizeMapArea");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid folder path. Make sure the folder exists, you are able to save in this location, and there aren&apos;t any characters that aren&apos;t allowed in a Windows file path..
        /// </summary>
        public static string Export3DObjectsFolderError {
            get {
                return Resources.GetResourceString("Export3DObjectsFolderError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are exporting a 2D view. This geoprocessing tool is expecting a 3D view..
        /// </summary>
        public static string Export3DObjectsViewNotSupported {
            get {
                return Resources.GetResourceString("Export3DObjectsViewNotSupported");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cleaning map area package....
        /// </summary>
        public static string OfflineMapAreasProgressorCleaningMapAreaPackage {
            get {
                return Resources.GetResourceString("OfflineMapAreasProgressorCleaningMapAreaPackage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mobile Package Cleanup.
        /// </summary>
        public static string OfflineMapAreasMessageBoxMobilePackageCleanup_Title {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxMobilePackageCleanup_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  MB.
        /// </summary>
        public static string OfflineMapAreasMessageBoxScheduledUpdatesSize_MB {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxScheduledUpdatesSize_MB");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing layers....
        /// </summary>
        public static string OfflineMapAreasProgressorRemovingLayers {
            get {
                return Resources.GetResourceString("OfflineMapAreasProgressorRemovingLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing tables....
        /// </summary>
        public static string OfflineMapAreasProgressorRemovingTables {
            get {
                return Resources.GetResourceString("OfflineMapAreasProgressorRemovingTables");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Would you like to sync before the removal starts?.
        /// </summary>
        public static string OfflineMapAreasMessageBoxSyncBeforeRemove_Msg {
            get {
                return Resources.GetResourceString("OfflineMapAreasMessageBoxSyncBeforeRemove_Msg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .pcp.
        /// </summary>
        public static string PRNExtension {
            get {
                return Resources.GetResourceString("PRNExtension");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include related tables.
        /// </summary>
        public static string DownloadMapIncludeRelatedCheckBoxCaption {
            get {
                return Resources.GetResourceString("DownloadMapIncludeRelatedCheckBoxCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot Download.
        /// </summary>
        public static string OfflineDownloadMapErrorTitle {
            get {
                return Resources.GetResourceString("OfflineDownloadMapErrorTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected web map contains no downloadable content. If you believe this is an error, contact the owner..
        /// </summary>
        public static string OfflineDownloadMapNoDownloadableContent {
            get {
                return Resources.GetResourceString("OfflineDownloadMapNoDownloadableContent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name cannot contain spaces..
        /// </summary>
        public static string OfflineDownloadMapWrongVersionName {
            get {
                return Resources.GetResourceString("OfflineDownloadMapWrongVersionName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing to download ... .
        /// </summary>
        public static string OfflineDownloadMapPrepareToDownload {
            get {
                return Resources.GetResourceString("OfflineDownloadMapPrepareToDownload");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The layers in this map use a branch versioned service, which is not supported for downloading.
        ///.
        /// </summary>
        public static string OfflineDownloadMapBranchVersionedData {
            get {
                return Resources.GetResourceString("OfflineDownloadMapBranchVersionedData");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more of the basemap layers are not enabled for offline packaging. Only the maps editable content will be downloaded..
        /// </summary>
        public static string OfflineDownloadMapEnableBasemapExport {
            get {
                return Resources.GetResourceString("OfflineDownloadMapEnableBasemapExport");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The layers in this map use versioned data, which is not supported for downloading..
        /// </summary>
        public static string OfflineDownloadMapNoDownloadableContentVersionedData {
            get {
                return Resources.GetResourceString("OfflineDownloadMapNoDownloadableContentVersionedData");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The local database already contains the content of the web map..
        /// </summary>
        public static string OfflineDownloadMapNoDownloadableContentNonVersionedData {
            get {
                return Resources.GetResourceString("OfflineDownloadMapNoDownloadableContentNonVersionedData");
            }
        }
        
        /// <summary>
        ///  An error occurred processing your request..
        /// </summary>
        public static string ErrorOccuredViewNotificationPane {
            get {
                return Resources.GetResourceString("ErrorOccuredViewNotificationPane");
            }
        }
    }
}
