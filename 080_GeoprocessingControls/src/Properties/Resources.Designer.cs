namespace Geoprocessing.Controls.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Geoprocessing.Controls.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);

            // Replace any instances of hardcoded ArcGIS Pro with the current application's name at runtime.
            for (int i = 0; i < tokens.Length; i += 2)
            {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") try
                {
                    value = System.Text.RegularExpressions.Regex.Replace(value, @"\bArcGIS Pro\b",
                ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            return value;
        }

        /// <summary>
        ///   Looks up a localized string similar to Binomial.
        /// </summary>
        public static string distribution_Binomial {
            get {
                return GetResourceString("distribution_Binomial");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exponential.
        /// </summary>
        public static string distribution_Exponential {
            get {
                return GetResourceString("distribution_Exponential");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gamma.
        /// </summary>
        public static string distribution_Gamma {
            get {
                return GetResourceString("distribution_Gamma");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometric.
        /// </summary>
        public static string distribution_Geometric {
            get {
                return GetResourceString("distribution_Geometric");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integer.
        /// </summary>
        public static string distribution_Integer {
            get {
                return GetResourceString("distribution_Integer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N.
        /// </summary>
        public static string distribution_N {
            get {
                return GetResourceString("distribution_N");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Negative Binomial.
        /// </summary>
        public static string distribution_NegativeBinomial {
            get {
                return GetResourceString("distribution_NegativeBinomial");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        public static string distribution_Normal {
            get {
                return GetResourceString("distribution_Normal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alpha.
        /// </summary>
        public static string distribution_param_ALPHA {
            get {
                return GetResourceString("distribution_param_ALPHA");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beta.
        /// </summary>
        public static string distribution_param_BETA {
            get {
                return GetResourceString("distribution_param_BETA");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max.
        /// </summary>
        public static string distribution_param_MAX {
            get {
                return GetResourceString("distribution_param_MAX");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mean.
        /// </summary>
        public static string distribution_param_MEAN {
            get {
                return GetResourceString("distribution_param_MEAN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min.
        /// </summary>
        public static string distribution_param_MIN {
            get {
                return GetResourceString("distribution_param_MIN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Probability.
        /// </summary>
        public static string distribution_param_PROBABILITY {
            get {
                return GetResourceString("distribution_param_PROBABILITY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation.
        /// </summary>
        public static string distribution_param_STDEV {
            get {
                return GetResourceString("distribution_param_STDEV");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Poisson.
        /// </summary>
        public static string distribution_Poisson {
            get {
                return GetResourceString("distribution_Poisson");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to R.
        /// </summary>
        public static string distribution_R {
            get {
                return GetResourceString("distribution_R");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uniform.
        /// </summary>
        public static string distribution_Uniform {
            get {
                return GetResourceString("distribution_Uniform");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Centimeters.
        /// </summary>
        public static string esriUnitsCentimeters {
            get {
                return GetResourceString("esriUnitsCentimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decimal Degrees.
        /// </summary>
        public static string esriUnitsDecimalDegrees {
            get {
                return GetResourceString("esriUnitsDecimalDegrees");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decimeters.
        /// </summary>
        public static string esriUnitsDecimeters {
            get {
                return GetResourceString("esriUnitsDecimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feet.
        /// </summary>
        public static string esriUnitsFeet {
            get {
                return GetResourceString("esriUnitsFeet");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inches.
        /// </summary>
        public static string esriUnitsInches {
            get {
                return GetResourceString("esriUnitsInches");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kilometers.
        /// </summary>
        public static string esriUnitsKilometers {
            get {
                return GetResourceString("esriUnitsKilometers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meters.
        /// </summary>
        public static string esriUnitsMeters {
            get {
                return GetResourceString("esriUnitsMeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Miles.
        /// </summary>
        public static string esriUnitsMiles {
            get {
                return GetResourceString("esriUnitsMiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Millimeters.
        /// </summary>
        public static string esriUnitsMillimeters {
            get {
                return GetResourceString("esriUnitsMillimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nautical Miles.
        /// </summary>
        public static string esriUnitsNauticalMiles {
            get {
                return GetResourceString("esriUnitsNauticalMiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Points.
        /// </summary>
        public static string esriUnitsPoints {
            get {
                return GetResourceString("esriUnitsPoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Units.
        /// </summary>
        public static string esriUnitsUnknownUnits {
            get {
                return GetResourceString("esriUnitsUnknownUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yards.
        /// </summary>
        public static string esriUnitsYards {
            get {
                return GetResourceString("esriUnitsYards");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle.
        /// </summary>
        public static string gaSearchNeighborhood_ANGLE {
            get {
                return GetResourceString("gaSearchNeighborhood_ANGLE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Number of Points.
        /// </summary>
        public static string gaSearchNeighborhood_NBR_MAX {
            get {
                return GetResourceString("gaSearchNeighborhood_NBR_MAX");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Number of Points.
        /// </summary>
        public static string gaSearchNeighborhood_NBR_MIN {
            get {
                return GetResourceString("gaSearchNeighborhood_NBR_MIN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Radius.
        /// </summary>
        public static string gaSearchNeighborhood_RADIUS {
            get {
                return GetResourceString("gaSearchNeighborhood_RADIUS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Sector.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR1 {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Four Sectors.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR4 {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR4");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shift Sector Rotation.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR4SHIFT {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR4SHIFT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eight Sectors.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR8 {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR8");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the Sectors.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR_TYPE {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR_TYPE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smoothing Factor (0 - 1).
        /// </summary>
        public static string gaSearchNeighborhood_SMOOTH {
            get {
                return GetResourceString("gaSearchNeighborhood_SMOOTH");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smoothing Factor.
        /// </summary>
        public static string gaSearchNeighborhood_SMOOTHCIRCULAR {
            get {
                return GetResourceString("gaSearchNeighborhood_SMOOTHCIRCULAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smoothing Factor (0 - 1).
        /// </summary>
        public static string gaSearchNeighborhood_SMOOTH_FACTOR {
            get {
                return GetResourceString("gaSearchNeighborhood_SMOOTH_FACTOR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a Standard Circular Search Neighborhood.
        /// </summary>
        public static string gaSearchNeighborhood_STANDARD {
            get {
                return GetResourceString("gaSearchNeighborhood_STANDARD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify a Circular Search Neighborhood.
        /// </summary>
        public static string gaSearchNeighborhood_STANDARDCIRCULAR {
            get {
                return GetResourceString("gaSearchNeighborhood_STANDARDCIRCULAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Semimajor Axis.
        /// </summary>
        public static string gaSearchNeighborhood_S_MAJOR {
            get {
                return GetResourceString("gaSearchNeighborhood_S_MAJOR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Semiminor Axis.
        /// </summary>
        public static string gaSearchNeighborhood_S_MINOR {
            get {
                return GetResourceString("gaSearchNeighborhood_S_MINOR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add All Fields.
        /// </summary>
        public static string gpFieldList_cmd_AddAll {
            get {
                return GetResourceString("gpFieldList_cmd_AddAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use All Fields.
        /// </summary>
        public static string gpFieldList_cmd_UseAll {
            get {
                return GetResourceString("gpFieldList_cmd_UseAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        public static string gpListCtrl_cmd_Clear {
            get {
                return GetResourceString("gpListCtrl_cmd_Clear");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select All.
        /// </summary>
        public static string gpListCtrl_cmd_SelAll {
            get {
                return GetResourceString("gpListCtrl_cmd_SelAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X.
        /// </summary>
        public static string gpPoint_lableX {
            get {
                return GetResourceString("gpPoint_lableX");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y.
        /// </summary>
        public static string gpPoint_lableY {
            get {
                return GetResourceString("gpPoint_lableY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height(y).
        /// </summary>
        public static string gpTileSize_lableHeight {
            get {
                return GetResourceString("gpTileSize_lableHeight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width(x).
        /// </summary>
        public static string gpTileSize_lableWidth {
            get {
                return GetResourceString("gpTileSize_lableWidth");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Search Distance.
        /// </summary>
        public static string saRadius_DISTANCE {
            get {
                return GetResourceString("saRadius_DISTANCE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed Distance.
        /// </summary>
        public static string saRadius_FIXED {
            get {
                return GetResourceString("saRadius_FIXED");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Distance.
        /// </summary>
        public static string saRadius_MAX_DISTANCE {
            get {
                return GetResourceString("saRadius_MAX_DISTANCE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Number of Input Points.
        /// </summary>
        public static string saRadius_MIN_POINTS {
            get {
                return GetResourceString("saRadius_MIN_POINTS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Number of Points.
        /// </summary>
        public static string saRadius_POINTS {
            get {
                return GetResourceString("saRadius_POINTS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable Distance.
        /// </summary>
        public static string saRadius_VARIABLE {
            get {
                return GetResourceString("saRadius_VARIABLE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Binary.
        /// </summary>
        public static string saFactor_BINARY {
            get {
                return GetResourceString("saFactor_BINARY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cosine.
        /// </summary>
        public static string saFactor_COS {
            get {
                return GetResourceString("saFactor_COS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cosine Squared.
        /// </summary>
        public static string saFactor_COS_SEC {
            get {
                return GetResourceString("saFactor_COS_SEC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forward.
        /// </summary>
        public static string saFactor_FORWARD {
            get {
                return GetResourceString("saFactor_FORWARD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inverse Linear.
        /// </summary>
        public static string saFactor_INVERSE_LINEAR {
            get {
                return GetResourceString("saFactor_INVERSE_LINEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string saFactor_LINEAR {
            get {
                return GetResourceString("saFactor_LINEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cosine Power.
        /// </summary>
        public static string saFactor_Param_CosPower {
            get {
                return GetResourceString("saFactor_Param_CosPower");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cut Off Angle.
        /// </summary>
        public static string saFactor_Param_CutAngle {
            get {
                return GetResourceString("saFactor_Param_CutAngle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upper Cut Off Angle.
        /// </summary>
        public static string saFactor_Param_HCutAngle {
            get {
                return GetResourceString("saFactor_Param_HCutAngle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower Cut Off Angle.
        /// </summary>
        public static string saFactor_Param_LCutAngle {
            get {
                return GetResourceString("saFactor_Param_LCutAngle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power.
        /// </summary>
        public static string saFactor_Param_Power {
            get {
                return GetResourceString("saFactor_Param_Power");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary Power.
        /// </summary>
        public static string saFactor_Param_SecPower {
            get {
                return GetResourceString("saFactor_Param_SecPower");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side Of Maximum Value.
        /// </summary>
        public static string saFactor_Param_SideValue {
            get {
                return GetResourceString("saFactor_Param_SideValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slope Factor.
        /// </summary>
        public static string saFactor_Param_Slope {
            get {
                return GetResourceString("saFactor_Param_Slope");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero Factor.
        /// </summary>
        public static string saFactor_Param_ZeroFactor {
            get {
                return GetResourceString("saFactor_Param_ZeroFactor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sigmoid Shaped to Control Where the Zero Point Occurs.
        /// </summary>
        public static string saFactor_SEC {
            get {
                return GetResourceString("saFactor_SEC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symmetrical Cosine Squared.
        /// </summary>
        public static string saFactor_SEC_COS {
            get {
                return GetResourceString("saFactor_SEC_COS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symmetrical Inverse Linear.
        /// </summary>
        public static string saFactor_SYM_INVERSE_LINEAR {
            get {
                return GetResourceString("saFactor_SYM_INVERSE_LINEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symmetrical Linear.
        /// </summary>
        public static string saFactor_SYM_LINEAR {
            get {
                return GetResourceString("saFactor_SYM_LINEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fields.
        /// </summary>
        public static string gpFieldInfo_FieldName_header {
            get {
                return GetResourceString("gpFieldInfo_FieldName_header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Policy.
        /// </summary>
        public static string gpFieldInfo_UsePolicy_header {
            get {
                return GetResourceString("gpFieldInfo_UsePolicy_header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible.
        /// </summary>
        public static string gpFieldInfo_Visible_header {
            get {
                return GetResourceString("gpFieldInfo_Visible_header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string gpFieldInfoCtrl_cmd_Reset {
            get {
                return GetResourceString("gpFieldInfoCtrl_cmd_Reset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type a new name in the Name field to specify the output feature class or shapefile name. Make sure the Name field is not blank to ensure that no fields are overwritten.
        /// </summary>
        public static string gpFieldInfo_Name_Tooltip {
            get {
                return GetResourceString("gpFieldInfo_Name_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When Use Policy is set to asRatio, specify in the Ratio column the percentage of the total fields to allocate.
        /// </summary>
        public static string gpFieldInfo_Ratio_Tooltip {
            get {
                return GetResourceString("gpFieldInfo_Ratio_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To make a field hidden in the table, click the check boxes to remove the check marks. To make the field visible, check the box.
        /// </summary>
        public static string gpFieldInfo_Visible_Tooltip {
            get {
                return GetResourceString("gpFieldInfo_Visible_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build Pyramids.
        /// </summary>
        public static string rasterEnvPyramids_BUILD_PYRAMIDS {
            get {
                return GetResourceString("rasterEnvPyramids_BUILD_PYRAMIDS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramid Compression Quality.
        /// </summary>
        public static string rasterEnvPyramids_COMPRESSION_QUALITY {
            get {
                return GetResourceString("rasterEnvPyramids_COMPRESSION_QUALITY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramid Compression Type.
        /// </summary>
        public static string rasterEnvPyramids_COMPRESSION_TYPE {
            get {
                return GetResourceString("rasterEnvPyramids_COMPRESSION_TYPE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramid Levels.
        /// </summary>
        public static string rasterEnvPyramids_PYRAMID_LEVELS {
            get {
                return GetResourceString("rasterEnvPyramids_PYRAMID_LEVELS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramid Resampling Method.
        /// </summary>
        public static string rasterEnvPyramids_RESAMPLING_METHOD {
            get {
                return GetResourceString("rasterEnvPyramids_RESAMPLING_METHOD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skip First.
        /// </summary>
        public static string rasterEnvPyramids_SKIP_FIRST {
            get {
                return GetResourceString("rasterEnvPyramids_SKIP_FIRST");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string rasterCompressionTypeDefault {
            get {
                return GetResourceString("rasterCompressionTypeDefault");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to JPEG.
        /// </summary>
        public static string rasterCompressionTypeJPEG {
            get {
                return GetResourceString("rasterCompressionTypeJPEG");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LZ77.
        /// </summary>
        public static string rasterCompressionTypeLZ77 {
            get {
                return GetResourceString("rasterCompressionTypeLZ77");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NONE.
        /// </summary>
        public static string rasterCompressionTypeNone {
            get {
                return GetResourceString("rasterCompressionTypeNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to YCbCr.
        /// </summary>
        public static string rasterCompressionTypeYCbCr {
            get {
                return GetResourceString("rasterCompressionTypeYCbCr");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bilinear.
        /// </summary>
        public static string rasterResamplingMethodBilinear {
            get {
                return GetResourceString("rasterResamplingMethodBilinear");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cubic.
        /// </summary>
        public static string rasterResamplingMethodCubic {
            get {
                return GetResourceString("rasterResamplingMethodCubic");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nearest.
        /// </summary>
        public static string rasterResamplingMethodNearest {
            get {
                return GetResourceString("rasterResamplingMethodNearest");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build Statistics.
        /// </summary>
        public static string rasterEnvStats_BUILD_STATS {
            get {
                return GetResourceString("rasterEnvStats_BUILD_STATS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore Values.
        /// </summary>
        public static string rasterEnvStats_IGNORE_VALUES {
            get {
                return GetResourceString("rasterEnvStats_IGNORE_VALUES");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skip Factor, X.
        /// </summary>
        public static string rasterEnvStats_SKIP_FACTOR_X {
            get {
                return GetResourceString("rasterEnvStats_SKIP_FACTOR_X");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skip Factor, Y.
        /// </summary>
        public static string rasterEnvStats_SKIP_FACTOR_Y {
            get {
                return GetResourceString("rasterEnvStats_SKIP_FACTOR_Y");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CCITT G3.
        /// </summary>
        public static string rasterCompressionTypeCCITT1D {
            get {
                return GetResourceString("rasterCompressionTypeCCITT1D");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string for the CCITT 3 compression type.
        /// </summary>
        public static string rasterCompressionTypeCCITT3 {
            get {
                return GetResourceString("rasterCompressionTypeCCITT3");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CCITT G4.
        /// </summary>
        public static string rasterCompressionTypeCCITT4 {
            get {
                return GetResourceString("rasterCompressionTypeCCITT4");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to JPEG 2000.
        /// </summary>
        public static string rasterCompressionTypeJPEG2000 {
            get {
                return GetResourceString("rasterCompressionTypeJPEG2000");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LZW.
        /// </summary>
        public static string rasterCompressionTypeLZW {
            get {
                return GetResourceString("rasterCompressionTypeLZW");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PackBits.
        /// </summary>
        public static string rasterCompressionTypePackBits {
            get {
                return GetResourceString("rasterCompressionTypePackBits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RLE.
        /// </summary>
        public static string rasterCompressionTypeRLE {
            get {
                return GetResourceString("rasterCompressionTypeRLE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compression type.
        /// </summary>
        public static string rasterEnvCompressionLabel {
            get {
                return GetResourceString("rasterEnvCompressionLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster Datasets|*.tif;*.tiff;*.img;*.jpg.
        /// </summary>
        public static string rasterType_Raster_Dataset {
            get {
                return GetResourceString("rasterType_Raster_Dataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster Format.
        /// </summary>
        public static string rasterType_Title {
            get {
                return GetResourceString("rasterType_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard deviation Multiplier.
        /// </summary>
        public static string saFuzzyFunction_MeanMultiplier {
            get {
                return GetResourceString("saFuzzyFunction_MeanMultiplier");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Midpoint.
        /// </summary>
        public static string saFuzzyFunction_MidPoint {
            get {
                return GetResourceString("saFuzzyFunction_MidPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spread.
        /// </summary>
        public static string saFuzzyFunction_Spread {
            get {
                return GetResourceString("saFuzzyFunction_Spread");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gaussian.
        /// </summary>
        public static string sa_FuzzyFunction_GAUSSIAN {
            get {
                return GetResourceString("sa_FuzzyFunction_GAUSSIAN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string sa_FuzzyFunction_LINEAR {
            get {
                return GetResourceString("sa_FuzzyFunction_LINEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        public static string sa_FuzzyFunction_Minumum {
            get {
                return GetResourceString("sa_FuzzyFunction_Minumum");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MS Large.
        /// </summary>
        public static string sa_FuzzyFunction_MSLARGE {
            get {
                return GetResourceString("sa_FuzzyFunction_MSLARGE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MS Small.
        /// </summary>
        public static string sa_FuzzyFunction_MSSMALL {
            get {
                return GetResourceString("sa_FuzzyFunction_MSSMALL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Near.
        /// </summary>
        public static string sa_FuzzyFunction_NEAR {
            get {
                return GetResourceString("sa_FuzzyFunction_NEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Small.
        /// </summary>
        public static string sa_FuzzyFunction_SMALL {
            get {
                return GetResourceString("sa_FuzzyFunction_SMALL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation Multiplier.
        /// </summary>
        public static string sa_FuzzyFunction_StdDevMult {
            get {
                return GetResourceString("sa_FuzzyFunction_StdDevMult");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Large.
        /// </summary>
        public static string sa_FuzzyFunction_LARGE {
            get {
                return GetResourceString("sa_FuzzyFunction_LARGE");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string sa_FuzzyFunction_Maximum {
            get {
                return GetResourceString("sa_FuzzyFunction_Maximum");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Annulus.
        /// </summary>
        public static string saNeighborhood_ANNULUS {
            get {
                return GetResourceString("saNeighborhood_ANNULUS");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string saNeighborhood_ANNULUS_UNITS {
            get {
                return GetResourceString("saNeighborhood_ANNULUS_UNITS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle.
        /// </summary>
        public static string saNeighborhood_CIRCLE {
            get {
                return GetResourceString("saNeighborhood_CIRCLE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string saNeighborhood_CIRCLE_UNITS {
            get {
                return GetResourceString("saNeighborhood_CIRCLE_UNITS");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to End Angle.
        /// </summary>
        public static string saNeighborhood_END_ANGLE {
            get {
                return GetResourceString("saNeighborhood_END_ANGLE");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Height.
        /// </summary>
        public static string saNeighborhood_HEIGHT {
            get {
                return GetResourceString("saNeighborhood_HEIGHT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inner Radius.
        /// </summary>
        public static string saNeighborhood_INNER_RADIUS {
            get {
                return GetResourceString("saNeighborhood_INNER_RADIUS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Irregular.
        /// </summary>
        public static string saNeighborhood_IRREGULAR {
            get {
                return GetResourceString("saNeighborhood_IRREGULAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        public static string saNeighborhood_IRREGULAR_KERNEL {
            get {
                return GetResourceString("saNeighborhood_IRREGULAR_KERNEL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outer Radius.
        /// </summary>
        public static string saNeighborhood_OUTER_RADIUS {
            get {
                return GetResourceString("saNeighborhood_OUTER_RADIUS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to    Previous Neighborhood.
        /// </summary>
        public static string saNeighborhood_PREVIOUS_NBRS {
            get {
                return GetResourceString("saNeighborhood_PREVIOUS_NBRS");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Radius.
        /// </summary>
        public static string saNeighborhood_RADIUS {
            get {
                return GetResourceString("saNeighborhood_RADIUS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rectangle.
        /// </summary>
        public static string saNeighborhood_RECTANGLE {
            get {
                return GetResourceString("saNeighborhood_RECTANGLE");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string saNeighborhood_RECTANGLE_UNITS {
            get {
                return GetResourceString("saNeighborhood_RECTANGLE_UNITS");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start Angle.
        /// </summary>
        public static string saNeighborhood_START_ANGLE {
            get {
                return GetResourceString("saNeighborhood_START_ANGLE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cell.
        /// </summary>
        public static string saNeighborhood_UNITS_CELL {
            get {
                return GetResourceString("saNeighborhood_UNITS_CELL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        public static string saNeighborhood_UNITS_MAP {
            get {
                return GetResourceString("saNeighborhood_UNITS_MAP");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wedge.
        /// </summary>
        public static string saNeighborhood_WEDGE {
            get {
                return GetResourceString("saNeighborhood_WEDGE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string saNeighborhood_WEDGE_UNITS {
            get {
                return GetResourceString("saNeighborhood_WEDGE_UNITS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        public static string saNeighborhood_WEIGHT {
            get {
                return GetResourceString("saNeighborhood_WEIGHT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight.
        /// </summary>
        public static string saNeighborhood_WEIGHT_KERNEL {
            get {
                return GetResourceString("saNeighborhood_WEIGHT_KERNEL");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        public static string saNeighborhood_WIDTH {
            get {
                return GetResourceString("saNeighborhood_WIDTH");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circular.
        /// </summary>
        public static string saVariogram_CIRCULAR {
            get {
                return GetResourceString("saVariogram_CIRCULAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exponential.
        /// </summary>
        public static string saVariogram_EXPONENTIAL {
            get {
                return GetResourceString("saVariogram_EXPONENTIAL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gaussian.
        /// </summary>
        public static string saVariogram_GAUSSIAN {
            get {
                return GetResourceString("saVariogram_GAUSSIAN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lag Size.
        /// </summary>
        public static string saVariogram_LAG_SIZE {
            get {
                return GetResourceString("saVariogram_LAG_SIZE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string saVariogram_LINEAR {
            get {
                return GetResourceString("saVariogram_LINEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear Drift.
        /// </summary>
        public static string saVariogram_LINEAR_DRIFT {
            get {
                return GetResourceString("saVariogram_LINEAR_DRIFT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Major Range.
        /// </summary>
        public static string saVariogram_MAJOR_RANGE {
            get {
                return GetResourceString("saVariogram_MAJOR_RANGE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ordinary.
        /// </summary>
        public static string saVariogram_METHOD_ORDINARY {
            get {
                return GetResourceString("saVariogram_METHOD_ORDINARY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Universal.
        /// </summary>
        public static string saVariogram_METHOD_UNIVERSAL {
            get {
                return GetResourceString("saVariogram_METHOD_UNIVERSAL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model.
        /// </summary>
        public static string saVariogram_MODEL {
            get {
                return GetResourceString("saVariogram_MODEL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nugget.
        /// </summary>
        public static string saVariogram_NUGGET {
            get {
                return GetResourceString("saVariogram_NUGGET");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partial Sill.
        /// </summary>
        public static string saVariogram_PART_SILL {
            get {
                return GetResourceString("saVariogram_PART_SILL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quadratic Drift.
        /// </summary>
        public static string saVariogram_QUAD_DRIFT {
            get {
                return GetResourceString("saVariogram_QUAD_DRIFT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spherical.
        /// </summary>
        public static string saVariogram_SPHERICAL {
            get {
                return GetResourceString("saVariogram_SPHERICAL");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unprojected.
        /// </summary>
        public static string gaCoordinateSystem_DEFAULT {
            get {
                return GetResourceString("gaCoordinateSystem_DEFAULT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Same as Input[n].
        /// </summary>
        public static string gaCoordinateSystem_SAME_AS {
            get {
                return GetResourceString("gaCoordinateSystem_SAME_AS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string gpCellSize_MAXOF {
            get {
                return GetResourceString("gpCellSize_MAXOF");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        public static string gpCellSize_MINOF {
            get {
                return GetResourceString("gpCellSize_MINOF");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Same As.
        /// </summary>
        public static string gpCellSize_SAMEAS {
            get {
                return GetResourceString("gpCellSize_SAMEAS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Days.
        /// </summary>
        public static string saTimeConfig_MULTI_DAYS {
            get {
                return GetResourceString("saTimeConfig_MULTI_DAYS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Special Days.
        /// </summary>
        public static string saTimeConfig_SPECIAL_DAYS {
            get {
                return GetResourceString("saTimeConfig_SPECIAL_DAYS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Whole Year.
        /// </summary>
        public static string saTimeConfig_WHOLE_YEAR {
            get {
                return GetResourceString("saTimeConfig_WHOLE_YEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within Day.
        /// </summary>
        public static string saTimeConfig_WITHIN_DAY {
            get {
                return GetResourceString("saTimeConfig_WITHIN_DAY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Year.
        /// </summary>
        public static string saTimeConfig_YEAR {
            get {
                return GetResourceString("saTimeConfig_YEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day of Year.
        /// </summary>
        public static string saTimeConfig_DAY_OF_YEAR {
            get {
                return GetResourceString("saTimeConfig_DAY_OF_YEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Day.
        /// </summary>
        public static string saTimeConfig_START_DAY {
            get {
                return GetResourceString("saTimeConfig_START_DAY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Day.
        /// </summary>
        public static string saTimeConfig_END_DAY {
            get {
                return GetResourceString("saTimeConfig_END_DAY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Time.
        /// </summary>
        public static string saTimeConfig_START_TIME {
            get {
                return GetResourceString("saTimeConfig_START_TIME");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Time.
        /// </summary>
        public static string saTimeConfig_END_TIME {
            get {
                return GetResourceString("saTimeConfig_END_TIME");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a Calendar.
        /// </summary>
        public static string saTimeConfig_CALENDAR {
            get {
                return GetResourceString("saTimeConfig_CALENDAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Value.
        /// </summary>
        public static string naClassFieldMap_DefaultValue {
            get {
                return GetResourceString("naClassFieldMap_DefaultValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field.
        /// </summary>
        public static string naClassFieldMap_Field {
            get {
                return GetResourceString("naClassFieldMap_Field");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Name.
        /// </summary>
        public static string naClassFieldMap_FieldName {
            get {
                return GetResourceString("naClassFieldMap_FieldName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input Table.
        /// </summary>
        public static string naClassFieldMap_MappedField {
            get {
                return GetResourceString("naClassFieldMap_MappedField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NALocationField.
        /// </summary>
        public static string naClassFieldMap_Property {
            get {
                return GetResourceString("naClassFieldMap_Property");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Geometry.
        /// </summary>
        public static string naClassFieldMap_UseGeometry {
            get {
                return GetResourceString("naClassFieldMap_UseGeometry");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Network Location Fields.
        /// </summary>
        public static string naClassFieldMap_UseNetworkLocationFields {
            get {
                return GetResourceString("naClassFieldMap_UseNetworkLocationFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to As specified below.
        /// </summary>
        public static string common_AsSpecifiedBelow {
            get {
                return GetResourceString("common_AsSpecifiedBelow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browse.
        /// </summary>
        public static string common_Browse {
            get {
                return GetResourceString("common_Browse");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Browse.
        /// </summary>
        public static string Browse
        {
            get
            {
                return GetResourceString("Browse");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Same as Input.
        /// </summary>
        public static string common_SameAsInput {
            get {
                return GetResourceString("common_SameAsInput");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Same as Layer.
        /// </summary>
        public static string common_SameAsLayer {
            get {
                return GetResourceString("common_SameAsLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Z.
        /// </summary>
        public static string gpZDomain_MaxZ {
            get {
                return GetResourceString("gpZDomain_MaxZ");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Z.
        /// </summary>
        public static string gpZDomain_MinZ {
            get {
                return GetResourceString("gpZDomain_MinZ");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string common_Default {
            get {
                return GetResourceString("common_Default");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify extent of.
        /// </summary>
        public static string gpExtent_DISPLAY_EXTENT {
            get {
                return GetResourceString("gpExtent_DISPLAY_EXTENT");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Intersection of inputs.
        /// </summary>
        public static string gpExtent_INTERSECT {
            get {
                return GetResourceString("gpExtent_INTERSECT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Union of inputs.
        /// </summary>
        public static string gpExtent_UNION {
            get {
                return GetResourceString("gpExtent_UNION");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base Factor.
        /// </summary>
        public static string saTF_Param_BASE_FACTOR {
            get {
                return GetResourceString("saTF_Param_BASE_FACTOR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exponent.
        /// </summary>
        public static string saTF_Param_EXPONENT {
            get {
                return GetResourceString("saTF_Param_EXPONENT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Factor.
        /// </summary>
        public static string saTF_Param_FACTOR {
            get {
                return GetResourceString("saTF_Param_FACTOR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Name.
        /// </summary>
        public static string saTF_Param_FILE_NAME {
            get {
                return GetResourceString("saTF_Param_FILE_NAME");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minus Lowest Input Value.
        /// </summary>
        public static string saTF_Param_INPUT_SHIFT {
            get {
                return GetResourceString("saTF_Param_INPUT_SHIFT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lower Threshold Value.
        /// </summary>
        public static string saTF_Param_LOWER_THRESHOLD {
            get {
                return GetResourceString("saTF_Param_LOWER_THRESHOLD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Value For Normalizing.
        /// </summary>
        public static string saTF_Param_MAXIMUM {
            get {
                return GetResourceString("saTF_Param_MAXIMUM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mean Multiplier.
        /// </summary>
        public static string saTF_Param_MEAN_MULTIPLIER {
            get {
                return GetResourceString("saTF_Param_MEAN_MULTIPLIER");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Midpoint Value.
        /// </summary>
        public static string saTF_Param_MIDPOINT {
            get {
                return GetResourceString("saTF_Param_MIDPOINT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Value For Normalizing.
        /// </summary>
        public static string saTF_Param_MINIMUM {
            get {
                return GetResourceString("saTF_Param_MINIMUM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spread.
        /// </summary>
        public static string saTF_Param_SPREAD {
            get {
                return GetResourceString("saTF_Param_SPREAD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation Multiplier.
        /// </summary>
        public static string saTF_Param_STDV_MULTIPLIER {
            get {
                return GetResourceString("saTF_Param_STDV_MULTIPLIER");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Maximum Input Value.
        /// </summary>
        public static string saTF_Param_UPPER_THRESHOLD {
            get {
                return GetResourceString("saTF_Param_UPPER_THRESHOLD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value Above Threshold.
        /// </summary>
        public static string saTF_Param_V_ABOVE_THRESHOLD {
            get {
                return GetResourceString("saTF_Param_V_ABOVE_THRESHOLD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value Below Threshold.
        /// </summary>
        public static string saTF_Param_V_BELOW_THRESHOLD {
            get {
                return GetResourceString("saTF_Param_V_BELOW_THRESHOLD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y Intercept.
        /// </summary>
        public static string saTF_Param_Y_INTERCEPT_PERCENT {
            get {
                return GetResourceString("saTF_Param_Y_INTERCEPT_PERCENT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        public static string saTF_CUSTOM {
            get {
                return GetResourceString("saTF_CUSTOM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exponential.
        /// </summary>
        public static string saTF_EXPONENTIAL {
            get {
                return GetResourceString("saTF_EXPONENTIAL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gaussian.
        /// </summary>
        public static string saTF_GAUSSIAN {
            get {
                return GetResourceString("saTF_GAUSSIAN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Large.
        /// </summary>
        public static string saTF_LARGE {
            get {
                return GetResourceString("saTF_LARGE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string saTF_LINEAR {
            get {
                return GetResourceString("saTF_LINEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logarithmic.
        /// </summary>
        public static string saTF_LOGARITHM {
            get {
                return GetResourceString("saTF_LOGARITHM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logistic Decay.
        /// </summary>
        public static string saTF_LOGISTIC_DECAY {
            get {
                return GetResourceString("saTF_LOGISTIC_DECAY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logistic Growth.
        /// </summary>
        public static string saTF_LOGISTIC_GROWTH {
            get {
                return GetResourceString("saTF_LOGISTIC_GROWTH");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MS Large.
        /// </summary>
        public static string saTF_MSLARGE {
            get {
                return GetResourceString("saTF_MSLARGE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MS Small.
        /// </summary>
        public static string saTF_MSSMALL {
            get {
                return GetResourceString("saTF_MSSMALL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Near.
        /// </summary>
        public static string saTF_NEAR {
            get {
                return GetResourceString("saTF_NEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power.
        /// </summary>
        public static string saTF_POWER {
            get {
                return GetResourceString("saTF_POWER");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Small.
        /// </summary>
        public static string saTF_SMALL {
            get {
                return GetResourceString("saTF_SMALL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symmetric Linear.
        /// </summary>
        public static string saTF_SYMLINEAR {
            get {
                return GetResourceString("saTF_SYMLINEAR");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Calculating Statistics....
        /// </summary>
        public static string saTF_CalcStats {
            get {
                return GetResourceString("saTF_CalcStats");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event Identifier Field.
        /// </summary>
        public static string lrEventIdentifier {
            get {
                return GetResourceString("lrEventIdentifier");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure Field.
        /// </summary>
        public static string lrEventMeasureField {
            get {
                return GetResourceString("lrEventMeasureField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To Measure Field.
        /// </summary>
        public static string lrEventToMeasureField {
            get {
                return GetResourceString("lrEventToMeasureField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Type Field.
        /// </summary>
        public static string lrEventType {
            get {
                return GetResourceString("lrEventType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum M.
        /// </summary>
        public static string gpMDomain_MaxM {
            get {
                return GetResourceString("gpMDomain_MaxM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum M.
        /// </summary>
        public static string gpMDomain_MinM {
            get {
                return GetResourceString("gpMDomain_MinM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum X.
        /// </summary>
        public static string gpXYDomain_MaxX {
            get {
                return GetResourceString("gpXYDomain_MaxX");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Y.
        /// </summary>
        public static string gpXYDomain_MaxY {
            get {
                return GetResourceString("gpXYDomain_MaxY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum X.
        /// </summary>
        public static string gpXYDomain_MinX {
            get {
                return GetResourceString("gpXYDomain_MinX");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Y.
        /// </summary>
        public static string gpXYDomain_MinY {
            get {
                return GetResourceString("gpXYDomain_MinY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XMax.
        /// </summary>
        public static string gpExtent_XMAX {
            get {
                return GetResourceString("gpExtent_XMAX");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XMin.
        /// </summary>
        public static string gpExtent_XMIN {
            get {
                return GetResourceString("gpExtent_XMIN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to YMax.
        /// </summary>
        public static string gpExtent_YMAX {
            get {
                return GetResourceString("gpExtent_YMAX");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to YMin.
        /// </summary>
        public static string gpExtent_YMIN {
            get {
                return GetResourceString("gpExtent_YMIN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current Display Extent.
        /// </summary>
        public static string common_CurrentExtent {
            get {
                return GetResourceString("common_CurrentExtent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From Measure Field.
        /// </summary>
        public static string lrEventFromMeasureField {
            get {
                return GetResourceString("lrEventFromMeasureField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string saRC_ALL {
            get {
                return GetResourceString("saRC_ALL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Conditional.
        /// </summary>
        public static string saRC_CONDITIONAL {
            get {
                return GetResourceString("saRC_CONDITIONAL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Con Pick.
        /// </summary>
        public static string saRC_COND_NAMES {
            get {
                return GetResourceString("saRC_COND_NAMES");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Logical.
        /// </summary>
        public static string saRC_LOGICAL {
            get {
                return GetResourceString("saRC_LOGICAL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Combinatorial.
        /// </summary>
        public static string saRC_LOG_NAMES {
            get {
                return GetResourceString("saRC_LOG_NAMES");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Math.
        /// </summary>
        public static string saRC_MATH {
            get {
                return GetResourceString("saRC_MATH");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Math.
        /// </summary>
        public static string saRC_MATH_NAMES {
            get {
                return GetResourceString("saRC_MATH_NAMES");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators.
        /// </summary>
        public static string saRC_OPERATORS {
            get {
                return GetResourceString("saRC_OPERATORS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators.
        /// </summary>
        public static string saRC_OP_NAMES {
            get {
                return GetResourceString("saRC_OP_NAMES");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster Values.
        /// </summary>
        public static string saRC_RATSERS {
            get {
                return GetResourceString("saRC_RATSERS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tools.
        /// </summary>
        public static string saRC_TOOLS {
            get {
                return GetResourceString("saRC_TOOLS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigonmetric.
        /// </summary>
        public static string saRC_TRIGONOMETRIC {
            get {
                return GetResourceString("saRC_TRIGONOMETRIC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigonometric.
        /// </summary>
        public static string saRC_TRIG_NAMES {
            get {
                return GetResourceString("saRC_TRIG_NAMES");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classification Data Table (reclassify).
        /// </summary>
        public static string saClassifyMethodViewTitle {
            get {
                return GetResourceString("saClassifyMethodViewTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Interval Size.
        /// </summary>
        public static string saEqualIntervalParameter {
            get {
                return GetResourceString("saEqualIntervalParameter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NODATA.
        /// </summary>
        public static string saNODATA {
            get {
                return GetResourceString("saNODATA");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move down.
        /// </summary>
        public static string common_MoveDown {
            get {
                return GetResourceString("common_MoveDown");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move up.
        /// </summary>
        public static string common_MoveUp {
            get {
                return GetResourceString("common_MoveUp");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string common_Remove {
            get {
                return GetResourceString("common_Remove");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load.
        /// </summary>
        public static string common_LoadFields {
            get {
                return GetResourceString("common_LoadFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string common_SaveFields {
            get {
                return GetResourceString("common_SaveFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a row to the field weights.
        /// </summary>
        public static string gaValueTable_Btn_Add_TT {
            get {
                return GetResourceString("gaValueTable_Btn_Add_TT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Many.
        /// </summary>
        public static string gpValueTable_AddMany {
            get {
                return GetResourceString("gpValueTable_AddMany");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string gpValueTable_Btn_Add {
            get {
                return GetResourceString("gpValueTable_Btn_Add");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add more input.
        /// </summary>
        public static string gpValueTable_Btn_Add_TT {
            get {
                return GetResourceString("gpValueTable_Btn_Add_TT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggle output table.
        /// </summary>
        public static string gpValueTable_Toggle_TT {
            get {
                return GetResourceString("gpValueTable_Toggle_TT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Binning.
        /// </summary>
        public static string dddInterpolationType_Binning {
            get {
                return GetResourceString("dddInterpolationType_Binning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cell Assignment Type.
        /// </summary>
        public static string dddInterpolationType_param_CELL_ASSIGNMENT {
            get {
                return GetResourceString("dddInterpolationType_param_CELL_ASSIGNMENT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Cell Size.
        /// </summary>
        public static string dddInterpolationType_param_RESOLUTION {
            get {
                return GetResourceString("dddInterpolationType_param_RESOLUTION");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Selection Method.
        /// </summary>
        public static string dddInterpolationType_param_SELECTION_METHOD {
            get {
                return GetResourceString("dddInterpolationType_param_SELECTION_METHOD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thinning Type.
        /// </summary>
        public static string dddInterpolationType_param_THINNING_TYPE {
            get {
                return GetResourceString("dddInterpolationType_param_THINNING_TYPE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Void Fill Method.
        /// </summary>
        public static string dddInterpolationType_param_VOID_FILL_METHOD {
            get {
                return GetResourceString("dddInterpolationType_param_VOID_FILL_METHOD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triangulation.
        /// </summary>
        public static string dddInterpolationType_Triangulation {
            get {
                return GetResourceString("dddInterpolationType_Triangulation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arithmetic Mean.
        /// </summary>
        public static string dddInterpolationType_CellAssignment_AVERAGE {
            get {
                return GetResourceString("dddInterpolationType_CellAssignment_AVERAGE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inverse Weighted Mean.
        /// </summary>
        public static string dddInterpolationType_CellAssignment_IDW {
            get {
                return GetResourceString("dddInterpolationType_CellAssignment_IDW");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Value.
        /// </summary>
        public static string dddInterpolationType_CellAssignment_MAXIMUM {
            get {
                return GetResourceString("dddInterpolationType_CellAssignment_MAXIMUM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Value.
        /// </summary>
        public static string dddInterpolationType_CellAssignment_MINIMUM {
            get {
                return GetResourceString("dddInterpolationType_CellAssignment_MINIMUM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nearest Value.
        /// </summary>
        public static string dddInterpolationType_CellAssignment_NEAREST {
            get {
                return GetResourceString("dddInterpolationType_CellAssignment_NEAREST");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string dddInterpolationType_VoidFillMethod_LINEAR {
            get {
                return GetResourceString("dddInterpolationType_VoidFillMethod_LINEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Natural Neighbor.
        /// </summary>
        public static string dddInterpolationType_VoidFillMethod_NATURAL_NEIGHBOR {
            get {
                return GetResourceString("dddInterpolationType_VoidFillMethod_NATURAL_NEIGHBOR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string dddInterpolationType_VoidFillMethod_NONE {
            get {
                return GetResourceString("dddInterpolationType_VoidFillMethod_NONE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simple.
        /// </summary>
        public static string dddInterpolationType_VoidFillMethod_SIMPLE {
            get {
                return GetResourceString("dddInterpolationType_VoidFillMethod_SIMPLE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string dddInterpolationType_InterpolationMethod_LINEAR {
            get {
                return GetResourceString("dddInterpolationType_InterpolationMethod_LINEAR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Natural Neighbor.
        /// </summary>
        public static string dddInterpolationType_InterpolationMethod_NATURAL_NEIGHBOR {
            get {
                return GetResourceString("dddInterpolationType_InterpolationMethod_NATURAL_NEIGHBOR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triangulation Interpolation Method.
        /// </summary>
        public static string dddInterpolationType_param_INTERPOLATION_METHOD {
            get {
                return GetResourceString("dddInterpolationType_param_INTERPOLATION_METHOD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closest to Mean.
        /// </summary>
        public static string dddInterpolationType_SelectionMethod_CLOSEST_TO_MEAN {
            get {
                return GetResourceString("dddInterpolationType_SelectionMethod_CLOSEST_TO_MEAN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Value.
        /// </summary>
        public static string dddInterpolationType_SelectionMethod_MAXIMUM {
            get {
                return GetResourceString("dddInterpolationType_SelectionMethod_MAXIMUM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Value.
        /// </summary>
        public static string dddInterpolationType_SelectionMethod_MINIMUM {
            get {
                return GetResourceString("dddInterpolationType_SelectionMethod_MINIMUM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Thinning.
        /// </summary>
        public static string dddInterpolationType_ThinningType_NO_THINNING {
            get {
                return GetResourceString("dddInterpolationType_ThinningType_NO_THINNING");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Window Size.
        /// </summary>
        public static string dddInterpolationType_ThinningType_WINDOW_SIZE {
            get {
                return GetResourceString("dddInterpolationType_ThinningType_WINDOW_SIZE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate Frame.
        /// </summary>
        public static string gpGeoTrans_COORDINATE_FRAME {
            get {
                return GetResourceString("gpGeoTrans_COORDINATE_FRAME");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geocentric Translation.
        /// </summary>
        public static string gpGeoTrans_GEOCENTRIC_TRANSLATION {
            get {
                return GetResourceString("gpGeoTrans_GEOCENTRIC_TRANSLATION");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geographic 2D Offset.
        /// </summary>
        public static string gpGeoTrans_GEOGRAPHIC_2D_OFFSET {
            get {
                return GetResourceString("gpGeoTrans_GEOGRAPHIC_2D_OFFSET");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grid Name.
        /// </summary>
        public static string gpGeoTrans_GRIDNAME {
            get {
                return GetResourceString("gpGeoTrans_GRIDNAME");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High Accuracy Reference Network.
        /// </summary>
        public static string gpGeoTrans_HARN {
            get {
                return GetResourceString("gpGeoTrans_HARN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Longitude Rotation.
        /// </summary>
        public static string gpGeoTrans_LONGITUDE_ROTATION {
            get {
                return GetResourceString("gpGeoTrans_LONGITUDE_ROTATION");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Molodensky.
        /// </summary>
        public static string gpGeoTrans_MOLODENSKY {
            get {
                return GetResourceString("gpGeoTrans_MOLODENSKY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Molodensky Abridged.
        /// </summary>
        public static string gpGeoTrans_MOLODENSKY_ABRIDGED {
            get {
                return GetResourceString("gpGeoTrans_MOLODENSKY_ABRIDGED");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Molodensky Badekas.
        /// </summary>
        public static string gpGeoTrans_MOLODENSKY_BADEKAS {
            get {
                return GetResourceString("gpGeoTrans_MOLODENSKY_BADEKAS");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NADCON (United States only).
        /// </summary>
        public static string gpGeoTrans_NADCON {
            get {
                return GetResourceString("gpGeoTrans_NADCON");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NTv2.
        /// </summary>
        public static string gpGeoTrans_NTV2 {
            get {
                return GetResourceString("gpGeoTrans_NTV2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Null.
        /// </summary>
        public static string gpGeoTrans_NULL {
            get {
                return GetResourceString("gpGeoTrans_NULL");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position Vector.
        /// </summary>
        public static string gpGeoTrans_POSITION_VECTOR {
            get {
                return GetResourceString("gpGeoTrans_POSITION_VECTOR");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Difference.
        /// </summary>
        public static string gpGeoTrans_SCALE_DIFFERENCE {
            get {
                return GetResourceString("gpGeoTrans_SCALE_DIFFERENCE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit Change.
        /// </summary>
        public static string gpGeoTrans_UNIT_CHANGE {
            get {
                return GetResourceString("gpGeoTrans_UNIT_CHANGE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X Coordinate of Rotation Origin.
        /// </summary>
        public static string gpGeoTrans_X_COORDINATE_OF_ROTATION_ORIGIN {
            get {
                return GetResourceString("gpGeoTrans_X_COORDINATE_OF_ROTATION_ORIGIN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X-Axis Rotation.
        /// </summary>
        public static string gpGeoTrans_X_ROTATION {
            get {
                return GetResourceString("gpGeoTrans_X_ROTATION");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X-Axis Translation.
        /// </summary>
        public static string gpGeoTrans_X_TRANSLATION {
            get {
                return GetResourceString("gpGeoTrans_X_TRANSLATION");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y Coordinate of Rotation Origin.
        /// </summary>
        public static string gpGeoTrans_Y_COORDINATE_OF_ROTATION_ORIGIN {
            get {
                return GetResourceString("gpGeoTrans_Y_COORDINATE_OF_ROTATION_ORIGIN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y-Axis Rotation.
        /// </summary>
        public static string gpGeoTrans_Y_ROTATION {
            get {
                return GetResourceString("gpGeoTrans_Y_ROTATION");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y-Axis Translation.
        /// </summary>
        public static string gpGeoTrans_Y_TRANSLATION {
            get {
                return GetResourceString("gpGeoTrans_Y_TRANSLATION");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z Coordinate of Rotation Origin.
        /// </summary>
        public static string gpGeoTrans_Z_COORDINATE_OF_ROTATION_ORIGIN {
            get {
                return GetResourceString("gpGeoTrans_Z_COORDINATE_OF_ROTATION_ORIGIN");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-Axis Rotation.
        /// </summary>
        public static string gpGeoTrans_Z_ROTATION {
            get {
                return GetResourceString("gpGeoTrans_Z_ROTATION");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-Axis Translation.
        /// </summary>
        public static string gpGeoTrans_Z_TRANSLATION {
            get {
                return GetResourceString("gpGeoTrans_Z_TRANSLATION");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Latitude Shift.
        /// </summary>
        public static string gpGeoTrans_DLAT {
            get {
                return GetResourceString("gpGeoTrans_DLAT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Longitude Shift.
        /// </summary>
        public static string gpGeoTrans_DLON {
            get {
                return GetResourceString("gpGeoTrans_DLON");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Remap Table.
        /// </summary>
        public static string saLoadRemap {
            get {
                return GetResourceString("saLoadRemap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Remap Table.
        /// </summary>
        public static string saSaveRemap {
            get {
                return GetResourceString("saSaveRemap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify the output coordinate system options. Unprojected will output the data using the Geographic coordinate system. Same as Layer [n] will use the coordinate system of the selected input layer. A custom saved coordinate system can be selected by browsing to its (.prj) location.
        ///
        ///Right click on coordinate system to load, import, modify, or rename a coordinate system entry..
        /// </summary>
        public static string gpCoordSystemTooltip {
            get {
                return GetResourceString("gpCoordSystemTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        public static string common_Rename {
            get {
                return GetResourceString("common_Rename");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate System.
        /// </summary>
        public static string gpCoordinateSytem_WindowTitle {
            get {
                return GetResourceString("gpCoordinateSytem_WindowTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a new output field.
        /// </summary>
        public static string gpFieldMap_AddFieldTT {
            get {
                return GetResourceString("gpFieldMap_AddFieldTT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Source....
        /// </summary>
        public static string gpFieldMap_AddNewSource {
            get {
                return GetResourceString("gpFieldMap_AddNewSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select new source dataset.
        /// </summary>
        public static string gpFieldMap_AddNewSourceTT {
            get {
                return GetResourceString("gpFieldMap_AddNewSourceTT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Selected.
        /// </summary>
        public static string gpFieldMap_AddSelected {
            get {
                return GetResourceString("gpFieldMap_AddSelected");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add the fields selected to the selected output.
        /// </summary>
        public static string gpFieldMap_AddSelectedTT {
            get {
                return GetResourceString("gpFieldMap_AddSelectedTT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alias.
        /// </summary>
        public static string gpFieldMap_Alias {
            get {
                return GetResourceString("gpFieldMap_Alias");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fields.
        /// </summary>
        public static string gpFieldMap_Fields {
            get {
                return GetResourceString("gpFieldMap_Fields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join Delimiter.
        /// </summary>
        public static string gpFieldMap_JoinDelimiter {
            get {
                return GetResourceString("gpFieldMap_JoinDelimiter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge Rule.
        /// </summary>
        public static string gpFieldMap_MergeRule {
            get {
                return GetResourceString("gpFieldMap_MergeRule");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Field.
        /// </summary>
        public static string gpFieldMap_OutputFields {
            get {
                return GetResourceString("gpFieldMap_OutputFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string gpFieldMap_Properties {
            get {
                return GetResourceString("gpFieldMap_Properties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to show/hide more properties.
        /// </summary>
        public static string gpFieldMap_ShowHidePropsTT {
            get {
                return GetResourceString("gpFieldMap_ShowHidePropsTT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string gpFieldMap_Type {
            get {
                return GetResourceString("gpFieldMap_Type");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Fields.
        /// </summary>
        public static string gpFieldMap_SourceFields {
            get {
                return GetResourceString("gpFieldMap_SourceFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow NULL Values.
        /// </summary>
        public static string gpFieldMap_AllowNULLvalues {
            get {
                return GetResourceString("gpFieldMap_AllowNULLvalues");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Count.
        /// </summary>
        public static string gpFieldMap_Count {
            get {
                return GetResourceString("gpFieldMap_Count");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editable.
        /// </summary>
        public static string gpFieldMap_Editable {
            get {
                return GetResourceString("gpFieldMap_Editable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Name.
        /// </summary>
        public static string gpFieldMap_FieldName {
            get {
                return GetResourceString("gpFieldMap_FieldName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First.
        /// </summary>
        public static string gpFieldMap_First {
            get {
                return GetResourceString("gpFieldMap_First");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join.
        /// </summary>
        public static string gpFieldMap_Join {
            get {
                return GetResourceString("gpFieldMap_Join");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Concatenate.
        /// </summary>
        public static string gpFieldMap_Concatenate {
            get {
                return GetResourceString("gpFieldMap_Concatenate");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last.
        /// </summary>
        public static string gpFieldMap_Last {
            get {
                return GetResourceString("gpFieldMap_Last");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string gpFieldMap_Length {
            get {
                return GetResourceString("gpFieldMap_Length");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string gpFieldMap_Maximum {
            get {
                return GetResourceString("gpFieldMap_Maximum");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mean.
        /// </summary>
        public static string gpFieldMap_Mean {
            get {
                return GetResourceString("gpFieldMap_Mean");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Median.
        /// </summary>
        public static string gpFieldMap_Median {
            get {
                return GetResourceString("gpFieldMap_Median");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        public static string gpFieldMap_Minimum {
            get {
                return GetResourceString("gpFieldMap_Minimum");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mode.
        /// </summary>
        public static string gpFieldMap_Mode {
            get {
                return GetResourceString("gpFieldMap_Mode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Precision.
        /// </summary>
        public static string gpFieldMap_Precision {
            get {
                return GetResourceString("gpFieldMap_Precision");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range.
        /// </summary>
        public static string gpFieldMap_Range {
            get {
                return GetResourceString("gpFieldMap_Range");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required.
        /// </summary>
        public static string gpFieldMap_Required {
            get {
                return GetResourceString("gpFieldMap_Required");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale.
        /// </summary>
        public static string gpFieldMap_Scale {
            get {
                return GetResourceString("gpFieldMap_Scale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source.
        /// </summary>
        public static string gpFieldMap_Source {
            get {
                return GetResourceString("gpFieldMap_Source");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation.
        /// </summary>
        public static string gpFieldMap_StandardDeviation {
            get {
                return GetResourceString("gpFieldMap_StandardDeviation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sum.
        /// </summary>
        public static string gpFieldMap_Sum {
            get {
                return GetResourceString("gpFieldMap_Sum");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tables.
        /// </summary>
        public static string gpFieldMap_Tables {
            get {
                return GetResourceString("gpFieldMap_Tables");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End.
        /// </summary>
        public static string gpFieldMap_TextEnd {
            get {
                return GetResourceString("gpFieldMap_TextEnd");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High Resolution.
        /// </summary>
        public static string saReclass_ClassifyHighResolution {
            get {
                return GetResourceString("saReclass_ClassifyHighResolution");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create higher resolution classes using the histogram from the entire dataset instead of the sampled data.
        /// </summary>
        public static string saReclass_ClassifyHighResolutionToolTip {
            get {
                return GetResourceString("saReclass_ClassifyHighResolutionToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear all values.
        /// </summary>
        public static string saReclass_ClearToolTip {
            get {
                return GetResourceString("saReclass_ClearToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load from a file.
        /// </summary>
        public static string saReclass_LoadToolTip {
            get {
                return GetResourceString("saReclass_LoadToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse New Values.
        /// </summary>
        public static string saReclass_ReverseNewValues {
            get {
                return GetResourceString("saReclass_ReverseNewValues");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse the order of the new values.
        /// </summary>
        public static string saReclass_ReverseNewValuesToolTip {
            get {
                return GetResourceString("saReclass_ReverseNewValuesToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write to a file.
        /// </summary>
        public static string saReclass_SaveToolTip {
            get {
                return GetResourceString("saReclass_SaveToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unique Values.
        /// </summary>
        public static string saReclass_Unique {
            get {
                return GetResourceString("saReclass_Unique");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create a class for each unique input value.
        /// </summary>
        public static string saReclass_UniqueToolTip {
            get {
                return GetResourceString("saReclass_UniqueToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Layer.
        /// </summary>
        public static string saWOV_AddLayer {
            get {
                return GetResourceString("saWOV_AddLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Grid context menu.
        /// </summary>
        public static string saWOV_DataGridContextMenu {
            get {
                return GetResourceString("saWOV_DataGridContextMenu");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field:.
        /// </summary>
        public static string saWOV_FieldTextBox {
            get {
                return GetResourceString("saWOV_FieldTextBox");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show column options.
        /// </summary>
        public static string saWOV_OverlayListCol1ButtonToolTip {
            get {
                return GetResourceString("saWOV_OverlayListCol1ButtonToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input Rasters.
        /// </summary>
        public static string saWOV_OverlayListCol1Header {
            get {
                return GetResourceString("saWOV_OverlayListCol1Header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show column options.
        /// </summary>
        public static string saWOV_OverlayListCol1Text1 {
            get {
                return GetResourceString("saWOV_OverlayListCol1Text1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to select all/none.
        /// </summary>
        public static string saWOV_OverlayListCol1ToggleButtonToolTip {
            get {
                return GetResourceString("saWOV_OverlayListCol1ToggleButtonToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to change scales.
        /// </summary>
        public static string saWOV_OverlayListCol1ToolTip {
            get {
                return GetResourceString("saWOV_OverlayListCol1ToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show column options.
        /// </summary>
        public static string saWOV_OverlayListCol2ButtonToolTip {
            get {
                return GetResourceString("saWOV_OverlayListCol2ButtonToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weights.
        /// </summary>
        public static string saWOV_OverlayListCol2Header {
            get {
                return GetResourceString("saWOV_OverlayListCol2Header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a new weight.
        /// </summary>
        public static string saWOV_OverlayListCol2TextToolTip {
            get {
                return GetResourceString("saWOV_OverlayListCol2TextToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Old Values.
        /// </summary>
        public static string saWOV_RemapListCol1Header {
            get {
                return GetResourceString("saWOV_RemapListCol1Header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to change old values.
        /// </summary>
        public static string saWOV_RemapListCol1ToolTip {
            get {
                return GetResourceString("saWOV_RemapListCol1ToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Values.
        /// </summary>
        public static string saWOV_RemapListCol2Header {
            get {
                return GetResourceString("saWOV_RemapListCol2Header");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to change new values.
        /// </summary>
        public static string saWOV_RemapListCol2ToolTip {
            get {
                return GetResourceString("saWOV_RemapListCol2ToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remap Table.
        /// </summary>
        public static string saWOV_RemapTable {
            get {
                return GetResourceString("saWOV_RemapTable");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale.
        /// </summary>
        public static string saWOV_ScalesCol {
            get {
                return GetResourceString("saWOV_ScalesCol");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Totals.
        /// </summary>
        public static string saWOV_SumRow {
            get {
                return GetResourceString("saWOV_SumRow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Rasters.
        /// </summary>
        public static string saRC_AddRasters {
            get {
                return GetResourceString("saRC_AddRasters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        public static string saRC_Clear {
            get {
                return GetResourceString("saRC_Clear");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input Rasters.
        /// </summary>
        public static string saRC_InputRasters {
            get {
                return GetResourceString("saRC_InputRasters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use the Operators and Raster Values.
        /// </summary>
        public static string saRC_OperatorsToolTip {
            get {
                return GetResourceString("saRC_OperatorsToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Selected.
        /// </summary>
        public static string saWOV_AddSelected {
            get {
                return GetResourceString("saWOV_AddSelected");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select/Unselect.
        /// </summary>
        public static string saWOV_SelectUnselect {
            get {
                return GetResourceString("saWOV_SelectUnselect");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Value.
        /// </summary>
        public static string saReclass_ColEndHeader {
            get {
                return GetResourceString("saReclass_ColEndHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Value.
        /// </summary>
        public static string saReclass_ColNewHeader {
            get {
                return GetResourceString("saReclass_ColNewHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Value.
        /// </summary>
        public static string saReclass_ColStartHeader {
            get {
                return GetResourceString("saReclass_ColStartHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string saReclass_ColValueHeader {
            get {
                return GetResourceString("saReclass_ColValueHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar To specify additional settings, please click expansion arrow..
        /// </summary>
        public static string gaTable_WeightField {
            get {
                return GetResourceString("gaTable_WeightField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar To specify additional settings, please click expansion arrow..
        /// </summary>
        public static string gaTable_DataField {
            get {
                return GetResourceString("gaTable_DataField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar Enter or browse to a dataset..
        /// </summary>
        public static string gaTable_Dataset {
            get {
                return GetResourceString("gaTable_Dataset");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add Subfield.
        /// </summary>
        public static string geocAddSubfield {
            get {
                return GetResourceString("geocAddSubfield");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alias:.
        /// </summary>
        public static string geocAlias {
            get {
                return GetResourceString("geocAlias");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address Field Name Templates.
        /// </summary>
        public static string geocAliasNameLabel {
            get {
                return GetResourceString("geocAliasNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Selected Items.
        /// </summary>
        public static string geocDeleteSelectedItems {
            get {
                return GetResourceString("geocDeleteSelectedItems");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Subfield.
        /// </summary>
        public static string geocDeleteSubfield {
            get {
                return GetResourceString("geocDeleteSubfield");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update this information..
        /// </summary>
        public static string geocEditExpressionTT {
            get {
                return GetResourceString("geocEditExpressionTT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fallback Type:.
        /// </summary>
        public static string geocGeocodingFallbackOrderLabel {
            get {
                return GetResourceString("geocGeocodingFallbackOrderLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Map Builder - {0}.
        /// </summary>
        public static string geocFieldMap_Size {
            get {
                return GetResourceString("geocFieldMap_Size");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select input field or delimiter and move with buttons..
        /// </summary>
        public static string geocFieldNameLabel {
            get {
                return GetResourceString("geocFieldNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input fields:.
        /// </summary>
        public static string geocInputFields {
            get {
                return GetResourceString("geocInputFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Item Down.
        /// </summary>
        public static string geocMoveItemDown {
            get {
                return GetResourceString("geocMoveItemDown");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Item Up.
        /// </summary>
        public static string geocMoveItemUp {
            get {
                return GetResourceString("geocMoveItemUp");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Subfield.
        /// </summary>
        public static string geocMoveSubfield {
            get {
                return GetResourceString("geocMoveSubfield");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to Selected Subfield.
        /// </summary>
        public static string geocMoveToSelected {
            get {
                return GetResourceString("geocMoveToSelected");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to selected field.
        /// </summary>
        public static string geocMoveToSelectedField {
            get {
                return GetResourceString("geocMoveToSelectedField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple Field Approach With Discrete Subfields.
        /// </summary>
        public static string geocMultipleFieldLabel {
            get {
                return GetResourceString("geocMultipleFieldLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static string geocNameLabel {
            get {
                return GetResourceString("geocNameLabel");
            }
        }

        /// <summary>
        ///  Use Custom  to specify the order of results..
        /// </summary>
        public static string geocResultOrder_CustomTooltip {
            get {
                return GetResourceString("geocResultOrder_CustomTooltip");
            }
        }
        
        /// <summary>
        ///  Use Locator Order to return results according to the listed order of locators..
        /// </summary>
        public static string geocResultOrder_LocatorTooltip {
            get {
                return GetResourceString("geocResultOrder_LocatorTooltip");
            }
        }
        
        /// <summary>
        ///  Locator Order ({0} Locator) .
        /// </summary>
        public static string geocResultOrder_LocatorOrderHeader {
            get {
                return GetResourceString("geocResultOrder_LocatorOrderHeader");
            }
        }

        /// <summary>
        ///  Role and Score .
        /// </summary>
        public static string geocResultOrder_RoleHeader {
            get {
                return GetResourceString("geocResultOrder_RoleHeader");
            }
        }

        /// <summary>
        ///  Role and Score ({0} Locator).
        /// </summary>
        public static string geocResultOrder_RoleLocatorHeader {
            get {
                return GetResourceString("geocResultOrder_RoleLocatorHeader");
            }
        }

        /// <summary>
        /// Use Role and Score to return results according to their richness and score. Result order by Role(A-E) and Score..
        /// </summary>
        public static string geocResultOrder_RoleScoreTooltip {
            get {
                return GetResourceString("geocResultOrder_RoleScoreTooltip");
            }
        }

        /// <summary>
        ///  Select .
        /// </summary>
        public static string geocResultOrder_Select {
            get {
                return GetResourceString("geocResultOrder_Select");
            }
        }

        /// <summary>
        ///  Select Locator Order.
        /// </summary>
        public static string geocResultOrder_SelectLocatorOrder {
            get {
                return GetResourceString("geocResultOrder_SelectLocatorOrder");
            }
        }

        /// <summary>
        ///  Select Role and Score.
        /// </summary>
        public static string geocResultOrder_SelectRoleScoreOrder {
            get {
                return GetResourceString("geocResultOrder_SelectRoleScoreOrder");
            }
        }

        /// <summary>
        ///  Select Custom.
        /// </summary>
        public static string geocResultOrder_SelectCustomOrder {
            get {
                return GetResourceString("geocResultOrder_SelectCustomOrder");
            }
        }

        /// <summary>
        /// Use Select to change the result order By Locator Order or By Role And Score..
        /// </summary>
        public static string geocResultOrder_SelectTooltip {
            get {
                return GetResourceString("geocResultOrder_SelectTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Field Approach.
        /// </summary>
        public static string geocSingleFieldLabel {
            get {
                return GetResourceString("geocSingleFieldLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Addresses, Postal Codes, or Populated Places.
        /// </summary>
        public static string geocAddressesPostalCodesOrPopulatedPlacesLabel {
            get {
                return GetResourceString("geocAddressesPostalCodesOrPopulatedPlacesLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinates.
        /// </summary>
        public static string geocCoordinatesLabel {
            get {
                return GetResourceString("geocCoordinatesLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Points of Interest.
        /// </summary>
        public static string geocPlacesOfInterestLabel {
            get {
                return GetResourceString("geocPlacesOfInterestLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subfield:.
        /// </summary>
        public static string geocSubfield {
            get {
                return GetResourceString("geocSubfield");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type:.
        /// </summary>
        public static string geocType {
            get {
                return GetResourceString("geocType");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter a value for the selected item..
        /// </summary>
        public static string geocValueTextTT {
            get {
                return GetResourceString("geocValueTextTT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string gpFieldMap_TextStart {
            get {
                return GetResourceString("gpFieldMap_TextStart");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer: .
        /// </summary>
        public static string gpCellSize_layer_string {
            get {
                return GetResourceString("gpCellSize_layer_string");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X Field.
        /// </summary>
        public static string gaTable_XField {
            get {
                return GetResourceString("gaTable_XField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y Field.
        /// </summary>
        public static string gaTable_YField {
            get {
                return GetResourceString("gaTable_YField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date and Time.
        /// </summary>
        public static string gpDateAndTimeLabel {
            get {
                return GetResourceString("gpDateAndTimeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string gpDateLabel {
            get {
                return GetResourceString("gpDateLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string gpTimeLabel {
            get {
                return GetResourceString("gpTimeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date only.
        /// </summary>
        public static string gpDateOnlyLabel {
            get {
                return GetResourceString("gpDateOnlyLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time only.
        /// </summary>
        public static string gpTimeOnlyLabel {
            get {
                return GetResourceString("gpTimeOnlyLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust to UTC (hours):.
        /// </summary>
        public static string gpTimestampOffsetLabel {
            get {
                return GetResourceString("gpTimestampOffsetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current Map.
        /// </summary>
        public static string gpCoordSys_CurrentMap {
            get {
                return GetResourceString("gpCoordSys_CurrentMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generator:.
        /// </summary>
        public static string gpRandomGen_GeneratorLabel {
            get {
                return GetResourceString("gpRandomGen_GeneratorLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seed:.
        /// </summary>
        public static string gpRandomGen_SeedLabel {
            get {
                return GetResourceString("gpRandomGen_SeedLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Acres.
        /// </summary>
        public static string esriUnitsAcres {
            get {
                return GetResourceString("esriUnitsAcres");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ares.
        /// </summary>
        public static string esriUnitsAres {
            get {
                return GetResourceString("esriUnitsAres");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Centuries.
        /// </summary>
        public static string esriUnitsCenturies {
            get {
                return GetResourceString("esriUnitsCenturies");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Days.
        /// </summary>
        public static string esriUnitsDays {
            get {
                return GetResourceString("esriUnitsDays");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decades.
        /// </summary>
        public static string esriUnitsDecades {
            get {
                return GetResourceString("esriUnitsDecades");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hectares.
        /// </summary>
        public static string esriUnitsHectares {
            get {
                return GetResourceString("esriUnitsHectares");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hours.
        /// </summary>
        public static string esriUnitsHours {
            get {
                return GetResourceString("esriUnitsHours");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Milliseconds.
        /// </summary>
        public static string esriUnitsMilliseconds {
            get {
                return GetResourceString("esriUnitsMilliseconds");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minutes.
        /// </summary>
        public static string esriUnitsMinutes {
            get {
                return GetResourceString("esriUnitsMinutes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Months.
        /// </summary>
        public static string esriUnitsMonths {
            get {
                return GetResourceString("esriUnitsMonths");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seconds.
        /// </summary>
        public static string esriUnitsSeconds {
            get {
                return GetResourceString("esriUnitsSeconds");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Square Centimeters.
        /// </summary>
        public static string esriUnitsSquareCentimeters {
            get {
                return GetResourceString("esriUnitsSquareCentimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Square Decimeters.
        /// </summary>
        public static string esriUnitsSquareDecimeters {
            get {
                return GetResourceString("esriUnitsSquareDecimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Square Feet.
        /// </summary>
        public static string esriUnitsSquareFeet {
            get {
                return GetResourceString("esriUnitsSquareFeet");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Square Inches.
        /// </summary>
        public static string esriUnitsSquareInches {
            get {
                return GetResourceString("esriUnitsSquareInches");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Square Kilometers.
        /// </summary>
        public static string esriUnitsSquareKilometers {
            get {
                return GetResourceString("esriUnitsSquareKilometers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Square Meters.
        /// </summary>
        public static string esriUnitsSquareMeters {
            get {
                return GetResourceString("esriUnitsSquareMeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Square Miles.
        /// </summary>
        public static string esriUnitsSquareMiles {
            get {
                return GetResourceString("esriUnitsSquareMiles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Square Millimeters.
        /// </summary>
        public static string esriUnitsSquareMillimeters {
            get {
                return GetResourceString("esriUnitsSquareMillimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Square Yards.
        /// </summary>
        public static string esriUnitsSquareYards {
            get {
                return GetResourceString("esriUnitsSquareYards");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weeks.
        /// </summary>
        public static string esriUnitsWeeks {
            get {
                return GetResourceString("esriUnitsWeeks");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Years.
        /// </summary>
        public static string esriUnitsYears {
            get {
                return GetResourceString("esriUnitsYears");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolation Method.
        /// </summary>
        public static string saInterpolation_Method {
            get {
                return GetResourceString("saInterpolation_Method");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement Error Field in Inverse Distance Weighted Interpolation.
        /// </summary>
        public static string gaTable_MeasurementErrorField {
            get {
                return GetResourceString("gaTable_MeasurementErrorField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ACM599.
        /// </summary>
        public static string gpRandomGenerator_ACM599 {
            get {
                return GetResourceString("gpRandomGenerator_ACM599");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mersenne Twister.
        /// </summary>
        public static string gpRandomGenerator_MERSENNE_TWISTER {
            get {
                return GetResourceString("gpRandomGenerator_MERSENNE_TWISTER");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard C.
        /// </summary>
        public static string gpRandomGenerator_STANDARD_C {
            get {
                return GetResourceString("gpRandomGenerator_STANDARD_C");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LERC.
        /// </summary>
        public static string rasterCompressionTypeLERC {
            get {
                return GetResourceString("rasterCompressionTypeLERC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramid Max Error.
        /// </summary>
        public static string rasterEnvPyramids_Max_Error {
            get {
                return GetResourceString("rasterEnvPyramids_Max_Error");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alias.
        /// </summary>
        public static string gpFieldAlias {
            get {
                return GetResourceString("gpFieldAlias");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Names.
        /// </summary>
        public static string gpFieldName {
            get {
                return GetResourceString("gpFieldName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore Original Order.
        /// </summary>
        public static string gpFieldOriginalOrder {
            get {
                return GetResourceString("gpFieldOriginalOrder");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort Ascending.
        /// </summary>
        public static string gpFieldSortAscending {
            get {
                return GetResourceString("gpFieldSortAscending");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort Descending.
        /// </summary>
        public static string gpFieldSortDecending {
            get {
                return GetResourceString("gpFieldSortDecending");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Field Alias.
        /// </summary>
        public static string gpFieldShowAlias {
            get {
                return GetResourceString("gpFieldShowAlias");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Field Names.
        /// </summary>
        public static string gpFieldShowNames {
            get {
                return GetResourceString("gpFieldShowNames");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar Edit Set of Features..
        /// </summary>
        public static string FeatureSetEdit {
            get {
                return GetResourceString("FeatureSetEdit");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LineString Feature Set.
        /// </summary>
        public static string gpFeatureSetLines {
            get {
                return GetResourceString("gpFeatureSetLines");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find and Add MultiPatch.
        /// </summary>
        public static string gpFeatureSetMultiPatch {
            get {
                return GetResourceString("gpFeatureSetMultiPatch");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find and Add Points.
        /// </summary>
        public static string gpFeatureSetPoints {
            get {
                return GetResourceString("gpFeatureSetPoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygon Feature Set.
        /// </summary>
        public static string gpFeatureSetPolygons {
            get {
                return GetResourceString("gpFeatureSetPolygons");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click the pencil to view and edit the features..
        /// </summary>
        public static string gpFeatureSetEditTip {
            get {
                return GetResourceString("gpFeatureSetEditTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Set of Features.
        /// </summary>
        public static string gpPencilButtonToolTip {
            get {
                return GetResourceString("gpPencilButtonToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected features: {0:d}.
        /// </summary>
        public static string gpDataset_SelectionCount {
            get {
                return GetResourceString("gpDataset_SelectionCount");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Using Selected Features ({0}).
        /// </summary>
        public static string InputHasSelection {
            get {
                return GetResourceString("InputHasSelection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Using Filtered Features.
        /// </summary>
        public static string InputHasFilter {
            get {
                return GetResourceString("InputHasFilter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string saWOV_EvalScale_From {
            get {
                return GetResourceString("saWOV_EvalScale_From");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string saWOV_EvalScale_To {
            get {
                return GetResourceString("saWOV_EvalScale_To");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The "Edit Set of Features" dialog box is where you adjust the features added ("Browse" or "Pencil" buttons)..
        /// </summary>
        public static string gpFeatureSetHelpToolTip {
            get {
                return GetResourceString("gpFeatureSetHelpToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string CancelButtonText {
            get {
                return GetResourceString("CancelButtonText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OkButtonText {
            get {
                return GetResourceString("OkButtonText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create.
        /// </summary>
        public static string gpFS_Create {
            get {
                return GetResourceString("gpFS_Create");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add a new output field.
        /// </summary>
        public static string gpFieldMap_NewField {
            get {
                return GetResourceString("gpFieldMap_NewField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar To new table....
        /// </summary>
        public static string gpRecordSetCreateTable {
            get {
                return GetResourceString("gpRecordSetCreateTable");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar Reclassify only works on numerical data. The selected field, {0}, is a non-numerical field and cannot be classified..
        /// </summary>
        public static string saReclass_CannotClassifyStrField {
            get {
                return GetResourceString("saReclass_CannotClassifyStrField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar Too many unique values. Reclassify only supports 65,500 unique values..
        /// </summary>
        public static string saReclass_TooManyUniq {
            get {
                return GetResourceString("saReclass_TooManyUniq");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use a 3D Sector Search Neighborhood.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR_DODECAHEDRON {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR_DODECAHEDRON");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a 3D Sector Search Neighborhood.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR_ICOSAHEDRON {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR_ICOSAHEDRON");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a Standard 3D Circular Search Neighborhood.
        /// </summary>
        public static string gaSearchNeighborhood_STANDARD3D {
            get {
                return GetResourceString("gaSearchNeighborhood_STANDARD3D");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a 3D Sector Search Neighborhood.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR_CUBE {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR_CUBE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a 3D Sector Search Neighborhood.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR_OCTAHEDRON {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR_OCTAHEDRON");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a 3D Sector Search Neighborhood.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR_SPHERE {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR_SPHERE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a 3D Sector Search Neighborhood.
        /// </summary>
        public static string gaSearchNeighborhood_SECTOR_TETRAHEDRON {
            get {
                return GetResourceString("gaSearchNeighborhood_SECTOR_TETRAHEDRON");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designators.
        /// </summary>
        public static string Designators {
            get {
                return GetResourceString("Designators");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locale.
        /// </summary>
        public static string Locale {
            get {
                return GetResourceString("Locale");
            }
        }
        
        /// <summary>
        ///   Looks up the localized AM time format.
        /// </summary>
        public static string TimeFormat_AM {
            get {
                return GetResourceString("TimeFormat_AM");
            }
        }

        /// <summary>
        ///   Looks up the localized PM time format.
        /// </summary>
        public static string TimeFormat_PM {
            get {
                return GetResourceString("TimeFormat_PM");
            }
        }
        
        /// <summary>
        ///   Looks up the localized date format.
        /// </summary>
        public static string DateFormat {
            get {
                return GetResourceString("DateFormat");
            }
        }
        
        /// <summary>
        ///   Looks up the localized set format.
        /// </summary>
        public static string SetFormat {
            get {
                return GetResourceString("SetFormat");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drag and drop values into the table, insert anywhere..
        /// </summary>
        public static string gp_ValueTableDragDrop {
            get {
                return GetResourceString("gp_ValueTableDragDrop");
            }
        }
        
        /// <summary>
        ///  Field Type.
        /// </summary>
        public static string saWOV_FieldTypeCaption {
            get {
                return GetResourceString("saWOV_FieldTypeCaption");
            }
        }
        
        /// <summary>
        /// Field is not an integer.
        /// </summary>
        public static string saWOV_FieldTypeWarning {
            get {
                return GetResourceString("saWOV_FieldTypeWarning");
            }
        }
        
        /// <summary>
        ///  Remove All.
        /// </summary>
        public static string common_RemoveAll {
            get {
                return GetResourceString("common_RemoveAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        public static string saFactor_TABLE_NAME {
            get {
                return GetResourceString("saFactor_TABLE_NAME");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please turn on a map view..
        /// </summary>
        public static string ActiveMapRequired {
            get {
                return GetResourceString("ActiveMapRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add another.
        /// </summary>
        public static string AddFields_addAnother {
            get {
                return GetResourceString("AddFields_addAnother");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Role.
        /// </summary>
        public static string geocDomainFilterRole {
            get {
                return GetResourceString("geocDomainFilterRole");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Binary Large Object.
        /// </summary>
        public static string fieldMap_Blob {
            get {
                return GetResourceString("fieldMap_Blob");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double.
        /// </summary>
        public static string fieldMap_Double {
            get {
                return GetResourceString("fieldMap_Double");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single.
        /// </summary>
        public static string fieldMap_Float {
            get {
                return GetResourceString("fieldMap_Float");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global ID.
        /// </summary>
        public static string fieldMap_GlobalID {
            get {
                return GetResourceString("fieldMap_GlobalID");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GUID.
        /// </summary>
        public static string fieldMap_Guid {
            get {
                return GetResourceString("fieldMap_Guid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Long Integer.
        /// </summary>
        public static string fieldMap_LongInteger {
            get {
                return GetResourceString("fieldMap_LongInteger");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Big Integer.
        /// </summary>
        public static string fieldMap_BigInteger {
            get {
                return GetResourceString("fieldMap_BigInteger");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object ID.
        /// </summary>
        public static string fieldMap_ObjectID {
            get {
                return GetResourceString("fieldMap_ObjectID");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster.
        /// </summary>
        public static string fieldMap_Raster {
            get {
                return GetResourceString("fieldMap_Raster");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry.
        /// </summary>
        public static string fieldMap_Shape {
            get {
                return GetResourceString("fieldMap_Shape");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short Integer.
        /// </summary>
        public static string fieldMap_ShortInteger {
            get {
                return GetResourceString("fieldMap_ShortInteger");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string fieldMap_Text {
            get {
                return GetResourceString("fieldMap_Text");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XML.
        /// </summary>
        public static string fieldMap_XML {
            get {
                return GetResourceString("fieldMap_XML");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar To write the new values to file check this box..
        /// </summary>
        public static string saWOV_ReverseScaleValuesTip {
            get {
                return GetResourceString("saWOV_ReverseScaleValuesTip");
            }
        }
        
        /// <summary>
        /// Error.
        /// </summary>
        public static string saWOV_ErrorTitle {
            get {
                return GetResourceString("saWOV_ErrorTitle");
            }
        }

        /// <summary>
        /// There were problems loading one or more inputs..
        /// </summary>
        public static string saWOV_LayerItemsError {
            get {
                return GetResourceString("saWOV_LayerItemsError");
            }
        }
        
        /// <summary>
        /// Loading scale table.
        /// </summary>
        public static string saWOV_LoadingTable {
            get {
                return GetResourceString("saWOV_LoadingTable");
            }
        }

        /// <summary>
        ///  Scale table file format not valid. Use File->Open to load..
        /// </summary>
        public static string saWOV_LoadTableError {
            get {
                return GetResourceString("saWOV_LoadTableError");
            }
        }
        
        /// <summary>
        ///  Open a scale table.
        /// </summary>
        public static string saWOV_LoadTablePrompt {
            get {
                return GetResourceString("saWOV_LoadTablePrompt");
            }
        }
        
        /// <summary>
        /// Import.
        /// </summary>
        public static string saWOV_LoadTableTip {
            get {
                return GetResourceString("saWOV_LoadTableTip");
            }
        }
        
        /// <summary>
        /// Save scale table.
        /// </summary>
        public static string saWOV_SaveTablePrompt {
            get {
                return GetResourceString("saWOV_SaveTablePrompt");
            }
        }

        /// <summary>
        /// Save a copy of the current scale table file.
        /// </summary>
        public static string saWOV_SaveTableTip {
            get {
                return GetResourceString("saWOV_SaveTableTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to    Not an integer raster!.
        /// </summary>
        public static string saWOV_NotIntRaster {
            get {
                return GetResourceString("saWOV_NotIntRaster");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string saWOV_WarningTitle {
            get {
                return GetResourceString("saWOV_WarningTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Histogram calculation batch cancel was successful..
        /// </summary>
        public static string saReclass_OnCancelMessage {
            get {
                return GetResourceString("saReclass_OnCancelMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are 65530 or more unique values for the specified field..
        /// </summary>
        public static string saReclass_OnUniqueValuesMessage {
            get {
                return GetResourceString("saReclass_OnUniqueValuesMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating higher resolution histogram....
        /// </summary>
        public static string saReclass_CreatingHighResolutionHistogram {
            get {
                return GetResourceString("saReclass_CreatingHighResolutionHistogram");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create classes.
        /// </summary>
        public static string saReclass_Classify {
            get {
                return GetResourceString("saReclass_Classify");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create classes using the dataset histogram.
        /// </summary>
        public static string saReclass_ClassifyDataset {
            get {
                return GetResourceString("saReclass_ClassifyDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create quantile classes of values using the dataset histogram..
        /// </summary>
        public static string saReclass_ClassifyDatasetHistogramToolTip {
            get {
                return GetResourceString("saReclass_ClassifyDatasetHistogramToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create classes by determining the new values of the output from the histogram..
        /// </summary>
        public static string saReclass_ClassifyTooltip {
            get {
                return GetResourceString("saReclass_ClassifyTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating dataset histogram....
        /// </summary>
        public static string saReclass_CreatingDatasetHistogram {
            get {
                return GetResourceString("saReclass_CreatingDatasetHistogram");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Single Field Approach With Discrete Country Field.
        /// </summary>
        public static string geocSinglePlusCountryFieldLabel {
            get {
                return GetResourceString("geocSinglePlusCountryFieldLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar JPEG PNG.
        /// </summary>
        public static string rasterCompressionTypeJPEGPNG {
            get {
                return GetResourceString("rasterCompressionTypeJPEGPNG");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar US Acres.
        /// </summary>
        public static string esriUnitsAcresUS {
            get {
                return GetResourceString("esriUnitsAcresUS");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar Survey Feet.
        /// </summary>
        public static string esriUnitsIntFeet {
            get {
                return GetResourceString("esriUnitsIntFeet");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar Survey Inches.
        /// </summary>
        public static string esriUnitsIntInches {
            get {
                return GetResourceString("esriUnitsIntInches");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar Survey Miles.
        /// </summary>
        public static string esriUnitsIntMiles {
            get {
                return GetResourceString("esriUnitsIntMiles");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar Nautical Miles (US).
        /// </summary>
        public static string esriUnitsIntNauticalMiles {
            get {
                return GetResourceString("esriUnitsIntNauticalMiles");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar Survey Yards.
        /// </summary>
        public static string esriUnitsIntYards {
            get {
                return GetResourceString("esriUnitsIntYards");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar US Square Feet.
        /// </summary>
        public static string esriUnitsSquareFeetUS {
            get {
                return GetResourceString("esriUnitsSquareFeetUS");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar US Square Inches.
        /// </summary>
        public static string esriUnitsSquareInchesUS {
            get {
                return GetResourceString("esriUnitsSquareInchesUS");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar US Square Miles.
        /// </summary>
        public static string esriUnitsSquareMilesUS {
            get {
                return GetResourceString("esriUnitsSquareMilesUS");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar US Square Yards.
        /// </summary>
        public static string esriUnitsSquareYardsUS {
            get {
                return GetResourceString("esriUnitsSquareYardsUS");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overwrite existing.
        /// </summary>
        public static string gpService_outFS_overwriteExisting {
            get {
                return GetResourceString("gpService_outFS_overwriteExisting");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New hosted feature service on exception.
        /// </summary>
        public static string gpService_outFS_newHFSOnFail {
            get {
                return GetResourceString("gpService_outFS_newHFSOnFail");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Browse for output hosted feature service.
        /// </summary>
        public static string gpService_outFS_browseHFS {
            get {
                return GetResourceString("gpService_outFS_browseHFS");
            }
        }

        /// <summary>
        ///  Bottom.
        /// </summary>
        public static string gpExtent_Bottom {
            get {
                return GetResourceString("gpExtent_Bottom");
            }
        }

        /// <summary>
        ///  Browse .
        /// </summary>
        public static string gpExtent_Browse {
            get {
                return GetResourceString("gpExtent_Browse");
            }
        }
        
        /// <summary>
        ///  Current map display extent.
        /// </summary>
        public static string gpExtent_CurrentDisplayExtent {
            get {
                return GetResourceString("gpExtent_CurrentDisplayExtent");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extent of a layer.
        /// </summary>
        public static string gpExtent_ExtentOfALayer {
            get {
                return GetResourceString("gpExtent_ExtentOfALayer");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extent of data in all layers.
        /// </summary>
        public static string gpExtent_ExtentOfDataInAllLayers {
            get {
                return GetResourceString("gpExtent_ExtentOfDataInAllLayers");
            }
        }

        /// <summary>
        ///   Looks up the localized label for the source an extent is taken from.
        /// </summary>
        public static string gpExtent_GetExtentFrom {
            get {
                return GetResourceString("gpExtent_GetExtentFrom");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Intersection of inputs.
        /// </summary>
        public static string gpExtent_IntersectionOfInputs {
            get {
                return GetResourceString("gpExtent_IntersectionOfInputs");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Left.
        /// </summary>
        public static string gpExtent_Left {
            get {
                return GetResourceString("gpExtent_Left");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        public static string gpExtent_Right {
            get {
                return GetResourceString("gpExtent_Right");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected extent.
        /// </summary>
        public static string gpExtent_SelectedExtent {
            get {
                return GetResourceString("gpExtent_SelectedExtent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specified coordinates.
        /// </summary>
        public static string gpExtent_SpecifiedCoordinates {
            get {
                return GetResourceString("gpExtent_SpecifiedCoordinates");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top.
        /// </summary>
        public static string gpExtent_Top {
            get {
                return GetResourceString("gpExtent_Top");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Union of inputs.
        /// </summary>
        public static string gpExtent_UnionOfInputs {
            get {
                return GetResourceString("gpExtent_UnionOfInputs");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X and Y.
        /// </summary>
        public static string gpExtent_XandY {
            get {
                return GetResourceString("gpExtent_XandY");
            }
        }

        /// <summary>
        ///   Looks up the localized label for the Z part of an extent.
        /// </summary>
        public static string gpExtent_Z {
            get {
                return GetResourceString("gpExtent_Z");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add fields to the list..
        /// </summary>
        public static string gpText_AddManyFields {
            get {
                return GetResourceString("gpText_AddManyFields");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Field list settings.
        /// </summary>
        public static string gp_FieldListSettings {
            get {
                return GetResourceString("gp_FieldListSettings");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to If checked any existing feature service of same name will be overwritten..
        /// </summary>
        public static string gpService_outFS_overwriteExisting_tooltip {
            get {
                return GetResourceString("gpService_outFS_overwriteExisting_tooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type a service name....
        /// </summary>
        public static string gpService_outFS_watermark {
            get {
                return GetResourceString("gpService_outFS_watermark");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type a service name. Alternatively, browse and select .IFS to append records..
        /// </summary>
        public static string gpService_outFS_hoverToolTip {
            get {
                return GetResourceString("gpService_outFS_hoverToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extent.
        /// </summary>
        public static string gpExtentCombobox {
            get {
                return GetResourceString("gpExtentCombobox");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string ApplyButtonText {
            get {
                return GetResourceString("ApplyButtonText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cold Spot 99%.
        /// </summary>
        public static string ssCold99 {
            get {
                return GetResourceString("ssCold99");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cold Spot 95%.
        /// </summary>
        public static string ssCold95 {
            get {
                return GetResourceString("ssCold95");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cold Spot 90%.
        /// </summary>
        public static string ssCold90 {
            get {
                return GetResourceString("ssCold90");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Significant.
        /// </summary>
        public static string ssNoSig {
            get {
                return GetResourceString("ssNoSig");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hot Spot 99%.
        /// </summary>
        public static string ssHot99 {
            get {
                return GetResourceString("ssHot99");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hot Spot 95%.
        /// </summary>
        public static string ssHot95 {
            get {
                return GetResourceString("ssHot95");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hot Spot 90%.
        /// </summary>
        public static string ssHot90 {
            get {
                return GetResourceString("ssHot90");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string ssExport {
            get {
                return GetResourceString("ssExport");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string InfoButtonText {
            get {
                return GetResourceString("InfoButtonText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string RefreshButton {
            get {
                return GetResourceString("RefreshButton");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string Automation_ComboBoxItem_Value {
            get {
                return GetResourceString("Automation_ComboBoxItem_Value");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DM.
        /// </summary>
        public static string gp_dateformat_DM {
            get {
                return GetResourceString("gp_dateformat_DM");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DYN.
        /// </summary>
        public static string gp_dateformat_DYN {
            get {
                return GetResourceString("gp_dateformat_DYN");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to MN.
        /// </summary>
        public static string gp_dateformat_MN {
            get {
                return GetResourceString("gp_dateformat_MN");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to WMN.M.
        /// </summary>
        public static string gp_dateformat_WMN_M {
            get {
                return GetResourceString("gp_dateformat_WMN_M");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to WMN.S.
        /// </summary>
        public static string gp_dateformat_WMN_S {
            get {
                return GetResourceString("gp_dateformat_WMN_S");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to WN.
        /// </summary>
        public static string gp_dateformat_WN {
            get {
                return GetResourceString("gp_dateformat_WN");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to WYN.
        /// </summary>
        public static string gp_dateformat_WYN {
            get {
                return GetResourceString("gp_dateformat_WYN");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to WYN.M.
        /// </summary>
        public static string gp_dateformat_WYN_M {
            get {
                return GetResourceString("gp_dateformat_WYN_M");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to YN.
        /// </summary>
        public static string gp_dateformat_YN {
            get {
                return GetResourceString("gp_dateformat_YN");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is the abbreviated day of the month.
        /// </summary>
        public static string gp_dateformat_DayAbbreviatedName {
            get {
                return GetResourceString("gp_dateformat_DayAbbreviatedName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is the full day of the month.
        /// </summary>
        public static string gp_dateformat_DayFullName {
            get {
                return GetResourceString("gp_dateformat_DayFullName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is the abbreviated month.
        /// </summary>
        public static string gp_dateformat_MonthAbbreviatedName {
            get {
                return GetResourceString("gp_dateformat_MonthAbbreviatedName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to is the full month name.
        /// </summary>
        public static string gp_dateformat_MonthFullName {
            get {
                return GetResourceString("gp_dateformat_MonthFullName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Geographic Transformations.
        /// </summary>
        public static string gpTransformation_WindowTitle {
            get {
                return GetResourceString("gpTransformation_WindowTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Perform desired transformation, method, grid or datum..
        /// </summary>
        public static string gpTransformation_tip {
            get {
                return GetResourceString("gpTransformation_tip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string gpSearch {
            get {
                return GetResourceString("gpSearch");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EGM84.
        /// </summary>
        public static string gpVT_EGM84 {
            get {
                return GetResourceString("gpVT_EGM84");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EGM84 (Natural Spline).
        /// </summary>
        public static string gpVT_EGM84_Natural_Spline {
            get {
                return GetResourceString("gpVT_EGM84_Natural_Spline");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EGM96.
        /// </summary>
        public static string gpVT_EGM96 {
            get {
                return GetResourceString("gpVT_EGM96");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EGM96 (Natural Spline).
        /// </summary>
        public static string gpVT_EGM96_Natural_Spline {
            get {
                return GetResourceString("gpVT_EGM96_Natural_Spline");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to GEOID.
        /// </summary>
        public static string gpVT_GEOID {
            get {
                return GetResourceString("gpVT_GEOID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Height Depth Reversal.
        /// </summary>
        public static string gpVT_Height_Depth_Reversal {
            get {
                return GetResourceString("gpVT_Height_Depth_Reversal");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Null.
        /// </summary>
        public static string gpVT_Null {
            get {
                return GetResourceString("gpVT_Null");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unit Change.
        /// </summary>
        public static string gpVT_Unit_Change {
            get {
                return GetResourceString("gpVT_Unit_Change");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VDatum.
        /// </summary>
        public static string gpVT_VDATUM {
            get {
                return GetResourceString("gpVT_VDATUM");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VERTCON (United States only).
        /// </summary>
        public static string gpVT_VERTCON {
            get {
                return GetResourceString("gpVT_VERTCON");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VERTCON (United States only).
        /// </summary>
        public static string gpVT_VERTCON3 {
            get {
                return GetResourceString("gpVT_VERTCON3");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vertical Offset.
        /// </summary>
        public static string gpVT_Vertical_Offset {
            get {
                return GetResourceString("gpVT_Vertical_Offset");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vertical Offset and Slope.
        /// </summary>
        public static string gpVT_Vertical_Offset_and_Slope {
            get {
                return GetResourceString("gpVT_Vertical_Offset_and_Slope");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vertical Offset with Grid.
        /// </summary>
        public static string gpVT_Vertical_Offset_with_Grid {
            get {
                return GetResourceString("gpVT_Vertical_Offset_with_Grid");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar Zero Tide to Mean Tide (EVRF2019)..
        /// </summary>
        public static string gpVT_Zero_Tide_to_Mean_Tide_EVRF2019 {
            get {
                return GetResourceString("gpVT_Zero_Tide_to_Mean_Tide_EVRF2019");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Grid Name.
        /// </summary>
        public static string gpVT_Dataset {
            get {
                return GetResourceString("gpVT_Dataset");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Separation.
        /// </summary>
        public static string gpVT_Vertical_Offset_param {
            get {
                return GetResourceString("gpVT_Vertical_Offset_param");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to East Inclination.
        /// </summary>
        public static string gpVT_Inclination_East {
            get {
                return GetResourceString("gpVT_Inclination_East");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to North Inclination.
        /// </summary>
        public static string gpVT_Inclination_North {
            get {
                return GetResourceString("gpVT_Inclination_North");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Latitude of Evaluation.
        /// </summary>
        public static string gpVT_Latitude_Of_Evaluation {
            get {
                return GetResourceString("gpVT_Latitude_Of_Evaluation");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Longitude of Evaluation.
        /// </summary>
        public static string gpVT_Longitude_Of_Evaluation {
            get {
                return GetResourceString("gpVT_Longitude_Of_Evaluation");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Interpolation Type.
        /// </summary>
        public static string gpVT_Interpolation_Type {
            get {
                return GetResourceString("gpVT_Interpolation_Type");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bilinear.
        /// </summary>
        public static string gaVT_INTERP_Bilinear {
            get {
                return GetResourceString("gaVT_INTERP_Bilinear");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bilinear (Natural Spine).
        /// </summary>
        public static string gaVT_INTERP_NaturalSpline {
            get {
                return GetResourceString("gaVT_INTERP_NaturalSpline");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Biquadratic.
        /// </summary>
        public static string gaVT_INTERP_Biquadratic {
            get {
                return GetResourceString("gaVT_INTERP_Biquadratic");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Biquadratic (Geocon).
        /// </summary>
        public static string gaVT_INTERP_BiquadraticGeocon {
            get {
                return GetResourceString("gaVT_INTERP_BiquadraticGeocon");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bicubic.
        /// </summary>
        public static string gaVT_INTERP_Bicubic {
            get {
                return GetResourceString("gaVT_INTERP_Bicubic");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bicubic (Hermite Spline).
        /// </summary>
        public static string gaVT_INTERP_BicubicHermiteSpline {
            get {
                return GetResourceString("gaVT_INTERP_BicubicHermiteSpline");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bicubic (Natural Spline) - 4x4.
        /// </summary>
        public static string gaVT_INTERP_Bicubic_Natural_Spline_4x4 {
            get {
                return GetResourceString("gaVT_INTERP_Bicubic_Natural_Spline_4x4");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bicubic (Natural Spline) - 6x6.
        /// </summary>
        public static string gaVT_INTERP_Bicubic_Natural_Spline_6x6 {
            get {
                return GetResourceString("gaVT_INTERP_Bicubic_Natural_Spline_6x6");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Click for more info..
        /// </summary>
        public static string gpDataset_ClickForMore {
            get {
                return GetResourceString("gpDataset_ClickForMore");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Refresh availability..
        /// </summary>
        public static string gpDataset_RefreshTT {
            get {
                return GetResourceString("gpDataset_RefreshTT");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Filtered features: {0}.
        /// </summary>
        public static string gpDataset_FilterCount {
            get {
                return GetResourceString("gpDataset_FilterCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Highlighted features: {0}.
        /// </summary>
        public static string gpDataset_HighlighteCount {
            get {
                return GetResourceString("gpDataset_HighlighteCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Field Properties.
        /// </summary>
        public static string gpFieldMap_FieldProperties {
            get {
                return GetResourceString("gpFieldMap_FieldProperties");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit Field Properties.
        /// </summary>
        public static string gpFieldMap_EditFieldProperties {
            get {
                return GetResourceString("gpFieldMap_EditFieldProperties");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Load field properties from a Templates and Properties file (.rtp.xml)..
        /// </summary>
        public static string gpFieldMap_Load {
            get {
                return GetResourceString("gpFieldMap_Load");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset All Fields.
        /// </summary>
        public static string gpFieldMap_ResetAllFields {
            get {
                return GetResourceString("gpFieldMap_ResetAllFields");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fields.
        /// </summary>
        public static string gpFieldMap_FieldsHeader {
            get {
                return GetResourceString("gpFieldMap_FieldsHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string gpFieldMap_FieldsPropertiesHeader {
            get {
                return GetResourceString("gpFieldMap_FieldsPropertiesHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Files.
        /// </summary>
        public static string gpFieldMap_FieldsTableHeader {
            get {
                return GetResourceString("gpFieldMap_FieldsTableHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Actions.
        /// </summary>
        public static string gpFieldMap_FieldsActionHeader {
            get {
                return GetResourceString("gpFieldMap_FieldsActionHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to       Selected: {0}.
        /// </summary>
        public static string gpFieldMap_FieldsSelected {
            get {
                return GetResourceString("gpFieldMap_FieldsSelected");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the fields for the output table..
        /// </summary>
        public static string gpFieldMap_FieldsTableHeaderInfo {
            get {
                return GetResourceString("gpFieldMap_FieldsTableHeaderInfo");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Customize properties for selected fields..
        /// </summary>
        public static string gpFieldMap_FieldsPropertiesHeaderInfo {
            get {
                return GetResourceString("gpFieldMap_FieldsPropertiesHeaderInfo");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add files to the table..
        /// </summary>
        public static string gpFieldMap_TableHeaderInfo {
            get {
                return GetResourceString("gpFieldMap_TableHeaderInfo");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specify actions for selected fields..
        /// </summary>
        public static string gpFieldMap_ActionHeaderInfo {
            get {
                return GetResourceString("gpFieldMap_ActionHeaderInfo");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delimited by.
        /// </summary>
        public static string gpFieldMap_delimiter {
            get {
                return GetResourceString("gpFieldMap_delimiter");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string gpFieldMap_Close {
            get {
                return GetResourceString("gpFieldMap_Close");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Files.
        /// </summary>
        public static string gpFieldMap_Table {
            get {
                return GetResourceString("gpFieldMap_Table");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to1. Select Fields.
        /// </summary>
        public static string gpFieldMap_SelectFields {
            get {
                return GetResourceString("gpFieldMap_SelectFields");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Click a field to edit its properties in the second panel..
        /// </summary>
        public static string gpFieldMap_SelectFields_info {
            get {
                return GetResourceString("gpFieldMap_SelectFields_info");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 3. Specify Actions.
        /// </summary>
        public static string gpFieldMap_SelectActions {
            get {
                return GetResourceString("gpFieldMap_SelectActions");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specify actions for selected fields..
        /// </summary>
        public static string gpFieldMap_SelectActions_info {
            get {
                return GetResourceString("gpFieldMap_SelectActions_info");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move To Top.
        /// </summary>
        public static string gpFieldMap_MoveToTop {
            get {
                return GetResourceString("gpFieldMap_MoveToTop");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move To Bottom.
        /// </summary>
        public static string gpFieldMap_MoveToBottom {
            get {
                return GetResourceString("gpFieldMap_MoveToBottom");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to First Value.
        /// </summary>
        public static string gpFieldMap_Action_First {
            get {
                return GetResourceString("gpFieldMap_Action_First");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last Value.
        /// </summary>
        public static string gpFieldMap_Action_Last {
            get {
                return GetResourceString("gpFieldMap_Action_Last");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Concatenate Values.
        /// </summary>
        public static string gpFieldMap_Action_Concatenate {
            get {
                return GetResourceString("gpFieldMap_Action_Concatenate");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sum Of Values.
        /// </summary>
        public static string gpFieldMap_Action_Sum {
            get {
                return GetResourceString("gpFieldMap_Action_Sum");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mean Of Values.
        /// </summary>
        public static string gpFieldMap_Action_Mean {
            get {
                return GetResourceString("gpFieldMap_Action_Mean");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Median Of Values.
        /// </summary>
        public static string gpFieldMap_Action_Median {
            get {
                return GetResourceString("gpFieldMap_Action_Median");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mode Of Values.
        /// </summary>
        public static string gpFieldMap_Action_Mode {
            get {
                return GetResourceString("gpFieldMap_Action_Mode");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minimum Value.
        /// </summary>
        public static string gpFieldMap_Action_Minimum {
            get {
                return GetResourceString("gpFieldMap_Action_Minimum");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Maximum Value.
        /// </summary>
        public static string gpFieldMap_Action_Maximum {
            get {
                return GetResourceString("gpFieldMap_Action_Maximum");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation Of Values.
        /// </summary>
        public static string gpFieldMap_Action_Std {
            get {
                return GetResourceString("gpFieldMap_Action_Std");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number Of Values.
        /// </summary>
        public static string gpFieldMap_Action_Count {
            get {
                return GetResourceString("gpFieldMap_Action_Count");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Range Of Values.
        /// </summary>
        public static string gpFieldMap_Action_Range {
            get {
                return GetResourceString("gpFieldMap_Action_Range");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This action will reset all fields. Do you wish to continue?..
        /// </summary>
        public static string gpFieldMap_Action_FieldMapReset_Warning {
            get {
                return GetResourceString("gpFieldMap_Action_FieldMapReset_Warning");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset all fields?.
        /// </summary>
        public static string gpFieldMap_Action_FieldMapReset {
            get {
                return GetResourceString("gpFieldMap_Action_FieldMapReset");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Field map actions unavailable.
        /// </summary>
        public static string gpFieldMap_Action_FieldMapActionUnavailable {
            get {
                return GetResourceString("gpFieldMap_Action_FieldMapActionUnavailable");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Field map expression was either modified manually or by a different client application. Manage filters unavailable..
        /// </summary>
        public static string gpFieldMap_Action_FieldMapActionUnavailable_Text {
            get {
                return GetResourceString("gpFieldMap_Action_FieldMapActionUnavailable_Text");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove Selected Fields (Delete Key).
        /// </summary>
        public static string gpFieldMap_Action_Remove {
            get {
                return GetResourceString("gpFieldMap_Action_Remove");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Some files may not exist in the field map and were not checked.
        ///.
        /// </summary>
        public static string gpFieldMap_Action_UnmatchedWarning {
            get {
                return GetResourceString("gpFieldMap_Action_UnmatchedWarning");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The table has no fields..
        /// </summary>
        public static string gpFieldMap_Fields_NoItems {
            get {
                return GetResourceString("gpFieldMap_Fields_NoItems");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add one or multiple delimiter/value pairs. Multiple delimiters must be separated by a vertical slash (|) and followed by a corresponding number of values..
        /// </summary>
        public static string gpFieldMap_Fields_SliceTextInfo {
            get {
                return GetResourceString("gpFieldMap_Fields_SliceTextInfo");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Slice Text.
        /// </summary>
        public static string gpFieldMap_Fields_SliceText {
            get {
                return GetResourceString("gpFieldMap_Fields_SliceText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove Currently Selected Item.
        /// </summary>
        public static string gpFieldMap_Fields_EditCut {
            get {
                return GetResourceString("gpFieldMap_Fields_EditCut");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a dataset.
        /// </summary>
        public static string gpVT_datasetBrowseTitle {
            get {
                return GetResourceString("gpVT_datasetBrowseTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Coordinate system of the extent.
        /// </summary>
        public static string gpExtent_ExtentCoordinateSystem {
            get {
                return GetResourceString("gpExtent_ExtentCoordinateSystem");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to When selecting Default, if the source field {0} allows null values, the output field will allow null values..
        /// </summary>
        public static string gpFieldMap_AllowNull_tooltip {
            get {
                return GetResourceString("gpFieldMap_AllowNull_tooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Browse the extent from a dataset or file.
        /// </summary>
        public static string gpExtent_BrowseToolTip {
            get {
                return GetResourceString("gpExtent_BrowseToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Draw a rectangular extent on the display or enter the values in the fields..
        /// </summary>
        public static string gpExtent_DrawExtentOnMap {
            get {
                return GetResourceString("gpExtent_DrawExtentOnMap");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Draw a rectangular extent on the display or enter the values in the fields..
        /// </summary>
        public static string gpExtent_DrawExtentOnMapToolTip {
            get {
                return GetResourceString("gpExtent_DrawExtentOnMapToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use the extent of a layer in the map document to specify the extent..
        /// </summary>
        public static string gpExtent_ExtentOfALayerToolTip {
            get {
                return GetResourceString("gpExtent_ExtentOfALayerToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use the overall extent of all features in all layers within the current display.
        /// </summary>
        public static string gpExtent_ExtentOfDataInAllLayersToolTip {
            get {
                return GetResourceString("gpExtent_ExtentOfDataInAllLayersToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use the geometric intersection of inputs.
        /// </summary>
        public static string gpExtent_IntersectionOfInputsToolTip {
            get {
                return GetResourceString("gpExtent_IntersectionOfInputsToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string gpExtent_Reset {
            get {
                return GetResourceString("gpExtent_Reset");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset to the full extent.
        /// </summary>
        public static string gpExtent_ResetToolTip {
            get {
                return GetResourceString("gpExtent_ResetToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use the geometric union of inputs.
        /// </summary>
        public static string gpExtent_UnionOfInputsToolTip {
            get {
                return GetResourceString("gpExtent_UnionOfInputsToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clipboard.
        /// </summary>
        public static string gpExtent_Clipboard {
            get {
                return GetResourceString("gpExtent_Clipboard");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Collect and share extents between tools..
        /// </summary>
        public static string gpExtent_ClipboardToolTip {
            get {
                return GetResourceString("gpExtent_ClipboardToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        public static string gpExtent_Copy {
            get {
                return GetResourceString("gpExtent_Copy");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy an extent to the clipboard..
        /// </summary>
        public static string gpExtent_CopyToolTip {
            get {
                return GetResourceString("gpExtent_CopyToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use the current display extent of the active map view..
        /// </summary>
        public static string gpExtent_CurrentDisplayExtentToolTip {
            get {
                return GetResourceString("gpExtent_CurrentDisplayExtentToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Paste.
        /// </summary>
        public static string gpExtent_Paste {
            get {
                return GetResourceString("gpExtent_Paste");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Paste an extent from the clipboard..
        /// </summary>
        public static string gpExtent_PasteToolTip {
            get {
                return GetResourceString("gpExtent_PasteToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All features of layer.
        /// </summary>
        public static string gpExtent_AllFeaturesOfLayer {
            get {
                return GetResourceString("gpExtent_AllFeaturesOfLayer");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected features of layer.
        /// </summary>
        public static string gpExtent_SelectedFeaturesOfLayer {
            get {
                return GetResourceString("gpExtent_SelectedFeaturesOfLayer");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Visible features of layer.
        /// </summary>
        public static string gpExtent_VisibleFeaturesOfLayer {
            get {
                return GetResourceString("gpExtent_VisibleFeaturesOfLayer");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to View Help....
        /// </summary>
        public static string ViewHelp {
            get {
                return GetResourceString("ViewHelp");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Active map required..
        /// </summary>
        public static string gpExtent_ActiveMapRequired {
            get {
                return GetResourceString("gpExtent_ActiveMapRequired");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Calculating extent of layer....
        /// </summary>
        public static string gpExtent_CalculatingLayerExtent {
            get {
                return GetResourceString("gpExtent_CalculatingLayerExtent");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancelling....
        /// </summary>
        public static string gpExtent_Cancelling {
            get {
                return GetResourceString("gpExtent_Cancelling");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No coordinate system..
        /// </summary>
        public static string gpExtent_NoCoordinateSystem {
            get {
                return GetResourceString("gpExtent_NoCoordinateSystem");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to One or more active maps with visible layers is required for this selection..
        /// </summary>
        public static string gpExtent_ActiveMapWithLayersRequired {
            get {
                return GetResourceString("gpExtent_ActiveMapWithLayersRequired");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The specified input parameter cannot be used for the selected option. Please ensure that either an active map or visible layers are specified..
        /// </summary>
        public static string gpExtent_OptionUnavailable {
            get {
                return GetResourceString("gpExtent_OptionUnavailable");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add a new output field..
        /// </summary>
        public static string gpFieldMap_AddNewSourceField {
            get {
                return GetResourceString("gpFieldMap_AddNewSourceField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create a new empty output field..
        /// </summary>
        public static string gpFieldMap_AddEmptyField {
            get {
                return GetResourceString("gpFieldMap_AddEmptyField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create a new empty output field, or select a source field and specify actions to join attributes..
        /// </summary>
        public static string gpFieldMap_AddFieldSplit {
            get {
                return GetResourceString("gpFieldMap_AddFieldSplit");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create a new empty output field..
        /// </summary>
        public static string gpFieldMap_AddFieldNoSource {
            get {
                return GetResourceString("gpFieldMap_AddFieldNoSource");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add .
        /// </summary>
        public static string gpFieldMap_AddFieldSplitButtonText {
            get {
                return GetResourceString("gpFieldMap_AddFieldSplitButtonText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot copy. No active map..
        /// </summary>
        public static string gpExtent_CopyToolTip_Disabled {
            get {
                return GetResourceString("gpExtent_CopyToolTip_Disabled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No extent in the clipboard..
        /// </summary>
        public static string gpExtent_PasteToolTip_Disabled {
            get {
                return GetResourceString("gpExtent_PasteToolTip_Disabled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bidirectional Hiking Time.
        /// </summary>
        public static string saFactor_BIDIR_HIKING_TIME {
            get {
                return GetResourceString("saFactor_BIDIR_HIKING_TIME");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hiking Time.
        /// </summary>
        public static string saFactor_HIKING_TIME {
            get {
                return GetResourceString("saFactor_HIKING_TIME");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot apply. No selected features in layer..
        /// </summary>
        public static string gpExtent_SelectedFeaturesOfLayerTooltip_Disabled {
            get {
                return GetResourceString("gpExtent_SelectedFeaturesOfLayerTooltip_Disabled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot apply. No visible features in layer..
        /// </summary>
        public static string gpExtent_VisibleFeaturesOfLayerTooltip_Disabled {
            get {
                return GetResourceString("gpExtent_VisibleFeaturesOfLayerTooltip_Disabled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No features in layer..
        /// </summary>
        public static string gpExtent_AllFeaturesOfLayerToolTip_Disabled {
            get {
                return GetResourceString("gpExtent_AllFeaturesOfLayerToolTip_Disabled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot apply. Layer does not have features..
        /// </summary>
        public static string gpExtent_AllFeaturesOfLayerToolTip {
            get {
                return GetResourceString("gpExtent_AllFeaturesOfLayerToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Getting layer extent is only supported for layer types derived from BasicFeatureLayer..
        /// </summary>
        public static string gpExtent_NotSupportedLayerType {
            get {
                return GetResourceString("gpExtent_NotSupportedLayerType");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use the extent of selected features in layer..
        /// </summary>
        public static string gpExtent_SelectedFeaturesOfLayerTooltip {
            get {
                return GetResourceString("gpExtent_SelectedFeaturesOfLayerTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use the extent of visible features in layer..
        /// </summary>
        public static string gpExtent_VisibleFeaturesOfLayerTooltip {
            get {
                return GetResourceString("gpExtent_VisibleFeaturesOfLayerTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot apply. No active map..
        /// </summary>
        public static string gpExtent_DrawExtentOnMapToolTip_Disabled {
            get {
                return GetResourceString("gpExtent_DrawExtentOnMapToolTip_Disabled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modify the output coordinate system options. &apos;Unprojected&apos; will output the data using the geographic coordinate system. &apos;Same as Input[n]&apos; will use the coordinate system of the selected input layer. A custom saved coordinate system can be selected by browsing to its (.prj) location.
        ///
        ///Right-click on a coordinate system to load, import, modify, or rename a coordinate system entry..
        /// </summary>
        public static string gpCoordSystem_Description {
            get {
                return GetResourceString("gpCoordSystem_Description");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to X, Y.
        /// </summary>
        public static string gpCoordSystem_XY_Label {
            get {
                return GetResourceString("gpCoordSystem_XY_Label");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Z.
        /// </summary>
        public static string gpCoordSystem_Z_Label {
            get {
                return GetResourceString("gpCoordSystem_Z_Label");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Smart Field Mapping.
        /// </summary>
        public static string geocSmartFieldMappingLabel {
            get {
                return GetResourceString("geocSmartFieldMappingLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use Smart Field Mapping to automatically map the input address fields of a table to the addresses subfields defined in an address style or locator..
        /// </summary>
        public static string geocSmartFieldMappingTooltip {
            get {
                return GetResourceString("geocSmartFieldMappingTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Smart Field Mapping Progress.
        /// </summary>
        public static string geocFieldMapProgressTitle {
            get {
                return GetResourceString("geocFieldMapProgressTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Canceling.
        /// </summary>
        public static string geocProgressCanceling {
            get {
                return GetResourceString("geocProgressCanceling");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An error occurred while running Smart Field Mapping.
        /// </summary>
        public static string geocFieldMappingErrorMsg {
            get {
                return GetResourceString("geocFieldMappingErrorMsg");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Smart Field Mapping Error.
        /// </summary>
        public static string geocFieldMappingErrorTitle {
            get {
                return GetResourceString("geocFieldMappingErrorTitle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type a service name..
        /// </summary>
        public static string gpService_outIS_watermark {
            get {
                return GetResourceString("gpService_outIS_watermark");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type a service name. Alternatively, browse and select .dms file to append records..
        /// </summary>
        public static string gpService_outIS_hoverToolTip {
            get {
                return GetResourceString("gpService_outIS_hoverToolTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dataset will be refreshed after {0} seconds..
        /// </summary>
        public static string gpDataset_TimeOut {
            get {
                return GetResourceString("gpDataset_TimeOut");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Model Arguments parameter string cannot be empty..
        /// </summary>
        public static string DeepLearningModelArgumentsEmpty {
            get {
                return GetResourceString("DeepLearningModelArgumentsEmpty");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overwrite existing.
        /// </summary>
        public static string gpService_outIS_overwriteExistingLabel {
            get {
                return GetResourceString("gpService_outIS_overwriteExistingLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to If checked any existing service of same name will be overwritten..
        /// </summary>
        public static string gpService_outIS_overwriteExistingTooltip {
            get {
                return GetResourceString("gpService_outIS_overwriteExistingTooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move into memory.
        /// </summary>
        public static string gpDataset_MemoryButton {
            get {
                return GetResourceString("gpDataset_MemoryButton");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Compare the relative importance of the variables. Use numbers 1-9 to show the dominance of one variable over another..
        /// </summary>
        public static string saPW_DefineComparisonsLabel {
            get {
                return GetResourceString("saPW_DefineComparisonsLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extreme.
        /// </summary>
        public static string saPW_ExtremeText {
            get {
                return GetResourceString("saPW_ExtremeText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Very Strong.
        /// </summary>
        public static string saPW_VeryText {
            get {
                return GetResourceString("saPW_VeryText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Strong Plus.
        /// </summary>
        public static string saPW_Strong1Text {
            get {
                return GetResourceString("saPW_Strong1Text");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Strong.
        /// </summary>
        public static string saPW_Strong2Text {
            get {
                return GetResourceString("saPW_Strong2Text");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Moderate Plus.
        /// </summary>
        public static string saPW_ModText {
            get {
                return GetResourceString("saPW_ModText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Equal.
        /// </summary>
        public static string saPW_EqualText {
            get {
                return GetResourceString("saPW_EqualText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Importance Values.
        /// </summary>
        public static string saPW_ImportanceText {
            get {
                return GetResourceString("saPW_ImportanceText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The criteria weights are calculated using the largest eigenvector and the comparison matrix of the subjective importance values of the evaluation criteria..
        /// </summary>
        public static string saPW_WeightsMatrixLabel {
            get {
                return GetResourceString("saPW_WeightsMatrixLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string saPW_CancelTip {
            get {
                return GetResourceString("saPW_CancelTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string saPW_OkTip {
            get {
                return GetResourceString("saPW_OkTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loads the AHP weight.
        /// </summary>
        public static string saPW_ImportTip {
            get {
                return GetResourceString("saPW_ImportTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Checks the consistency ratio of your comparison values..
        /// </summary>
        public static string saPW_ConsistencyTip {
            get {
                return GetResourceString("saPW_ConsistencyTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string saPW_CancelLabel {
            get {
                return GetResourceString("saPW_CancelLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string saPW_OkLabel {
            get {
                return GetResourceString("saPW_OkLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string saPW_ImportLabel {
            get {
                return GetResourceString("saPW_ImportLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Consistency Check.
        /// </summary>
        public static string saPW_ConsistencyLabel {
            get {
                return GetResourceString("saPW_ConsistencyLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The consistency ratio is less than 10%. You can proceed..
        /// </summary>
        public static string saPW_ConsistencyOk {
            get {
                return GetResourceString("saPW_ConsistencyOk");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The consistency ratio is equal or greater than 10%. You may want to redo your comparisons before proceeding..
        /// </summary>
        public static string saPW_ConsistencyAdjust {
            get {
                return GetResourceString("saPW_ConsistencyAdjust");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input table row limit reached. Could not load input into pairwise comparison table..
        /// </summary>
        public static string saPW_InputLimitWarn {
            get {
                return GetResourceString("saPW_InputLimitWarn");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not open table..
        /// </summary>
        public static string saPW_OpenTableError {
            get {
                return GetResourceString("saPW_OpenTableError");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variables:.
        /// </summary>
        public static string saPW_VariablesText {
            get {
                return GetResourceString("saPW_VariablesText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Weights:.
        /// </summary>
        public static string saPW_WeightsText {
            get {
                return GetResourceString("saPW_WeightsText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Consistency Ratio =.
        /// </summary>
        public static string saPW_ConsistencyRatio {
            get {
                return GetResourceString("saPW_ConsistencyRatio");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (Consistency ratio over 10% indicates the need to revise comparisons).
        /// </summary>
        public static string saPW_ConsistencyNote {
            get {
                return GetResourceString("saPW_ConsistencyNote");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move datasets into memory..
        /// </summary>
        public static string gpDataset_MemoryButtonHeader {
            get {
                return GetResourceString("gpDataset_MemoryButtonHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The field width for {0} is too small for all field values..
        /// </summary>
        public static string gp_FmLengthWarning {
            get {
                return GetResourceString("gp_FmLengthWarning");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generate weights to create a comparison matrix and compare the relative importance of each variable..
        /// </summary>
        public static string saPW_BuildWeightsTip {
            get {
                return GetResourceString("saPW_BuildWeightsTip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Get count of datasets..
        /// </summary>
        public static string gpDataset_get_count {
            get {
                return GetResourceString("gpDataset_get_count");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ZSTD.
        /// </summary>
        public static string rasterCompressionTypeZSTD {
            get {
                return GetResourceString("rasterCompressionTypeZSTD");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to QB3.
        /// </summary>
        public static string rasterCompressionTypeQB3 {
            get {
                return GetResourceString("rasterCompressionTypeQB3");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to JXL.
        /// </summary>
        public static string rasterCompressionTypeJXL {
            get {
                return GetResourceString("rasterCompressionTypeJXL");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to WEBP.
        /// </summary>
        public static string rasterCompressionTypeWEBP {
            get {
                return GetResourceString("rasterCompressionTypeWEBP");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Compression Level.
        /// </summary>
        public static string rasterCompression_Level {
            get {
                return GetResourceString("rasterCompression_Level");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Compression Effort.
        /// </summary>
        public static string rasterCompression_Effort {
            get {
                return GetResourceString("rasterCompression_Effort");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select date or time then use spin buttons to increment or decrement the value..
        /// </summary>
        public static string gp_datetimepicker_tooltip {
            get {
                return GetResourceString("gp_datetimepicker_tooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use the left and right arrow keys to navigate between the month and year sections. Use the up and down arrow buttons to increment or decrement the value..
        /// </summary>
        public static string gp_datetimepicker_tooltip_date {
            get {
                return GetResourceString("gp_datetimepicker_tooltip_date");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use the left and right arrow keys to navigate between the hour, minute, seconds, and pm sections. Use the up and down arrow buttons to increment or decrement the value..
        /// </summary>
        public static string gp_datetimepicker_tooltip_time {
            get {
                return GetResourceString("gp_datetimepicker_tooltip_time");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input Rasters.
        /// </summary>
        public static string saWOV_InputRasters {
            get {
                return GetResourceString("saWOV_InputRasters");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Output Table Field.
        /// </summary>
        public static string gp_FM_TargetFields {
            get {
                return GetResourceString("gp_FM_TargetFields");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input Dataset Fields.
        /// </summary>
        public static string gp_FM_SourceFields {
            get {
                return GetResourceString("gp_FM_SourceFields");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to1. Select Output Table Fields.
        /// </summary>
        public static string gp_FM_Select_Fields {
            get {
                return GetResourceString("gp_FM_Select_Fields");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to2. Specify Source for Output Table Fields.
        /// </summary>
        public static string gp_FM_SpecifySource {
            get {
                return GetResourceString("gp_FM_SpecifySource");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to3. Edit Text Slicing or Value Replacement.
        /// </summary>
        public static string gp_FM_EditTextSlicing {
            get {
                return GetResourceString("gp_FM_EditTextSlicing");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input Dataset.
        /// </summary>
        public static string fm_InputDataset {
            get {
                return GetResourceString("fm_InputDataset");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Source for Selected Output Table Field.
        /// </summary>
        public static string gpFieldMap_FieldsActionHeader_2 {
            get {
                return GetResourceString("gpFieldMap_FieldsActionHeader_2");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Source.
        /// </summary>
        public static string gpFieldMap_Action_header {
            get {
                return GetResourceString("gpFieldMap_Action_header");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rank.
        /// </summary>
        public static string saMCORankLabel {
            get {
                return GetResourceString("saMCORankLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input Datasets.
        /// </summary>
        public static string fm_InputDatasets {
            get {
                return GetResourceString("fm_InputDatasets");
            }
        }
    }
}
