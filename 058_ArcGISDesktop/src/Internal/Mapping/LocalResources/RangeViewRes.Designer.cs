namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RangeViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.RangeViewRes", typeof(RangeViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    // only replace the whole words
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return resourceString;
        }
        
        public static string Activate {
            get {
                return GetResourceString("Activate");
            }
        }
        
        public static string Add {
            get {
                return GetResourceString("Add");
            }
        }
        
        public static string AddRange {
            get {
                return GetResourceString("AddRange");
            }
        }
        
        public static string AliasLabel {
            get {
                return GetResourceString("AliasLabel");
            }
        }
        
        public static string AndUsedBetween {
            get {
                return GetResourceString("AndUsedBetween");
            }
        }
        
        public static string Calculate {
            get {
                return GetResourceString("Calculate");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string CancelUniqueValueRequestTooltip {
            get {
                return GetResourceString("CancelUniqueValueRequestTooltip");
            }
        }
        
        public static string ClearRangesTooltip {
            get {
                return GetResourceString("ClearRangesTooltip");
            }
        }
        
        public static string CreateExpressionTooltip {
            get {
                return GetResourceString("CreateExpressionTooltip");
            }
        }
        
        public static string DisableMaxTooltip {
            get {
                return GetResourceString("DisableMaxTooltip");
            }
        }
        
        public static string DisableMaxTooltipHeader {
            get {
                return GetResourceString("DisableMaxTooltipHeader");
            }
        }
        
        public static string DisableMinTooltip {
            get {
                return GetResourceString("DisableMinTooltip");
            }
        }
        
        public static string DisableMinTooltipHeader {
            get {
                return GetResourceString("DisableMinTooltipHeader");
            }
        }
        
        public static string Edit {
            get {
                return GetResourceString("Edit");
            }
        }
        
        public static string EmptyRangesTooltip {
            get {
                return GetResourceString("EmptyRangesTooltip");
            }
        }
        
        public static string EnableMaxTooltip {
            get {
                return GetResourceString("EnableMaxTooltip");
            }
        }
        
        public static string EnableMaxTooltipHeader {
            get {
                return GetResourceString("EnableMaxTooltipHeader");
            }
        }
        
        public static string EnableMinTooltip {
            get {
                return GetResourceString("EnableMinTooltip");
            }
        }
        
        public static string EnableMinTooltipHeader {
            get {
                return GetResourceString("EnableMinTooltipHeader");
            }
        }
        
        public static string EndFieldLabel {
            get {
                return GetResourceString("EndFieldLabel");
            }
        }
        
        public static string ExcludeMaxTooltip {
            get {
                return GetResourceString("ExcludeMaxTooltip");
            }
        }
        
        public static string ExcludeMaxTooltipHeader {
            get {
                return GetResourceString("ExcludeMaxTooltipHeader");
            }
        }
        
        public static string ExcludeMinTooltip {
            get {
                return GetResourceString("ExcludeMinTooltip");
            }
        }
        
        public static string ExcludeMinTooltipHeader {
            get {
                return GetResourceString("ExcludeMinTooltipHeader");
            }
        }
        
        public static string ExpressionTooltip {
            get {
                return GetResourceString("ExpressionTooltip");
            }
        }
        
        public static string ExtentLabel {
            get {
                return GetResourceString("ExtentLabel");
            }
        }
        
        public static string FieldLabel {
            get {
                return GetResourceString("FieldLabel");
            }
        }
        
        public static string FullExtentApplyTooltip {
            get {
                return GetResourceString("FullExtentApplyTooltip");
            }
        }
        
        public static string FullExtentApplyTooltipHeader {
            get {
                return GetResourceString("FullExtentApplyTooltipHeader");
            }
        }
        
        public static string FullExtentLabel {
            get {
                return GetResourceString("FullExtentLabel");
            }
        }
        
        public static string FullExtentMaxTooltip {
            get {
                return GetResourceString("FullExtentMaxTooltip");
            }
        }
        
        public static string FullExtentMaxTooltipHeader {
            get {
                return GetResourceString("FullExtentMaxTooltipHeader");
            }
        }
        
        public static string FullExtentMinTooltip {
            get {
                return GetResourceString("FullExtentMinTooltip");
            }
        }
        
        public static string FullExtentMinTooltipHeader {
            get {
                return GetResourceString("FullExtentMinTooltipHeader");
            }
        }
        
        public static string FullExtentOptionTooltip {
            get {
                return GetResourceString("FullExtentOptionTooltip");
            }
        }
        
        public static string FullExtentOptionTooltipHeader {
            get {
                return GetResourceString("FullExtentOptionTooltipHeader");
            }
        }
        
        public static string GetMoreUniqueValuesTooltip {
            get {
                return GetResourceString("GetMoreUniqueValuesTooltip");
            }
        }
        
        public static string IncludeMaxTooltip {
            get {
                return GetResourceString("IncludeMaxTooltip");
            }
        }
        
        public static string IncludeMaxTooltipHeader {
            get {
                return GetResourceString("IncludeMaxTooltipHeader");
            }
        }
        
        public static string IncludeMinTooltip {
            get {
                return GetResourceString("IncludeMinTooltip");
            }
        }
        
        public static string IncludeMinTooltipHeader {
            get {
                return GetResourceString("IncludeMinTooltipHeader");
            }
        }
        
        public static string Invalid {
            get {
                return GetResourceString("Invalid");
            }
        }
        
        public static string IsAnyValue {
            get {
                return GetResourceString("IsAnyValue");
            }
        }
        
        public static string IsBetween {
            get {
                return GetResourceString("IsBetween");
            }
        }
        
        public static string IsEqualTo {
            get {
                return GetResourceString("IsEqualTo");
            }
        }
        
        public static string IsGreaterOrEqual {
            get {
                return GetResourceString("IsGreaterOrEqual");
            }
        }
        
        public static string IsLessOrEqual {
            get {
                return GetResourceString("IsLessOrEqual");
            }
        }
        
        public static string IsNotBetween {
            get {
                return GetResourceString("IsNotBetween");
            }
        }
        
        public static string LearnRangeProperties {
            get {
                return GetResourceString("LearnRangeProperties");
            }
        }
        
        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        
        public static string Lock {
            get {
                return GetResourceString("Lock");
            }
        }
        
        public static string LockMaxTooltip {
            get {
                return GetResourceString("LockMaxTooltip");
            }
        }
        
        public static string LockMaxTooltipHeader {
            get {
                return GetResourceString("LockMaxTooltipHeader");
            }
        }
        
        public static string LockMinTooltip {
            get {
                return GetResourceString("LockMinTooltip");
            }
        }
        
        public static string LockMinTooltipHeader {
            get {
                return GetResourceString("LockMinTooltipHeader");
            }
        }
        
        public static string LockSliderExtentTooltip {
            get {
                return GetResourceString("LockSliderExtentTooltip");
            }
        }
        
        public static string LockSliderExtentTooltipHeader {
            get {
                return GetResourceString("LockSliderExtentTooltipHeader");
            }
        }
        
        public static string LockSpanTooltip {
            get {
                return GetResourceString("LockSpanTooltip");
            }
        }
        
        public static string LockSpanTooltipHeader {
            get {
                return GetResourceString("LockSpanTooltipHeader");
            }
        }
        
        public static string MaxLabel {
            get {
                return GetResourceString("MaxLabel");
            }
        }
        
        public static string MaxTooltip {
            get {
                return GetResourceString("MaxTooltip");
            }
        }
        
        public static string MaxTooltipHeader {
            get {
                return GetResourceString("MaxTooltipHeader");
            }
        }
        
        public static string MinLabel {
            get {
                return GetResourceString("MinLabel");
            }
        }
        
        public static string MinTooltip {
            get {
                return GetResourceString("MinTooltip");
            }
        }
        
        public static string MinTooltipHeader {
            get {
                return GetResourceString("MinTooltipHeader");
            }
        }
        
        public static string More {
            get {
                return GetResourceString("More");
            }
        }
        
        public static string PauseTooltip {
            get {
                return GetResourceString("PauseTooltip");
            }
        }
        
        public static string PauseTooltipHeader {
            get {
                return GetResourceString("PauseTooltipHeader");
            }
        }
        
        public static string PlayDirectionTooltip {
            get {
                return GetResourceString("PlayDirectionTooltip");
            }
        }
        
        public static string PlayDirectionTooltipHeader {
            get {
                return GetResourceString("PlayDirectionTooltipHeader");
            }
        }
        
        public static string PlayRepeatTooltip {
            get {
                return GetResourceString("PlayRepeatTooltip");
            }
        }
        
        public static string PlayRepeatTooltipHeader {
            get {
                return GetResourceString("PlayRepeatTooltipHeader");
            }
        }
        
        public static string PlayReverseTooltip {
            get {
                return GetResourceString("PlayReverseTooltip");
            }
        }
        
        public static string PlayReverseTooltipHeader {
            get {
                return GetResourceString("PlayReverseTooltipHeader");
            }
        }
        
        public static string PlaySpeedTooltip {
            get {
                return GetResourceString("PlaySpeedTooltip");
            }
        }
        
        public static string PlaySpeedTooltipHeader {
            get {
                return GetResourceString("PlaySpeedTooltipHeader");
            }
        }
        
        public static string PlayTooltip {
            get {
                return GetResourceString("PlayTooltip");
            }
        }
        
        public static string PlayTooltipHeader {
            get {
                return GetResourceString("PlayTooltipHeader");
            }
        }
        
        public static string RangeExtentTooltip {
            get {
                return GetResourceString("RangeExtentTooltip");
            }
        }
        
        public static string RangeNameCustom {
            get {
                return GetResourceString("RangeNameCustom");
            }
        }
        
        public static string RangeNameNone {
            get {
                return GetResourceString("RangeNameNone");
            }
        }
        
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }
        
        public static string SetActiveRangeTooltip {
            get {
                return GetResourceString("SetActiveRangeTooltip");
            }
        }
        
        public static string SourceLabel {
            get {
                return GetResourceString("SourceLabel");
            }
        }
        
        public static string SpanTooltip {
            get {
                return GetResourceString("SpanTooltip");
            }
        }
        
        public static string SpanTooltipHeader {
            get {
                return GetResourceString("SpanTooltipHeader");
            }
        }
        
        public static string StartFieldLabel {
            get {
                return GetResourceString("StartFieldLabel");
            }
        }
        
        public static string StepBackTooltip {
            get {
                return GetResourceString("StepBackTooltip");
            }
        }
        
        public static string StepBackTooltipHeader {
            get {
                return GetResourceString("StepBackTooltipHeader");
            }
        }
        
        public static string StepForwardTooltip {
            get {
                return GetResourceString("StepForwardTooltip");
            }
        }
        
        public static string StepForwardTooltipHeader {
            get {
                return GetResourceString("StepForwardTooltipHeader");
            }
        }
        
        public static string StepIntervalTooltip {
            get {
                return GetResourceString("StepIntervalTooltip");
            }
        }
        
        public static string StepIntervalTooltipHeader {
            get {
                return GetResourceString("StepIntervalTooltipHeader");
            }
        }
        
        public static string StepIrregular {
            get {
                return GetResourceString("StepIrregular");
            }
        }
        
        public static string StepLabel {
            get {
                return GetResourceString("StepLabel");
            }
        }
        
        public static string StepLayerDisabledTooltip {
            get {
                return GetResourceString("StepLayerDisabledTooltip");
            }
        }
        
        public static string StepLayerTooltip {
            get {
                return GetResourceString("StepLayerTooltip");
            }
        }
        
        public static string StepNumberTooltip {
            get {
                return GetResourceString("StepNumberTooltip");
            }
        }
        
        public static string StepNumberTooltipHeader {
            get {
                return GetResourceString("StepNumberTooltipHeader");
            }
        }
        
        public static string StepUsingSpanTooltip {
            get {
                return GetResourceString("StepUsingSpanTooltip");
            }
        }
        
        public static string StepUsingSpanTooltipHeader {
            get {
                return GetResourceString("StepUsingSpanTooltipHeader");
            }
        }
        
        public static string UniqueValuesFormat {
            get {
                return GetResourceString("UniqueValuesFormat");
            }
        }
        
        public static string UniqueValuesLimit {
            get {
                return GetResourceString("UniqueValuesLimit");
            }
        }
        
        public static string UniqueValuesTooltip {
            get {
                return GetResourceString("UniqueValuesTooltip");
            }
        }
        
        public static string UnlockMaxTooltip {
            get {
                return GetResourceString("UnlockMaxTooltip");
            }
        }
        
        public static string UnlockMaxTooltipHeader {
            get {
                return GetResourceString("UnlockMaxTooltipHeader");
            }
        }
        
        public static string UnlockMinTooltip {
            get {
                return GetResourceString("UnlockMinTooltip");
            }
        }
        
        public static string UnlockMinTooltipHeader {
            get {
                return GetResourceString("UnlockMinTooltipHeader");
            }
        }
        
        public static string UnlockSliderExtentTooltip {
            get {
                return GetResourceString("UnlockSliderExtentTooltip");
            }
        }
        
        public static string UnlockSliderExtentTooltipHeader {
            get {
                return GetResourceString("UnlockSliderExtentTooltipHeader");
            }
        }
        
        public static string UnlockSpanTooltip {
            get {
                return GetResourceString("UnlockSpanTooltip");
            }
        }
        
        public static string UnlockSpanTooltipHeader {
            get {
                return GetResourceString("UnlockSpanTooltipHeader");
            }
        }
        
        public static string Update {
            get {
                return GetResourceString("Update");
            }
        }
        
        public static string UseRangeSize {
            get {
                return GetResourceString("UseRangeSize");
            }
        }
    }
}
