namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {


    using System;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Required by the ArcGIS Pro WPF tools.")]
    internal class HostedImageryResources {

        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.HostedImageryResources", typeof(HostedImageryResources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, culture);
            for(int i = 0; i < tokens.Length; i += 2)
                val = val.Replace(tokens[i], tokens[i + 1]);
            if(ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
                try
                {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                { }
            return val;
        }
        public static string AcquisitionDate { get { return GetResourceString("AcquisitionDate"); } }
        public static string ActiveWizardClosingPromptMsg { get { return GetResourceString("ActiveWizardClosingPromptMsg"); } }
        public static string Add { get { return GetResourceString("Add"); } }
        public static string AddDataPageTitle { get { return GetResourceString("AddDataPageTitle"); } }
        public static string AdditionalThematicDataParams { get { return GetResourceString("AdditionalThematicDataParams"); } }
        public static string AddOutputLayersToMap { get { return GetResourceString("AddOutputLayersToMap"); } }
        public static string AGOLCreateImageryRequirementMsg { get { return GetResourceString("AGOLCreateImageryRequirementMsg"); } }
        public static string ApproxNumVertices { get { return GetResourceString("ApproxNumVertices"); } }
        public static string BandMapping { get { return GetResourceString("BandMapping"); } }
        public static string BuildFpUsingGeometry { get { return GetResourceString("BuildFpUsingGeometry"); } }
        public static string BuildFpUsingRadiometery { get { return GetResourceString("BuildFpUsingRadiometery"); } }
        public static string BuildOverviews { get { return GetResourceString("BuildOverviews"); } }
        public static string Canceled { get { return GetResourceString("Canceled"); } }
        public static string Canceling { get { return GetResourceString("Canceling"); } }
        public static string Celsius { get { return GetResourceString("Celsius"); } }
        public static string CollectionProcessingMode { get { return GetResourceString("CollectionProcessingMode"); } }
        public static string ConfigurationPageTitle { get { return GetResourceString("ConfigurationPageTitle"); } }
        public static string ConfigurationPageTitle2 { get { return GetResourceString("ConfigurationPageTitle2"); } }
        public static string Created { get { return GetResourceString("Created"); } }
        public static string CreatingDIL { get { return GetResourceString("CreatingDIL"); } }
        public static string CreatingDILItem { get { return GetResourceString("CreatingDILItem"); } }
        public static string CreatingDILs { get { return GetResourceString("CreatingDILs"); } }
        public static string CreatingLayer { get { return GetResourceString("CreatingLayer"); } }
        public static string CreatingLayerItem { get { return GetResourceString("CreatingLayerItem"); } }
        public static string CreatingLayers { get { return GetResourceString("CreatingLayers"); } }
        public static string CreatingTIL { get { return GetResourceString("CreatingTIL"); } }
        public static string CreatingTILItem { get { return GetResourceString("CreatingTILItem"); } }
        public static string CreatingTILs { get { return GetResourceString("CreatingTILs"); } }
        public static string CustomBandMapping { get { return GetResourceString("CustomBandMapping"); } }
        public static string DataHasRATOrColormap { get { return GetResourceString("DataHasRATOrColormap"); } }
        public static string Dataset { get { return GetResourceString("Dataset"); } }
        public static string Datasets { get { return GetResourceString("Datasets"); } }
        public static string DataUploadSectionTitle { get { return GetResourceString("DataUploadSectionTitle"); } }
        public static string DefineNoData { get { return GetResourceString("DefineNoData"); } }
        public static string Distance { get { return GetResourceString("Distance"); } }
        public static string DynamicImageryLayer { get { return GetResourceString("DynamicImageryLayer"); } }
        public static string ExtraProcessing { get { return GetResourceString("ExtraProcessing"); } }
        public static string Fahrenheit { get { return GetResourceString("Fahrenheit"); } }
        public static string Failed { get { return GetResourceString("Failed"); } }
        public static string Feet { get { return GetResourceString("Feet"); } }
        public static string FeetPerSec { get { return GetResourceString("FeetPerSec"); } }
        public static string FeetUS { get { return GetResourceString("FeetUS"); } }
        public static string File { get { return GetResourceString("File"); } }
        public static string Files { get { return GetResourceString("Files"); } }
        public static string Footprints { get { return GetResourceString("Footprints"); } }
        public static string GotACollectionOfImages { get { return GetResourceString("GotACollectionOfImages"); } }
        public static string GotAPreparedImageCollection { get { return GetResourceString("GotAPreparedImageCollection"); } }
        public static string HasStorageCostsAndFixMsg { get { return GetResourceString("HasStorageCostsAndFixMsg"); } }
        public static string HasStorageCostsMsg { get { return GetResourceString("HasStorageCostsMsg"); } }
        public static string HowManyImagesQ { get { return GetResourceString("HowManyImagesQ"); } }
        public static string HowToProcessTheCollectionQ { get { return GetResourceString("HowToProcessTheCollectionQ"); } }
        public static string ImageryLayerNameNotAvailableMsg { get { return GetResourceString("ImageryLayerNameNotAvailableMsg"); } }
        public static string ItemDetailsPageTitle { get { return GetResourceString("ItemDetailsPageTitle"); } }
        public static string JustOneImage { get { return GetResourceString("JustOneImage"); } }
        public static string KeepAsImageCollection { get { return GetResourceString("KeepAsImageCollection"); } }
        public static string KeepAsImageCollectionInfoTooltip { get { return GetResourceString("KeepAsImageCollectionInfoTooltip"); } }
        public static string KeepAsIndividualImages { get { return GetResourceString("KeepAsIndividualImages"); } }
        public static string KeepAsIndividualImagesInfoTooltip { get { return GetResourceString("KeepAsIndividualImagesInfoTooltip"); } }
        public static string Kelvin { get { return GetResourceString("Kelvin"); } }
        public static string Kilometers { get { return GetResourceString("Kilometers"); } }
        public static string KilometersPerHour { get { return GetResourceString("KilometersPerHour"); } }
        public static string Knots { get { return GetResourceString("Knots"); } }
        public static string Layer { get { return GetResourceString("Layer"); } }
        public static string LayersSectionsTitle { get { return GetResourceString("LayersSectionsTitle"); } }
        public static string MaxDataValue { get { return GetResourceString("MaxDataValue"); } }
        public static string MDHasIncompatibleRTs { get { return GetResourceString("MDHasIncompatibleRTs"); } }
        public static string MeasurementTypeAndUnit { get { return GetResourceString("MeasurementTypeAndUnit"); } }
        public static string Meters { get { return GetResourceString("Meters"); } }
        public static string MetersPerSec { get { return GetResourceString("MetersPerSec"); } }
        public static string Miles { get { return GetResourceString("Miles"); } }
        public static string MilesPerHour { get { return GetResourceString("MilesPerHour"); } }
        public static string MinDataValue { get { return GetResourceString("MinDataValue"); } }
        public static string MosaicDataset { get { return GetResourceString("MosaicDataset"); } }
        public static string NauticalMiles { get { return GetResourceString("NauticalMiles"); } }
        public static string OneMosaickedImage { get { return GetResourceString("OneMosaickedImage"); } }
        public static string OneMosaickedImageInfoTooltip { get { return GetResourceString("OneMosaickedImageInfoTooltip"); } }
        public static string Options { get { return GetResourceString("Options"); } }
        public static string OutputLayersSectionTitle { get { return GetResourceString("OutputLayersSectionTitle"); } }
        public static string OutSpatialRef { get { return GetResourceString("OutSpatialRef"); } }
        public static string Pending { get { return GetResourceString("Pending"); } }
        public static string PixelValueRepresents { get { return GetResourceString("PixelValueRepresents"); } }
        public static string PleaseWaitForDataUploadToFinishMsg { get { return GetResourceString("PleaseWaitForDataUploadToFinishMsg"); } }
        public static string Prefix { get { return GetResourceString("Prefix"); } }
        public static string PreparingToUpload { get { return GetResourceString("PreparingToUpload"); } }
        public static string RasterType { get { return GetResourceString("RasterType"); } }
        public static string RasterTypePropertySheetTitle { get { return GetResourceString("RasterTypePropertySheetTitle"); } }
        public static string Remove { get { return GetResourceString("Remove"); } }
        public static string RemoveAll { get { return GetResourceString("RemoveAll"); } }
        public static string RTChangedCheckAddedDataMsg { get { return GetResourceString("RTChangedCheckAddedDataMsg"); } }
        public static string SelectedOptionsSectionTitle { get { return GetResourceString("SelectedOptionsSectionTitle"); } }
        public static string ShrinkDistance { get { return GetResourceString("ShrinkDistance"); } }
        public static string Size { get { return GetResourceString("Size"); } }
        public static string SomeLayersCreated { get { return GetResourceString("SomeLayersCreated"); } }
        public static string SourceData { get { return GetResourceString("SourceData"); } }
        public static string SourceImagery { get { return GetResourceString("SourceImagery"); } }
        public static string Speed { get { return GetResourceString("Speed"); } }
        public static string Staged { get { return GetResourceString("Staged"); } }
        public static string Staging { get { return GetResourceString("Staging"); } }
        public static string StagingFailed { get { return GetResourceString("StagingFailed"); } }
        public static string StartAnImageCollectionWithOneImageQ { get { return GetResourceString("StartAnImageCollectionWithOneImageQ"); } }
        public static string Status { get { return GetResourceString("Status"); } }
        public static string StretchEachItem { get { return GetResourceString("StretchEachItem"); } }
        public static string Succeeded { get { return GetResourceString("Succeeded"); } }
        public static string Suffix { get { return GetResourceString("Suffix"); } }
        public static string Summary { get { return GetResourceString("Summary"); } }
        public static string SummaryPageTitle { get { return GetResourceString("SummaryPageTitle"); } }
        public static string Tags { get { return GetResourceString("Tags"); } }
        public static string TargetFolder { get { return GetResourceString("TargetFolder"); } }
        public static string Temperature { get { return GetResourceString("Temperature"); } }
        public static string TemplateImageBaseName { get { return GetResourceString("TemplateImageBaseName"); } }
        public static string TILAlongWithDynImgCollDIL { get { return GetResourceString("TILAlongWithDynImgCollDIL"); } }
        public static string TILAlongWithDynImgCollDILInfoMsg { get { return GetResourceString("TILAlongWithDynImgCollDILInfoMsg"); } }
        public static string TiledImageryLayer { get { return GetResourceString("TiledImageryLayer"); } }
        public static string Title { get { return GetResourceString("Title"); } }
        public static string TotalFilesAndSize { get { return GetResourceString("TotalFilesAndSize"); } }
        public static string TotalUploadFilesAndSize { get { return GetResourceString("TotalUploadFilesAndSize"); } }
        public static string UpdatingDILItem { get { return GetResourceString("UpdatingDILItem"); } }
        public static string UpdatingTILItem { get { return GetResourceString("UpdatingTILItem"); } }
        public static string Uploaded { get { return GetResourceString("Uploaded"); } }
        public static string Uploading { get { return GetResourceString("Uploading"); } }
        public static string UseSameItemInfoPropsAsApplicable { get { return GetResourceString("UseSameItemInfoPropsAsApplicable"); } }
        public static string VarNameOfDirBand { get { return GetResourceString("VarNameOfDirBand"); } }
        public static string VarNameOfMagBand { get { return GetResourceString("VarNameOfMagBand"); } }
        public static string VarNameOfUCompBand { get { return GetResourceString("VarNameOfUCompBand"); } }
        public static string VarNameOfVCompBand { get { return GetResourceString("VarNameOfVCompBand"); } }
        public static string VFTemplateNoDataWarningMsg { get { return GetResourceString("VFTemplateNoDataWarningMsg"); } }
        public static string WhatTypeOfLayerQ { get { return GetResourceString("WhatTypeOfLayerQ"); } }
        public static string WizardName { get { return GetResourceString("WizardName"); } }
        public static string WizardTitle { get { return GetResourceString("WizardTitle"); } }
        public static string WizardWelcomeNote { get { return GetResourceString("WizardWelcomeNote"); } }
        public static string WizardWelcomeNoteForDIL { get { return GetResourceString("WizardWelcomeNoteForDIL"); } }
        public static string WizardWelcomeNoteForTIL { get { return GetResourceString("WizardWelcomeNoteForTIL"); } }
        public static string Yards { get { return GetResourceString("Yards"); } }
    }
}
