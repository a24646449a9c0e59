namespace ArcGIS.Desktop.Internal.Analyst3D.LocalResources {
    using System;
    
    internal class TerrainWizard {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Analyst3D.LocalResources.TerrainWizard", typeof(TerrainWizard).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var cultureInfo = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resource = ResourceManager.GetString(key, cultureInfo);
            for (int i = 0; i < tokens.Length; i += 2)
                resource = resource.Replace(tokens[i], tokens[i + 1]);

            // do a word replacement on "ArcGIS Pro" with FrameworkApplication.AppName
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resource = System.Text.RegularExpressions.Regex.Replace(resource, @"\bArcGIS Pro\b", Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                }
            }

            return resource;
        }

        public static string NotSet {
            get {
                return GetResourceString("NotSet");
            }
        }
        
        public static string Page1DescriptionText {
            get {
                return GetResourceString("Page1DescriptionText");
            }
        }
        
        public static string InputFeatureDatasetLabel {
            get {
                return GetResourceString("InputFeatureDatasetLabel");
            }
        }
        
        public static string OutputDatasetName {
            get {
                return GetResourceString("OutputDatasetName");
            }
        }
        
        public static string PointSpacingLabel {
            get {
                return GetResourceString("PointSpacingLabel");
            }
        }
        
        public static string MaxOverviewSizeLabel {
            get {
                return GetResourceString("MaxOverviewSizeLabel");
            }
        }
        
        public static string TriangulationMethodLabel {
            get {
                return GetResourceString("TriangulationMethodLabel");
            }
        }
        
        public static string SelectedFeatureClassesLabel {
            get {
                return GetResourceString("SelectedFeatureClassesLabel");
            }
        }
        
        public static string NoFeatureClassesAvailable {
            get {
                return GetResourceString("NoFeatureClassesAvailable");
            }
        }
        
        public static string SelectAllCheckBox {
            get {
                return GetResourceString("SelectAllCheckBox");
            }
        }
        
        public static string OptionalSettingsHeader {
            get {
                return GetResourceString("OptionalSettingsHeader");
            }
        }
        
        public static string Page2DescriptionText {
            get {
                return GetResourceString("Page2DescriptionText");
            }
        }
        
        public static string FeatureClassListBoxHeader {
            get {
                return GetResourceString("FeatureClassListBoxHeader");
            }
        }
        
        public static string NoFeatureClassesSelected {
            get {
                return GetResourceString("NoFeatureClassesSelected");
            }
        }
        
        public static string SetupFeatureClassHeader {
            get {
                return GetResourceString("SetupFeatureClassHeader");
            }
        }
        
        public static string HeightSourceLabel {
            get {
                return GetResourceString("HeightSourceLabel");
            }
        }
        
        public static string SurfaceFeatureTypeLabel {
            get {
                return GetResourceString("SurfaceFeatureTypeLabel");
            }
        }
        
        public static string IsAnchorLabel {
            get {
                return GetResourceString("IsAnchorLabel");
            }
        }
        
        public static string Page3DescriptionText {
            get {
                return GetResourceString("Page3DescriptionText");
            }
        }
        
        public static string WindowSizeMethodLabel {
            get {
                return GetResourceString("WindowSizeMethodLabel");
            }
        }
        
        public static string SecondaryThinningMethodLabel {
            get {
                return GetResourceString("SecondaryThinningMethodLabel");
            }
        }
        
        public static string SecondaryThinningThresholdLabel {
            get {
                return GetResourceString("SecondaryThinningThresholdLabel");
            }
        }
        
        public static string WindowSize {
            get {
                return GetResourceString("WindowSize");
            }
        }
        
        public static string ZTolerance {
            get {
                return GetResourceString("ZTolerance");
            }
        }
        
        public static string WindowSizeMethod_MinZ {
            get {
                return GetResourceString("WindowSizeMethod_MinZ");
            }
        }
        
        public static string WindowSizeMethod_MaxZ {
            get {
                return GetResourceString("WindowSizeMethod_MaxZ");
            }
        }
        
        public static string WindowSizeMethod_MeanZ {
            get {
                return GetResourceString("WindowSizeMethod_MeanZ");
            }
        }
        
        public static string WindowSizeMethod_MinMaxZ {
            get {
                return GetResourceString("WindowSizeMethod_MinMaxZ");
            }
        }
        
        public static string SecondaryThinningMethod_None {
            get {
                return GetResourceString("SecondaryThinningMethod_None");
            }
        }
        
        public static string SecondaryThinningMethod_Mild {
            get {
                return GetResourceString("SecondaryThinningMethod_Mild");
            }
        }
        
        public static string SecondaryThinningMethod_Moderate {
            get {
                return GetResourceString("SecondaryThinningMethod_Moderate");
            }
        }
        
        public static string SecondaryThinningMethod_Strong {
            get {
                return GetResourceString("SecondaryThinningMethod_Strong");
            }
        }
        
        public static string PyramidTypeHeader {
            get {
                return GetResourceString("PyramidTypeHeader");
            }
        }
        
        public static string WindowSizeHeader {
            get {
                return GetResourceString("WindowSizeHeader");
            }
        }
        
        public static string PyramidLevelsHeader {
            get {
                return GetResourceString("PyramidLevelsHeader");
            }
        }
        
        public static string PyramidLevelsDescription {
            get {
                return GetResourceString("PyramidLevelsDescription");
            }
        }
        
        public static string AddLevelBtn {
            get {
                return GetResourceString("AddLevelBtn");
            }
        }
        
        public static string RemoveLevelBtn {
            get {
                return GetResourceString("RemoveLevelBtn");
            }
        }
        
        public static string ResetLevelBtn {
            get {
                return GetResourceString("ResetLevelBtn");
            }
        }
        
        public static string ResolutionBoundsHeader {
            get {
                return GetResourceString("ResolutionBoundsHeader");
            }
        }
        
        public static string ResolutionBoundsDescription {
            get {
                return GetResourceString("ResolutionBoundsDescription");
            }
        }
        
        public static string GroupFCBtn {
            get {
                return GetResourceString("GroupFCBtn");
            }
        }
        
        public static string UngroupFCBtn {
            get {
                return GetResourceString("UngroupFCBtn");
            }
        }
        
        public static string Ungrouped {
            get {
                return GetResourceString("Ungrouped");
            }
        }
        
        public static string GroupItemFormat {
            get {
                return GetResourceString("GroupItemFormat");
            }
        }
        
        public static string OneToOneScale {
            get {
                return GetResourceString("OneToOneScale");
            }
        }
        
        public static string Overview {
            get {
                return GetResourceString("Overview");
            }
        }
        
        public static string LevelColumnHeader {
            get {
                return GetResourceString("LevelColumnHeader");
            }
        }
        
        public static string StartScaleColumnHeader {
            get {
                return GetResourceString("StartScaleColumnHeader");
            }
        }
        
        public static string FCColumnHeader {
            get {
                return GetResourceString("FCColumnHeader");
            }
        }
        
        public static string Summary_OutputLabel {
            get {
                return GetResourceString("Summary_OutputLabel");
            }
        }
        
        public static string Summary_SpacingLabel {
            get {
                return GetResourceString("Summary_SpacingLabel");
            }
        }
        
        public static string Summary_TriangulationMethodLabel {
            get {
                return GetResourceString("Summary_TriangulationMethodLabel");
            }
        }
        
        public static string Summary_OverviewLimitLabel {
            get {
                return GetResourceString("Summary_OverviewLimitLabel");
            }
        }
        
        public static string Summary_SurfaceTypeLabel {
            get {
                return GetResourceString("Summary_SurfaceTypeLabel");
            }
        }
        
        public static string Summary_HeightSourceLabel {
            get {
                return GetResourceString("Summary_HeightSourceLabel");
            }
        }
        
        public static string Summary_AnchorLabel {
            get {
                return GetResourceString("Summary_AnchorLabel");
            }
        }
        
        public static string Yes {
            get {
                return GetResourceString("Yes");
            }
        }
        
        public static string Summary_StartingLevelLabel {
            get {
                return GetResourceString("Summary_StartingLevelLabel");
            }
        }
        
        public static string Summary_EndingLevelLabel {
            get {
                return GetResourceString("Summary_EndingLevelLabel");
            }
        }
        
        public static string Summary_GroupedLabel {
            get {
                return GetResourceString("Summary_GroupedLabel");
            }
        }
        
        public static string Summary_GroupNumberLabel {
            get {
                return GetResourceString("Summary_GroupNumberLabel");
            }
        }
        
        public static string Summary_PyramidTypeLabel {
            get {
                return GetResourceString("Summary_PyramidTypeLabel");
            }
        }
        
        public static string Summary_SelectionMethodLabel {
            get {
                return GetResourceString("Summary_SelectionMethodLabel");
            }
        }
        
        public static string Summary_SecondaryThinningLabel {
            get {
                return GetResourceString("Summary_SecondaryThinningLabel");
            }
        }
        
        public static string Summary_SecondaryThinningThresholdLabel {
            get {
                return GetResourceString("Summary_SecondaryThinningThresholdLabel");
            }
        }
        
        public static string OpenBuildToolCheckBox {
            get {
                return GetResourceString("OpenBuildToolCheckBox");
            }
        }
        
        public static string TerrainSettingsHeader {
            get {
                return GetResourceString("TerrainSettingsHeader");
            }
        }
        
        public static string FeatureClassSettingsHeader {
            get {
                return GetResourceString("FeatureClassSettingsHeader");
            }
        }
        
        public static string PyramidSettingsHeader {
            get {
                return GetResourceString("PyramidSettingsHeader");
            }
        }
        
        public static string Summary_ColumnLevelHeader {
            get {
                return GetResourceString("Summary_ColumnLevelHeader");
            }
        }
        
        public static string Summary_ScartScaleHeader {
            get {
                return GetResourceString("Summary_ScartScaleHeader");
            }
        }
        
        public static string FullResolution {
            get {
                return GetResourceString("FullResolution");
            }
        }
        
        public static string FullExtent {
            get {
                return GetResourceString("FullExtent");
            }
        }
        
        public static string Validation_WindowSizeTooSmall {
            get {
                return GetResourceString("Validation_WindowSizeTooSmall");
            }
        }
        
        public static string Validation_WindowSizeTooLarge {
            get {
                return GetResourceString("Validation_WindowSizeTooLarge");
            }
        }
        
        public static string Validation_MinBoundNotSet {
            get {
                return GetResourceString("Validation_MinBoundNotSet");
            }
        }
        
        public static string Validation_GroupBoundsOverlapping {
            get {
                return GetResourceString("Validation_GroupBoundsOverlapping");
            }
        }
        
        public static string Validation_MaxBoundNotSet {
            get {
                return GetResourceString("Validation_MaxBoundNotSet");
            }
        }
        
        public static string Validation_Invalid {
            get {
                return GetResourceString("Validation_Invalid");
            }
        }
        
        public static string ValidationError {
            get {
                return GetResourceString("ValidationError");
            }
        }
        
        public static string ToolSuccessMessage {
            get {
                return GetResourceString("ToolSuccessMessage");
            }
        }
        
        public static string Success {
            get {
                return GetResourceString("Success");
            }
        }
        
        public static string ToolErrorMessage {
            get {
                return GetResourceString("ToolErrorMessage");
            }
        }
        
        public static string Validation_OutputNameInvalid {
            get {
                return GetResourceString("Validation_OutputNameInvalid");
            }
        }
        
        public static string Validation_SpacingNotSet {
            get {
                return GetResourceString("Validation_SpacingNotSet");
            }
        }
        
        public static string Validation_NoFCSelected {
            get {
                return GetResourceString("Validation_NoFCSelected");
            }
        }
        
        public static string Validation_ResolutionBoundsMissing {
            get {
                return GetResourceString("Validation_ResolutionBoundsMissing");
            }
        }
        
        public static string Validation_OverlappingGroupBounds {
            get {
                return GetResourceString("Validation_OverlappingGroupBounds");
            }
        }
        
        public static string Validation_Page_WindowSizeTooSmall {
            get {
                return GetResourceString("Validation_Page_WindowSizeTooSmall");
            }
        }
        
        public static string Validation_Page_WindowSizeTooLarge {
            get {
                return GetResourceString("Validation_Page_WindowSizeTooLarge");
            }
        }
        
        public static string WizardExceptionOccurred {
            get {
                return GetResourceString("WizardExceptionOccurred");
            }
        }
        
        public static string WizardErrorTitle {
            get {
                return GetResourceString("WizardErrorTitle");
            }
        }
        
        public static string Validation_GroupDataTypeError {
            get {
                return GetResourceString("Validation_GroupDataTypeError");
            }
        }
        
        public static string Validation_GroupError {
            get {
                return GetResourceString("Validation_GroupError");
            }
        }
        
        public static string Validation_GroupHeaderError {
            get {
                return GetResourceString("Validation_GroupHeaderError");
            }
        }
        
        public static string Validation_GroupHeightSourceError {
            get {
                return GetResourceString("Validation_GroupHeightSourceError");
            }
        }
    }
}
