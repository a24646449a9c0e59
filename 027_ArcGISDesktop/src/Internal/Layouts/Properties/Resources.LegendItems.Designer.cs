namespace ArcGIS.Desktop.Internal.Layouts.Properties
{
    internal partial class Resources
    {
        public static string LegendItemShowOutlines => GetResourceString("LegendItemShowOutlines");

        public static string LegendItemOutlineSymbol => GetResourceString("LegendItemOutlineSymbol");

        public static string LegendItemShowOutlinesTip => GetResourceString("LegendItemShowOutlinesTip");

        public static string LegendItemHorizontal => GetResourceString("LegendItemHorizontal");

        public static string LegendItemHorizontalTip => GetResourceString("LegendItemHorizontalTip");

        public static string LegendItemHorizontalBar => GetResourceString("LegendItemHorizontalBar");

        public static string LegendItemHorizontalBarTip => GetResourceString("LegendItemHorizontalBarTip");

        public static string LegendItemNested => GetResourceString("LegendItemNested");

        public static string LegendItemNestedTip => GetResourceString("LegendItemNestedTip");

        public static string LegendItemVertical => GetResourceString("LegendItemVertical");

        public static string LegendItemVerticalTip => GetResourceString("LegendItemVerticalTip");

        public static string LegendItemHorizontalRamp => GetResourceString("LegendItemHorizontalRamp");

        public static string LegendItemHorizontalRampTip => GetResourceString("LegendItemHorizontalRampTip");

        public static string LegendItemHorizontalBarRamp => GetResourceString("LegendItemHorizontalBarRamp");

        public static string LegendItemHorizontalBarRampTip => GetResourceString("LegendItemHorizontalBarRampTip");

        public static string LegendItemVerticalRamp => GetResourceString("LegendItemVerticalRamp");

        public static string LegendItemVerticalRampTip => GetResourceString("LegendItemVerticalRampTip");

        public static string LegendItemBivariate => GetResourceString("LegendItemBivariate");

        public static string LegendItemBivariateTip => GetResourceString("LegendItemBivariateTip");

        public static string LegendItemChart => GetResourceString("LegendItemChart");

        public static string LegendItemChartTip => GetResourceString("LegendItemChartTip");

        public static string LegendItemCustom => GetResourceString("LegendItemCustom");

        public static string LegendItemCustomTip => GetResourceString("LegendItemCustomTip");

        public static string LegendItemArrangementLabelsAbove => GetResourceString("LegendItemArrangementLabelsAbove");

        public static string LegendItemArrangementLabelsBelow => GetResourceString("LegendItemArrangementLabelsBelow");

        public static string LegendItemArrangementDescriptionsAbove => GetResourceString("LegendItemArrangementDescriptionsAbove");

        public static string LegendItemArrangementDescriptionsBelow => GetResourceString("LegendItemArrangementDescriptionsBelow");

        public static string LegendItemAlignPatches => GetResourceString("LegendItemAlignPatches");

        public static string LegendItemAlignPatchesTip => GetResourceString("LegendItemAlignPatchesTip");

        public static string SimpleSymbology => GetResourceString("SimpleSymbology");

        public static string ColorRampSymbology => GetResourceString("ColorRampSymbology");

        public static string GraduatedSymbology => GetResourceString("GraduatedSymbology");

        public static string ChartSymbology => GetResourceString("ChartSymbology");

        public static string BivariateSymbology => GetResourceString("BivariateSymbology");

        public static string CustomSymbology => GetResourceString("CustomSymbology");

        public static string TableFrameFieldStyle => GetResourceString("TableFrameFieldStyle");

        public static string StyleTip => GetResourceString("StyleTip");

        public static string ApplyStyle => GetResourceString("ApplyStyle");

        public static string PrinterMargins => GetResourceString("PrinterMargins");

        public static string PrinterMarginsTooltip => GetResourceString("PrinterMarginsTooltip");

        public static string PrintAsImage => GetResourceString("PrintAsImage");

        public static string PrintAsImageTooltip => GetResourceString("PrintAsImageTooltip");

        public static string StyleItemTooltipCategory => GetResourceString("StyleItemTooltipCategory");

        public static string StyleItemTooltipStyle => GetResourceString("StyleItemTooltipStyle");

        public static string StyleItemTooltipTags => GetResourceString("StyleItemTooltipTags");

        public static string AviationVerticalScaleBar => GetResourceString("AviationVerticalScaleBar");

        public static string ExportDockPaneNoReport => GetResourceString("ExportDockPaneNoReport");

        public static string ExportSavePreset => GetResourceString("ExportSavePreset");

        public static string Preset => GetResourceString("Preset");

        public static string AdminLockTip => GetResourceString("AdminLockTip");

        public static string BrowseForPreset => GetResourceString("BrowseForPreset");

        public static string ErrorReadingPreset => GetResourceString("ErrorReadingPreset");

        public static string ErrorWriitingPresetFile => GetResourceString("ErrorWriitingPresetFile");

        public static string ExportPresetPath => GetResourceString("ExportPresetPath");

        public static string InvalidExportPresetFile => GetResourceString("InvalidExportPresetFile");

        public static string PresetPathLabel => GetResourceString("PresetPathLabel");

        public static string UnableToCreatePreset => GetResourceString("UnableToCreatePreset");

        public static string UnableToSavePreset => GetResourceString("UnableToSavePreset");

        public static string JSONFiles => GetResourceString("JSONFiles");

        public static string XPRTFiles => GetResourceString("XPRTFiles");

        public static string LoadPresetFailure => GetResourceString("LoadPresetFailure");

        public static string PresetErrorGeneral => GetResourceString("PresetErrorGeneral");

        public static string PresetErrorLayoutInMap => GetResourceString("PresetErrorLayoutInMap");

        public static string PresetErrorMapInLayout => GetResourceString("PresetErrorMapInLayout");

        public static string PresetErrorInPresentation => GetResourceString("PresetErrorInPresentation");

        public static string Graphic => GetResourceString("Graphic");

        public static string ExportPreset => GetResourceString("ExportPreset");

        public static string OperationDuplicateLayout => GetResourceString("OperationDuplicateLayout");

        public static string ResizeElements => GetResourceString("ResizeElements");

        public static string ResizeElementsTip => GetResourceString("ResizeElementsTip");

        public static string TableFrameFilter => GetResourceString("TableFrameFilter");

        public static string TableFrameFilterTip => GetResourceString("TableFrameFilterTip");

        public static string LimitRows => GetResourceString("LimitRows");

        public static string LimitRowsTip => GetResourceString("LimitRowsTip");

        public static string RowLimit => GetResourceString("RowLimit");

        public static string RowLimitTip => GetResourceString("RowLimitTip");

        public static string PrintErrorExceedSizeLimit => GetResourceString("PrintErrorExceedSizeLimit");

        public static string AdminGeneralLockTip => GetResourceString("AdminGeneralLockTip");

        public static string ResetDefaultFontConfirmation => GetResourceString("ResetDefaultFontConfirmation");

        public static string ResetDefaultFontHeader => GetResourceString("ResetDefaultFontHeader");

        public static string JPEGExportResolutionError => GetResourceString("JPEGExportResolutionError");

        public static string ActiveFilter => GetResourceString("ActiveFilter");

        public static string ClearFilter => GetResourceString("ClearFilter");

        public static string ParagraphFittingStrategyTip => GetResourceString("ParagraphFittingStrategyTip");

        public static string ParagraphFittingStrategyNone => GetResourceString("ParagraphFittingStrategyNone");

        public static string ParagraphFittingStrategyNoneTip => GetResourceString("ParagraphFittingStrategyNoneTip");

        public static string ParagraphFittingStrategyAdjustSize => GetResourceString("ParagraphFittingStrategyAdjustSize");

        public static string ParagraphFittingStrategyAdjustSizeTip => GetResourceString("ParagraphFittingStrategyAdjustSizeTip");

        public static string ParagraphFittingStrategyAdjustWidth => GetResourceString("ParagraphFittingStrategyAdjustWidth");

        public static string ParagraphFittingStrategyAdjustWidthTip => GetResourceString("ParagraphFittingStrategyAdjustWidthTip");

        public static string ParagraphFittingStrategyAdjustHeight => GetResourceString("ParagraphFittingStrategyAdjustHeight");

        public static string ParagraphFittingStrategyAdjustHeightTip => GetResourceString("ParagraphFittingStrategyAdjustHeightTip");

        public static string ParagraphMinFontSizeTip => GetResourceString("ParagraphMinFontSizeTip");

        public static string ParagraphFittingStrategyHelp => GetResourceString("ParagraphFittingStrategyHelp");

        public static string DuplicateLayoutNameError => GetResourceString("DuplicateLayoutNameError");

        public static string ProjectDeleteLayoutConfWithParam => GetResourceString("ProjectDeleteLayoutConfWithParam");

        public static string SelectElement => GetResourceString("SelectElement");

        public static string InBeyond => GetResourceString("InBeyond");

        public static string OutBeyond => GetResourceString("OutBeyond");

        public static string ScaleThreshold => GetResourceString("ScaleThreshold");

        public static string ElementHideWhenEmpty => GetResourceString("ElementHideWhenEmpty");

        public static string ElementHideWhenEmptyTip => GetResourceString("ElementHideWhenEmptyTip");

        public static string OperationUpdateInBeyond => GetResourceString("OperationUpdateInBeyond");

        public static string OperationUpdateHideWhenEmpty => GetResourceString("OperationUpdateHideWhenEmpty");

        public static string OperationUpdateOutBeyond => GetResourceString("OperationUpdateOutBeyond");

        public static string InBeyondHeader => GetResourceString("InBeyondHeader");

        public static string OutBeyondHeader => GetResourceString("OutBeyondHeader");

        public static string InBeyondTip => GetResourceString("InBeyondTip");

        public static string OutBeyondTip => GetResourceString("OutBeyondTip");

        public static string IncludeSpeakerNotes => GetResourceString("IncludeSpeakerNotes");

        public static string IncludeSpeakerNotesTooltip => GetResourceString("IncludeSpeakerNotesTooltip");

        public static string ProjectDeleteLayoutConfMany => GetResourceString("ProjectDeleteLayoutConfMany");

        public static string Address => GetResourceString("Address");

        public static string ClearAddress => GetResourceString("ClearAddress");

        public static string DisplayText => GetResourceString("DisplayText");

        public static string Error => GetResourceString("Error");

        public static string FailedToOpenHLinkFmt => GetResourceString("FailedToOpenHLinkFmt");

        public static string FailedToProcessHLinkFmt => GetResourceString("FailedToProcessHLinkFmt");

        public static string FollowLinkTip => GetResourceString("FollowLinkTip");

        public static string Hyperlink => GetResourceString("Hyperlink");

        public static string InvalidDisplayText => GetResourceString("InvalidDisplayText");

        public static string InvalidAddress => GetResourceString("InvalidAddress");

        public static string UnableToNavigate => GetResourceString("UnableToNavigate");

        public static string HtmlPlainText => GetResourceString("HtmlPlainText");

        public static string NoPresentation => GetResourceString("NoPresentation");

        public static string OverwriteFilesMessageFormat => GetResourceString("OverwriteFilesMessageFormat");

        public static string PageOutOfRangeFailure => GetResourceString("PageOutOfRangeFailure");

        public static string FileTypeNotAllowed => GetResourceString("FileTypeNotAllowed");

        public static string SchemeNotAllowed => GetResourceString("SchemeNotAllowed");

        public static string Screen => GetResourceString("Screen");

        public static string ScreenCaptionFmt => GetResourceString("ScreenCaptionFmt");

        public static string InvalidGDBPath => GetResourceString("InvalidGDBPath");

        public static string GridNameEmptyError => GetResourceString("GridNameEmptyError");

        public static string CreateLegendPatchTooltip => GetResourceString("CreateLegendPatchTooltip");

        public static string SaveAsStyleTooltip => GetResourceString("SaveAsStyleTooltip");

        public static string CreateLegendPatch => GetResourceString("CreateLegendPatch");

        public static string SaveAsStyle => GetResourceString("SaveAsStyle");

        public static string ReportPictureFromFileTip => GetResourceString("ReportPictureFromFileTip");

        public static string ReportPictureFromURLTip => GetResourceString("ReportPictureFromURLTip");

        public static string MapMemberMetadata => GetResourceString("MapMemberMetadata");

        public static string ShowTheMapMemberMetadata => GetResourceString("ShowTheMapMemberMetadata");

        public static string MetadataType => GetResourceString("MetadataType");

        public static string DynamicTextTypeTip => GetResourceString("DynamicTextTypeTip");

        public static string DynamicTextMapMemberTip => GetResourceString("DynamicTextMapMemberTip");

        public static string DynamicTextMapFrameTip => GetResourceString("DynamicTextMapFrameTip");

        public static string MetadataLayoutTip => GetResourceString("MetadataLayoutTip");

        public static string MetadataTypeAll => GetResourceString("MetadataTypeAll");

        public static string MetadataTypeAllTip => GetResourceString("MetadataTypeAllTip");

        public static string MetadataTypeTitle => GetResourceString("MetadataTypeTitle");

        public static string MetadataTypeTitleTip => GetResourceString("MetadataTypeTitleTip");

        public static string MetadataTypeUseLimit => GetResourceString("MetadataTypeUseLimit");

        public static string MetadataTypeUseLimitTip => GetResourceString("MetadataTypeUseLimitTip");

        public static string MetadataTypeCredits => GetResourceString("MetadataTypeCredits");

        public static string MetadataTypeCreditsTip => GetResourceString("MetadataTypeCreditsTip");

        public static string MetadataTypeDescription => GetResourceString("MetadataTypeDescription");

        public static string MetadataTypeDescriptionTip => GetResourceString("MetadataTypeDescriptionTip");

        public static string MetadataTypeSummary => GetResourceString("MetadataTypeSummary");

        public static string MetadataTypeSummaryTip => GetResourceString("MetadataTypeSummaryTip");

        public static string MetadataTypeTags => GetResourceString("MetadataTypeTags");

        public static string MetadataTypeTagsTip => GetResourceString("MetadataTypeTagsTip");

        public static string PortalUserName => GetResourceString("PortalUserName");

        public static string PortalUserNameTip => GetResourceString("PortalUserNameTip");

        public static string PortalFirstName => GetResourceString("PortalFirstName");

        public static string PortalFirstNameTip => GetResourceString("PortalFirstNameTip");

        public static string PortalLastName => GetResourceString("PortalLastName");

        public static string PortalLastNameTip => GetResourceString("PortalLastNameTip");

        public static string PortalFullName => GetResourceString("PortalFullName");

        public static string PortalFullNameTip => GetResourceString("PortalFullNameTip");

        public static string PortalOrganizationName => GetResourceString("PortalOrganizationName");

        public static string PortalOrganizationNameTip => GetResourceString("PortalOrganizationNameTip");

        public static string SETopoCompassRoseDegreeMarkSym => GetResourceString("SETopoCompassRoseDegreeMarkSym");

        public static string SETopoCompassRoseDivisionMarkSym => GetResourceString("SETopoCompassRoseDivisionMarkSym");

        public static string SETopoCompassRoseSubDivisionMarkSym => GetResourceString("SETopoCompassRoseSubDivisionMarkSym");

        public static string CameraXTip => GetResourceString("CameraXTip");

        public static string CameraYTip => GetResourceString("CameraYTip");

        public static string CameraZTip => GetResourceString("CameraZTip");

        public static string CameraScaleTip => GetResourceString("CameraScaleTip");

        public static string CameraHeadingTip => GetResourceString("CameraHeadingTip");

        public static string CameraPitchTip => GetResourceString("CameraPitchTip");

        public static string CameraRollTip => GetResourceString("CameraRollTip");

        public static string Property => GetResourceString("Property");

        public static string CSNameTip => GetResourceString("CSNameTip");

        public static string PCSTip => GetResourceString("PCSTip");

        public static string GCSTip => GetResourceString("GCSTip");

        public static string DatumTip => GetResourceString("DatumTip");

        public static string ProjectionTip => GetResourceString("ProjectionTip");

        public static string RemarksTip => GetResourceString("RemarksTip");

        public static string CentralMeridianTip => GetResourceString("CentralMeridianTip");

        public static string LatitudeOfOriginTip => GetResourceString("LatitudeOfOriginTip");

        public static string LatitudeOfCenterTip => GetResourceString("LatitudeOfCenterTip");

        public static string LongitudeOfCenterTip => GetResourceString("LongitudeOfCenterTip");

        public static string LatitudeOf1stTip => GetResourceString("LatitudeOf1stTip");

        public static string LongitudeOf1stTip => GetResourceString("LongitudeOf1stTip");

        public static string LatitudeOf2ndTip => GetResourceString("LatitudeOf2ndTip");

        public static string LongitudeOf2ndTip => GetResourceString("LongitudeOf2ndTip");

        public static string FalseEastingTip => GetResourceString("FalseEastingTip");

        public static string FalseNorthingTip => GetResourceString("FalseNorthingTip");

        public static string CentralParallelTip => GetResourceString("CentralParallelTip");

        public static string StandardParallelTip => GetResourceString("StandardParallelTip");

        public static string StandardParallel2Tip => GetResourceString("StandardParallel2Tip");

        public static string ScaleFactorTip => GetResourceString("ScaleFactorTip");

        public static string AzimuthTip => GetResourceString("AzimuthTip");

        public static string MapUnitsLabelTip => GetResourceString("MapUnitsLabelTip");

        public static string AuthorityTip => GetResourceString("AuthorityTip");

        public static string WKIDTip => GetResourceString("WKIDTip");

        public static string WebPFile => GetResourceString("WebPFile");

        public static string FileSizeSlider => GetResourceString("FileSizeSlider");

        public static string HeightSpinBox => GetResourceString("HeightSpinBox");

        public static string QualitySlider => GetResourceString("QualitySlider");

        public static string RasterResampleSlider => GetResourceString("RasterResampleSlider");

        public static string RatioOneSpinBox => GetResourceString("RatioOneSpinBox");

        public static string WidthSpinBox => GetResourceString("WidthSpinBox");

        public static string DualScaleBar => GetResourceString("DualScaleBar");

        public static string SEDualScaleBar => GetResourceString("SEDualScaleBar");

        public static string SEDualScaleBarPart => GetResourceString("SEDualScaleBarPart");

        public static string DualScaleBarPartOptions => GetResourceString("DualScaleBarPartOptions");

        public static string DualScaleBarPart => GetResourceString("DualScaleBarPart");

        public static string UpperScaleBarName => GetResourceString("UpperScaleBarName");

        public static string MultipleDualScaleBarParts => GetResourceString("MultipleDualScaleBarParts");

        public static string UpperUnit => GetResourceString("UpperUnit");

        public static string UpperScalebarUnitsDescription => GetResourceString("UpperScalebarUnitsDescription");

        public static string LowerUnit => GetResourceString("LowerUnit");

        public static string LowerScalebarUnitsDescription => GetResourceString("LowerScalebarUnitsDescription");

        public static string HeightTip => GetResourceString("HeightTip");

        public static string LayoutPageSize => GetResourceString("LayoutPageSize");

        public static string OperationChangeColorModel => GetResourceString("OperationChangeColorModel");

        public static string PageSizeName => GetResourceString("PageSizeName");

        public static string PageSizeNameTip => GetResourceString("PageSizeNameTip");

        public static string ShowTheLayoutPageSizeTitle => GetResourceString("ShowTheLayoutPageSizeTitle");

        public static string Unit => GetResourceString("Unit");

        public static string UnitTip => GetResourceString("UnitTip");

        public static string WidthTip => GetResourceString("WidthTip");
    }
}
