namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///    A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TimeView {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///    Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.TimeView", typeof(TimeView).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///    Replace string token in retrieved string values at runtime.
        /// </summary>
        /// <param name="key">API Resource Name</param>
        /// <param name="tokens">Name/Value pairs of tokens to be replaced</param>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var str = ResourceManager.GetString(key, culture);
            for (var i = 0; i < tokens.Length; i += 2 ) { 
                str = str.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try { 
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b",ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {}
            }
            return str;
        }
        
        public static string CalculateExtentTooltip {
            get {
                return GetResourceString("CalculateExtentTooltip");
            }
        }
        
        public static string CalculateLabel {
            get {
                return GetResourceString("CalculateLabel");
            }
        }
        
        public static string CurrentTimeLabel {
            get {
                return GetResourceString("CurrentTimeLabel");
            }
        }
        
        public static string DateTimeLabel {
            get {
                return GetResourceString("DateTimeLabel");
            }
        }
        
        public static string Days {
            get {
                return GetResourceString("Days");
            }
        }
        
        public static string DisabledForService {
            get {
                return GetResourceString("DisabledForService");
            }
        }
        
        public static string EndTimeFieldLabel {
            get {
                return GetResourceString("EndTimeFieldLabel");
            }
        }
        
        public static string EndTimeLabel {
            get {
                return GetResourceString("EndTimeLabel");
            }
        }
        
        public static string HasLiveDataLabel {
            get {
                return GetResourceString("HasLiveDataLabel");
            }
        }
        
        public static string Hours {
            get {
                return GetResourceString("Hours");
            }
        }
        
        public static string Invalid {
            get {
                return GetResourceString("Invalid");
            }
        }
        
        public static string IrregularInterval {
            get {
                return GetResourceString("IrregularInterval");
            }
        }
        
        public static string LearnSimTimeProperties {
            get {
                return GetResourceString("LearnSimTimeProperties");
            }
        }
        
        public static string LearnTimeProperties {
            get {
                return GetResourceString("LearnTimeProperties");
            }
        }
        
        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        
        public static string Minutes {
            get {
                return GetResourceString("Minutes");
            }
        }
        
        public static string Months {
            get {
                return GetResourceString("Months");
            }
        }
        
        public static string NoInterval {
            get {
                return GetResourceString("NoInterval");
            }
        }
        
        public static string NoTime {
            get {
                return GetResourceString("NoTime");
            }
        }
        
        public static string PartialInvalid {
            get {
                return GetResourceString("PartialInvalid");
            }
        }
        
        public static string PlaybackDirectionLabel {
            get {
                return GetResourceString("PlaybackDirectionLabel");
            }
        }
        
        public static string PlaybackSpeedFasterLabel {
            get {
                return GetResourceString("PlaybackSpeedFasterLabel");
            }
        }
        
        public static string PlaybackSpeedLabel {
            get {
                return GetResourceString("PlaybackSpeedLabel");
            }
        }
        
        public static string PlaybackSpeedSlowerLabel {
            get {
                return GetResourceString("PlaybackSpeedSlowerLabel");
            }
        }
        
        public static string PlayBackwardLabel {
            get {
                return GetResourceString("PlayBackwardLabel");
            }
        }
        
        public static string PlayForwardLabel {
            get {
                return GetResourceString("PlayForwardLabel");
            }
        }
        
        public static string PlayRepeatLabel {
            get {
                return GetResourceString("PlayRepeatLabel");
            }
        }
        
        public static string PlayReverseLabel {
            get {
                return GetResourceString("PlayReverseLabel");
            }
        }
        
        public static string RefreshLayer {
            get {
                return GetResourceString("RefreshLayer");
            }
        }
        
        public static string RefreshLayerDisabled {
            get {
                return GetResourceString("RefreshLayerDisabled");
            }
        }
        
        public static string RefreshRate {
            get {
                return GetResourceString("RefreshRate");
            }
        }
        
        public static string RegularInterval {
            get {
                return GetResourceString("RegularInterval");
            }
        }
        
        public static string Seconds {
            get {
                return GetResourceString("Seconds");
            }
        }
        
        public static string SimulationTime {
            get {
                return GetResourceString("SimulationTime");
            }
        }
        
        public static string SimulationTimeInterval {
            get {
                return GetResourceString("SimulationTimeInterval");
            }
        }
        
        public static string SingleTimeField {
            get {
                return GetResourceString("SingleTimeField");
            }
        }
        
        public static string StartEndTimeFields {
            get {
                return GetResourceString("StartEndTimeFields");
            }
        }
        
        public static string StartTimeFieldLabel {
            get {
                return GetResourceString("StartTimeFieldLabel");
            }
        }
        
        public static string StartTimeLabel {
            get {
                return GetResourceString("StartTimeLabel");
            }
        }
        
        public static string StepIntervalLabel {
            get {
                return GetResourceString("StepIntervalLabel");
            }
        }
        
        public static string StepNumberLabel {
            get {
                return GetResourceString("StepNumberLabel");
            }
        }
        
        public static string TimeDimension {
            get {
                return GetResourceString("TimeDimension");
            }
        }
        
        public static string TimeDimensionLabel {
            get {
                return GetResourceString("TimeDimensionLabel");
            }
        }
        
        public static string TimeExtentLabel {
            get {
                return GetResourceString("TimeExtentLabel");
            }
        }
        
        public static string TimeExtentTooltip {
            get {
                return GetResourceString("TimeExtentTooltip");
            }
        }
        
        public static string TimeFieldLabel {
            get {
                return GetResourceString("TimeFieldLabel");
            }
        }
        
        public static string TimeFormatLabel {
            get {
                return GetResourceString("TimeFormatLabel");
            }
        }
        
        public static string TimeOffsetLabel {
            get {
                return GetResourceString("TimeOffsetLabel");
            }
        }
        
        public static string TimeOptionLabel {
            get {
                return GetResourceString("TimeOptionLabel");
            }
        }
        
        public static string TimeOptionTableLabel {
            get {
                return GetResourceString("TimeOptionTableLabel");
            }
        }
        
        public static string TimeZoneLabel {
            get {
                return GetResourceString("TimeZoneLabel");
            }
        }
        
        public static string TitleDisplay {
            get {
                return GetResourceString("TitleDisplay");
            }
        }
        
        public static string TitleFullExtent {
            get {
                return GetResourceString("TitleFullExtent");
            }
        }
        
        public static string TitleMapTime {
            get {
                return GetResourceString("TitleMapTime");
            }
        }
        
        public static string TitlePlayback {
            get {
                return GetResourceString("TitlePlayback");
            }
        }
        
        public static string TitleStep {
            get {
                return GetResourceString("TitleStep");
            }
        }
        
        public static string TitleTime {
            get {
                return GetResourceString("TitleTime");
            }
        }
        
        public static string UseDaylightSavingsLabel {
            get {
                return GetResourceString("UseDaylightSavingsLabel");
            }
        }
        
        public static string WindowLabel {
            get {
                return GetResourceString("WindowLabel");
            }
        }
        
        public static string Years {
            get {
                return GetResourceString("Years");
            }
        }

        public static string Weeks {
            get {
                return GetResourceString("Weeks");
            }
        }

        public static string FullExtentLabel {
            get {
                return GetResourceString("FullExtentLabel");
            }
        }

        public static string AllTimeEnabled {
            get {
                return GetResourceString("AllTimeEnabled");
            }
        }

        public static string AllVisibleTimeEnabled {
            get {
                return GetResourceString("AllVisibleTimeEnabled");
            }
        }

        public static string UserDefined {
            get {
                return GetResourceString("UserDefined");
            }
        }
        public static string DisableTime {
            get {
                return GetResourceString("DisableTime");
            }
        }

        public static string EnableTime {
            get {
                return GetResourceString("EnableTime");
            }
        }

        public static string FullTimeExtent {
            get {
                return GetResourceString("FullTimeExtent");
            }
        }

        public static string FieldNameDate {
            get {
                return GetResourceString("FieldNameDate");
            }
        }

        public static string FieldNameEnd {
            get {
                return GetResourceString("FieldNameEnd");
            }
        }

        public static string FieldNameStart {
            get {
                return GetResourceString("FieldNameStart");
            }
        }

        public static string FieldNameTime {
            get {
                return GetResourceString("FieldNameTime");
            }
        }

        public static string FieldNameYear {
            get {
                return GetResourceString("FieldNameYear");
            }
        }

        public static string TitleRange {
            get {
                return GetResourceString("TitleRange");
            }
        }

        public static string DisableRange {
            get {
                return GetResourceString("DisableRange");
            }
        }

        public static string EnableRange {
            get {
                return GetResourceString("EnableRange");
            }
        }

        public static string FullRangeExtent {
            get {
                return GetResourceString("FullRangeExtent");
            }
        }

        public static string PlayDecreasingLabel {
            get {
                return GetResourceString("PlayDecreasingLabel");
            }
        }

        public static string PlayIncreasingLabel {
            get {
                return GetResourceString("PlayIncreasingLabel");
            }
        }

        public static string TitleMapRange {
            get {
                return GetResourceString("TitleMapRange");
            }
        }

        public static string ValueLabel {
            get {
                return GetResourceString("ValueLabel");
            }
        }

        public static string AllRangeEnabled {
            get {
                return GetResourceString("AllRangeEnabled");
            }
        }

        public static string AllVisibleRangeEnabled {
            get {
                return GetResourceString("AllVisibleRangeEnabled");
            }
        }

        public static string SpanLabel {
            get {
                return GetResourceString("SpanLabel");
            }
        }

        public static string UseTimeSpan {
            get {
                return GetResourceString("UseTimeSpan");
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

        public static string FieldNotFound {
            get {
                return GetResourceString("FieldNotFound");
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

        public static string InfinityTooltip {
            get {
                return GetResourceString("InfinityTooltip");
            }
        }

        public static string LiveModeFuture {
            get {
                return GetResourceString("LiveModeFuture");
            }
        }

        public static string LiveModePast {
            get {
                return GetResourceString("LiveModePast");
            }
        }

        public static string LiveModePastFuture {
            get {
                return GetResourceString("LiveModePastFuture");
            }
        }

        public static string LiveModeTooltip {
            get {
                return GetResourceString("LiveModeTooltip");
            }
        }

        public static string LiveOptionsTooltip {
            get {
                return GetResourceString("LiveOptionsTooltip");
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

        public static string QueryUniqueTimes {
            get {
                return GetResourceString("QueryUniqueTimes");
            }
        }

        public static string QueryUniqueTimesCanceled {
            get {
                return GetResourceString("QueryUniqueTimesCanceled");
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

        public static string StepLayerLabel {
            get {
                return GetResourceString("StepLayerLabel");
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

        public static string StepLayerTooltipHeader {
            get {
                return GetResourceString("StepLayerTooltipHeader");
            }
        }

        public static string StepNumberDisabledTooltip {
            get {
                return GetResourceString("StepNumberDisabledTooltip");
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

        public static string TimeIntervalLabel {
            get {
                return GetResourceString("TimeIntervalLabel");
            }
        }

        public static string UniqueTimesFormat {
            get {
                return GetResourceString("UniqueTimesFormat");
            }
        }

        public static string UniqueTimesLimit {
            get {
                return GetResourceString("UniqueTimesLimit");
            }
        }

        public static string UniqueTimesTooltip {
            get {
                return GetResourceString("UniqueTimesTooltip");
            }
        }

        public static string UnknownTimeZone {
            get {
                return GetResourceString("UnknownTimeZone");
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

        public static string InvalidTimeString {
            get {
                return GetResourceString("InvalidTimeString");
            }
        }

        public static string Centuries {
            get {
                return GetResourceString("Centuries");
            }
        }

        public static string Decades {
            get {
                return GetResourceString("Decades");
            }
        }

        public static string TimeSnapIntervalTooltip {
            get {
                return GetResourceString("TimeSnapIntervalTooltip");
            }
        }

        public static string TimeSnapIntervalTooltipHeader {
            get {
                return GetResourceString("TimeSnapIntervalTooltipHeader");
            }
        }

        public static string TimeSnapping {
            get {
                return GetResourceString("TimeSnapping");
            }
        }

        public static string TimeSnappingTooltip {
            get {
                return GetResourceString("TimeSnappingTooltip");
            }
        }

        public static string TimeSnappingTooltipHeader {
            get {
                return GetResourceString("TimeSnappingTooltipHeader");
            }
        }

        public static string NativeTimeZoneLabel {
            get {
                return GetResourceString("NativeTimeZoneLabel");
            }
        }

        public static string BoundToSQLVariable {
            get {
                return GetResourceString("BoundToSQLVariable");
            }
        }

        public static string MapStops {
            get {
                return GetResourceString("MapStops");
            }
        }

        public static string FilterHeader {
            get {
                return GetResourceString("FilterHeader");
            }
        }

        public static string FilterVisibilityHeader {
            get {
                return GetResourceString("FilterVisibilityHeader");
            }
        }

        public static string FilterLayerMessage {
            get {
                return GetResourceString("FilterLayerMessage");
            }
        }

        public static string FilterTableMessage {
            get {
                return GetResourceString("FilterTableMessage");
            }
        }

        public static string TimeOffsetHeader {
            get {
                return GetResourceString("TimeOffsetHeader");
            }
        }

        public static string TimeOptionNoTime {
            get {
                return GetResourceString("TimeOptionNoTime");
            }
        }

        public static string TimeOptionFixedExtent {
            get {
                return GetResourceString("TimeOptionFixedExtent");
            }
        }

        public static string TimeOptionDataValues {
            get {
                return GetResourceString("TimeOptionDataValues");
            }
        }

        public static string TimeOptionSimulation {
            get {
                return GetResourceString("TimeOptionSimulation");
            }
        }

        public static string MultipleTimeOptions {
            get {
                return GetResourceString("MultipleTimeOptions");
            }
        }

        public static string VisibleTimeExtentLabel {
            get {
                return GetResourceString("VisibleTimeExtentLabel");
            }
        }

        public static string VoxelTimeDimension {
            get {
                return GetResourceString("VoxelTimeDimension");
            }
        }

        public static string TimeZoneForAllFields {
            get {
                return GetResourceString("TimeZoneForAllFields");
            }
        }

        public static string TimeZoneForAllFieldsTooltip {
            get {
                return GetResourceString("TimeZoneForAllFieldsTooltip");
            }
        }

        public static string TimeZoneDisplayValues {
            get {
                return GetResourceString("TimeZoneDisplayValues");
            }
        }

        public static string TimeZoneDisplayTooltipHeader {
            get {
                return GetResourceString("TimeZoneDisplayTooltipHeader");
            }
        }

        public static string TimeZoneDisplayTooltip {
            get {
                return GetResourceString("TimeZoneDisplayTooltip");
            }
        }

        public static string LearnAboutMapTime {
            get {
                return GetResourceString("LearnAboutMapTime");
            }
        }

        public static string MapTimeZone {
            get {
                return GetResourceString("MapTimeZone");
            }
        }

        public static string MapTimeZoneDescription {
            get {
                return GetResourceString("MapTimeZoneDescription");
            }
        }

        public static string DisableFullRangeExtent {
            get {
                return GetResourceString("DisableFullRangeExtent");
            }
        }

        public static string DisableFullTimeExtent {
            get {
                return GetResourceString("DisableFullTimeExtent");
            }
        }
    }
}
