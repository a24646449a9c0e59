namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class RasterResources {

        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources", typeof(RasterResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///  returns the resource string in the current UI culture
        ///  with each token at an even position replaced by the token that follows it,
        ///  e.g. GetResourceString("ICommand:SetTool", "cyberix1", "cyberix2")
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);

            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    str = global::System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch { }
            }

            return str;
        }

        /// <summary>
        /// Looks up a localized string similar to Average Z.
        /// </summary>
        public static string AverageZ {
            get {
                return GetResourceString("AverageZ");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band Info.
        /// </summary>
        public static string BandInfo {
            get {
                return GetResourceString("BandInfo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band Metadata.
        /// </summary>
        public static string BandMetadata {
            get {
                return GetResourceString("BandMetadata");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band Name.
        /// </summary>
        public static string BandName {
            get {
                return GetResourceString("BandName");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band Order.
        /// </summary>
        public static string BandOrder {
            get {
                return GetResourceString("BandOrder");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Catalog Properties.
        /// </summary>
        public static string CatalogProperties {
            get {
                return GetResourceString("CatalogProperties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Constant Z.
        /// </summary>
        public static string ConstantZ {
            get {
                return GetResourceString("ConstantZ");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Data Source Properties.
        /// </summary>
        public static string DataSource {
            get {
                return GetResourceString("DataSource");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Image Service Properties.
        /// </summary>
        public static string DataSourceImageService {
            get {
                return GetResourceString("DataSourceImageService");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Raster Dataset Properties.
        /// </summary>
        public static string DataSourceRasterDataset {
            get {
                return GetResourceString("DataSourceRasterDataset");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to DEM.
        /// </summary>
        public static string DEM {
            get {
                return GetResourceString("DEM");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return GetResourceString("Description");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Download Properties.
        /// </summary>
        public static string DownloadProperties {
            get {
                return GetResourceString("DownloadProperties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Elevation Source.
        /// </summary>
        public static string ElevationSource {
            get {
                return GetResourceString("ElevationSource");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Estimate Statistics (Histogram).
        /// </summary>
        public static string EstimateStatsHist {
            get {
                return GetResourceString("EstimateStatsHist");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Extent.
        /// </summary>
        public static string Extent {
            get {
                return GetResourceString("Extent");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Filter.
        /// </summary>
        public static string Filter {
            get {
                return GetResourceString("Filter");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Geodata Transform.
        /// </summary>
        public static string GeodataTransform {
            get {
                return GetResourceString("GeodataTransform");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Geoid.
        /// </summary>
        public static string Geoid {
            get {
                return GetResourceString("Geoid");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Image Properties.
        /// </summary>
        public static string ImageProperties {
            get {
                return GetResourceString("ImageProperties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Image Service Properties.
        /// </summary>
        public static string ImageServiceProperties {
            get {
                return GetResourceString("ImageServiceProperties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Import.
        /// </summary>
        public static string Import {
            get {
                return GetResourceString("Import");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Import Raster Function Templates.
        /// </summary>
        public static string ImportRasterFunctionTemplates {
            get {
                return GetResourceString("ImportRasterFunctionTemplates");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Max.
        /// </summary>
        public static string Max {
            get {
                return GetResourceString("Max");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Mean.
        /// </summary>
        public static string Mean {
            get {
                return GetResourceString("Mean");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Merge Items.
        /// </summary>
        public static string MergeItems {
            get {
                return GetResourceString("MergeItems");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Min.
        /// </summary>
        public static string Min {
            get {
                return GetResourceString("Min");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Mosaic Dataset Properties.
        /// </summary>
        public static string MosaicDatasetProperties {
            get {
                return GetResourceString("MosaicDatasetProperties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to No Statistics.
        /// </summary>
        public static string NoStats {
            get {
                return GetResourceString("NoStats");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Orthorectification.
        /// </summary>
        public static string Orthorectification {
            get {
                return GetResourceString("Orthorectification");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Processing History.
        /// </summary>
        public static string ProcessingHistory {
            get {
                return GetResourceString("ProcessingHistory");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Processing Templates.
        /// </summary>
        public static string ProcessingTemplates {
            get {
                return GetResourceString("ProcessingTemplates");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Product Type.
        /// </summary>
        public static string ProductType {
            get {
                return GetResourceString("ProductType");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Property.
        /// </summary>
        public static string Property {
            get {
                return GetResourceString("Property");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Property Name.
        /// </summary>
        public static string PropertyHeader {
            get {
                return GetResourceString("PropertyHeader");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Radiance Bias.
        /// </summary>
        public static string RadianceBias {
            get {
                return GetResourceString("RadianceBias");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Radiance Gain.
        /// </summary>
        public static string RadianceGain {
            get {
                return GetResourceString("RadianceGain");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Raster Dataset Properties.
        /// </summary>
        public static string RasterDatasetProperties {
            get {
                return GetResourceString("RasterDatasetProperties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Raster Metadata.
        /// </summary>
        public static string RasterMetadata {
            get {
                return GetResourceString("RasterMetadata");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Raster Type Properties.
        /// </summary>
        public static string RasterTypeProperties {
            get {
                return GetResourceString("RasterTypeProperties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Trajectory Type Properties.
        /// </summary>
        public static string TrajectoryTypeProperties {
            get {
                return GetResourceString("TrajectoryTypeProperties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to RasterType Tags and Metadata.
        /// </summary>
        public static string RasterTypeTitle {
            get {
                return GetResourceString("RasterTypeTitle");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Reflectance Bias.
        /// </summary>
        public static string ReflectanceBias {
            get {
                return GetResourceString("ReflectanceBias");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Reflectance Gain.
        /// </summary>
        public static string ReflectanceGain {
            get {
                return GetResourceString("ReflectanceGain");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Group.
        /// </summary>
        public static string RTTableGroup {
            get {
                return GetResourceString("RTTableGroup");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Name.
        /// </summary>
        public static string RTTableName {
            get {
                return GetResourceString("RTTableName");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Raster Source.
        /// </summary>
        public static string RTTableRasterSource {
            get {
                return GetResourceString("RTTableRasterSource");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Function tag.
        /// </summary>
        public static string RTTableTag {
            get {
                return GetResourceString("RTTableTag");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Save As....
        /// </summary>
        public static string SaveAs {
            get {
                return GetResourceString("SaveAs");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Save Raster Type.
        /// </summary>
        public static string SaveRasterType {
            get {
                return GetResourceString("SaveRasterType");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Select DEM.
        /// </summary>
        public static string SelectDEM {
            get {
                return GetResourceString("SelectDEM");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Solar irradiance.
        /// </summary>
        public static string SolarIrradiance {
            get {
                return GetResourceString("SolarIrradiance");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Source Band Index.
        /// </summary>
        public static string SourceBandIndex {
            get {
                return GetResourceString("SourceBandIndex");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Spatial Reference.
        /// </summary>
        public static string SpatialRef {
            get {
                return GetResourceString("SpatialRef");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Statistics.
        /// </summary>
        public static string Statistics {
            get {
                return GetResourceString("Statistics");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Summary Statistics.
        /// </summary>
        public static string StatsInfo {
            get {
                return GetResourceString("StatsInfo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Estimation Parameters.
        /// </summary>
        public static string StatsParams {
            get {
                return GetResourceString("StatsParams");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Standard Deviation.
        /// </summary>
        public static string StdDev {
            get {
                return GetResourceString("StdDev");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Tag.
        /// </summary>
        public static string Tag {
            get {
                return GetResourceString("Tag");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Use Spectral Info.
        /// </summary>
        public static string UseSpectralInfo {
            get {
                return GetResourceString("UseSpectralInfo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Value.
        /// </summary>
        public static string Value {
            get {
                return GetResourceString("Value");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Wavelength.
        /// </summary>
        public static string Wavelength {
            get {
                return GetResourceString("Wavelength");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to λ max.
        /// </summary>
        public static string WavelengthMax {
            get {
                return GetResourceString("WavelengthMax");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to λ min.
        /// </summary>
        public static string WavelengthMin {
            get {
                return GetResourceString("WavelengthMin");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Z Factor.
        /// </summary>
        public static string ZFactor {
            get {
                return GetResourceString("ZFactor");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Z Offset.
        /// </summary>
        public static string ZOffset {
            get {
                return GetResourceString("ZOffset");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Favor World File when SPCS is Null.
        /// </summary>
        public static string FavorWorldFile {
            get {
                return GetResourceString("FavorWorldFile");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Create Tiled TIFF.
        /// </summary>
        public static string CreateTiledTIFF {
            get {
                return GetResourceString("CreateTiledTIFF");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band Combination.
        /// </summary>
        public static string BandCombination {
            get {
                return GetResourceString("BandCombination");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Estimate statistics (histogram).
        /// </summary>
        public static string EstimateStats {
            get {
                return GetResourceString("EstimateStats");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Gamma.
        /// </summary>
        public static string Gamma {
            get {
                return GetResourceString("Gamma");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Max:.
        /// </summary>
        public static string MaxLabel {
            get {
                return GetResourceString("MaxLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Max %.
        /// </summary>
        public static string MaxPercent {
            get {
                return GetResourceString("MaxPercent");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Min:.
        /// </summary>
        public static string MinLabel {
            get {
                return GetResourceString("MinLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Min-Max.
        /// </summary>
        public static string MinMax {
            get {
                return GetResourceString("MinMax");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Min %.
        /// </summary>
        public static string MinPercent {
            get {
                return GetResourceString("MinPercent");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to None.
        /// </summary>
        public static string None {
            get {
                return GetResourceString("None");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to N Std Dev.
        /// </summary>
        public static string NStdDev {
            get {
                return GetResourceString("NStdDev");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Percent Clip.
        /// </summary>
        public static string PercentClip {
            get {
                return GetResourceString("PercentClip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Standard Deviations.
        /// </summary>
        public static string StandardDeviations {
            get {
                return GetResourceString("StandardDeviations");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Stretch.
        /// </summary>
        public static string Stretch {
            get {
                return GetResourceString("Stretch");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Stretch Type.
        /// </summary>
        public static string StretchType {
            get {
                return GetResourceString("StretchType");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Auto per band.
        /// </summary>
        public static string AutoPerBand {
            get {
                return GetResourceString("AutoPerBand");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band IDs.
        /// </summary>
        public static string BandIDs {
            get {
                return GetResourceString("BandIDs");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band Names.
        /// </summary>
        public static string BandNames {
            get {
                return GetResourceString("BandNames");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band Wavelengths.
        /// </summary>
        public static string BandWavelengths {
            get {
                return GetResourceString("BandWavelengths");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Combination.
        /// </summary>
        public static string Combination {
            get {
                return GetResourceString("Combination");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Gamma Stretch.
        /// </summary>
        public static string GammaStretch {
            get {
                return GetResourceString("GammaStretch");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Method.
        /// </summary>
        public static string Method {
            get {
                return GetResourceString("Method");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to User Defined.
        /// </summary>
        public static string UserDefined {
            get {
                return GetResourceString("UserDefined");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Pansharpening.
        /// </summary>
        public static string Pansharpening {
            get {
                return GetResourceString("Pansharpening");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Sharpen Image.
        /// </summary>
        public static string SharpenImage {
            get {
                return GetResourceString("SharpenImage");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Type.
        /// </summary>
        public static string Type {
            get {
                return GetResourceString("Type");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Use Band 4 as IR for GramSchmidt, Brovey, IHS.
        /// </summary>
        public static string UseBand4AsIR {
            get {
                return GetResourceString("UseBand4AsIR");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Weights.
        /// </summary>
        public static string Weights {
            get {
                return GetResourceString("Weights");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band.
        /// </summary>
        public static string Band {
            get {
                return GetResourceString("Band");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Brovey.
        /// </summary>
        public static string Brovey {
            get {
                return GetResourceString("Brovey");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to ESRI.
        /// </summary>
        public static string Esri {
            get {
                return GetResourceString("Esri");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to GramSchmidt.
        /// </summary>
        public static string GramSchmidt {
            get {
                return GetResourceString("GramSchmidt");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to IHS.
        /// </summary>
        public static string IHS {
            get {
                return GetResourceString("IHS");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Sharpen.
        /// </summary>
        public static string Sharpen {
            get {
                return GetResourceString("Sharpen");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Sharpen2.
        /// </summary>
        public static string Sharpen2 {
            get {
                return GetResourceString("Sharpen2");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Error Info.
        /// </summary>
        public static string ErrorInfo {
            get {
                return GetResourceString("ErrorInfo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Invalid input.
        /// </summary>
        public static string InvalidInput {
            get {
                return GetResourceString("InvalidInput");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Pansharpening Weights.
        /// </summary>
        public static string PansharpeningWeights {
            get {
                return GetResourceString("PansharpeningWeights");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Sum of weights is not equal to 1.
        /// </summary>
        public static string SumOfWeights {
            get {
                return GetResourceString("SumOfWeights");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The number of weights is not equal to the number of bands in the input raster.
        /// </summary>
        public static string WeightsEqualsNBands {
            get {
                return GetResourceString("WeightsEqualsNBands");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to To enable this option, type a single integer number into the first gamma text box..
        /// </summary>
        public static string IntegerInputErrorInfo {
            get {
                return GetResourceString("IntegerInputErrorInfo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to To enable this option, type a single numeric number into the first gamma text box..
        /// </summary>
        public static string NumericInputErrorInfo {
            get {
                return GetResourceString("NumericInputErrorInfo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Cache Folder.
        /// </summary>
        public static string RTCacheFolder {
            get {
                return GetResourceString("RTCacheFolder");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Cache Properties.
        /// </summary>
        public static string RTCacheProperties {
            get {
                return GetResourceString("RTCacheProperties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Linear.
        /// </summary>
        public static string RTInterpolateLinear {
            get {
                return GetResourceString("RTInterpolateLinear");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Natural Neighbor.
        /// </summary>
        public static string RTInterpolateNaturalNeighbor {
            get {
                return GetResourceString("RTInterpolateNaturalNeighbor");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Number of Cached Surfaces.
        /// </summary>
        public static string RTNumCachedSurfaces {
            get {
                return GetResourceString("RTNumCachedSurfaces");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Output Properties.
        /// </summary>
        public static string RTOutputProperties {
            get {
                return GetResourceString("RTOutputProperties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Pixel Size.
        /// </summary>
        public static string RTPixelSize {
            get {
                return GetResourceString("RTPixelSize");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Terrain Surface Interpolation Type.
        /// </summary>
        public static string RTTerrainSurfaceInterpolationType {
            get {
                return GetResourceString("RTTerrainSurfaceInterpolationType");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Z Factor.
        /// </summary>
        public static string RTZFactor {
            get {
                return GetResourceString("RTZFactor");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Pixel size is required when output name is specified.
        /// </summary>
        public static string RTPixelSizeEmptyError {
            get {
                return GetResourceString("RTPixelSizeEmptyError");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Please specify the Number of Cached Surfaces.
        /// </summary>
        public static string RTNumCachedSurfacesError {
            get {
                return GetResourceString("RTNumCachedSurfacesError");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Select Cache Folder.
        /// </summary>
        public static string RTSelectCacheFolder {
            get {
                return GetResourceString("RTSelectCacheFolder");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Error Info.
        /// </summary>
        public static string GammaInputErrorInfo {
            get {
                return GetResourceString("GammaInputErrorInfo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Invalid input.
        /// </summary>
        public static string StretchInputErrorInfo {
            get {
                return GetResourceString("StretchInputErrorInfo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to All Classes.
        /// </summary>
        public static string RTLASDAllClasses {
            get {
                return GetResourceString("RTLASDAllClasses");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to All Returns.
        /// </summary>
        public static string RTLASDAllReturns {
            get {
                return GetResourceString("RTLASDAllReturns");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Binning.
        /// </summary>
        public static string RTLASDBinning {
            get {
                return GetResourceString("RTLASDBinning");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Mean weighted.
        /// </summary>
        public static string RTLASDCellAssignmentMeanWeighted {
            get {
                return GetResourceString("RTLASDCellAssignmentMeanWeighted");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Sum.
        /// </summary>
        public static string RTLASDCellAssignmentSum {
            get {
                return GetResourceString("RTLASDCellAssignmentSum");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Cell Assignment Type.
        /// </summary>
        public static string RTLASDCellAssignmentType {
            get {
                return GetResourceString("RTLASDCellAssignmentType");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Classification.
        /// </summary>
        public static string RTLASDClassification {
            get {
                return GetResourceString("RTLASDClassification");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Bridge Deck.
        /// </summary>
        public static string RTLASDClassTypeBridgeDeck {
            get {
                return GetResourceString("RTLASDClassTypeBridgeDeck");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Building.
        /// </summary>
        public static string RTLASDClassTypeBuilding {
            get {
                return GetResourceString("RTLASDClassTypeBuilding");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Ground.
        /// </summary>
        public static string RTLASDClassTypeGround {
            get {
                return GetResourceString("RTLASDClassTypeGround");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to High Noise.
        /// </summary>
        public static string RTLASDClassTypeHighNoise {
            get {
                return GetResourceString("RTLASDClassTypeHighNoise");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to High Vegetation.
        /// </summary>
        public static string RTLASDClassTypeHighVegetation {
            get {
                return GetResourceString("RTLASDClassTypeHighVegetation");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Low Vegetation.
        /// </summary>
        public static string RTLASDClassTypeLowVegetation {
            get {
                return GetResourceString("RTLASDClassTypeLowVegetation");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Medium Vegetation.
        /// </summary>
        public static string RTLASDClassTypeMediumVegetation {
            get {
                return GetResourceString("RTLASDClassTypeMediumVegetation");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Model Key Point.
        /// </summary>
        public static string RTLASDClassTypeModelKeyPoint {
            get {
                return GetResourceString("RTLASDClassTypeModelKeyPoint");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Never Classified.
        /// </summary>
        public static string RTLASDClassTypeNeverClassified {
            get {
                return GetResourceString("RTLASDClassTypeNeverClassified");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Noisy Low Point.
        /// </summary>
        public static string RTLASDClassTypeNoisyLowPoint {
            get {
                return GetResourceString("RTLASDClassTypeNoisyLowPoint");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Rail.
        /// </summary>
        public static string RTLASDClassTypeRail {
            get {
                return GetResourceString("RTLASDClassTypeRail");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Reserved for overlap points (1.4 only).
        /// </summary>
        public static string RTLASDClassTypeOverlapReserved {
            get {
                return GetResourceString("RTLASDClassTypeOverlapReserved");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Road Surface.
        /// </summary>
        public static string RTLASDClassTypeRoadSurface {
            get {
                return GetResourceString("RTLASDClassTypeRoadSurface");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Transmission Tower.
        /// </summary>
        public static string RTLASDClassTypeTransmissionTower {
            get {
                return GetResourceString("RTLASDClassTypeTransmissionTower");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Unclassified.
        /// </summary>
        public static string RTLASDClassTypeUnclassified {
            get {
                return GetResourceString("RTLASDClassTypeUnclassified");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Water.
        /// </summary>
        public static string RTLASDClassTypeWater {
            get {
                return GetResourceString("RTLASDClassTypeWater");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Wire - Conductor (Phase).
        /// </summary>
        public static string RTLASDClassTypeWireConductor {
            get {
                return GetResourceString("RTLASDClassTypeWireConductor");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Wire - Guard (Shield).
        /// </summary>
        public static string RTLASDClassTypeWireGuard {
            get {
                return GetResourceString("RTLASDClassTypeWireGuard");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Wire-Structure Connector.
        /// </summary>
        public static string RTLASDClassTypeWireStructure {
            get {
                return GetResourceString("RTLASDClassTypeWireStructure");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Data Type.
        /// </summary>
        public static string RTLASDDataType {
            get {
                return GetResourceString("RTLASDDataType");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Elevation.
        /// </summary>
        public static string RTLASDDataTypeElevation {
            get {
                return GetResourceString("RTLASDDataTypeElevation");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Intensity.
        /// </summary>
        public static string RTLASDDataTypeIntensity {
            get {
                return GetResourceString("RTLASDDataTypeIntensity");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to ALL.
        /// </summary>
        public static string RTLASDFilterALL {
            get {
                return GetResourceString("RTLASDFilterALL");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Custom.
        /// </summary>
        public static string RTLASDFilterCustom {
            get {
                return GetResourceString("RTLASDFilterCustom");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to DEM.
        /// </summary>
        public static string RTLASDFilterDEM {
            get {
                return GetResourceString("RTLASDFilterDEM");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to DSM.
        /// </summary>
        public static string RTLASDFilterDSM {
            get {
                return GetResourceString("RTLASDFilterDSM");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Non Ground.
        /// </summary>
        public static string RTLASDFilterNonGround {
            get {
                return GetResourceString("RTLASDFilterNonGround");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Filters.
        /// </summary>
        public static string RTLASDFilters {
            get {
                return GetResourceString("RTLASDFilters");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Folder as Dataset.
        /// </summary>
        public static string RTLASDFolderAsDataset {
            get {
                return GetResourceString("RTLASDFolderAsDataset");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Interpolation Method.
        /// </summary>
        public static string RTLASDInterpolationMethod {
            get {
                return GetResourceString("RTLASDInterpolationMethod");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Max Filling Width.
        /// </summary>
        public static string RTLASDMaxFillingWidth {
            get {
                return GetResourceString("RTLASDMaxFillingWidth");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Predefined Filters.
        /// </summary>
        public static string RTLASDPredefinedFilters {
            get {
                return GetResourceString("RTLASDPredefinedFilters");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Returns.
        /// </summary>
        public static string RTLASDReturns {
            get {
                return GetResourceString("RTLASDReturns");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 1.
        /// </summary>
        public static string RTLASDReturnType1 {
            get {
                return GetResourceString("RTLASDReturnType1");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 10.
        /// </summary>
        public static string RTLASDReturnType10 {
            get {
                return GetResourceString("RTLASDReturnType10");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 11.
        /// </summary>
        public static string RTLASDReturnType11 {
            get {
                return GetResourceString("RTLASDReturnType11");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 12.
        /// </summary>
        public static string RTLASDReturnType12 {
            get {
                return GetResourceString("RTLASDReturnType12");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 13.
        /// </summary>
        public static string RTLASDReturnType13 {
            get {
                return GetResourceString("RTLASDReturnType13");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 14.
        /// </summary>
        public static string RTLASDReturnType14 {
            get {
                return GetResourceString("RTLASDReturnType14");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 15.
        /// </summary>
        public static string RTLASDReturnType15 {
            get {
                return GetResourceString("RTLASDReturnType15");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 2.
        /// </summary>
        public static string RTLASDReturnType2 {
            get {
                return GetResourceString("RTLASDReturnType2");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 3.
        /// </summary>
        public static string RTLASDReturnType3 {
            get {
                return GetResourceString("RTLASDReturnType3");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 4.
        /// </summary>
        public static string RTLASDReturnType4 {
            get {
                return GetResourceString("RTLASDReturnType4");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 5.
        /// </summary>
        public static string RTLASDReturnType5 {
            get {
                return GetResourceString("RTLASDReturnType5");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 6.
        /// </summary>
        public static string RTLASDReturnType6 {
            get {
                return GetResourceString("RTLASDReturnType6");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 7.
        /// </summary>
        public static string RTLASDReturnType7 {
            get {
                return GetResourceString("RTLASDReturnType7");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 8.
        /// </summary>
        public static string RTLASDReturnType8 {
            get {
                return GetResourceString("RTLASDReturnType8");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type 9.
        /// </summary>
        public static string RTLASDReturnType9 {
            get {
                return GetResourceString("RTLASDReturnType9");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Return type last return.
        /// </summary>
        public static string RTLASDReturnTypeLast {
            get {
                return GetResourceString("RTLASDReturnTypeLast");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Triangulation.
        /// </summary>
        public static string RTLASDTriangulation {
            get {
                return GetResourceString("RTLASDTriangulation");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Use Constraints.
        /// </summary>
        public static string RTLASDUseConstraints {
            get {
                return GetResourceString("RTLASDUseConstraints");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Void Filling.
        /// </summary>
        public static string RTLASDVoidFilling {
            get {
                return GetResourceString("RTLASDVoidFilling");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to None.
        /// </summary>
        public static string RTLASDVoidFillingNone {
            get {
                return GetResourceString("RTLASDVoidFillingNone");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Plane Fitting.
        /// </summary>
        public static string RTLASDVoidFillingPlaneFitting {
            get {
                return GetResourceString("RTLASDVoidFillingPlaneFitting");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Simple.
        /// </summary>
        public static string RTLASDVoidFillingSimple {
            get {
                return GetResourceString("RTLASDVoidFillingSimple");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Any.
        /// </summary>
        public static string RTLASDAny {
            get {
                return GetResourceString("RTLASDAny");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Linear.
        /// </summary>
        public static string RTLASDVoidFillingLinear {
            get {
                return GetResourceString("RTLASDVoidFillingLinear");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Natural Neighbor.
        /// </summary>
        public static string RTLASDVoidFillingNaturalNeighbor {
            get {
                return GetResourceString("RTLASDVoidFillingNaturalNeighbor");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Browse....
        /// </summary>
        public static string Browse {
            get {
                return GetResourceString("Browse");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Properties.
        /// </summary>
        public static string Properties {
            get {
                return GetResourceString("Properties");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to To enable this option, type a single integer number between 0 and 99 into the first Percent Clip text box.
        /// </summary>
        public static string PercentClipErrorInfo {
            get {
                return GetResourceString("PercentClipErrorInfo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to To enable this option, type a single numeric number into the first Standard Deviations text box.
        /// </summary>
        public static string StdDevInputErrorInfo {
            get {
                return GetResourceString("StdDevInputErrorInfo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Loading....
        /// </summary>
        public static string IsLoadingMessage {
            get {
                return GetResourceString("IsLoadingMessage");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band Combinations for Sensors:.
        /// </summary>
        public static string RasterOptAG3BandCombo {
            get {
                return GetResourceString("RasterOptAG3BandCombo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Band Combinations for Sensors:.
        /// </summary>
        public static string RasterOptAG4BandCombo {
            get {
                return GetResourceString("RasterOptAG4BandCombo");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Select Automatically:.
        /// </summary>
        public static string RasterOptAGBandComboHeader {
            get {
                return GetResourceString("RasterOptAGBandComboHeader");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Defaults Used for New Display Pipelines.
        /// </summary>
        public static string RasterOptAGCustomDefaultsHeader {
            get {
                return GetResourceString("RasterOptAGCustomDefaultsHeader");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Display Background Value:.
        /// </summary>
        public static string RasterOptAGDisplayBGValue {
            get {
                return GetResourceString("RasterOptAGDisplayBGValue");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Display Background Value As:.
        /// </summary>
        public static string RasterOptAGDisplayBGValueAs {
            get {
                return GetResourceString("RasterOptAGDisplayBGValueAs");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Resampling Type For Display:.
        /// </summary>
        public static string RasterOptAGDisplayResampling {
            get {
                return GetResourceString("RasterOptAGDisplayResampling");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Enable Custom Defaults.
        /// </summary>
        public static string RasterOptAGEnableCustomDefaults {
            get {
                return GetResourceString("RasterOptAGEnableCustomDefaults");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Gamma:.
        /// </summary>
        public static string RasterOptAGGammaStretch {
            get {
                return GetResourceString("RasterOptAGGammaStretch");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to No Data:.
        /// </summary>
        public static string RasterOptAGNoData {
            get {
                return GetResourceString("RasterOptAGNoData");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Percent Clip:.
        /// </summary>
        public static string RasterOptAGPercentClip {
            get {
                return GetResourceString("RasterOptAGPercentClip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Standard Deviation:.
        /// </summary>
        public static string RasterOptAGStandardDeviation {
            get {
                return GetResourceString("RasterOptAGStandardDeviation");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Stretch Type:.
        /// </summary>
        public static string RasterOptAGStretchType {
            get {
                return GetResourceString("RasterOptAGStretchType");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to File Extensions:.
        /// </summary>
        public static string RasterOptFMTGFileExts {
            get {
                return GetResourceString("RasterOptFMTGFileExts");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Format Name:.
        /// </summary>
        public static string RasterOptFMTGFormatName {
            get {
                return GetResourceString("RasterOptFMTGFormatName");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Appearance.
        /// </summary>
        public static string RasterOptGroupAppearance {
            get {
                return GetResourceString("RasterOptGroupAppearance");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Mosaic Dataset.
        /// </summary>
        public static string RasterOptGroupMosaicDataset {
            get {
                return GetResourceString("RasterOptGroupMosaicDataset");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Raster Dataset.
        /// </summary>
        public static string RasterOptGroupRasterDataset {
            get {
                return GetResourceString("RasterOptGroupRasterDataset");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Raster Formats.
        /// </summary>
        public static string RasterOptGroupRasterFormats {
            get {
                return GetResourceString("RasterOptGroupRasterFormats");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to _Browse....
        /// </summary>
        public static string RasterOptMDGExpandMosaicLayer {
            get {
                return GetResourceString("RasterOptMDGExpandMosaicLayer");
            }
        }
    }
}
