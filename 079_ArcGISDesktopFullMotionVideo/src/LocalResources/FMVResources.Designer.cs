namespace ArcGIS.Desktop.FullMotionVideo.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class FMVResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.FullMotionVideo.LocalResources.FMVResources", typeof(FMVResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string s = ResourceManager.GetString(key, cultureInfo);
            for (int n = 0; n < tokens.Length; n += 2)
                s = s.Replace(tokens[n], tokens[n + 1]);
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try {
                    s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch { }
            }
            return s;
        }
        
   
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom.
        /// </summary>
        public static string Zoom {
            get {
                return GetResourceString("Zoom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom.
        /// </summary>
        public static string ZoomToFrameCenter {
            get {
                return GetResourceString("ZoomToFrameCenter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Video.
        /// </summary>
        public static string AddVideo {
            get {
                return GetResourceString("AddVideo");
            }
        }
        
        /// <summary>
        ///  Frame saved to .
        /// </summary>
        public static string FrameSavedTo {
            get {
                return GetResourceString("FrameSavedTo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video Graphics.
        /// </summary>
        public static string VideoGraphics {
            get {
                return GetResourceString("VideoGraphics");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loading.
        /// </summary>
        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archived Video Dataset Properties.
        /// </summary>
        public static string ArchivedVideoDatasetProperties {
            get {
                return GetResourceString("ArchivedVideoDatasetProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dataset Properties.
        /// </summary>
        public static string DatasetProperties {
            get {
                return GetResourceString("DatasetProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to obtain data source info.
        /// </summary>
        public static string FailedToObtainDataSourceInfo {
            get {
                return GetResourceString("FailedToObtainDataSourceInfo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property.
        /// </summary>
        public static string Property {
            get {
                return GetResourceString("Property");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string Value {
            get {
                return GetResourceString("Value");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Data Source Properties.
        /// </summary>
        public static string FindDataSourceProperties {
            get {
                return GetResourceString("FindDataSourceProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FMV Metadata.
        /// </summary>
        public static string FMVFeatureClassName {
            get {
                return GetResourceString("FMVFeatureClassName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata Key.
        /// </summary>
        public static string MetadataKey {
            get {
                return GetResourceString("MetadataKey");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata Value.
        /// </summary>
        public static string MetadataValue {
            get {
                return GetResourceString("MetadataValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FMV Platform Positions.
        /// </summary>
        public static string FMVPlatformPositionFeatureClassName {
            get {
                return GetResourceString("FMVPlatformPositionFeatureClassName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FMV Frame Center.
        /// </summary>
        public static string FMVFrameCenterFeatureClassName {
            get {
                return GetResourceString("FMVFrameCenterFeatureClassName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FMV Frame Outline.
        /// </summary>
        public static string FMVFrameOutlineFeatureClassName {
            get {
                return GetResourceString("FMVFrameOutlineFeatureClassName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use current map view.
        /// </summary>
        public static string PptCurrentMapView {
            get {
                return GetResourceString("PptCurrentMapView");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use sensor view.
        /// </summary>
        public static string PptSensorMapView {
            get {
                return GetResourceString("PptSensorMapView");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select the desired folder.
        /// </summary>
        public static string PowerPointFolderBrowseDialogTitle {
            get {
                return GetResourceString("PowerPointFolderBrowseDialogTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Source URL.
        /// </summary>
        public static string PowerPointVideoSourceUri {
            get {
                return GetResourceString("PowerPointVideoSourceUri");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string Ok {
            get {
                return GetResourceString("Ok");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active presentation .
        /// </summary>
        public static string PptActivePresentation {
            get {
                return GetResourceString("PptActivePresentation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New presentation of same size.
        /// </summary>
        public static string PptPresentatonNew {
            get {
                return GetResourceString("PptPresentatonNew");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select PowerPoint Presentation.
        /// </summary>
        public static string PptSelectDialogTitle {
            get {
                return GetResourceString("PptSelectDialogTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Check By List.
        /// </summary>
        public static string PptPresenstionUseCheck {
            get {
                return GetResourceString("PptPresenstionUseCheck");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save metadata to CSV.
        /// </summary>
        public static string SaveMetadataToCSVTitle {
            get {
                return GetResourceString("SaveMetadataToCSVTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frames to Images.
        /// </summary>
        public static string FramesToImages {
            get {
                return GetResourceString("FramesToImages");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Location.
        /// </summary>
        public static string OutputLocation {
            get {
                return GetResourceString("OutputLocation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Presentation.
        /// </summary>
        public static string AddPowerPoint {
            get {
                return GetResourceString("AddPowerPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include Graphics as separate Images.
        /// </summary>
        public static string PptIncludeGraphics {
            get {
                return GetResourceString("PptIncludeGraphics");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frequency.
        /// </summary>
        public static string ExportDialog_FrequencyHeader {
            get {
                return GetResourceString("ExportDialog_FrequencyHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interval.
        /// </summary>
        public static string ExportDialog_FrequencyInterval {
            get {
                return GetResourceString("ExportDialog_FrequencyInterval");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit:.
        /// </summary>
        public static string ExportDialog_FrequencyUnit {
            get {
                return GetResourceString("ExportDialog_FrequencyUnit");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Frame Center.
        /// </summary>
        public static string ExportDialog_MetadataFrameCenter {
            get {
                return GetResourceString("ExportDialog_MetadataFrameCenter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Frame Outline.
        /// </summary>
        public static string ExportDialog_MetadataFrameOutline {
            get {
                return GetResourceString("ExportDialog_MetadataFrameOutline");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata.
        /// </summary>
        public static string ExportDialog_MetadataHeader {
            get {
                return GetResourceString("ExportDialog_MetadataHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Platform Position.
        /// </summary>
        public static string ExportDialog_MetadataPlatformPosition {
            get {
                return GetResourceString("ExportDialog_MetadataPlatformPosition");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to Map.
        /// </summary>
        public static string ExportDialog_OutputAddToMap {
            get {
                return GetResourceString("ExportDialog_OutputAddToMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output.
        /// </summary>
        public static string ExportDialog_OutputHeader {
            get {
                return GetResourceString("ExportDialog_OutputHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image Format.
        /// </summary>
        public static string ExportDialog_OutputImageType {
            get {
                return GetResourceString("ExportDialog_OutputImageType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string ExportDialog_OutputLocation {
            get {
                return GetResourceString("ExportDialog_OutputLocation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Class Prefix.
        /// </summary>
        public static string ExportDialog_OutputPrefix_FeatureClass {
            get {
                return GetResourceString("ExportDialog_OutputPrefix_FeatureClass");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image Prefix.
        /// </summary>
        public static string ExportDialog_OutputPrefix_Image {
            get {
                return GetResourceString("ExportDialog_OutputPrefix_Image");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frame(s).
        /// </summary>
        public static string ExportDialog_FreqUnit_Frames {
            get {
                return GetResourceString("ExportDialog_FreqUnit_Frames");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Packet(s).
        /// </summary>
        public static string ExportDialog_FreqUnit_Metadata {
            get {
                return GetResourceString("ExportDialog_FreqUnit_Metadata");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VMTI Packet(s).
        /// </summary>
        public static string ExportDialog_FreqUnit_VMTI {
            get {
                return GetResourceString("ExportDialog_FreqUnit_VMTI");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Frequency is missing or not a valid number.
        /// </summary>
        public static string ExportDialog_ExportFrequencyError {
            get {
                return GetResourceString("ExportDialog_ExportFrequencyError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location is either empty or does not exist.
        /// </summary>
        public static string ExportDialog_OutputLocationError {
            get {
                return GetResourceString("ExportDialog_OutputLocationError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First character must not be a number.
        /// </summary>
        public static string ExportDialog_OutputPrefixError_FirstCharacter {
            get {
                return GetResourceString("ExportDialog_OutputPrefixError_FirstCharacter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, the output feature classes and images will be added to the map.
        /// </summary>
        public static string ExportDialog_OutputAddToMapDescription {
            get {
                return GetResourceString("ExportDialog_OutputAddToMapDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A prefix to be added to any feature class name.
        /// </summary>
        public static string ExportDialog_OutputPrefix_FeatureClassDescription {
            get {
                return GetResourceString("ExportDialog_OutputPrefix_FeatureClassDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A prefix to be added to any images exported.
        /// </summary>
        public static string ExportDialog_OutputPrefix_ImageDescription {
            get {
                return GetResourceString("ExportDialog_OutputPrefix_ImageDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export cancel is in progress.
        /// </summary>
        public static string CancelInProgress {
            get {
                return GetResourceString("CancelInProgress");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save the live stream.
        /// </summary>
        public static string RecordLiveStreamTitle {
            get {
                return GetResourceString("RecordLiveStreamTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prefix can only contain letters, numbers, and underscores.
        /// </summary>
        public static string ExportDialog_OutputPrefixError_General {
            get {
                return GetResourceString("ExportDialog_OutputPrefixError_General");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video Prefix.
        /// </summary>
        public static string ExportDialog_OutputPrefix_Video {
            get {
                return GetResourceString("ExportDialog_OutputPrefix_Video");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A prefix to be added to any video exported.
        /// </summary>
        public static string ExportDialog_OutputPrefix_VideoDescription {
            get {
                return GetResourceString("ExportDialog_OutputPrefix_VideoDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Segment.
        /// </summary>
        public static string ExportDialog_SegmentHeader {
            get {
                return GetResourceString("ExportDialog_SegmentHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Segment Length.
        /// </summary>
        public static string ExportDialog_SegmentLength {
            get {
                return GetResourceString("ExportDialog_SegmentLength");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If present, Segment Length must be greater than 0 second.
        /// </summary>
        public static string ExportDialog_SegmentLengthError {
            get {
                return GetResourceString("ExportDialog_SegmentLengthError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Second(s).
        /// </summary>
        public static string ExportDialog_FreqUnit_Seconds {
            get {
                return GetResourceString("ExportDialog_FreqUnit_Seconds");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Platform Trail.
        /// </summary>
        public static string ExportDialog_MetadataPlatformTrail {
            get {
                return GetResourceString("ExportDialog_MetadataPlatformTrail");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FMV Platform Trails.
        /// </summary>
        public static string FMVPlatformTrailFeatureClassName {
            get {
                return GetResourceString("FMVPlatformTrailFeatureClassName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string Reset {
            get {
                return GetResourceString("Reset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confidence Level.
        /// </summary>
        public static string VMTIMetadataFieldConfidenceLevel {
            get {
                return GetResourceString("VMTIMetadataFieldConfidenceLevel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VMTI Track ID.
        /// </summary>
        public static string VMTIMetadataFieldVMTIID {
            get {
                return GetResourceString("VMTIMetadataFieldVMTIID");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Images to MD.
        /// </summary>
        public static string ExportDialog_OutputAddImagesToMD {
            get {
                return GetResourceString("ExportDialog_OutputAddImagesToMD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata.
        /// </summary>
        public static string ExportDialog_OutputMD {
            get {
                return GetResourceString("ExportDialog_OutputMD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output metadata location is missing, not a valid directory, or lacks write permissions.
        /// </summary>
        public static string ExportDialog_OutputMDError {
            get {
                return GetResourceString("ExportDialog_OutputMDError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse.
        /// </summary>
        public static string Browse {
            get {
                return GetResourceString("Browse");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Playback Rate.
        /// </summary>
        public static string PlaybackRate {
            get {
                return GetResourceString("PlaybackRate");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PowerPoint Template (Optional).
        /// </summary>
        public static string PowerPointTemplate {
            get {
                return GetResourceString("PowerPointTemplate");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to If checked, images from slides containing existing PowerPoint media will not be replaced.
        ///   If not checked, images from all slides of all PowerPoint presentations will be replaced by the video frames.
        /// </summary>
        public static string PowerPointPresenstionUseCheckDesc {
            get {
                return GetResourceString("PowerPointPresenstionUseCheckDesc");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export PowerPoint.
        /// </summary>
        public static string ExportPowerPointErrorTitle {
            get {
                return GetResourceString("ExportPowerPointErrorTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PowerPoint Presentation is missing, not a valid presentation, or is open.
        /// </summary>
        public static string PowerPointPresentationErrorMessage {
            get {
                return GetResourceString("PowerPointPresentationErrorMessage");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PowerPoint Template is not a valid template.
        /// </summary>
        public static string PowerPointTemplateErrorMessage {
            get {
                return GetResourceString("PowerPointTemplateErrorMessage");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Real-time video stream.
        /// </summary>
        public static string RealTimeVideoStream {
            get {
                return GetResourceString("RealTimeVideoStream");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The stream address is not a valid UDP address.
        /// </summary>
        public static string UDPAddressIsInvalid {
            get {
                return GetResourceString("UDPAddressIsInvalid");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Buffering a live video stream requires a UDP stream.
        /// </summary>
        public static string VideoStreamRequiresUDP {
            get {
                return GetResourceString("VideoStreamRequiresUDP");
            }
        }
    }
}
