namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class PopupsDockPaneRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.PopupsDockPaneRes", typeof(PopupsDockPaneRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string candidate = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                candidate = candidate.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    candidate = System.Text.RegularExpressions.Regex.Replace(candidate, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch {
                }
            }
            return candidate;
        }

        public static string ActionFlashTooltip {
            get {
                return GetResourceString("ActionFlashTooltip");
            }
        }
        
        public static string ActionZoomTooltip {
            get {
                return GetResourceString("ActionZoomTooltip");
            }
        }
        
        public static string AlignCenterTooltip {
            get {
                return GetResourceString("AlignCenterTooltip");
            }
        }
        
        public static string AlignLeftTooltip {
            get {
                return GetResourceString("AlignLeftTooltip");
            }
        }
        
        public static string AlignRightTooltip {
            get {
                return GetResourceString("AlignRightTooltip");
            }
        }
        
        public static string BackButtonTooltip {
            get {
                return GetResourceString("BackButtonTooltip");
            }
        }
        
        public static string BarChartTooltip {
            get {
                return GetResourceString("BarChartTooltip");
            }
        }
        
        public static string ChartCaptionLabel {
            get {
                return GetResourceString("ChartCaptionLabel");
            }
        }
        
        public static string ChartFieldsLabel {
            get {
                return GetResourceString("ChartFieldsLabel");
            }
        }
        
        public static string ChartNormalizeFieldNone {
            get {
                return GetResourceString("ChartNormalizeFieldNone");
            }
        }
        
        public static string ChartNormalizeLabel {
            get {
                return GetResourceString("ChartNormalizeLabel");
            }
        }
        
        public static string ChartPageTitle {
            get {
                return GetResourceString("ChartPageTitle");
            }
        }
        
        public static string ChartPopupItem {
            get {
                return GetResourceString("ChartPopupItem");
            }
        }
        
        public static string ChartPopupItemTooltip {
            get {
                return GetResourceString("ChartPopupItemTooltip");
            }
        }
        
        public static string ChartSourceLabel {
            get {
                return GetResourceString("ChartSourceLabel");
            }
        }
        
        public static string ChartTitleLabel {
            get {
                return GetResourceString("ChartTitleLabel");
            }
        }
        
        public static string ChartTypeLabel {
            get {
                return GetResourceString("ChartTypeLabel");
            }
        }
        
        public static string ColumnChartTooltip {
            get {
                return GetResourceString("ColumnChartTooltip");
            }
        }
        
        public static string DataGridDisplayColumn {
            get {
                return GetResourceString("DataGridDisplayColumn");
            }
        }
        
        public static string DataGridFieldColumn {
            get {
                return GetResourceString("DataGridFieldColumn");
            }
        }
        
        public static string DataMenuTitle {
            get {
                return GetResourceString("DataMenuTitle");
            }
        }
        
        public static string DataMenuTooltip {
            get {
                return GetResourceString("DataMenuTooltip");
            }
        }
        
        public static string DataPageTitle {
            get {
                return GetResourceString("DataPageTitle");
            }
        }
        
        public static string DataPopupItem {
            get {
                return GetResourceString("DataPopupItem");
            }
        }
        
        public static string DataPopupItemTooltip {
            get {
                return GetResourceString("DataPopupItemTooltip");
            }
        }
        
        public static string DescriptionPageTitle {
            get {
                return GetResourceString("DescriptionPageTitle");
            }
        }
        
        public static string DescriptionPopupItem {
            get {
                return GetResourceString("DescriptionPopupItem");
            }
        }
        
        public static string DescriptionPopupItemTooltip {
            get {
                return GetResourceString("DescriptionPopupItemTooltip");
            }
        }
        
        public static string EditPopupItemTooltip {
            get {
                return GetResourceString("EditPopupItemTooltip");
            }
        }
        
        public static string EditTitleTooltip {
            get {
                return GetResourceString("EditTitleTooltip");
            }
        }
        
        public static string EmptyInstructions {
            get {
                return GetResourceString("EmptyInstructions");
            }
        }
        
        public static string ErrorQueryPopupDefinition {
            get {
                return GetResourceString("ErrorQueryPopupDefinition");
            }
        }
        
        public static string ErrorQueryPopupDefinitionNotSuported {
            get {
                return GetResourceString("ErrorQueryPopupDefinitionNotSuported");
            }
        }
        
        public static string FieldsLabel {
            get {
                return GetResourceString("FieldsLabel");
            }
        }
        
        public static string FieldsTooltip {
            get {
                return GetResourceString("FieldsTooltip");
            }
        }
        
        public static string FunctionCount {
            get {
                return GetResourceString("FunctionCount");
            }
        }
        
        public static string FunctionMax {
            get {
                return GetResourceString("FunctionMax");
            }
        }
        
        public static string FunctionMean {
            get {
                return GetResourceString("FunctionMean");
            }
        }
        
        public static string FunctionMin {
            get {
                return GetResourceString("FunctionMin");
            }
        }
        
        public static string FunctionStdDev {
            get {
                return GetResourceString("FunctionStdDev");
            }
        }
        
        public static string FunctionSum {
            get {
                return GetResourceString("FunctionSum");
            }
        }
        
        public static string HyperlinkTooltip {
            get {
                return GetResourceString("HyperlinkTooltip");
            }
        }
        
        public static string ImageLinkLabel {
            get {
                return GetResourceString("ImageLinkLabel");
            }
        }
        
        public static string ImagePageTitle {
            get {
                return GetResourceString("ImagePageTitle");
            }
        }
        
        public static string ImagePopupItem {
            get {
                return GetResourceString("ImagePopupItem");
            }
        }
        
        public static string ImagePopupItemTooltip {
            get {
                return GetResourceString("ImagePopupItemTooltip");
            }
        }
        
        public static string ImageSourceAttachFirstLabel {
            get {
                return GetResourceString("ImageSourceAttachFirstLabel");
            }
        }
        
        public static string ImageSourceAttachRadioLabel {
            get {
                return GetResourceString("ImageSourceAttachRadioLabel");
            }
        }
        
        public static string ImageSourceLabel {
            get {
                return GetResourceString("ImageSourceLabel");
            }
        }
        
        public static string ImageSourceURLPrompt {
            get {
                return GetResourceString("ImageSourceURLPrompt");
            }
        }
        
        public static string ImageSourceURLRadioLabel {
            get {
                return GetResourceString("ImageSourceURLRadioLabel");
            }
        }
        
        public static string LineChartTooltip {
            get {
                return GetResourceString("LineChartTooltip");
            }
        }
        
        public static string LinkPopupApply {
            get {
                return GetResourceString("LinkPopupApply");
            }
        }
        
        public static string LinkPopupApplyTip {
            get {
                return GetResourceString("LinkPopupApplyTip");
            }
        }
        
        public static string LinkPopupCancel {
            get {
                return GetResourceString("LinkPopupCancel");
            }
        }
        
        public static string LinkPopupCancelTip {
            get {
                return GetResourceString("LinkPopupCancelTip");
            }
        }
        
        public static string LinkPopupDescription {
            get {
                return GetResourceString("LinkPopupDescription");
            }
        }
        
        public static string LinkPopupRemove {
            get {
                return GetResourceString("LinkPopupRemove");
            }
        }
        
        public static string LinkPopupRemoveTip {
            get {
                return GetResourceString("LinkPopupRemoveTip");
            }
        }
        
        public static string LinkPopupTitle {
            get {
                return GetResourceString("LinkPopupTitle");
            }
        }
        
        public static string LinkPopupUrl {
            get {
                return GetResourceString("LinkPopupUrl");
            }
        }
        
        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        
        public static string MoreColorsBackgroundTitle {
            get {
                return GetResourceString("MoreColorsBackgroundTitle");
            }
        }
        
        public static string MoreColorsCancel {
            get {
                return GetResourceString("MoreColorsCancel");
            }
        }
        
        public static string MoreColorsForegroundTitle {
            get {
                return GetResourceString("MoreColorsForegroundTitle");
            }
        }
        
        public static string MoreColorsOk {
            get {
                return GetResourceString("MoreColorsOk");
            }
        }
        
        public static string MoreColorsTitle {
            get {
                return GetResourceString("MoreColorsTitle");
            }
        }
        
        public static string PieChartTooltip {
            get {
                return GetResourceString("PieChartTooltip");
            }
        }
        
        public static string PopupTitle {
            get {
                return GetResourceString("PopupTitle");
            }
        }
        
        public static string RemovePopupItemTooltip {
            get {
                return GetResourceString("RemovePopupItemTooltip");
            }
        }
        
        public static string SelectLayerInstructions {
            get {
                return GetResourceString("SelectLayerInstructions");
            }
        }
        
        public static string ShowAttachments {
            get {
                return GetResourceString("ShowAttachments");
            }
        }
        
        public static string TextBackgroundColorDefaultTooltip {
            get {
                return GetResourceString("TextBackgroundColorDefaultTooltip");
            }
        }
        
        public static string TextBackgroundColorTooltip {
            get {
                return GetResourceString("TextBackgroundColorTooltip");
            }
        }
        
        public static string TextBoldTooltip {
            get {
                return GetResourceString("TextBoldTooltip");
            }
        }
        
        public static string TextColorAutomatic {
            get {
                return GetResourceString("TextColorAutomatic");
            }
        }
        
        public static string TextColorBlack {
            get {
                return GetResourceString("TextColorBlack");
            }
        }
        
        public static string TextColorBlue {
            get {
                return GetResourceString("TextColorBlue");
            }
        }
        
        public static string TextColorBrown {
            get {
                return GetResourceString("TextColorBrown");
            }
        }
        
        public static string TextColorDefaultTooltip {
            get {
                return GetResourceString("TextColorDefaultTooltip");
            }
        }
        
        public static string TextColorGray {
            get {
                return GetResourceString("TextColorGray");
            }
        }
        
        public static string TextColorGreen {
            get {
                return GetResourceString("TextColorGreen");
            }
        }
        
        public static string TextColorModeColors {
            get {
                return GetResourceString("TextColorModeColors");
            }
        }
        
        public static string TextColorNoColor {
            get {
                return GetResourceString("TextColorNoColor");
            }
        }
        
        public static string TextColorOrange {
            get {
                return GetResourceString("TextColorOrange");
            }
        }
        
        public static string TextColorPurple {
            get {
                return GetResourceString("TextColorPurple");
            }
        }
        
        public static string TextColorRed {
            get {
                return GetResourceString("TextColorRed");
            }
        }
        
        public static string TextColorStandardColors {
            get {
                return GetResourceString("TextColorStandardColors");
            }
        }
        
        public static string TextColorTooltip {
            get {
                return GetResourceString("TextColorTooltip");
            }
        }
        
        public static string TextColorYellow {
            get {
                return GetResourceString("TextColorYellow");
            }
        }
        
        public static string TextItalicTooltip {
            get {
                return GetResourceString("TextItalicTooltip");
            }
        }
        
        public static string TextPageTitle {
            get {
                return GetResourceString("TextPageTitle");
            }
        }
        
        public static string TextPopupItem {
            get {
                return GetResourceString("TextPopupItem");
            }
        }
        
        public static string TextPopupItemTooltip {
            get {
                return GetResourceString("TextPopupItemTooltip");
            }
        }
        
        public static string TextUnderlineTooltip {
            get {
                return GetResourceString("TextUnderlineTooltip");
            }
        }
        
        public static string TitlePageTitle {
            get {
                return GetResourceString("TitlePageTitle");
            }
        }
        
        public static string TitlePopupItem {
            get {
                return GetResourceString("TitlePopupItem");
            }
        }
        
        public static string TitlePopupItemTooltip {
            get {
                return GetResourceString("TitlePopupItemTooltip");
            }
        }
        
        public static string ToggleBulletsTooltip {
            get {
                return GetResourceString("ToggleBulletsTooltip");
            }
        }
        
        public static string ToggleNumberingTooltip {
            get {
                return GetResourceString("ToggleNumberingTooltip");
            }
        }
        
        public static string ToolbarFieldInstruction {
            get {
                return GetResourceString("ToolbarFieldInstruction");
            }
        }
        
        public static string ClosePopupTooltip {
            get {
                return GetResourceString("ClosePopupTooltip");
            }
        }
        
        public static string CollapsePopupTooltip {
            get {
                return GetResourceString("CollapsePopupTooltip");
            }
        }
        
        public static string FeaturePopupTooltip {
            get {
                return GetResourceString("FeaturePopupTooltip");
            }
        }
        
        public static string NextFeatureTooltip {
            get {
                return GetResourceString("NextFeatureTooltip");
            }
        }
        
        public static string PinToScreenTooltip {
            get {
                return GetResourceString("PinToScreenTooltip");
            }
        }
        
        public static string PreviousFeatureTooltip {
            get {
                return GetResourceString("PreviousFeatureTooltip");
            }
        }
        
        public static string ExpandTooltip {
            get {
                return GetResourceString("ExpandTooltip");
            }
        }
        
        public static string UnpinToScreenTooltip {
            get {
                return GetResourceString("UnpinToScreenTooltip");
            }
        }
        
        public static string TextAlignTooltip {
            get {
                return GetResourceString("TextAlignTooltip");
            }
        }
        
        public static string ResetPopupCaption {
            get {
                return GetResourceString("ResetPopupCaption");
            }
        }

        public static string ShowAttachmentLabel {
            get {
                return GetResourceString("ShowAttachmentLabel");
            }
        }

        public static string SelectTooltip {
            get {
                return GetResourceString("SelectTooltip");
            }
        }
        
        public static string DisablePopupsCaption {
            get {
                return GetResourceString("DisablePopupsCaption");
            }
        }
        
        public static string EnablePopupsCaption {
            get {
                return GetResourceString("EnablePopupsCaption");
            }
        }
        
        public static string EnablePopupsInstructions {
            get {
                return GetResourceString("EnablePopupsInstructions");
            }
        }
        
        public static string PopupsMenuDisableCaption {
            get {
                return GetResourceString("PopupsMenuDisableCaption");
            }
        }
        
        public static string PopupsMenuDisableTooltip {
            get {
                return GetResourceString("PopupsMenuDisableTooltip");
            }
        }
        
        public static string PopupsMenuEnableCaption {
            get {
                return GetResourceString("PopupsMenuEnableCaption");
            }
        }
        
        public static string PopupsMenuEnableTooltip {
            get {
                return GetResourceString("PopupsMenuEnableTooltip");
            }
        }
        
        public static string PopupsMenuApplyErrorFmt {
            get {
                return GetResourceString("PopupsMenuApplyErrorFmt");
            }
        }
        
        public static string FormatEncodedField {
            get {
                return GetResourceString("FormatEncodedField");
            }
        }
        
        public static string FormatEncodedFieldRelationship {
            get {
                return GetResourceString("FormatEncodedFieldRelationship");
            }
        }
        
        public static string FormatToStringFormat {
            get {
                return GetResourceString("FormatToStringFormat");
            }
        }
        
        public static string FormatToStringRelationshipFormat {
            get {
                return GetResourceString("FormatToStringRelationshipFormat");
            }
        }
        
        public static string AlignJustifyTooltip {
            get {
                return GetResourceString("AlignJustifyTooltip");
            }
        }
        
        public static string RefreshIntervalLabel {
            get {
                return GetResourceString("RefreshIntervalLabel");
            }
        }
        
        public static string EditExpressionsCaption {
            get {
                return GetResourceString("EditExpressionsCaption");
            }
        }
        
        public static string ExpressionsPageTitle {
            get {
                return GetResourceString("ExpressionsPageTitle");
            }
        }
        
        public static string EditExpressionTooltip {
            get {
                return GetResourceString("EditExpressionTooltip");
            }
        }
        
        public static string RemoveExpressionTooltip {
            get {
                return GetResourceString("RemoveExpressionTooltip");
            }
        }
        
        public static string NewExpressionCaption {
            get {
                return GetResourceString("NewExpressionCaption");
            }
        }
        
        public static string ExpressionNameDuplicateError {
            get {
                return GetResourceString("ExpressionNameDuplicateError");
            }
        }
        
        public static string ExpressionNameEmptyError {
            get {
                return GetResourceString("ExpressionNameEmptyError");
            }
        }
        
        public static string ExpressionNameInvalidCharsError {
            get {
                return GetResourceString("ExpressionNameInvalidCharsError");
            }
        }
        
        public static string ExpressionNamePrefix {
            get {
                return GetResourceString("ExpressionNamePrefix");
            }
        }
        
        public static string AssocFeatServDefineDescription {
            get {
                return GetResourceString("AssocFeatServDefineDescription");
            }
        }
        
        public static string AssocFeatServRadioChooseFromMyItems {
            get {
                return GetResourceString("AssocFeatServRadioChooseFromMyItems");
            }
        }
        
        public static string AssocFeatServRadioEnterURL {
            get {
                return GetResourceString("AssocFeatServRadioEnterURL");
            }
        }
        
        public static string AssocFeatServURL {
            get {
                return GetResourceString("AssocFeatServURL");
            }
        }
        
        public static string AssocFeatServAssociateButton {
            get {
                return GetResourceString("AssocFeatServAssociateButton");
            }
        }
        
        public static string AssocFeatServCancelButton {
            get {
                return GetResourceString("AssocFeatServCancelButton");
            }
        }
        
        public static string AssocFeatServExample {
            get {
                return GetResourceString("AssocFeatServExample");
            }
        }
        
        public static string AssocFeatServLayer {
            get {
                return GetResourceString("AssocFeatServLayer");
            }
        }
        
        public static string AssocFeatServInclItemsOrg {
            get {
                return GetResourceString("AssocFeatServInclItemsOrg");
            }
        }
        
        public static string AssocFeatServItem {
            get {
                return GetResourceString("AssocFeatServItem");
            }
        }
        
        public static string AssocFeatServFailure {
            get {
                return GetResourceString("AssocFeatServFailure");
            }
        }
        
        public static string AssocFeatServCurrentNotSet {
            get {
                return GetResourceString("AssocFeatServCurrentNotSet");
            }
        }
        
        public static string AssocFeatServCurrentLabel {
            get {
                return GetResourceString("AssocFeatServCurrentLabel");
            }
        }
        
        public static string AssocFeatServMessageError {
            get {
                return GetResourceString("AssocFeatServMessageError");
            }
        }
        
        public static string AssocFeatServMessageFetching {
            get {
                return GetResourceString("AssocFeatServMessageFetching");
            }
        }
        
        public static string AssociatePopupsInstructions {
            get {
                return GetResourceString("AssociatePopupsInstructions");
            }
        }
        
        public static string Bottom {
            get {
                return GetResourceString("Bottom");
            }
        }
        
        public static string Left {
            get {
                return GetResourceString("Left");
            }
        }
        
        public static string Right {
            get {
                return GetResourceString("Right");
            }
        }
        
        public static string Top {
            get {
                return GetResourceString("Top");
            }
        }
        
        public static string NoActivePopups {
            get {
                return GetResourceString("NoActivePopups");
            }
        }
        
        public static string SplitHorizontalTooltip {
            get {
                return GetResourceString("SplitHorizontalTooltip");
            }
        }
        
        public static string SplitVerticalTooltip {
            get {
                return GetResourceString("SplitVerticalTooltip");
            }
        }
        
        public static string ZoomTo {
            get {
                return GetResourceString("ZoomTo");
            }
        }
        
        public static string PanTo {
            get {
                return GetResourceString("PanTo");
            }
        }
        
        public static string Select {
            get {
                return GetResourceString("Select");
            }
        }
        
        public static string Unselect {
            get {
                return GetResourceString("Unselect");
            }
        }
        
        public static string SortAscending {
            get {
                return GetResourceString("SortAscending");
            }
        }
        
        public static string SortDescending {
            get {
                return GetResourceString("SortDescending");
            }
        }
        
        public static string SortID {
            get {
                return GetResourceString("SortID");
            }
        }
        
        public static string LayerProperties {
            get {
                return GetResourceString("LayerProperties");
            }
        }
        
        public static string PinPopup {
            get {
                return GetResourceString("PinPopup");
            }
        }
        
        public static string UnpinPopup {
            get {
                return GetResourceString("UnpinPopup");
            }
        }
        
        public static string RemoveFromList {
            get {
                return GetResourceString("RemoveFromList");
            }
        }
        
        public static string Flash {
            get {
                return GetResourceString("Flash");
            }
        }
        
        public static string DisablePopupsTooltip {
            get {
                return GetResourceString("DisablePopupsTooltip");
            }
        }

        public static string ExpressionTooltip {
            get {
                return GetResourceString("ExpressionTooltip");
            }
        }
        
        public static string ResetPopupTooltip {
            get {
                return GetResourceString("ResetPopupTooltip");
            }
        }
        
        public static string RelatedStatsLabel {
            get {
                return GetResourceString("RelatedStatsLabel");
            }
        }
        
        public static string MValueTooltip {
            get {
                return GetResourceString("MValueTooltip");
            }
        }
        
        public static string MValueFormat {
            get {
                return GetResourceString("MValueFormat");
            }
        }
        
        public static string AddToMap {
            get {
                return GetResourceString("AddToMap");
            }
        }
        
        public static string Copy {
            get {
                return GetResourceString("Copy");
            }
        }
        
        public static string Paste {
            get {
                return GetResourceString("Paste");
            }
        }

        public static string Print {
            get {
                return GetResourceString("Print");
            }
        }
        
        public static string SelectAll {
            get {
                return GetResourceString("SelectAll");
            }
        }
        
        public static string FlashName {
            get {
                return GetResourceString("FlashName");
            }
        }
        
        public static string SelectName {
            get {
                return GetResourceString("SelectName");
            }
        }
        
        public static string ZoomToName {
            get {
                return GetResourceString("ZoomToName");
            }
        }
        
        public static string CarouselPopupItem {
            get {
                return GetResourceString("CarouselPopupItem");
            }
        }
        
        public static string CarouselPopupItemTooltip {
            get {
                return GetResourceString("CarouselPopupItemTooltip");
            }
        }
        
        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }
        
        public static string NoBorder {
            get {
                return GetResourceString("NoBorder");
            }
        }
        
        public static string PointUnit {
            get {
                return GetResourceString("PointUnit");
            }
        }
        
        public static string HorizontalProportionsTooltip {
            get {
                return GetResourceString("HorizontalProportionsTooltip");
            }
        }
        
        public static string HTMLMode {
            get {
                return GetResourceString("HTMLMode");
            }
        }
        
        public static string SwitchToNonHTMLMode {
            get {
                return GetResourceString("SwitchToNonHTMLMode");
            }
        }
        
        public static string SwitchToHTMLModeTooltip {
            get {
                return GetResourceString("SwitchToHTMLModeTooltip");
            }
        }
        
        public static string SwitchToNonHTMLModeHeader {
            get {
                return GetResourceString("SwitchToNonHTMLModeHeader");
            }
        }
        
        public static string SwitchToNonHTMLModeTooltip {
            get {
                return GetResourceString("SwitchToNonHTMLModeTooltip");
            }
        }
        
        public static string HtmlPreviewTooltip {
            get {
                return GetResourceString("HtmlPreviewTooltip");
            }
        }
        
        public static string HtmlSourceTooltip {
            get {
                return GetResourceString("HtmlSourceTooltip");
            }
        }
        
        public static string ResetToData {
            get {
                return GetResourceString("ResetToData");
            }
        }
        
        public static string CarouselPageTitle {
            get {
                return GetResourceString("CarouselPageTitle");
            }
        }
        
        public static string UseLayerFields {
            get {
                return GetResourceString("UseLayerFields");
            }
        }
        
        public static string Open {
            get {
                return GetResourceString("Open");
            }
        }
        
        public static string OpenPanorama {
            get {
                return GetResourceString("OpenPanorama");
            }
        }
        
        public static string PrintPopupTooltip {
            get {
                return GetResourceString("PrintPopupTooltip");
            }
        }
        
        public static string RotateTooltip {
            get {
                return GetResourceString("RotateTooltip");
            }
        }
        
        public static string UseLayerFieldsTip {
            get {
                return GetResourceString("UseLayerFieldsTip");
            }
        }
        
        public static string DownloadFile {
            get {
                return GetResourceString("DownloadFile");
            }
        }
        
        public static string ConvertToTextElementCaption {
            get {
                return GetResourceString("ConvertToTextElementCaption");
            }
        }
        
        public static string ConvertToTextElementMessage {
            get {
                return GetResourceString("ConvertToTextElementMessage");
            }
        }
        
        public static string DisplayLabel {
            get {
                return GetResourceString("DisplayLabel");
            }
        }
        
        public static string Field {
            get {
                return GetResourceString("Field");
            }
        }
        
        public static string FieldFormattingPageTitle {
            get {
                return GetResourceString("FieldFormattingPageTitle");
            }
        }
        
        public static string FormatPopupFieldsBtn {
            get {
                return GetResourceString("FormatPopupFieldsBtn");
            }
        }
        
        public static string FormatPopupFieldsBtnTooltip {
            get {
                return GetResourceString("FormatPopupFieldsBtnTooltip");
            }
        }
        
        public static string FormatPopupFieldBtnTooltip {
            get {
                return GetResourceString("FormatPopupFieldBtnTooltip");
            }
        }
        
        public static string ResetFormatBtn {
            get {
                return GetResourceString("ResetFormatBtn");
            }
        }
        
        public static string ResetFormatTooltip {
            get {
                return GetResourceString("ResetFormatTooltip");
            }
        }
        
        public static string ShowAllFields {
            get {
                return GetResourceString("ShowAllFields");
            }
        }
        
        public static string ShowElementDisplayFields {
            get {
                return GetResourceString("ShowElementDisplayFields");
            }
        }
        
        public static string ShowTableVisibleFields {
            get {
                return GetResourceString("ShowTableVisibleFields");
            }
        }
        
        public static string SortAlphabetical {
            get {
                return GetResourceString("SortAlphabetical");
            }
        }
        
        public static string SortDatabase {
            get {
                return GetResourceString("SortDatabase");
            }
        }
        
        public static string Filter {
            get {
                return GetResourceString("Filter");
            }
        }
        
        public static string Sort {
            get {
                return GetResourceString("Sort");
            }
        }
        
        public static string FlashRouteLocation {
            get {
                return GetResourceString("FlashRouteLocation");
            }
        }

        public static string LoadAllRecords {
            get {
                return GetResourceString("LoadAllRecords");
            }
        }
        
        public static string Canceling {
            get {
                return GetResourceString("Canceling");
            }
        }
        
        public static string LoadingAllRelatedRecords {
            get {
                return GetResourceString("LoadingAllRelatedRecords");
            }
        }
        
        public static string CopyRecord {
            get {
                return GetResourceString("CopyRecord");
            }
        }
        
        public static string CopyingSelectedRecordsMessage {
            get {
                return GetResourceString("CopyingSelectedRecordsMessage");
            }
        }
        
        public static string CopyRecords {
            get {
                return GetResourceString("CopyRecords");
            }
        }
        
        public static string ConfigurePopups {
            get {
                return GetResourceString("ConfigurePopups");
            }
        }
        
        public static string ConfigurePopupsFmt {
            get {
                return GetResourceString("ConfigurePopupsFmt");
            }
        }
        
        public static string TreeNodeDisplayLabelFmt {
            get {
                return GetResourceString("TreeNodeDisplayLabelFmt");
            }
        }
        
        public static string TreeNodeDisplayLabelStarFmt {
            get {
                return GetResourceString("TreeNodeDisplayLabelStarFmt");
            }
        }
        
        public static string CopyRecordTooltip {
            get {
                return GetResourceString("CopyRecordTooltip");
            }
        }
        
        public static string FlashTooltip {
            get {
                return GetResourceString("FlashTooltip");
            }
        }
        
        public static string LayerPropertiesTooltip {
            get {
                return GetResourceString("LayerPropertiesTooltip");
            }
        }
        
        public static string PanToTooltip {
            get {
                return GetResourceString("PanToTooltip");
            }
        }
        
        public static string PinPopupTooltip {
            get {
                return GetResourceString("PinPopupTooltip");
            }
        }
        
        public static string RemoveFromListTooltip {
            get {
                return GetResourceString("RemoveFromListTooltip");
            }
        }
        
        public static string SelectPopupTooltip {
            get {
                return GetResourceString("SelectPopupTooltip");
            }
        }
        
        public static string SortAscendingTooltip {
            get {
                return GetResourceString("SortAscendingTooltip");
            }
        }
        
        public static string SortDescendingTooltip {
            get {
                return GetResourceString("SortDescendingTooltip");
            }
        }
        
        public static string SortIDTooltip {
            get {
                return GetResourceString("SortIDTooltip");
            }
        }
        
        public static string UnpinPopupTooltip {
            get {
                return GetResourceString("UnpinPopupTooltip");
            }
        }
        
        public static string UnselectTooltip {
            get {
                return GetResourceString("UnselectTooltip");
            }
        }
        
        public static string ZoomToTooltip {
            get {
                return GetResourceString("ZoomToTooltip");
            }
        }
        
        public static string PromoteToTop {
            get {
                return GetResourceString("PromoteToTop");
            }
        }
        
        public static string PromoteToTopTooltip {
            get {
                return GetResourceString("PromoteToTopTooltip");
            }
        }
        
        public static string ResetZoomLevel {
            get {
                return GetResourceString("ResetZoomLevel");
            }
        }
        
        public static string UNAttachedTo {
            get {
                return GetResourceString("UNAttachedTo");
            }
        }
        
        public static string UNConnectedJunctions {
            get {
                return GetResourceString("UNConnectedJunctions");
            }
        }
        
        public static string UNConnectedTo {
            get {
                return GetResourceString("UNConnectedTo");
            }
        }
        
        public static string UNConnectedToEdge {
            get {
                return GetResourceString("UNConnectedToEdge");
            }
        }
        
        public static string UNContainedWithin {
            get {
                return GetResourceString("UNContainedWithin");
            }
        }
        
        public static string UNContains {
            get {
                return GetResourceString("UNContains");
            }
        }
        
        public static string UNStructuralAttachments {
            get {
                return GetResourceString("UNStructuralAttachments");
            }
        }
        
        public static string Entities {
            get {
                return GetResourceString("Entities");
            }
        }
        
        public static string OnlyShowEntitiesInMap {
            get {
                return GetResourceString("OnlyShowEntitiesInMap");
            }
        }
        
        public static string OnlyShowEntitiesInMapDisableTooltip {
            get {
                return GetResourceString("OnlyShowEntitiesInMapDisableTooltip");
            }
        }

        public static string OnlyShowEntitiesInMapTooltip {
            get {
                return GetResourceString("OnlyShowEntitiesInMapTooltip");
            }
        }
        
        public static string Relationships {
            get {
                return GetResourceString("Relationships");
            }
        }
        
        public static string ExpressionPopupItem {
            get {
                return GetResourceString("ExpressionPopupItem");
            }
        }
        
        public static string ExpressionPopupItemTooltip {
            get {
                return GetResourceString("ExpressionPopupItemTooltip");
            }
        }
        
        public static string ExpressionMediaInfoPageTitle {
            get {
                return GetResourceString("ExpressionMediaInfoPageTitle");
            }
        }
        
        public static string FieldsExpressionFieldNameComment {
            get {
                return GetResourceString("FieldsExpressionFieldNameComment");
            }
        }
        
        public static string TextExpressionSampleText {
            get {
                return GetResourceString("TextExpressionSampleText");
            }
        }
        
        public static string ChartExpressionAttributesComment {
            get {
                return GetResourceString("ChartExpressionAttributesComment");
            }
        }
        
        public static string ChartNormalizationComment {
            get {
                return GetResourceString("ChartNormalizationComment");
            }
        }
        
        public static string DefaultExpressionTitle {
            get {
                return GetResourceString("DefaultExpressionTitle");
            }
        }
        
        public static string ExpressionAltTextComment {
            get {
                return GetResourceString("ExpressionAltTextComment");
            }
        }
        
        public static string ExpressionChartTitle {
            get {
                return GetResourceString("ExpressionChartTitle");
            }
        }
        
        public static string ExpressionExampleCaption {
            get {
                return GetResourceString("ExpressionExampleCaption");
            }
        }
        
        public static string ExpressionImageTitle {
            get {
                return GetResourceString("ExpressionImageTitle");
            }
        }
        
        public static string FieldsExpressionDictionaryComment {
            get {
                return GetResourceString("FieldsExpressionDictionaryComment");
            }
        }
        
        public static string MediaExpressionTitle {
            get {
                return GetResourceString("MediaExpressionTitle");
            }
        }
        
        public static string TextExpressionComment {
            get {
                return GetResourceString("TextExpressionComment");
            }
        }
        
        public static string CarouselTemplate {
            get {
                return GetResourceString("CarouselTemplate");
            }
        }
        
        public static string ChartTemplate {
            get {
                return GetResourceString("ChartTemplate");
            }
        }
        
        public static string FieldsTemplate {
            get {
                return GetResourceString("FieldsTemplate");
            }
        }
        
        public static string ImageTemplate {
            get {
                return GetResourceString("ImageTemplate");
            }
        }
        
        public static string TextTemplate {
            get {
                return GetResourceString("TextTemplate");
            }
        }
        
        public static string ExpressionElementSubtitle {
            get {
                return GetResourceString("ExpressionElementSubtitle");
            }
        }
        
        public static string BorderColorTooltip {
            get {
                return GetResourceString("BorderColorTooltip");
            }
        }
        
        public static string BorderWidthTooltip {
            get {
                return GetResourceString("BorderWidthTooltip");
            }
        }
        
        public static string LayerDoesNotSupportConfiguration {
            get {
                return GetResourceString("LayerDoesNotSupportConfiguration");
            }
        }
        
        public static string ManyToManyCardinality {
            get {
                return GetResourceString("ManyToManyCardinality");
            }
        }
        
        public static string OneToManyCardinality {
            get {
                return GetResourceString("OneToManyCardinality");
            }
        }
        
        public static string OneToOneCardinality {
            get {
                return GetResourceString("OneToOneCardinality");
            }
        }
        
        public static string CollapseDown {
            get {
                return GetResourceString("CollapseDown");
            }
        }
        
        public static string CollapseLeft {
            get {
                return GetResourceString("CollapseLeft");
            }
        }
        
        public static string CollapseRight {
            get {
                return GetResourceString("CollapseRight");
            }
        }
        
        public static string CollapseUp {
            get {
                return GetResourceString("CollapseUp");
            }
        }
        
        public static string HorizontalSplitterName {
            get {
                return GetResourceString("HorizontalSplitterName");
            }
        }
        
        public static string NextFeatureName {
            get {
                return GetResourceString("NextFeatureName");
            }
        }
        
        public static string PreviousFeatureName {
            get {
                return GetResourceString("PreviousFeatureName");
            }
        }
        
        public static string ResultTreeName {
            get {
                return GetResourceString("ResultTreeName");
            }
        }
        
        public static string SplitHorizontal {
            get {
                return GetResourceString("SplitHorizontal");
            }
        }
        
        public static string SplitVertical {
            get {
                return GetResourceString("SplitVertical");
            }
        }
        
        public static string VerticalSplitterName {
            get {
                return GetResourceString("VerticalSplitterName");
            }
        }
        
        public static string PopupOptionsInvalidSource {
            get {
                return GetResourceString("PopupOptionsInvalidSource");
            }
        }
        
        public static string MaintainAxisLabel {
            get {
                return GetResourceString("MaintainAxisLabel");
            }
        }
        
        public static string MaintainAxisTooltip {
            get {
                return GetResourceString("MaintainAxisTooltip");
            }
        }
        
        public static string MaximumButtonContent {
            get {
                return GetResourceString("MaximumButtonContent");
            }
        }
        
        public static string UpperAxisLabel {
            get {
                return GetResourceString("UpperAxisLabel");
            }
        }
        
        public static string DefineAttachmentOrder {
            get {
                return GetResourceString("DefineAttachmentOrder");
            }
        }
        
        public static string SortAttachmentBy {
            get {
                return GetResourceString("SortAttachmentBy");
            }
        }
        
        public static string SortAttachmentList {
            get {
                return GetResourceString("SortAttachmentList");
            }
        }
        
        public static string SortAttachmentTooltipFmt {
            get {
                return GetResourceString("SortAttachmentTooltipFmt");
            }
        }
        
        public static string UpdateAttachmentListOrder {
            get {
                return GetResourceString("UpdateAttachmentListOrder");
            }
        }
        
        public static string ShowAttachmentsTooltip {
            get {
                return GetResourceString("ShowAttachmentsTooltip");
            }
        }
        
        public static string MaximumButtonToolTip {
            get {
                return GetResourceString("MaximumButtonToolTip");
            }
        }
        
        public static string ImageAttachmentDisplayFirstTooltip {
            get {
                return GetResourceString("ImageAttachmentDisplayFirstTooltip");
            }
        }
        
        public static string ImageAttachmentsLabelTooltip {
            get {
                return GetResourceString("ImageAttachmentsLabelTooltip");
            }
        }
        
        public static string ImageRefreshTooltip {
            get {
                return GetResourceString("ImageRefreshTooltip");
            }
        }
        
        public static string SortAttachmentsDirection {
            get {
                return GetResourceString("SortAttachmentsDirection");
            }
        }
        
        public static string SortAttachmentsField {
            get {
                return GetResourceString("SortAttachmentsField");
            }
        }
        
        public static string ImageURLLabelTooltip {
            get {
                return GetResourceString("ImageURLLabelTooltip");
            }
        }
        
        public static string SortAttachmentsDisabled {
            get {
                return GetResourceString("SortAttachmentsDisabled");
            }
        }
        
        public static string LinkedList {
            get {
                return GetResourceString("LinkedList");
            }
        }
        
        public static string LinkedListTooltip {
            get {
                return GetResourceString("LinkedListTooltip");
            }
        }
        
        public static string OnlyShowImageAttachments {
            get {
                return GetResourceString("OnlyShowImageAttachments");
            }
        }
        
        public static string Preview {
            get {
                return GetResourceString("Preview");
            }
        }
        
        public static string ShowAllAttachments {
            get {
                return GetResourceString("ShowAllAttachments");
            }
        }
        
        public static string ShowImagesOnly {
            get {
                return GetResourceString("ShowImagesOnly");
            }
        }
        
        public static string AttachmentPageTitle {
            get {
                return GetResourceString("AttachmentPageTitle");
            }
        }
        
        public static string AttachmentPopupItem {
            get {
                return GetResourceString("AttachmentPopupItem");
            }
        }
        
        public static string AttachmentPopupItemTooltip {
            get {
                return GetResourceString("AttachmentPopupItemTooltip");
            }
        }
        
        public static string Attachments {
            get {
                return GetResourceString("Attachments");
            }
        }
        
        public static string AttachmentPopupItemDisabledTooltip {
            get {
                return GetResourceString("AttachmentPopupItemDisabledTooltip");
            }
        }
        
        public static string DisplayAs {
            get {
                return GetResourceString("DisplayAs");
            }
        }
        
        public static string LoadConfiguration {
            get {
                return GetResourceString("LoadConfiguration");
            }
        }
        
        public static string SaveConfiguration {
            get {
                return GetResourceString("SaveConfiguration");
            }
        }
        
        public static string PreviewCount {
            get {
                return GetResourceString("PreviewCount");
            }
        }

        public static string RelatedRecordsPopupItem {
            get {
                return GetResourceString("RelatedRecordsPopupItem");
            }
        }
        
        public static string RelatedRecordsPageTitle {
            get {
                return GetResourceString("RelatedRecordsPageTitle");
            }
        }
        
        public static string RelatedRecordsTooltip {
            get {
                return GetResourceString("RelatedRecordsTooltip");
            }
        }
        
        public static string RelationshipDropdownLabel {
            get {
                return GetResourceString("RelationshipDropdownLabel");
            }
        }
        
        public static string SortRelatedDataBy {
            get {
                return GetResourceString("SortRelatedDataBy");
            }
        }
        
        public static string SpecifyRelatedRecordsSortField {
            get {
                return GetResourceString("SpecifyRelatedRecordsSortField");
            }
        }
        
        public static string AltTextLabel {
            get {
                return GetResourceString("AltTextLabel");
            }
        }
        
        public static string SelectLayerInContents {
            get {
                return GetResourceString("SelectLayerInContents");
            }
        }
        
        public static string UNAssociationsPageTitle {
            get {
                return GetResourceString("UNAssociationsPageTitle");
            }
        }
        
        public static string UNAssociationsPopupItem {
            get {
                return GetResourceString("UNAssociationsPopupItem");
            }
        }
    }
}
