namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class CommonControls {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public CommonControls() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.CommonControls", typeof(CommonControls).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo c = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string s = ResourceManager.GetString(key, c);
            for (int i = 0; i < tokens.Length; i += 2)
                s = s.Replace(tokens[i], tokens[i + 1]);
            if (Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try { s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", Internal.Framework.FrameworkApplication.AppName); }
                catch { }
            }
            return s;
        }

        public static string All {
            get {
                return GetResourceString("All");
            }
        }
        
        public static string AngularUnit {
            get {
                return GetResourceString("AngularUnit");
            }
        }
        
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }
        
        public static string Authority {
            get {
                return GetResourceString("Authority");
            }
        }
        
        public static string CentralMeridian {
            get {
                return GetResourceString("CentralMeridian");
            }
        }
        
        public static string ChooseCoordinateSystem {
            get {
                return GetResourceString("ChooseCoordinateSystem");
            }
        }
        
        public static string CurrentCoordinateSystem {
            get {
                return GetResourceString("CurrentCoordinateSystem");
            }
        }
        
        public static string Datum {
            get {
                return GetResourceString("Datum");
            }
        }
        
        public static string EmptyMapTipHeader {
            get {
                return GetResourceString("EmptyMapTipHeader");
            }
        }
        
        public static string EmptyMapTip {
            get {
                return GetResourceString("EmptyMapTip");
            }
        }
        
        public static string Empty {
            get {
                return GetResourceString("Empty");
            }
        }
        
        public static string EmptyMapFrameTip {
            get {
                return GetResourceString("EmptyMapFrameTip");
            }
        }
        
        public static string FactoryCodes {
            get {
                return GetResourceString("FactoryCodes");
            }
        }
        
        public static string FalseEasting {
            get {
                return GetResourceString("FalseEasting");
            }
        }
        
        public static string FalseNorthing {
            get {
                return GetResourceString("FalseNorthing");
            }
        }
        
        public static string InverseFlattening {
            get {
                return GetResourceString("InverseFlattening");
            }
        }
        
        public static string LattitudeOfOrigin {
            get {
                return GetResourceString("LattitudeOfOrigin");
            }
        }
        
        public static string LinearUnit {
            get {
                return GetResourceString("LinearUnit");
            }
        }
        
        public static string MapViewCaption {
            get {
                return GetResourceString("MapViewCaption");
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string PrimeMeridian {
            get {
                return GetResourceString("PrimeMeridian");
            }
        }
        
        public static string Projection {
            get {
                return GetResourceString("Projection");
            }
        }
        
        public static string Recent {
            get {
                return GetResourceString("Recent");
            }
        }
        
        public static string SemimajorAxis {
            get {
                return GetResourceString("SemimajorAxis");
            }
        }
        
        public static string SemiminorAxis {
            get {
                return GetResourceString("SemiminorAxis");
            }
        }
        
        public static string Spheroid {
            get {
                return GetResourceString("Spheroid");
            }
        }
        
        public static string SRNames {
            get {
                return GetResourceString("SRNames");
            }
        }
        
        public static string StandardParallel1 {
            get {
                return GetResourceString("StandardParallel1");
            }
        }
        
        public static string StandardParallel2 {
            get {
                return GetResourceString("StandardParallel2");
            }
        }
        
        public static string Wkid {
            get {
                return GetResourceString("Wkid");
            }
        }
        
        public static string GeographicCoordinateSystem {
            get {
                return GetResourceString("GeographicCoordinateSystem");
            }
        }
        
        public static string AddToFavorites {
            get {
                return GetResourceString("AddToFavorites");
            }
        }
        
        public static string CopyAndModify {
            get {
                return GetResourceString("CopyAndModify");
            }
        }
        
        public static string RemoveFromFavorites {
            get {
                return GetResourceString("RemoveFromFavorites");
            }
        }
        
        public static string SaveAs {
            get {
                return GetResourceString("SaveAs");
            }
        }
        
        public static string Favorites {
            get {
                return GetResourceString("Favorites");
            }
        }
        
        public static string Layers {
            get {
                return GetResourceString("Layers");
            }
        }
        
        public static string CoordinateSystemDetails {
            get {
                return GetResourceString("CoordinateSystemDetails");
            }
        }
        
        public static string ProjectedCoordinateSystem {
            get {
                return GetResourceString("ProjectedCoordinateSystem");
            }
        }
        
        public static string VerticalCoordinateSystem {
            get {
                return GetResourceString("VerticalCoordinateSystem");
            }
        }

        public static string Details
        {
            get
            {
                return GetResourceString("Details");
            }
        }

        public static string Other
        {
            get
            {
                return GetResourceString("Other");
            }
        }

        public static string PreviousWkid {
            get {
                return GetResourceString("PreviousWkid");
            }
        }
        
        public static string CustomCS {
            get {
                return GetResourceString("CustomCS");
            }
        }
        
        public static string ImportCS {
            get {
                return GetResourceString("ImportCS");
            }
        }
        
        public static string ServiceLayerCredits {
            get {
                return GetResourceString("ServiceLayerCredits");
            }
        }
        
        public static string ShowCredits {
            get {
                return GetResourceString("ShowCredits");
            }
        }
        
        public static string NoCredits {
            get {
                return GetResourceString("NoCredits");
            }
        }
        
        public static string ExpressionBuilder {
            get {
                return GetResourceString("ExpressionBuilder");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }
        
        public static string ValueSpaceUnit {
            get {
                return GetResourceString("ValueSpaceUnit");
            }
        }
        
        public static string EnableWraparound {
            get {
                return GetResourceString("EnableWraparound");
            }
        }
        
        public static string Infinity {
            get {
                return GetResourceString("Infinity");
            }
        }
        
        public static string MaxValue {
            get {
                return GetResourceString("MaxValue");
            }
        }
        
        public static string AvailableXYCS {
            get {
                return GetResourceString("AvailableXYCS");
            }
        }
        
        public static string AvailableZCS {
            get {
                return GetResourceString("AvailableZCS");
            }
        }
        
        public static string Clear {
            get {
                return GetResourceString("Clear");
            }
        }
        
        public static string CurrentXY {
            get {
                return GetResourceString("CurrentXY");
            }
        }
        
        public static string CurrentZ {
            get {
                return GetResourceString("CurrentZ");
            }
        }
        
        public static string PartialCoordinateSystemImportError {
            get {
                return GetResourceString("PartialCoordinateSystemImportError");
            }
        }
        
        public static string ElevationSourceBasedCoordinateSystemName {
            get {
                return GetResourceString("ElevationSourceBasedCoordinateSystemName");
            }
        }
        
        public static string UnknownCoordinateSystemImportError {
            get {
                return GetResourceString("UnknownCoordinateSystemImportError");
            }
        }
        
        public static string BindVariableAliasLabel {
            get {
                return GetResourceString("BindVariableAliasLabel");
            }
        }
        
        public static string DataTypeLabel {
            get {
                return GetResourceString("DataTypeLabel");
            }
        }
        
        public static string DefaultValueLabel {
            get {
                return GetResourceString("DefaultValueLabel");
            }
        }
        
        public static string FieldOrExpressionLabel {
            get {
                return GetResourceString("FieldOrExpressionLabel");
            }
        }
        
        public static string LogicalOperatorLabel {
            get {
                return GetResourceString("LogicalOperatorLabel");
            }
        }
        
        public static string AllowMultipleValuesLabel {
            get {
                return GetResourceString("AllowMultipleValuesLabel");
            }
        }
        
        public static string DataType_Date {
            get {
                return GetResourceString("DataType_Date");
            }
        }
        
        public static string DataType_Double {
            get {
                return GetResourceString("DataType_Double");
            }
        }
        
        public static string DataType_Integer {
            get {
                return GetResourceString("DataType_Integer");
            }
        }
        
        public static string DataType_String {
            get {
                return GetResourceString("DataType_String");
            }
        }
        
        public static string XYCoordinateSystem {
            get {
                return GetResourceString("XYCoordinateSystem");
            }
        }
        
        public static string ZCoordinateSystem {
            get {
                return GetResourceString("ZCoordinateSystem");
            }
        }
        
        public static string To {
            get {
                return GetResourceString("To");
            }
        }
        
        public static string BindVariableAdvancedHeader {
            get {
                return GetResourceString("BindVariableAdvancedHeader");
            }
        }
        
        public static string RangeVariableTableNameLabel {
            get {
                return GetResourceString("RangeVariableTableNameLabel");
            }
        }
        
        public static string RangeVariableValueIfMissingLabel {
            get {
                return GetResourceString("RangeVariableValueIfMissingLabel");
            }
        }
        
        public static string SelectCoordinateSystemToViewOptions {
            get {
                return GetResourceString("SelectCoordinateSystemToViewOptions");
            }
        }
        
        public static string ClearVCSToolTip {
            get {
                return GetResourceString("ClearVCSToolTip");
            }
        }
        
        public static string MissingStyles {
            get {
                return GetResourceString("MissingStyles");
            }
        }

        public static string Save
        {
            get
            {
                return GetResourceString("Save");
            }
        }

        public static string ModifyGCS {
            get {
                return GetResourceString("ModifyGCS");
            }
        }
        
        public static string ModifyPCS {
            get {
                return GetResourceString("ModifyPCS");
            }
        }
        
        public static string NewGCS {
            get {
                return GetResourceString("NewGCS");
            }
        }
        
        public static string NewPCS {
            get {
                return GetResourceString("NewPCS");
            }
        }
        
        public static string SaveAsProjectionFile {
            get {
                return GetResourceString("SaveAsProjectionFile");
            }
        }
        
        public static string SaveAsProjectionFileFailed {
            get {
                return GetResourceString("SaveAsProjectionFileFailed");
            }
        }
        
        public static string SaveAsProjectionFileTitle {
            get {
                return GetResourceString("SaveAsProjectionFileTitle");
            }
        }
        
        public static string CustomChoice {
            get {
                return GetResourceString("CustomChoice");
            }
        }
        
        public static string CS_AngularUnit {
            get {
                return GetResourceString("CS_AngularUnit");
            }
        }
        
        public static string CS_InverseFlattening {
            get {
                return GetResourceString("CS_InverseFlattening");
            }
        }
        
        public static string CS_LongitudeRelativeToGreenwich {
            get {
                return GetResourceString("CS_LongitudeRelativeToGreenwich");
            }
        }
        
        public static string CS_Name {
            get {
                return GetResourceString("CS_Name");
            }
        }
        
        public static string CS_PrimeMeridian {
            get {
                return GetResourceString("CS_PrimeMeridian");
            }
        }
        
        public static string CS_RadiansPerUnit {
            get {
                return GetResourceString("CS_RadiansPerUnit");
            }
        }
        
        public static string CS_SemimajorAxis {
            get {
                return GetResourceString("CS_SemimajorAxis");
            }
        }
        
        public static string CS_SemiminorAxis {
            get {
                return GetResourceString("CS_SemiminorAxis");
            }
        }
        
        public static string CS_Spheroid {
            get {
                return GetResourceString("CS_Spheroid");
            }
        }
        
        public static string ImportCS_Dots {
            get {
                return GetResourceString("ImportCS_Dots");
            }
        }
        
        public static string NewGCS_Dots {
            get {
                return GetResourceString("NewGCS_Dots");
            }
        }
        
        public static string NewPCS_Dots {
            get {
                return GetResourceString("NewPCS_Dots");
            }
        }
        
        public static string NewVCS_Dots {
            get {
                return GetResourceString("NewVCS_Dots");
            }
        }
        
        public static string CustomCS_ToolTip {
            get {
                return GetResourceString("CustomCS_ToolTip");
            }
        }
        
        public static string CS_LinearUnit {
            get {
                return GetResourceString("CS_LinearUnit");
            }
        }
        
        public static string CS_MetersPerUnit {
            get {
                return GetResourceString("CS_MetersPerUnit");
            }
        }
        
        public static string SpatialFilter {
            get {
                return GetResourceString("SpatialFilter");
            }
        }
        
        public static string ClearSpatialFilter {
            get {
                return GetResourceString("ClearSpatialFilter");
            }
        }
        
        public static string SetSpatialFilter {
            get {
                return GetResourceString("SetSpatialFilter");
            }
        }
        
        public static string SetSpatialFilter_Dots {
            get {
                return GetResourceString("SetSpatialFilter_Dots");
            }
        }
        
        public static string SpatialFilterTilte {
            get {
                return GetResourceString("SpatialFilterTilte");
            }
        }
        
        public static string FilterCoordinateSystems {
            get {
                return GetResourceString("FilterCoordinateSystems");
            }
        }
        
        public static string ModifyVCS {
            get {
                return GetResourceString("ModifyVCS");
            }
        }
        
        public static string NewVCS {
            get {
                return GetResourceString("NewVCS");
            }
        }
        
        public static string Direction_PositiveDown {
            get {
                return GetResourceString("Direction_PositiveDown");
            }
        }
        
        public static string Direction_PositiveUp {
            get {
                return GetResourceString("Direction_PositiveUp");
            }
        }
        
        public static string CS_Direction {
            get {
                return GetResourceString("CS_Direction");
            }
        }
        
        public static string CS_VerticalShift {
            get {
                return GetResourceString("CS_VerticalShift");
            }
        }
        
        public static string DatumType {
            get {
                return GetResourceString("DatumType");
            }
        }
        
        public static string DatumType_Geoid {
            get {
                return GetResourceString("DatumType_Geoid");
            }
        }
        
        public static string DatumType_Spheroid {
            get {
                return GetResourceString("DatumType_Spheroid");
            }
        }
        
        public static string AddCoordinateSystem {
            get {
                return GetResourceString("AddCoordinateSystem");
            }
        }
        
        public static string VerticalDatum {
            get {
                return GetResourceString("VerticalDatum");
            }
        }
        
        public static string VCSImportInXYModeError {
            get {
                return GetResourceString("VCSImportInXYModeError");
            }
        }
        
        public static string UnsupportedZCoordinateSystemError {
            get {
                return GetResourceString("UnsupportedZCoordinateSystemError");
            }
        }
        
        public static string IncompatibleCSForGlobalSceneImportError {
            get {
                return GetResourceString("IncompatibleCSForGlobalSceneImportError");
            }
        }
        
        public static string MapGrid {
            get {
                return GetResourceString("MapGrid");
            }
        }
        
        public static string ImageCoordinateSystem {
            get {
                return GetResourceString("ImageCoordinateSystem");
            }
        }
        
        public static string VertialDatumHorizontalDatamDoesNotMatchError {
            get {
                return GetResourceString("VertialDatumHorizontalDatamDoesNotMatchError");
            }
        }
        
        public static string FullExtent {
            get {
                return GetResourceString("FullExtent");
            }
        }
        
        public static string MapGalleryBookmarkTipHeader {
            get {
                return GetResourceString("MapGalleryBookmarkTipHeader");
            }
        }
        
        public static string MapGalleryBookmarkTip {
            get {
                return GetResourceString("MapGalleryBookmarkTip");
            }
        }
        
        public static string MapGalleryMapTipHeader {
            get {
                return GetResourceString("MapGalleryMapTipHeader");
            }
        }
        
        public static string MapGalleryMapTip {
            get {
                return GetResourceString("MapGalleryMapTip");
            }
        }
        
        public static string MapGallerySceneTip {
            get {
                return GetResourceString("MapGallerySceneTip");
            }
        }
        
        public static string MapGalleryViewTipHeader {
            get {
                return GetResourceString("MapGalleryViewTipHeader");
            }
        }
        
        public static string MapGalleryMapViewTip {
            get {
                return GetResourceString("MapGalleryMapViewTip");
            }
        }
        
        public static string MapGallerySceneViewTip {
            get {
                return GetResourceString("MapGallerySceneViewTip");
            }
        }
        
        public static string GetShapeFromTheOutlineOf {
            get {
                return GetResourceString("GetShapeFromTheOutlineOf");
            }
        }
        
        public static string GetShapeFromTheOutlineOfALayer {
            get {
                return GetResourceString("GetShapeFromTheOutlineOfALayer");
            }
        }
        
        public static string SelectedShape {
            get {
                return GetResourceString("SelectedShape");
            }
        }
        
        public static string AllFeatures {
            get {
                return GetResourceString("AllFeatures");
            }
        }
        
        public static string FeaturesCurrentlyInView {
            get {
                return GetResourceString("FeaturesCurrentlyInView");
            }
        }
        
        public static string SelectedFeatures {
            get {
                return GetResourceString("SelectedFeatures");
            }
        }
        
        public static string CoordinateSystemName {
            get {
                return GetResourceString("CoordinateSystemName");
            }
        }
        
        public static string CreateCustomProjectionDescription {
            get {
                return GetResourceString("CreateCustomProjectionDescription");
            }
        }
        
        public static string CreateCustomProjectionTitle {
            get {
                return GetResourceString("CreateCustomProjectionTitle");
            }
        }
        
        public static string ProjectionProperty {
            get {
                return GetResourceString("ProjectionProperty");
            }
        }
        
        public static string Result {
            get {
                return GetResourceString("Result");
            }
        }
        
        public static string GeographicCoordinateSystemCustomProjectionHelp {
            get {
                return GetResourceString("GeographicCoordinateSystemCustomProjectionHelp");
            }
        }
        
        public static string ProjectionProperty_Compromise {
            get {
                return GetResourceString("ProjectionProperty_Compromise");
            }
        }
        
        public static string ProjectionProperty_Compromise_Description {
            get {
                return GetResourceString("ProjectionProperty_Compromise_Description");
            }
        }
        
        public static string ProjectionProperty_Conformal {
            get {
                return GetResourceString("ProjectionProperty_Conformal");
            }
        }
        
        public static string ProjectionProperty_Conformal_Description {
            get {
                return GetResourceString("ProjectionProperty_Conformal_Description");
            }
        }
        
        public static string ProjectionProperty_EqualArea {
            get {
                return GetResourceString("ProjectionProperty_EqualArea");
            }
        }
        
        public static string ProjectionProperty_EqualArea_Description {
            get {
                return GetResourceString("ProjectionProperty_EqualArea_Description");
            }
        }
        
        public static string ProjectionProperty_EquidistantAlongMeridians {
            get {
                return GetResourceString("ProjectionProperty_EquidistantAlongMeridians");
            }
        }
        
        public static string ProjectionProperty_EquidistantAlongMeridians_Description {
            get {
                return GetResourceString("ProjectionProperty_EquidistantAlongMeridians_Description");
            }
        }
        
        public static string ProjectionProperty_EquidistantFromOnePoint {
            get {
                return GetResourceString("ProjectionProperty_EquidistantFromOnePoint");
            }
        }
        
        public static string ProjectionProperty_EquidistantFromOnePoint_Description {
            get {
                return GetResourceString("ProjectionProperty_EquidistantFromOnePoint_Description");
            }
        }
        
        public static string SelectedProjectionProperty {
            get {
                return GetResourceString("SelectedProjectionProperty");
            }
        }
        
        public static string Extent {
            get {
                return GetResourceString("Extent");
            }
        }
        
        public static string ExtentCustomProjectionHelp {
            get {
                return GetResourceString("ExtentCustomProjectionHelp");
            }
        }
        
        public static string ProjectionPropertyCustomProjectionHelp {
            get {
                return GetResourceString("ProjectionPropertyCustomProjectionHelp");
            }
        }
        
        public static string FieldPickerAliasTooltip {
            get {
                return GetResourceString("FieldPickerAliasTooltip");
            }
        }
        
        public static string FieldPickerNameTooltip {
            get {
                return GetResourceString("FieldPickerNameTooltip");
            }
        }
        
        public static string FieldPickerTypeTooltip {
            get {
                return GetResourceString("FieldPickerTypeTooltip");
            }
        }
        
        public static string SelectedGcsStringFormat {
            get {
                return GetResourceString("SelectedGcsStringFormat");
            }
        }
        
        public static string DeviceLocation {
            get {
                return GetResourceString("DeviceLocation");
            }
        }
        
        public static string CouldNotGenerateProjection {
            get {
                return GetResourceString("CouldNotGenerateProjection");
            }
        }
        
        public static string AllElements {
            get {
                return GetResourceString("AllElements");
            }
        }
        
        public static string ElementsCurrentlyInView {
            get {
                return GetResourceString("ElementsCurrentlyInView");
            }
        }

        public static string SelectedElements {
            get {
                return GetResourceString("SelectedElements");
            }
        }

        public static string DoneCommandName
        {
            get
            {
                return GetResourceString("DoneCommandName");
            }
        }

        public static string CustomizeButtons
        {
            get
            {
                return GetResourceString("CustomizeButtons");
            }
        }

        public static string ChangeSourceCSButtonName
        {
            get
            {
                return GetResourceString("ChangeSourceCSButtonName");
            }
        }

        public static string ChangeTargetCSButtonName
        {
            get
            {
                return GetResourceString("ChangeTargetCSButtonName");
            }
        }

        public static string ChooseTransformation
        {
            get
            {
                return GetResourceString("ChooseTransformation");
            }
        }
        
        public static string Delete {
            get {
                return GetResourceString("Delete");
            }
        }

        public static string DeleteTransformation
        {
            get
            {
                return GetResourceString("DeleteTransformation");
            }
        }
        
        public static string DoNotTransform {
            get {
                return GetResourceString("DoNotTransform");
            }
        }
        
        public static string DuplicateErrorCaption {
            get {
                return GetResourceString("DuplicateErrorCaption");
            }
        }
        
        public static string DuplicateErrorMessage {
            get {
                return GetResourceString("DuplicateErrorMessage");
            }
        }
        
        public static string NoVerticalCS {
            get {
                return GetResourceString("NoVerticalCS");
            }
        }
        
        public static string SetCoordinateSystem {
            get {
                return GetResourceString("SetCoordinateSystem");
            }
        }
        
        public static string SourceCoordinateSystem {
            get {
                return GetResourceString("SourceCoordinateSystem");
            }
        }
        
        public static string TargetCoordinateSystem {
            get {
                return GetResourceString("TargetCoordinateSystem");
            }
        }

        public static string TransformationDetails
        {
            get
            {
                return GetResourceString("TransformationDetails");
            }
        }
        
        public static string TransformationDetailsToolTip {
            get {
                return GetResourceString("TransformationDetailsToolTip");
            }
        }
        
        public static string TransformationPath
        {
            get
            {
                return GetResourceString("TransformationPath");
            }
        }

        public static string Transformations
        {
            get
            {
                return GetResourceString("Transformations");
            }
        }

        public static string NoTransformation {
            get {
                return GetResourceString("NoTransformation");
            }
        }
        
        public static string DatumTransformationDetailsTitle {
            get {
                return GetResourceString("DatumTransformationDetailsTitle");
            }
        }
        
        public static string TransformationDetailsAccuracy {
            get {
                return GetResourceString("TransformationDetailsAccuracy");
            }
        }
        
        public static string TransformationDetailsAreaOfUse {
            get {
                return GetResourceString("TransformationDetailsAreaOfUse");
            }
        }
        
        public static string TransformationDetailsAreaOfUseBotton {
            get {
                return GetResourceString("TransformationDetailsAreaOfUseBotton");
            }
        }
        
        public static string TransformationDetailsAreaOfUseLeft {
            get {
                return GetResourceString("TransformationDetailsAreaOfUseLeft");
            }
        }
        
        public static string TransformationDetailsAreaOfUseRight {
            get {
                return GetResourceString("TransformationDetailsAreaOfUseRight");
            }
        }
        
        public static string TransformationDetailsAreaOfUseTop {
            get {
                return GetResourceString("TransformationDetailsAreaOfUseTop");
            }
        }
        
        public static string TransformationDetailsAuthority {
            get {
                return GetResourceString("TransformationDetailsAuthority");
            }
        }
        
        public static string TransformationDetailsDirection {
            get {
                return GetResourceString("TransformationDetailsDirection");
            }
        }
        
        public static string TransformationDetailsInputGCS {
            get {
                return GetResourceString("TransformationDetailsInputGCS");
            }
        }
        
        public static string TransformationDetailsInputVCS {
            get {
                return GetResourceString("TransformationDetailsInputVCS");
            }
        }
        
        public static string TransformationDetailsMethod {
            get {
                return GetResourceString("TransformationDetailsMethod");
            }
        }
        
        public static string TransformationDetailsOutputGCS {
            get {
                return GetResourceString("TransformationDetailsOutputGCS");
            }
        }
        
        public static string TransformationDetailsOutputVCS {
            get {
                return GetResourceString("TransformationDetailsOutputVCS");
            }
        }
        
        public static string TransformationDetailsPath {
            get {
                return GetResourceString("TransformationDetailsPath");
            }
        }
        
        public static string TransformationDetailsSourceGCS {
            get {
                return GetResourceString("TransformationDetailsSourceGCS");
            }
        }
        
        public static string TransformationDetailsSourceVCS {
            get {
                return GetResourceString("TransformationDetailsSourceVCS");
            }
        }
        
        public static string TransformationDetailsTargetGCS {
            get {
                return GetResourceString("TransformationDetailsTargetGCS");
            }
        }
        
        public static string TransformationDetailsTargetVCS {
            get {
                return GetResourceString("TransformationDetailsTargetVCS");
            }
        }
        
        public static string TransformationDetailsWKID {
            get {
                return GetResourceString("TransformationDetailsWKID");
            }
        }
        
        public static string TransformationDetailUndefined {
            get {
                return GetResourceString("TransformationDetailUndefined");
            }
        }
        
        public static string TransformationDirectionForward {
            get {
                return GetResourceString("TransformationDirectionForward");
            }
        }
        
        public static string TransformationDirectionReverse {
            get {
                return GetResourceString("TransformationDirectionReverse");
            }
        }
        
        public static string TransformationStepFormat {
            get {
                return GetResourceString("TransformationStepFormat");
            }
        }
        
        public static string NinePlus {
            get {
                return GetResourceString("NinePlus");
            }
        }
        
        public static string DrawingAlertsCatagoryDrawStageErrorFormat {
            get {
                return GetResourceString("DrawingAlertsCatagoryDrawStageErrorFormat");
            }
        }
        
        public static string DrawingAlertsCategoryArcade {
            get {
                return GetResourceString("DrawingAlertsCategoryArcade");
            }
        }
        
        public static string DrawingAlertsCategoryCoordinateSystem {
            get {
                return GetResourceString("DrawingAlertsCategoryCoordinateSystem");
            }
        }
        
        public static string DrawingAlertsCategoryDatabase {
            get {
                return GetResourceString("DrawingAlertsCategoryDatabase");
            }
        }
        
        public static string DrawingAlertsCategoryHardwareRendering {
            get {
                return GetResourceString("DrawingAlertsCategoryHardwareRendering");
            }
        }
        
        public static string DrawingAlertsCategoryLayout {
            get {
                return GetResourceString("DrawingAlertsCategoryLayout");
            }
        }
        
        public static string DrawingAlertsCategoryServer {
            get {
                return GetResourceString("DrawingAlertsCategoryServer");
            }
        }
        
        public static string DrawingAlertsContextMenuSelectLayer {
            get {
                return GetResourceString("DrawingAlertsContextMenuSelectLayer");
            }
        }

        public static string DrawingAlertsContextMenuSelectMap {
            get {
                return GetResourceString("DrawingAlertsContextMenuSelectMap");
            }
        }
        
        public static string DrawingAlertsDrawStageErrorFormat {
            get {
                return GetResourceString("DrawingAlertsDrawStageErrorFormat");
            }
        }
        
        public static string DrawingAlertsGenericError {
            get {
                return GetResourceString("DrawingAlertsGenericError");
            }
        }
        
        public static string DrawingAlertsGroup {
            get {
                return GetResourceString("DrawingAlertsGroup");
            }
        }
        
        public static string DrawingAlertsLayerErrorFormat {
            get {
                return GetResourceString("DrawingAlertsLayerErrorFormat");
            }
        }
        
        public static string DrawingAlertsStatusButtonTooltipFormat {
            get {
                return GetResourceString("DrawingAlertsStatusButtonTooltipFormat");
            }
        }
        
        public static string DrawingAlertStageAnnotation {
            get {
                return GetResourceString("DrawingAlertStageAnnotation");
            }
        }
        
        public static string DrawingAlertStageAutoLabels {
            get {
                return GetResourceString("DrawingAlertStageAutoLabels");
            }
        }
        
        public static string DrawingAlertStageGeography {
            get {
                return GetResourceString("DrawingAlertStageGeography");
            }
        }
        
        public static string DrawingAlertStageHillShades {
            get {
                return GetResourceString("DrawingAlertStageHillShades");
            }
        }
        
        public static string DrawingAlertStageNone {
            get {
                return GetResourceString("DrawingAlertStageNone");
            }
        }
        
        public static string DrawingAlertStageViewHighlight {
            get {
                return GetResourceString("DrawingAlertStageViewHighlight");
            }
        }
        
        public static string DrawingAlertStageViewIdentify {
            get {
                return GetResourceString("DrawingAlertStageViewIdentify");
            }
        }
        
        public static string DrawingAlertStageViewSelection {
            get {
                return GetResourceString("DrawingAlertStageViewSelection");
            }
        }
        
        public static string DrawingAlertStatusButtonTooltipFormat {
            get {
                return GetResourceString("DrawingAlertStatusButtonTooltipFormat");
            }
        }
        
        public static string DrawingAlertStatusButtonDisabledTooltip {
            get {
                return GetResourceString("DrawingAlertStatusButtonDisabledTooltip");
            }
        }
        
        public static string SpatialExtent {
            get {
                return GetResourceString("SpatialExtent");
            }
        }
        
        public static string FilterCoordinateSystemsDescription_Horizontal_Gcs {
            get {
                return GetResourceString("FilterCoordinateSystemsDescription_Horizontal_Gcs");
            }
        }
        
        public static string FilterCoordinateSystemsDescription_Horizontal_GcsAndPcs {
            get {
                return GetResourceString("FilterCoordinateSystemsDescription_Horizontal_GcsAndPcs");
            }
        }
        
        public static string FilterCoordinateSystemsDescription_Vertical {
            get {
                return GetResourceString("FilterCoordinateSystemsDescription_Vertical");
            }
        }
        
        public static string FilterCoordinateSystemsExtentHelpDescription {
            get {
                return GetResourceString("FilterCoordinateSystemsExtentHelpDescription");
            }
        }
        
        public static string FilterCoordinateSystemsExtentHelpHeader {
            get {
                return GetResourceString("FilterCoordinateSystemsExtentHelpHeader");
            }
        }
        
        public static string FilterCoordinateSystemsGcsHelpDescription_Horizontal_GcsAndPcs {
            get {
                return GetResourceString("FilterCoordinateSystemsGcsHelpDescription_Horizontal_GcsAndPcs");
            }
        }
        
        public static string FilterCoordinateSystemsGcsHelpDescription_Vertical {
            get {
                return GetResourceString("FilterCoordinateSystemsGcsHelpDescription_Vertical");
            }
        }
        
        public static string FilterCoordinateSystemsGcsHelpHeader {
            get {
                return GetResourceString("FilterCoordinateSystemsGcsHelpHeader");
            }
        }
        
        public static string FilterCoordinateSystemsProjectionPropertyHelpDescription {
            get {
                return GetResourceString("FilterCoordinateSystemsProjectionPropertyHelpDescription");
            }
        }
        
        public static string FilterCoordinateSystemsProjectionPropertyHelpHeader {
            get {
                return GetResourceString("FilterCoordinateSystemsProjectionPropertyHelpHeader");
            }
        }
        
        public static string FilterCoordinateSystemsFilterExtentHelpText {
            get {
                return GetResourceString("FilterCoordinateSystemsFilterExtentHelpText");
            }
        }
        
        public static string FilterCoordinateSystemsFilterGeographicCoordinateSystemHelpText {
            get {
                return GetResourceString("FilterCoordinateSystemsFilterGeographicCoordinateSystemHelpText");
            }
        }
        
        public static string FilterCoordinateSystemsFilterProjectionPropertyHelpText {
            get {
                return GetResourceString("FilterCoordinateSystemsFilterProjectionPropertyHelpText");
            }
        }
        
        public static string Zoom {
            get {
                return GetResourceString("Zoom");
            }
        }
        
        public static string LabelValueFormat {
            get {
                return GetResourceString("LabelValueFormat");
            }
        }
        
        public static string ValueFormat {
            get {
                return GetResourceString("ValueFormat");
            }
        }
        
        public static string MinimumValueFormat {
            get {
                return GetResourceString("MinimumValueFormat");
            }
        }
        
        public static string MaximumValueFormat {
            get {
                return GetResourceString("MaximumValueFormat");
            }
        }
        
        public static string CountFormat {
            get {
                return GetResourceString("CountFormat");
            }
        }

        public static string Add
        {
            get
            {
                return GetResourceString("Add");
            }
        }

        public static string DrawingAlertStatusButtonTooltipHeader
        {
            get
            {
                return GetResourceString("DrawingAlertStatusButtonTooltipHeader");
            }
        }

        public static string NotSupportedByGaussianSplatLayer
        {
            get
            {
                return GetResourceString("NotSupportedByGaussianSplatLayer");
            }
        }

    }
}
