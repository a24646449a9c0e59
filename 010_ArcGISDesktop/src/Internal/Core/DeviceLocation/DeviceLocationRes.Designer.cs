namespace ArcGIS.Desktop.Internal.Core.DeviceLocation {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class DeviceLocationRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
						resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Core.DeviceLocation.DeviceLocationRes", typeof(DeviceLocationRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            
            // Replace tokens in string
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
            try {
                value = global::System.Text.RegularExpressions.Regex.Replace(value, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
            }
            catch{ }
            }
            
            return value;
        }

        public static string AccuracyThreshold {
            get {
                return GetResourceString("AccuracyThreshold");
            }
        }
        
        public static string AddDevice {
            get {
                return GetResourceString("AddDevice");
            }
        }
        
        public static string AddStystemDevices {
            get {
                return GetResourceString("AddStystemDevices");
            }
        }
        
        public static string Advanced {
            get {
                return GetResourceString("Advanced");
            }
        }
        
        public static string Age {
            get {
                return GetResourceString("Age");
            }
        }
        
        public static string Altitude {
            get {
                return GetResourceString("Altitude");
            }
        }
        
        public static string AntennaHeight {
            get {
                return GetResourceString("AntennaHeight");
            }
        }
        
        public static string AverageSNR {
            get {
                return GetResourceString("AverageSNR");
            }
        }
        
        public static string BaudRateLabel {
            get {
                return GetResourceString("BaudRateLabel");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string ChooseActiveDevice {
            get {
                return GetResourceString("ChooseActiveDevice");
            }
        }
        
        public static string ClearActiveGPS {
            get {
                return GetResourceString("ClearActiveGPS");
            }
        }
        
        public static string CommunicationsPortLabel {
            get {
                return GetResourceString("CommunicationsPortLabel");
            }
        }
        
        public static string ConnectionStatusConnected {
            get {
                return GetResourceString("ConnectionStatusConnected");
            }
        }
        
        public static string ConnectionStatusDisconnected {
            get {
                return GetResourceString("ConnectionStatusDisconnected");
            }
        }
        
        public static string ConnectToADeviceLocation {
            get {
                return GetResourceString("ConnectToADeviceLocation");
            }
        }
        
        public static string CreateNewFeatureClassDialogTitle {
            get {
                return GetResourceString("CreateNewFeatureClassDialogTitle");
            }
        }
        
        public static string DataBitsLabel {
            get {
                return GetResourceString("DataBitsLabel");
            }
        }
        
        public static string Details {
            get {
                return GetResourceString("Details");
            }
        }
        
        public static string DetectGPSPort {
            get {
                return GetResourceString("DetectGPSPort");
            }
        }
        
        public static string Detecting {
            get {
                return GetResourceString("Detecting");
            }
        }
        
        public static string DetectingDevicesMessage {
            get {
                return GetResourceString("DetectingDevicesMessage");
            }
        }
        
        public static string DetectionFailed {
            get {
                return GetResourceString("DetectionFailed");
            }
        }
        
        public static string DeviceLocationLayerName {
            get {
                return GetResourceString("DeviceLocationLayerName");
            }
        }
        
        public static string DeviceReady {
            get {
                return GetResourceString("DeviceReady");
            }
        }
        
        public static string DilutionPrecision {
            get {
                return GetResourceString("DilutionPrecision");
            }
        }
        
        public static string DMSFormatString {
            get {
                return GetResourceString("DMSFormatString");
            }
        }
        
        public static string East {
            get {
                return GetResourceString("East");
            }
        }
        
        public static string FeatureClassLocation {
            get {
                return GetResourceString("FeatureClassLocation");
            }
        }
        
        public static string FeatureClassName {
            get {
                return GetResourceString("FeatureClassName");
            }
        }
        
        public static string FormatSatelliteNumber {
            get {
                return GetResourceString("FormatSatelliteNumber");
            }
        }
        
        public static string GNSSAccuracyOutOfBoundsStringFormat {
            get {
                return GetResourceString("GNSSAccuracyOutOfBoundsStringFormat");
            }
        }
        
        public static string GNSSAccuracyUnavailableStringFormat {
            get {
                return GetResourceString("GNSSAccuracyUnavailableStringFormat");
            }
        }
        
        public static string GNSSAccuracyWithinBoundsStringFormat {
            get {
                return GetResourceString("GNSSAccuracyWithinBoundsStringFormat");
            }
        }
        
        public static string GNSSInformationButtonTooltip {
            get {
                return GetResourceString("GNSSInformationButtonTooltip");
            }
        }
        
        public static string HDOP {
            get {
                return GetResourceString("HDOP");
            }
        }
        
        public static string Heading {
            get {
                return GetResourceString("Heading");
            }
        }
        
        public static string HorizontalAccuracy {
            get {
                return GetResourceString("HorizontalAccuracy");
            }
        }
        
        public static string Latitude {
            get {
                return GetResourceString("Latitude");
            }
        }
        
        public static string LearnMore {
            get {
                return GetResourceString("LearnMore");
            }
        }
        
        public static string LMA_LocationSourceConfiguration {
            get {
                return GetResourceString("LMA_LocationSourceConfiguration");
            }
        }
        
        public static string LMA_LocationSources {
            get {
                return GetResourceString("LMA_LocationSources");
            }
        }
        
        public static string LocalTime {
            get {
                return GetResourceString("LocalTime");
            }
        }
        
        public static string LocationDetailsPaneTitle {
            get {
                return GetResourceString("LocationDetailsPaneTitle");
            }
        }
        
        public static string LocationDetailsWithDeviceNamePaneTitle {
            get {
                return GetResourceString("LocationDetailsWithDeviceNamePaneTitle");
            }
        }
        
        public static string LocationSourceConfigurationTitle {
            get {
                return GetResourceString("LocationSourceConfigurationTitle");
            }
        }
        
        public static string LocationSourcesPageTitle {
            get {
                return GetResourceString("LocationSourcesPageTitle");
            }
        }
        
        public static string LocationSourceSpatialReference {
            get {
                return GetResourceString("LocationSourceSpatialReference");
            }
        }

        public static string LogDataBrowseForDatabaseTooltipDescription {
            get {
                return GetResourceString("LogDataBrowseForDatabaseTooltipDescription");
            }
        }
        
        public static string LogDataBrowseForDatabaseTooltipTitle {
            get {
                return GetResourceString("LogDataBrowseForDatabaseTooltipTitle");
            }
        }
        
        public static string LogDataBrowseForFeatureClassTooltipDescription {
            get {
                return GetResourceString("LogDataBrowseForFeatureClassTooltipDescription");
            }
        }
        
        public static string LogDataBrowseForFeatureClassTooltipTitle {
            get {
                return GetResourceString("LogDataBrowseForFeatureClassTooltipTitle");
            }
        }
        
        public static string LogDataClearFeatureClassTooltipDescription {
            get {
                return GetResourceString("LogDataClearFeatureClassTooltipDescription");
            }
        }
        
        public static string LogDataClearFeatureClassTooltipTitle {
            get {
                return GetResourceString("LogDataClearFeatureClassTooltipTitle");
            }
        }

        public static string LogDataCreateNewFeatureClassTitle {
            get {
                return GetResourceString("LogDataCreateNewFeatureClassTitle");
            }
        }

        public static string LogDataElapsedTime {
            get {
                return GetResourceString("LogDataElapsedTime");
            }
        }
        
        public static string LogDataInfoTooltipDescription {
            get {
                return GetResourceString("LogDataInfoTooltipDescription");
            }
        }
        
        public static string LogDataInfoTooltipTitle {
            get {
                return GetResourceString("LogDataInfoTooltipTitle");
            }
        }
        
        public static string LogDataNewFeatureClassTooltipDescription {
            get {
                return GetResourceString("LogDataNewFeatureClassTooltipDescription");
            }
        }
        
        public static string LogDataNewFeatureClassTooltipTitle {
            get {
                return GetResourceString("LogDataNewFeatureClassTooltipTitle");
            }
        }
        
        public static string LogDataPaneTitle {
            get {
                return GetResourceString("LogDataPaneTitle");
            }
        }
        
        public static string LogDataSampleIntervalTooltip {
            get {
                return GetResourceString("LogDataSampleIntervalTooltip");
            }
        }
        
        public static string LogDataSampleIntervalTooltipTitle {
            get {
                return GetResourceString("LogDataSampleIntervalTooltipTitle");
            }
        }
        
        public static string LogDataSelectFeatureClassBrowseDialogTitle {
            get {
                return GetResourceString("LogDataSelectFeatureClassBrowseDialogTitle");
            }
        }
        
        public static string LogDataSelectOutputDatabaseBrowseDialogTitle {
            get {
                return GetResourceString("LogDataSelectOutputDatabaseBrowseDialogTitle");
            }
        }
        
        public static string LogDataStartLoggingTooltipDescription {
            get {
                return GetResourceString("LogDataStartLoggingTooltipDescription");
            }
        }
        
        public static string LogDataStartLoggingTooltipTitle {
            get {
                return GetResourceString("LogDataStartLoggingTooltipTitle");
            }
        }
        
        public static string LogDataStopLoggingTooltipDescription {
            get {
                return GetResourceString("LogDataStopLoggingTooltipDescription");
            }
        }
        
        public static string LogDataStopLoggingTooltipTitle {
            get {
                return GetResourceString("LogDataStopLoggingTooltipTitle");
            }
        }
        
        public static string LogDataToFeatureClass {
            get {
                return GetResourceString("LogDataToFeatureClass");
            }
        }
        
        public static string Longitude {
            get {
                return GetResourceString("Longitude");
            }
        }
        
        public static string LookingForDevices {
            get {
                return GetResourceString("LookingForDevices");
            }
        }
        
        public static string MAGVariance {
            get {
                return GetResourceString("MAGVariance");
            }
        }
        
        public static string NeverUpdated {
            get {
                return GetResourceString("NeverUpdated");
            }
        }
        
        public static string NoDeviceFound {
            get {
                return GetResourceString("NoDeviceFound");
            }
        }
        
        public static string NoDeviceSelected {
            get {
                return GetResourceString("NoDeviceSelected");
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string North {
            get {
                return GetResourceString("North");
            }
        }

        public static string NotApplicable {
            get {
                return GetResourceString("NotApplicable");
            }
        }

        public static string NumberOfValidSamples {
            get {
                return GetResourceString("NumberOfValidSamples");
            }
        }
        
        public static string NumberWithUnits {
            get {
                return GetResourceString("NumberWithUnits");
            }
        }
        
        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }
        
        public static string OutputFeatureClass {
            get {
                return GetResourceString("OutputFeatureClass");
            }
        }
        
        public static string OutputFeatureClassDescription {
            get {
                return GetResourceString("OutputFeatureClassDescription");
            }
        }
        
        public static string ParityLabel {
            get {
                return GetResourceString("ParityLabel");
            }
        }
        
        public static string PDOP {
            get {
                return GetResourceString("PDOP");
            }
        }
        
        public static string PingingForNMEAMessage {
            get {
                return GetResourceString("PingingForNMEAMessage");
            }
        }
        
        public static string Properties {
            get {
                return GetResourceString("Properties");
            }
        }
        
        public static string QualityIndicatiorDGPS {
            get {
                return GetResourceString("QualityIndicatiorDGPS");
            }
        }
        
        public static string QualityIndicatiorEstimated {
            get {
                return GetResourceString("QualityIndicatiorEstimated");
            }
        }
        
        public static string QualityIndicatiorFloatRTK {
            get {
                return GetResourceString("QualityIndicatiorFloatRTK");
            }
        }
        
        public static string QualityIndicatiorGPS {
            get {
                return GetResourceString("QualityIndicatiorGPS");
            }
        }
        
        public static string QualityIndicatiorGPSInvalid {
            get {
                return GetResourceString("QualityIndicatiorGPSInvalid");
            }
        }
        
        public static string QualityIndicatiorManualInput {
            get {
                return GetResourceString("QualityIndicatiorManualInput");
            }
        }
        
        public static string QualityIndicatiorPPS {
            get {
                return GetResourceString("QualityIndicatiorPPS");
            }
        }
        
        public static string QualityIndicatiorRealTimeKinematic {
            get {
                return GetResourceString("QualityIndicatiorRealTimeKinematic");
            }
        }
        
        public static string QualityIndicatiorSimulation {
            get {
                return GetResourceString("QualityIndicatiorSimulation");
            }
        }
        
        public static string QualityIndicator {
            get {
                return GetResourceString("QualityIndicator");
            }
        }
        
        public static string ReceiverCS {
            get {
                return GetResourceString("ReceiverCS");
            }
        }
        
        public static string RefreshGPSDevices {
            get {
                return GetResourceString("RefreshGPSDevices");
            }
        }
        
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }
        
        public static string RemoveDeviceToolTip {
            get {
                return GetResourceString("RemoveDeviceToolTip");
            }
        }
        
        public static string SampleInterval {
            get {
                return GetResourceString("SampleInterval");
            }
        }
        
        public static string SatelliteLocationsButtonTooltip {
            get {
                return GetResourceString("SatelliteLocationsButtonTooltip");
            }
        }
        
        public static string SatelliteLocationsInfoTooltipDescription {
            get {
                return GetResourceString("SatelliteLocationsInfoTooltipDescription");
            }
        }
        
        public static string SatelliteLocationsInfoTooltipTitle {
            get {
                return GetResourceString("SatelliteLocationsInfoTooltipTitle");
            }
        }
        
        public static string SatelliteLocationsPaneTitle {
            get {
                return GetResourceString("SatelliteLocationsPaneTitle");
            }
        }
        
        public static string SatelliteLocationTooltipAzimuth {
            get {
                return GetResourceString("SatelliteLocationTooltipAzimuth");
            }
        }
        
        public static string SatelliteLocationTooltipElevation {
            get {
                return GetResourceString("SatelliteLocationTooltipElevation");
            }
        }
        
        public static string SatelliteLocationTooltipSNR {
            get {
                return GetResourceString("SatelliteLocationTooltipSNR");
            }
        }
        
        public static string SatelliteSignalStrengthPaneTitle {
            get {
                return GetResourceString("SatelliteSignalStrengthPaneTitle");
            }
        }
        
        public static string SatellitesInUse {
            get {
                return GetResourceString("SatellitesInUse");
            }
        }
        
        public static string SatellitesInView {
            get {
                return GetResourceString("SatellitesInView");
            }
        }
        
        public static string SatelliteStrengthButtonTooltip {
            get {
                return GetResourceString("SatelliteStrengthButtonTooltip");
            }
        }
        
        public static string SatelliteStrengthInfoTooltipDescription {
            get {
                return GetResourceString("SatelliteStrengthInfoTooltipDescription");
            }
        }
        
        public static string SatelliteStrengthInfoTooltipTitle {
            get {
                return GetResourceString("SatelliteStrengthInfoTooltipTitle");
            }
        }
        
        public static string SatellitesUsedVisible {
            get {
                return GetResourceString("SatellitesUsedVisible");
            }
        }
        
        public static string SatellitesUsedVisibleStringFormat {
            get {
                return GetResourceString("SatellitesUsedVisibleStringFormat");
            }
        }
        
        public static string SelectCoordinateSystemTooltip {
            get {
                return GetResourceString("SelectCoordinateSystemTooltip");
            }
        }
        
        public static string SetActiveGPS {
            get {
                return GetResourceString("SetActiveGPS");
            }
        }
        
        public static string SetAsActive {
            get {
                return GetResourceString("SetAsActive");
            }
        }
        
        public static string Settings {
            get {
                return GetResourceString("Settings");
            }
        }
        
        public static string South {
            get {
                return GetResourceString("South");
            }
        }
        
        public static string Speed {
            get {
                return GetResourceString("Speed");
            }
        }

        public static string StartLogging {
            get {
                return GetResourceString("StartLogging");
            }
        }

        public static string StationID {
            get {
                return GetResourceString("StationID");
            }
        }

        public static string Status {
            get {
                return GetResourceString("Status");
            }
        }
        
        public static string StatusPaired {
            get {
                return GetResourceString("StatusPaired");
            }
        }
        
        public static string StopBitsLabel {
            get {
                return GetResourceString("StopBitsLabel");
            }
        }
        
        public static string StopLogging {
            get {
                return GetResourceString("StopLogging");
            }
        }
        
        public static string SuccessfulConnection {
            get {
                return GetResourceString("SuccessfulConnection");
            }
        }
        
        public static string TestConnection {
            get {
                return GetResourceString("TestConnection");
            }
        }
        
        public static string TestConnectionTooltip {
            get {
                return GetResourceString("TestConnectionTooltip");
            }
        }
        
        public static string TimeSinceLastUpdate {
            get {
                return GetResourceString("TimeSinceLastUpdate");
            }
        }
        
        public static string UnitDecibel {
            get {
                return GetResourceString("UnitDecibel");
            }
        }
        
        public static string UnitDegrees {
            get {
                return GetResourceString("UnitDegrees");
            }
        }
        
        public static string UnitMeters {
            get {
                return GetResourceString("UnitMeters");
            }
        }
        
        public static string UnitMetersLowerCase {
            get {
                return GetResourceString("UnitMetersLowerCase");
            }
        }
        
        public static string UnitSpeed {
            get {
                return GetResourceString("UnitSpeed");
            }
        }
        
        public static string UnsuccessfulConnection {
            get {
                return GetResourceString("UnsuccessfulConnection");
            }
        }
        
        public static string UpdatedDaysAgo {
            get {
                return GetResourceString("UpdatedDaysAgo");
            }
        }
        
        public static string UpdatedHoursAgo {
            get {
                return GetResourceString("UpdatedHoursAgo");
            }
        }
        
        public static string UpdatedJustNow {
            get {
                return GetResourceString("UpdatedJustNow");
            }
        }
        
        public static string UpdatedMinutesAgo {
            get {
                return GetResourceString("UpdatedMinutesAgo");
            }
        }
        
        public static string UpdatedSecondsAgo {
            get {
                return GetResourceString("UpdatedSecondsAgo");
            }
        }
        
        public static string UTCDate {
            get {
                return GetResourceString("UTCDate");
            }
        }
        
        public static string UTCDateTime {
            get {
                return GetResourceString("UTCDateTime");
            }
        }
        
        public static string UTCTime {
            get {
                return GetResourceString("UTCTime");
            }
        }
        
        public static string UTCTimeStringFormat {
            get {
                return GetResourceString("UTCTimeStringFormat");
            }
        }
        
        public static string VDOP {
            get {
                return GetResourceString("VDOP");
            }
        }
        
        public static string VerticalAccuracy {
            get {
                return GetResourceString("VerticalAccuracy");
            }
        }
        
        public static string West {
            get {
                return GetResourceString("West");
            }
        }
        
        public static string WGS1984 {
            get {
                return GetResourceString("WGS1984");
            }
        }
        
        public static string WindowsDevicesSetting {
            get {
                return GetResourceString("WindowsDevicesSetting");
            }
        }
    }
}
