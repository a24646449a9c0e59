namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class RasterResources {
        
        /// <summary>
        ///   Gets the localized string for RasterOptMDGHeader.
        /// </summary>
        public static string RasterOptMDGHeader {
            get {
                return GetResourceString("RasterOptMDGHeader", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterOptMDGShowBoundary.
        /// </summary>
        public static string RasterOptMDGShowBoundary {
            get {
                return GetResourceString("RasterOptMDGShowBoundary", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterOptMDGShowFootprint.
        /// </summary>
        public static string RasterOptMDGShowFootprint {
            get {
                return GetResourceString("RasterOptMDGShowFootprint", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterOptMDGShowImage.
        /// </summary>
        public static string RasterOptMDGShowImage {
            get {
                return GetResourceString("RasterOptMDGShowImage", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterOptMDGShowSeamlines.
        /// </summary>
        public static string RasterOptMDGShowSeamlines {
            get {
                return GetResourceString("RasterOptMDGShowSeamlines", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterOptRDGMaxUV.
        /// </summary>
        public static string RasterOptRDGMaxUV {
            get {
                return GetResourceString("RasterOptRDGMaxUV", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterOptRDGProxyFiles.
        /// </summary>
        public static string RasterOptRDGProxyFiles {
            get {
                return GetResourceString("RasterOptRDGProxyFiles", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterOptBuildPyramidHeader.
        /// </summary>
        public static string RasterOptBuildPyramidHeader {
            get {
                return GetResourceString("RasterOptBuildPyramidHeader", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterOptCalculateStatsHeader.
        /// </summary>
        public static string RasterOptCalculateStatsHeader {
            get {
                return GetResourceString("RasterOptCalculateStatsHeader", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ResamplingTypeBilinear.
        /// </summary>
        public static string ResamplingTypeBilinear {
            get {
                return GetResourceString("ResamplingTypeBilinear", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ResamplingTypeCubic.
        /// </summary>
        public static string ResamplingTypeCubic {
            get {
                return GetResourceString("ResamplingTypeCubic", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ResamplingTypeNearest.
        /// </summary>
        public static string ResamplingTypeNearest {
            get {
                return GetResourceString("ResamplingTypeNearest", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for StretchTypeHistogramEqualize.
        /// </summary>
        public static string StretchTypeHistogramEqualize {
            get {
                return GetResourceString("StretchTypeHistogramEqualize", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for StretchTypeMinMax.
        /// </summary>
        public static string StretchTypeMinMax {
            get {
                return GetResourceString("StretchTypeMinMax", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for StretchTypeNone.
        /// </summary>
        public static string StretchTypeNone {
            get {
                return GetResourceString("StretchTypeNone", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for StretchTypePercentClip.
        /// </summary>
        public static string StretchTypePercentClip {
            get {
                return GetResourceString("StretchTypePercentClip", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for StretchTypeStdDev.
        /// </summary>
        public static string StretchTypeStdDev {
            get {
                return GetResourceString("StretchTypeStdDev", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTMatchATCamera.
        /// </summary>
        public static string RTMatchATCamera {
            get {
                return GetResourceString("RTMatchATCamera", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTISATCameraFile.
        /// </summary>
        public static string RTISATCameraFile {
            get {
                return GetResourceString("RTISATCameraFile", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTISATPhotoFile.
        /// </summary>
        public static string RTISATPhotoFile {
            get {
                return GetResourceString("RTISATPhotoFile", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTISATCameraFileRequired.
        /// </summary>
        public static string RTISATCameraFileRequired {
            get {
                return GetResourceString("RTISATCameraFileRequired", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTISATPhotoFileRequired.
        /// </summary>
        public static string RTISATPhotoFileRequired {
            get {
                return GetResourceString("RTISATPhotoFileRequired", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTISATSelectPhotoFileTitle.
        /// </summary>
        public static string RTISATSelectPhotoFileTitle {
            get {
                return GetResourceString("RTISATSelectPhotoFileTitle", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTSelectCameraFileTitle.
        /// </summary>
        public static string RTSelectCameraFileTitle {
            get {
                return GetResourceString("RTSelectCameraFileTitle", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTWMSImageFormat.
        /// </summary>
        public static string RTWMSImageFormat {
            get {
                return GetResourceString("RTWMSImageFormat", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTWMSPixelSize.
        /// </summary>
        public static string RTWMSPixelSize {
            get {
                return GetResourceString("RTWMSPixelSize", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTWMSRowsCols.
        /// </summary>
        public static string RTWMSRowsCols {
            get {
                return GetResourceString("RTWMSRowsCols", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTWMSColumnsEditError.
        /// </summary>
        public static string RTWMSColumnsEditError {
            get {
                return GetResourceString("RTWMSColumnsEditError", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTWMSImageFormatJPEG.
        /// </summary>
        public static string RTWMSImageFormatJPEG {
            get {
                return GetResourceString("RTWMSImageFormatJPEG", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTWMSImageFormatPNG.
        /// </summary>
        public static string RTWMSImageFormatPNG {
            get {
                return GetResourceString("RTWMSImageFormatPNG", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTWMSImageFormatPNG24.
        /// </summary>
        public static string RTWMSImageFormatPNG24 {
            get {
                return GetResourceString("RTWMSImageFormatPNG24", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTWMSImageFormatPNG32.
        /// </summary>
        public static string RTWMSImageFormatPNG32 {
            get {
                return GetResourceString("RTWMSImageFormatPNG32", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTWMSRowsEditError.
        /// </summary>
        public static string RTWMSRowsEditError {
            get {
                return GetResourceString("RTWMSRowsEditError", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixInputImageFolderError.
        /// </summary>
        public static string RTApplanixInputImageFolderError {
            get {
                return GetResourceString("RTApplanixInputImageFolderError", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixInputImagesFolder.
        /// </summary>
        public static string RTApplanixInputImagesFolder {
            get {
                return GetResourceString("RTApplanixInputImagesFolder", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraCameraInformation.
        /// </summary>
        public static string RTApplanixCameraCameraInformation {
            get {
                return GetResourceString("RTApplanixCameraCameraInformation", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraCentimeters.
        /// </summary>
        public static string RTApplanixCameraCentimeters {
            get {
                return GetResourceString("RTApplanixCameraCentimeters", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraDecimeters.
        /// </summary>
        public static string RTApplanixCameraDecimeters {
            get {
                return GetResourceString("RTApplanixCameraDecimeters", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraFocalLength.
        /// </summary>
        public static string RTApplanixCameraFocalLength {
            get {
                return GetResourceString("RTApplanixCameraFocalLength", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraID.
        /// </summary>
        public static string RTApplanixCameraID {
            get {
                return GetResourceString("RTApplanixCameraID", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraK0.
        /// </summary>
        public static string RTApplanixCameraK0 {
            get {
                return GetResourceString("RTApplanixCameraK0", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraK1.
        /// </summary>
        public static string RTApplanixCameraK1 {
            get {
                return GetResourceString("RTApplanixCameraK1", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraK2.
        /// </summary>
        public static string RTApplanixCameraK2 {
            get {
                return GetResourceString("RTApplanixCameraK2", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraKonradyCoefficients.
        /// </summary>
        public static string RTApplanixCameraKonradyCoefficients {
            get {
                return GetResourceString("RTApplanixCameraKonradyCoefficients", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraKonradyEsri.
        /// </summary>
        public static string RTApplanixCameraKonradyEsri {
            get {
                return GetResourceString("RTApplanixCameraKonradyEsri", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraKonradyUSGS.
        /// </summary>
        public static string RTApplanixCameraKonradyUSGS {
            get {
                return GetResourceString("RTApplanixCameraKonradyUSGS", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraMicrons.
        /// </summary>
        public static string RTApplanixCameraMicrons {
            get {
                return GetResourceString("RTApplanixCameraMicrons", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraMillimeters.
        /// </summary>
        public static string RTApplanixCameraMillimeters {
            get {
                return GetResourceString("RTApplanixCameraMillimeters", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraModel.
        /// </summary>
        public static string RTApplanixCameraModel {
            get {
                return GetResourceString("RTApplanixCameraModel", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraModelDSS.
        /// </summary>
        public static string RTApplanixCameraModelDSS {
            get {
                return GetResourceString("RTApplanixCameraModelDSS", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraModelDSS322.
        /// </summary>
        public static string RTApplanixCameraModelDSS322 {
            get {
                return GetResourceString("RTApplanixCameraModelDSS322", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraModelDSS439.
        /// </summary>
        public static string RTApplanixCameraModelDSS439 {
            get {
                return GetResourceString("RTApplanixCameraModelDSS439", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraNumLines.
        /// </summary>
        public static string RTApplanixCameraNumLines {
            get {
                return GetResourceString("RTApplanixCameraNumLines", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraNumPixels.
        /// </summary>
        public static string RTApplanixCameraNumPixels {
            get {
                return GetResourceString("RTApplanixCameraNumPixels", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraPixelSize.
        /// </summary>
        public static string RTApplanixCameraPixelSize {
            get {
                return GetResourceString("RTApplanixCameraPixelSize", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraPPAX.
        /// </summary>
        public static string RTApplanixCameraPPAX {
            get {
                return GetResourceString("RTApplanixCameraPPAX", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraPPAY.
        /// </summary>
        public static string RTApplanixCameraPPAY {
            get {
                return GetResourceString("RTApplanixCameraPPAY", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraRadialCoeffMethod.
        /// </summary>
        public static string RTApplanixCameraRadialCoeffMethod {
            get {
                return GetResourceString("RTApplanixCameraRadialCoeffMethod", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraRadialDistance.
        /// </summary>
        public static string RTApplanixCameraRadialDistance {
            get {
                return GetResourceString("RTApplanixCameraRadialDistance", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraRadialDistortion.
        /// </summary>
        public static string RTApplanixCameraRadialDistortion {
            get {
                return GetResourceString("RTApplanixCameraRadialDistortion", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraRadialDistortions.
        /// </summary>
        public static string RTApplanixCameraRadialDistortions {
            get {
                return GetResourceString("RTApplanixCameraRadialDistortions", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixCameraTypeOfDistortion.
        /// </summary>
        public static string RTApplanixCameraTypeOfDistortion {
            get {
                return GetResourceString("RTApplanixCameraTypeOfDistortion", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixInvalidRadialDistance.
        /// </summary>
        public static string RTApplanixInvalidRadialDistance {
            get {
                return GetResourceString("RTApplanixInvalidRadialDistance", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixInvalidRadialDistortion.
        /// </summary>
        public static string RTApplanixInvalidRadialDistortion {
            get {
                return GetResourceString("RTApplanixInvalidRadialDistortion", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTApplanixInvalidValue.
        /// </summary>
        public static string RTApplanixInvalidValue {
            get {
                return GetResourceString("RTApplanixInvalidValue", global::System.Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Gets the localized string for RTApplanixInvalidNumColsSpecified.
        /// </summary>
        public static string RTApplanixInvalidNumColsSpecified
        {
            get
            {
                return GetResourceString("RTApplanixInvalidNumColsSpecified", global::System.Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Gets the localized string for RTApplanixInvalidNumRowsSpecified.
        /// </summary>
        public static string RTApplanixInvalidNumRowsSpecified
        {
            get
            {
                return GetResourceString("RTApplanixInvalidNumRowsSpecified", global::System.Array.Empty<string>());
            }
        }

        /// <summary>
        ///   Gets the localized string for AddNewCategory.
        /// </summary>
        public static string AddNewCategory {
            get {
                return GetResourceString("AddNewCategory", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for System.
        /// </summary>
        public static string System {
            get {
                return GetResourceString("System", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for AlreadyExists.
        /// </summary>
        public static string AlreadyExists {
            get {
                return GetResourceString("AlreadyExists", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CannotCopyItem.
        /// </summary>
        public static string CannotCopyItem {
            get {
                return GetResourceString("CannotCopyItem", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CannotMoveItem.
        /// </summary>
        public static string CannotMoveItem {
            get {
                return GetResourceString("CannotMoveItem", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CannotRemoveItem.
        /// </summary>
        public static string CannotRemoveItem {
            get {
                return GetResourceString("CannotRemoveItem", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Error.
        /// </summary>
        public static string Error {
            get {
                return GetResourceString("Error", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToAddToProject.
        /// </summary>
        public static string FailedToAddToProject {
            get {
                return GetResourceString("FailedToAddToProject", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToRemoveFromProject.
        /// </summary>
        public static string FailedToRemoveFromProject {
            get {
                return GetResourceString("FailedToRemoveFromProject", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ProcessCopyTo.
        /// </summary>
        public static string ProcessCopyTo {
            get {
                return GetResourceString("ProcessCopyTo", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Project.
        /// </summary>
        public static string Project {
            get {
                return GetResourceString("Project", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterFunction.
        /// </summary>
        public static string RasterFunction {
            get {
                return GetResourceString("RasterFunction", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RemoveFromProject.
        /// </summary>
        public static string RemoveFromProject {
            get {
                return GetResourceString("RemoveFromProject", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for AddCategoryTooltip.
        /// </summary>
        public static string AddCategoryTooltip {
            get {
                return GetResourceString("AddCategoryTooltip", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CopyCategoryTooltip.
        /// </summary>
        public static string CopyCategoryTooltip {
            get {
                return GetResourceString("CopyCategoryTooltip", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for EditCategoryTooltip.
        /// </summary>
        public static string EditCategoryTooltip {
            get {
                return GetResourceString("EditCategoryTooltip", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Gallery.
        /// </summary>
        public static string Gallery {
            get {
                return GetResourceString("Gallery", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ImportItemsTooltip.
        /// </summary>
        public static string ImportItemsTooltip {
            get {
                return GetResourceString("ImportItemsTooltip", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Outline.
        /// </summary>
        public static string Outline {
            get {
                return GetResourceString("Outline", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for DeleteTooltip.
        /// </summary>
        public static string DeleteTooltip {
            get {
                return GetResourceString("DeleteTooltip", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for All.
        /// </summary>
        public static string All {
            get {
                return GetResourceString("All", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ApplyOnCurrentLayer.
        /// </summary>
        public static string ApplyOnCurrentLayer {
            get {
                return GetResourceString("ApplyOnCurrentLayer", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ApplyWithNewLayer.
        /// </summary>
        public static string ApplyWithNewLayer {
            get {
                return GetResourceString("ApplyWithNewLayer", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return GetResourceString("Cancel", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CategoryName.
        /// </summary>
        public static string CategoryName {
            get {
                return GetResourceString("CategoryName", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ConfirmDeleteCategory.
        /// </summary>
        public static string ConfirmDeleteCategory {
            get {
                return GetResourceString("ConfirmDeleteCategory", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ConfirmDeleteRasterFunctions.
        /// </summary>
        public static string ConfirmDeleteRasterFunctions {
            get {
                return GetResourceString("ConfirmDeleteRasterFunctions", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CopyTo.
        /// </summary>
        public static string CopyTo {
            get {
                return GetResourceString("CopyTo", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CreateNewCategoryCaption.
        /// </summary>
        public static string CreateNewCategoryCaption {
            get {
                return GetResourceString("CreateNewCategoryCaption", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Custom.
        /// </summary>
        public static string Custom {
            get {
                return GetResourceString("Custom", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CustomRFTCategory.
        /// </summary>
        public static string CustomRFTCategory {
            get {
                return GetResourceString("CustomRFTCategory", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CustomRFTDescription.
        /// </summary>
        public static string CustomRFTDescription {
            get {
                return GetResourceString("CustomRFTDescription", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CustomRFTHelp.
        /// </summary>
        public static string CustomRFTHelp {
            get {
                return GetResourceString("CustomRFTHelp", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CustomRFTName.
        /// </summary>
        public static string CustomRFTName {
            get {
                return GetResourceString("CustomRFTName", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for DeleteCategoryCaption.
        /// </summary>
        public static string DeleteCategoryCaption {
            get {
                return GetResourceString("DeleteCategoryCaption", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Duplicate.
        /// </summary>
        public static string Duplicate {
            get {
                return GetResourceString("Duplicate", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for DuplicateNameErrorFmt.
        /// </summary>
        public static string DuplicateNameErrorFmt {
            get {
                return GetResourceString("DuplicateNameErrorFmt", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToCopy.
        /// </summary>
        public static string FailedToCopy {
            get {
                return GetResourceString("FailedToCopy", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToCreateCategory.
        /// </summary>
        public static string FailedToCreateCategory {
            get {
                return GetResourceString("FailedToCreateCategory", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToDelete.
        /// </summary>
        public static string FailedToDelete {
            get {
                return GetResourceString("FailedToDelete", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToDeleteCategory.
        /// </summary>
        public static string FailedToDeleteCategory {
            get {
                return GetResourceString("FailedToDeleteCategory", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToDuplicate.
        /// </summary>
        public static string FailedToDuplicate {
            get {
                return GetResourceString("FailedToDuplicate", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToImport.
        /// </summary>
        public static string FailedToImport {
            get {
                return GetResourceString("FailedToImport", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToMove.
        /// </summary>
        public static string FailedToMove {
            get {
                return GetResourceString("FailedToMove", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FindRasterFunctions.
        /// </summary>
        public static string FindRasterFunctions {
            get {
                return GetResourceString("FindRasterFunctions", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ManageCategories.
        /// </summary>
        public static string ManageCategories {
            get {
                return GetResourceString("ManageCategories", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for MoveTo.
        /// </summary>
        public static string MoveTo {
            get {
                return GetResourceString("MoveTo", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for OK.
        /// </summary>
        public static string OK {
            get {
                return GetResourceString("OK", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterFunctionTemplate.
        /// </summary>
        public static string RasterFunctionTemplate {
            get {
                return GetResourceString("RasterFunctionTemplate", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterFunctionTemplates.
        /// </summary>
        public static string RasterFunctionTemplates {
            get {
                return GetResourceString("RasterFunctionTemplates", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CopyOrMove.
        /// </summary>
        public static string CopyOrMove {
            get {
                return GetResourceString("CopyOrMove", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ExportTooltip.
        /// </summary>
        public static string ExportTooltip {
            get {
                return GetResourceString("ExportTooltip", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToExportFunction.
        /// </summary>
        public static string FailedToExportFunction {
            get {
                return GetResourceString("FailedToExportFunction", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for SuccessExportFunction.
        /// </summary>
        public static string SuccessExportFunction {
            get {
                return GetResourceString("SuccessExportFunction", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CanceledExportFunction.
        /// </summary>
        public static string CanceledExportFunction {
            get {
                return GetResourceString("CanceledExportFunction", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorNullOutputLocation.
        /// </summary>
        public static string ErrorNullOutputLocation {
            get {
                return GetResourceString("ErrorNullOutputLocation", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorFileExists.
        /// </summary>
        public static string ErrorFileExists {
            get {
                return GetResourceString("ErrorFileExists", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorFileExistsCannotOverwrite.
        /// </summary>
        public static string ErrorFileExistsCannotOverwrite {
            get {
                return GetResourceString("ErrorFileExistsCannotOverwrite", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorFileExistsWillOverwrite.
        /// </summary>
        public static string ErrorFileExistsWillOverwrite {
            get {
                return GetResourceString("ErrorFileExistsWillOverwrite", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorFolderDoesNotExist.
        /// </summary>
        public static string ErrorFolderDoesNotExist {
            get {
                return GetResourceString("ErrorFolderDoesNotExist", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorFileDoesNotExist.
        /// </summary>
        public static string ErrorFileDoesNotExist {
            get {
                return GetResourceString("ErrorFileDoesNotExist", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorUnsupportedFormat.
        /// </summary>
        public static string ErrorUnsupportedFormat {
            get {
                return GetResourceString("ErrorUnsupportedFormat", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorSingleBandGridFilename.
        /// </summary>
        public static string ErrorSingleBandGridFilename {
            get {
                return GetResourceString("ErrorSingleBandGridFilename", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorMultiBandGridFilename.
        /// </summary>
        public static string ErrorMultiBandGridFilename {
            get {
                return GetResourceString("ErrorMultiBandGridFilename", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorCompressionQuality.
        /// </summary>
        public static string ErrorCompressionQuality {
            get {
                return GetResourceString("ErrorCompressionQuality", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorUnExpected.
        /// </summary>
        public static string ErrorUnExpected {
            get {
                return GetResourceString("ErrorUnExpected", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorCellsize.
        /// </summary>
        public static string ErrorCellsize {
            get {
                return GetResourceString("ErrorCellsize", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorRowsAndCols.
        /// </summary>
        public static string ErrorRowsAndCols {
            get {
                return GetResourceString("ErrorRowsAndCols", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorMaxRowsAndCols.
        /// </summary>
        public static string ErrorMaxRowsAndCols {
            get {
                return GetResourceString("ErrorMaxRowsAndCols", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorAllowAnalysis.
        /// </summary>
        public static string ErrorAllowAnalysis {
            get {
                return GetResourceString("ErrorAllowAnalysis", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorExtent.
        /// </summary>
        public static string ErrorExtent {
            get {
                return GetResourceString("ErrorExtent", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorEqualTopBottomExtent.
        /// </summary>
        public static string ErrorEqualTopBottomExtent {
            get {
                return GetResourceString("ErrorEqualTopBottomExtent", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ErrorEqualLeftRightExtent.
        /// </summary>
        public static string ErrorEqualLeftRightExtent {
            get {
                return GetResourceString("ErrorEqualLeftRightExtent", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Apply.
        /// </summary>
        public static string Apply {
            get {
                return GetResourceString("Apply", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CategoryID.
        /// </summary>
        public static string CategoryID {
            get {
                return GetResourceString("CategoryID", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToApply.
        /// </summary>
        public static string FailedToApply {
            get {
                return GetResourceString("FailedToApply", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToRenameFunction.
        /// </summary>
        public static string FailedToRenameFunction {
            get {
                return GetResourceString("FailedToRenameFunction", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Rename.
        /// </summary>
        public static string Rename {
            get {
                return GetResourceString("Rename", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterFunctionTemplateDesc.
        /// </summary>
        public static string RasterFunctionTemplateDesc {
            get {
                return GetResourceString("RasterFunctionTemplateDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Refresh.
        /// </summary>
        public static string Refresh {
            get {
                return GetResourceString("Refresh", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CategoryExistsFormat.
        /// </summary>
        public static string CategoryExistsFormat {
            get {
                return GetResourceString("CategoryExistsFormat", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FailedToRenameCategory.
        /// </summary>
        public static string FailedToRenameCategory {
            get {
                return GetResourceString("FailedToRenameCategory", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FunctionAlreadyExists.
        /// </summary>
        public static string FunctionAlreadyExists {
            get {
                return GetResourceString("FunctionAlreadyExists", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for InvalidCharactersInName.
        /// </summary>
        public static string InvalidCharactersInName {
            get {
                return GetResourceString("InvalidCharactersInName", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Orthorectify.
        /// </summary>
        public static string Orthorectify {
            get {
                return GetResourceString("Orthorectify", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataGridDescriptionColumn.
        /// </summary>
        public static string RTScientificDataGridDescriptionColumn {
            get {
                return GetResourceString("RTScientificDataGridDescriptionColumn", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataGridNameColumn.
        /// </summary>
        public static string RTScientificDataGridNameColumn {
            get {
                return GetResourceString("RTScientificDataGridNameColumn", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataGridTypeColumn.
        /// </summary>
        public static string RTScientificDataGridTypeColumn {
            get {
                return GetResourceString("RTScientificDataGridTypeColumn", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataImportVariablesTitle.
        /// </summary>
        public static string RTScientificDataImportVariablesTitle {
            get {
                return GetResourceString("RTScientificDataImportVariablesTitle", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataAngleReferenceSystem.
        /// </summary>
        public static string RTScientificDataAngleReferenceSystem {
            get {
                return GetResourceString("RTScientificDataAngleReferenceSystem", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataAngleReferenceSystemArithmetic.
        /// </summary>
        public static string RTScientificDataAngleReferenceSystemArithmetic {
            get {
                return GetResourceString("RTScientificDataAngleReferenceSystemArithmetic", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataAngleReferenceSystemGeographic.
        /// </summary>
        public static string RTScientificDataAngleReferenceSystemGeographic {
            get {
                return GetResourceString("RTScientificDataAngleReferenceSystemGeographic", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataBrowseTooltip.
        /// </summary>
        public static string RTScientificDataBrowseTooltip {
            get {
                return GetResourceString("RTScientificDataBrowseTooltip", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataCopyOriginalCheckBox.
        /// </summary>
        public static string RTScientificDataCopyOriginalCheckBox {
            get {
                return GetResourceString("RTScientificDataCopyOriginalCheckBox", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataVectorDir.
        /// </summary>
        public static string RTScientificDataVectorDir {
            get {
                return GetResourceString("RTScientificDataVectorDir", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataVectorElevation.
        /// </summary>
        public static string RTScientificDataVectorElevation {
            get {
                return GetResourceString("RTScientificDataVectorElevation", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataVectorMag.
        /// </summary>
        public static string RTScientificDataVectorMag {
            get {
                return GetResourceString("RTScientificDataVectorMag", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataVectorU.
        /// </summary>
        public static string RTScientificDataVectorU {
            get {
                return GetResourceString("RTScientificDataVectorU", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataVectorV.
        /// </summary>
        public static string RTScientificDataVectorV {
            get {
                return GetResourceString("RTScientificDataVectorV", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RTScientificDataRemoveContextMenuItem.
        /// </summary>
        public static string RTScientificDataRemoveContextMenuItem {
            get {
                return GetResourceString("RTScientificDataRemoveContextMenuItem", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Open.
        /// </summary>
        public static string Open {
            get {
                return GetResourceString("Open", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FxProperties.
        /// </summary>
        public static string FxProperties {
            get {
                return GetResourceString("FxProperties", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Save.
        /// </summary>
        public static string Save {
            get {
                return GetResourceString("Save", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for EditRFxChain.
        /// </summary>
        public static string EditRFxChain {
            get {
                return GetResourceString("EditRFxChain", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for AddRasterCmd.
        /// </summary>
        public static string AddRasterCmd {
            get {
                return GetResourceString("AddRasterCmd", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for AddRasterCmdDesc.
        /// </summary>
        public static string AddRasterCmdDesc {
            get {
                return GetResourceString("AddRasterCmdDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for AddScalarCmd.
        /// </summary>
        public static string AddScalarCmd {
            get {
                return GetResourceString("AddScalarCmd", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for AddScalarCmdDesc.
        /// </summary>
        public static string AddScalarCmdDesc {
            get {
                return GetResourceString("AddScalarCmdDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for AddVariableCmd.
        /// </summary>
        public static string AddVariableCmd {
            get {
                return GetResourceString("AddVariableCmd", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for AddVariableCmdDesc.
        /// </summary>
        public static string AddVariableCmdDesc {
            get {
                return GetResourceString("AddVariableCmdDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ApplyEditsCmd.
        /// </summary>
        public static string ApplyEditsCmd {
            get {
                return GetResourceString("ApplyEditsCmd", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ApplyEditsCmdDesc.
        /// </summary>
        public static string ApplyEditsCmdDesc {
            get {
                return GetResourceString("ApplyEditsCmdDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ApplyEditsFailedMsg.
        /// </summary>
        public static string ApplyEditsFailedMsg {
            get {
                return GetResourceString("ApplyEditsFailedMsg", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ApplyEditsMsgTitle.
        /// </summary>
        public static string ApplyEditsMsgTitle {
            get {
                return GetResourceString("ApplyEditsMsgTitle", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for AutoLayoutCmd.
        /// </summary>
        public static string AutoLayoutCmd {
            get {
                return GetResourceString("AutoLayoutCmd", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for AutoLayoutCmdDesc.
        /// </summary>
        public static string AutoLayoutCmdDesc {
            get {
                return GetResourceString("AutoLayoutCmdDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ClassName.
        /// </summary>
        public static string ClassName {
            get {
                return GetResourceString("ClassName", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ClearVariableDefaultValue.
        /// </summary>
        public static string ClearVariableDefaultValue {
            get {
                return GetResourceString("ClearVariableDefaultValue", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for CreateNewRFT.
        /// </summary>
        public static string CreateNewRFT {
            get {
                return GetResourceString("CreateNewRFT", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for DeleteElement.
        /// </summary>
        public static string DeleteElement {
            get {
                return GetResourceString("DeleteElement", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for DeleteSelectedCmd.
        /// </summary>
        public static string DeleteSelectedCmd {
            get {
                return GetResourceString("DeleteSelectedCmd", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for DeleteSelectedCmdDesc.
        /// </summary>
        public static string DeleteSelectedCmdDesc {
            get {
                return GetResourceString("DeleteSelectedCmdDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for ElementProperties.
        /// </summary>
        public static string ElementProperties {
            get {
                return GetResourceString("ElementProperties", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FitToWindowCmd.
        /// </summary>
        public static string FitToWindowCmd {
            get {
                return GetResourceString("FitToWindowCmd", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FitToWindowCmdDesc.
        /// </summary>
        public static string FitToWindowCmdDesc {
            get {
                return GetResourceString("FitToWindowCmdDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FixedZoomInCmd.
        /// </summary>
        public static string FixedZoomInCmd {
            get {
                return GetResourceString("FixedZoomInCmd", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FixedZoomInCmdDesc.
        /// </summary>
        public static string FixedZoomInCmdDesc {
            get {
                return GetResourceString("FixedZoomInCmdDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FixedZoomOutCmd.
        /// </summary>
        public static string FixedZoomOutCmd {
            get {
                return GetResourceString("FixedZoomOutCmd", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for FixedZoomOutCmdDesc.
        /// </summary>
        public static string FixedZoomOutCmdDesc {
            get {
                return GetResourceString("FixedZoomOutCmdDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Function.
        /// </summary>
        public static string Function {
            get {
                return GetResourceString("Function", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for InsertPyRFxCmd.
        /// </summary>
        public static string InsertPyRFxCmd {
            get {
                return GetResourceString("InsertPyRFxCmd", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for InsertPyRFxCmdDesc.
        /// </summary>
        public static string InsertPyRFxCmdDesc {
            get {
                return GetResourceString("InsertPyRFxCmdDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for InvalidRFxChainMsg.
        /// </summary>
        public static string InvalidRFxChainMsg {
            get {
                return GetResourceString("InvalidRFxChainMsg", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for MoveDown.
        /// </summary>
        public static string MoveDown {
            get {
                return GetResourceString("MoveDown", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for MoveUp.
        /// </summary>
        public static string MoveUp {
            get {
                return GetResourceString("MoveUp", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for NodeOutAnchorLabel.
        /// </summary>
        public static string NodeOutAnchorLabel {
            get {
                return GetResourceString("NodeOutAnchorLabel", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for PanTool.
        /// </summary>
        public static string PanTool {
            get {
                return GetResourceString("PanTool", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for PanToolDesc.
        /// </summary>
        public static string PanToolDesc {
            get {
                return GetResourceString("PanToolDesc", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for PreviewRFxOutput.
        /// </summary>
        public static string PreviewRFxOutput {
            get {
                return GetResourceString("PreviewRFxOutput", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for PromptApplyEditedRFxChain.
        /// </summary>
        public static string PromptApplyEditedRFxChain {
            get {
                return GetResourceString("PromptApplyEditedRFxChain", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for PromptSaveEditedRFxChain.
        /// </summary>
        public static string PromptSaveEditedRFxChain {
            get {
                return GetResourceString("PromptSaveEditedRFxChain", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for PythonModule.
        /// </summary>
        public static string PythonModule {
            get {
                return GetResourceString("PythonModule", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for RasterBrowserTitle.
        /// </summary>
        public static string RasterBrowserTitle {
            get {
                return GetResourceString("RasterBrowserTitle", global::System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        ///   Gets the localized string for Remove.
        /// </summary>
        public static string Remove {
            get {
                return GetResourceString("Remove", global::System.Array.Empty<string>());
            }
        }
    }
}
