/*
 * Supplies localized display strings for SAR raster processing tools, such as tool names,
 * descriptions, parameter labels, tooltips and unit names, by looking each one up by key in an
 * embedded resource set. Every public property passes a fixed key string to GetResourceString.
 * That method reads the text for the calling thread's current UI culture from a single
 * ResourceManager created on first use. It then applies any find-and-replace token pairs and, when
 * the host application's name differs from "ArcGIS Pro", rewrites that phrase to the host name.
 * This class keeps no returned string, so each property read repeats the whole lookup.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class SARResources {
        
        /// <summary>
        /// Stays null until the first string is requested, then holds the one manager that every
        /// later lookup goes through.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Only hides the member from editor completion lists unless advanced members are shown; it
        /// has no effect at run time.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            // Creates the manager lazily, so nothing is read from the assembly's resources until a
            // string is first asked for.
            get {
                // Once the field is set, this check fails and the stored instance is reused for
                // every later lookup.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the full name of the embedded resource in this
                    // assembly. If it does not, construction still succeeds and the failure
                    // surfaces only later, when GetString throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.SARResources", typeof(SARResources).Assembly);
                    // Built in a local first, so the field is assigned only after the constructor
                    // has returned.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Works in three steps: culture lookup, ordered token replacement, then host-name
        /// substitution. The result is handed back without being stored, so a culture or host-name
        /// change shows on the next call.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            // Read on every call rather than once. A change to the thread's UI culture therefore
            // applies from the next property read on, and threads with different UI cultures can
            // get different text for the same key.
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // ResourceManager falls back through parent cultures to the neutral resources. If no
            // level holds the key, GetString returns null instead of throwing.
            string val = ResourceManager.GetString(key, culture);
            // Tokens are read as find/replace pairs, stepping by two. For example,
            // {"%1","5","%2","km"} turns "%1 %2" into "5 km". An odd count makes the last tokens[i
            // + 1] fall outside the array and throw. With an empty array, as every property here
            // passes, the body never runs.
            for (int i = 0; (i < tokens.Length); i = (i + 2)) {
                // Replace swaps every occurrence using ordinal matching. Pairs apply in array
                // order, so a later pair also sees text produced by an earlier one. A null val or
                // an empty find string would throw here, but only when tokens are passed.
                val = val.Replace(tokens[i], tokens[(i + 1)]);
            }
            // When the host is named "ArcGIS Pro" this block is skipped, so the looked-up text, or
            // a null from a missing key, is returned as is.
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // Any exception from the replacement is swallowed, leaving val as it was after
                // token replacement. Regex.Replace throws on a null input, so a missing key still
                // yields null on this path too.
                try
                {
                    // \b requires a word boundary at both ends. For a host named X, "Open ArcGIS
                    // Pro now" becomes "Open X now". "ArcGIS Project" stays unchanged, because the
                    // "j" after "Pro" leaves no boundary there.
                    val = global::System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
            // Can be null when the key is absent from every culture's resources, so callers that
            // display the value get null rather than the key text.
            return val;
        }

        /// <summary>
        /// The string literal, not the property name, drives the lookup. Renaming the property is
        /// harmless, but changing a key in the resource file needs the matching literal changed by
        /// hand.
        /// </summary>
        public static string OrbitCorrection {
            get {
                // Array.Empty returns one shared empty array, so the parameterless lookups
                // allocate no token array per read.
                return GetResourceString("OrbitCorrection", System.Array.Empty<string>() );
            }
        }
        
        public static string RadiometricGeometricCorrection {
            get {
                return GetResourceString("RadiometricGeometricCorrection", System.Array.Empty<string>());
            }
        }
        
        public static string InterferometricProcessing {
            get {
                return GetResourceString("InterferometricProcessing", System.Array.Empty<string>());
            }
        }
        
        public static string ImageRefinement {
            get {
                return GetResourceString("ImageRefinement", System.Array.Empty<string>());
            }
        }
        
        public static string ImageFiltering {
            get {
                return GetResourceString("ImageFiltering", System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// No ApplyRadiometricCalibration label property exists beside this description. The
        /// related label is read through ApplyRadiometricCalibrationToolName further down, and each
        /// key resolves independently.
        /// </summary>
        public static string ApplyRadiometricCalibrationDesc {
            get {
                return GetResourceString("ApplyRadiometricCalibrationDesc", System.Array.Empty<string>());
            }
        }
        
        public static string ApplyCoregistration {
            get {
                return GetResourceString("ApplyCoregistration", System.Array.Empty<string>());
            }
        }
        
        public static string ApplyCoregistrationDesc {
            get {
                return GetResourceString("ApplyCoregistrationDesc", System.Array.Empty<string>());
            }
        }
        
        public static string ApplyGTC {
            get {
                return GetResourceString("ApplyGTC", System.Array.Empty<string>());
            }
        }
        
        public static string ApplyGTCDesc {
            get {
                return GetResourceString("ApplyGTCDesc", System.Array.Empty<string>());
            }
        }
        
        public static string ApplyOrbitCorrectionDesc {
            get {
                return GetResourceString("ApplyOrbitCorrectionDesc", System.Array.Empty<string>());
            }
        }
        
        public static string ApplyRTFDesc {
            get {
                return GetResourceString("ApplyRTFDesc", System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// Label and description are separate keys. If only one of them is translated for a
        /// culture, the other falls back on its own, and the pair can appear in different
        /// languages.
        /// </summary>
        public static string ComputeCoherence {
            get {
                return GetResourceString("ComputeCoherence", System.Array.Empty<string>());
            }
        }
        
        public static string ComputeCoherenceDesc {
            get {
                return GetResourceString("ComputeCoherenceDesc", System.Array.Empty<string>());
            }
        }
        
        public static string ConvertSARUnitsDesc {
            get {
                return GetResourceString("ConvertSARUnitsDesc", System.Array.Empty<string>());
            }
        }
        
        public static string DeburstDesc {
            get {
                return GetResourceString("DeburstDesc", System.Array.Empty<string>());
            }
        }
        
        public static string DespeckleDesc {
            get {
                return GetResourceString("DespeckleDesc", System.Array.Empty<string>());
            }
        }
        
        public static string DownloadOrbitFileDesc {
            get {
                return GetResourceString("DownloadOrbitFileDesc", System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// Each read goes through the full lookup again. A UI that reads this once keeps the text
        /// of the culture that was current at that moment.
        /// </summary>
        public static string Multilook {
            get {
                return GetResourceString("Multilook", System.Array.Empty<string>());
            }
        }
        
        public static string MultilookDesc {
            get {
                return GetResourceString("MultilookDesc", System.Array.Empty<string>());
            }
        }
        
        public static string RemoveThermalNoiseDesc {
            get {
                return GetResourceString("RemoveThermalNoiseDesc", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Any "ArcGIS Pro" inside this text is subject to the same host-name rewrite as the
        /// others, because the substitution runs on the result of every key.
        /// </summary>
        public static string GenerateRTCData {
            get {
                return GetResourceString("GenerateRTCData", System.Array.Empty<string>());
            }
        }
        
        public static string GenerateRTCDataDesc {
            get {
                return GetResourceString("GenerateRTCDataDesc", System.Array.Empty<string>());
            }
        }
        
        public static string ApplyGeoid {
            get {
                return GetResourceString("ApplyGeoid", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The ToolName keys are looked up exactly like the label and description keys. Only the
        /// key string tells them apart.
        /// </summary>
        public static string ApplyOrbitCorrectionToolName {
            get {
                return GetResourceString("ApplyOrbitCorrectionToolName", System.Array.Empty<string>());
            }
        }
        
        public static string ApplyRadiometricCalibrationToolName {
            get {
                return GetResourceString("ApplyRadiometricCalibrationToolName", System.Array.Empty<string>());
            }
        }
        
        public static string DeburstToolName {
            get {
                return GetResourceString("DeburstToolName", System.Array.Empty<string>());
            }
        }
        
        public static string ApplyRadiometricTerrainFlatteningToolName {
            get {
                return GetResourceString("ApplyRadiometricTerrainFlatteningToolName", System.Array.Empty<string>());
            }
        }
        
        public static string ExtractWaterToolName {
            get {
                return GetResourceString("ExtractWaterToolName", System.Array.Empty<string>());
            }
        }
        
        public static string ConvertSARUnitsToolName {
            get {
                return GetResourceString("ConvertSARUnitsToolName", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Missing from the resources for every culture, this would come back null, not as the key
        /// name, unless the rewrite step also skips it.
        /// </summary>
        public static string AuthenticationOrbitCorrection {
            get {
                return GetResourceString("AuthenticationOrbitCorrection", System.Array.Empty<string>());
            }
        }

        public static string BrightOcean {
            get {
                return GetResourceString("BrightOcean", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The tooltip resolves separately from the BrightOcean label above, so the two can come
        /// from different fallback levels of the resource set.
        /// </summary>
        public static string BrightOceanTooltip {
            get {
                return GetResourceString("BrightOceanTooltip", System.Array.Empty<string>());
            }
        }

        public static string CloudStorageConnection {
            get {
                return GetResourceString("CloudStorageConnection", System.Array.Empty<string>());
            }
        }

        public static string DarkOcean {
            get {
                return GetResourceString("DarkOcean", System.Array.Empty<string>());
            }
        }

        public static string DarkOceanTooltip {
            get {
                return GetResourceString("DarkOceanTooltip", System.Array.Empty<string>());
            }
        }

        public static string DespeckleToolName {
            get {
                return GetResourceString("DespeckleToolName", System.Array.Empty<string>());
            }
        }

        public static string DetectBrightOceanToolName {
            get {
                return GetResourceString("DetectBrightOceanToolName", System.Array.Empty<string>());
            }
        }

        public static string DetectDarkOceanAreasToolName {
            get {
                return GetResourceString("DetectDarkOceanAreasToolName", System.Array.Empty<string>());
            }
        }

        public static string DetectionSettings {
            get {
                return GetResourceString("DetectionSettings", System.Array.Empty<string>());
            }
        }

        public static string DownloadOrbitFileToolName {
            get {
                return GetResourceString("DownloadOrbitFileToolName", System.Array.Empty<string>());
            }
        }

        public static string GenerateMaskedSARRasterToolName {
            get {
                return GetResourceString("GenerateMaskedSARRasterToolName", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Inputs, Outputs and DetectionSettings have matching Format variants further down, each
        /// stored and looked up under its own key.
        /// </summary>
        public static string Inputs {
            get {
                return GetResourceString("Inputs", System.Array.Empty<string>());
            }
        }

        public static string LandMask {
            get {
                return GetResourceString("LandMask", System.Array.Empty<string>());
            }
        }

        public static string LandPolygon {
            get {
                return GetResourceString("LandPolygon", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Only display text is returned here. Any limits or units for object sizes are not applied
        /// by this class.
        /// </summary>
        public static string MaximumObjectLength {
            get {
                return GetResourceString("MaximumObjectLength", System.Array.Empty<string>());
            }
        }

        public static string MaximumObjectWidth {
            get {
                return GetResourceString("MaximumObjectWidth", System.Array.Empty<string>());
            }
        }

        public static string MinimumAreaToDetect {
            get {
                return GetResourceString("MinimumAreaToDetect", System.Array.Empty<string>());
            }
        }

        public static string MinimumObjectLength {
            get {
                return GetResourceString("MinimumObjectLength", System.Array.Empty<string>());
            }
        }

        public static string MinimumObjectWidth {
            get {
                return GetResourceString("MinimumObjectWidth", System.Array.Empty<string>());
            }
        }

        public static string MinimumArea {
            get {
                return GetResourceString("MinimumArea", System.Array.Empty<string>());
            }
        }

        public static string OutputDetectionResults {
            get {
                return GetResourceString("OutputDetectionResults", System.Array.Empty<string>());
            }
        }

        public static string Outputs {
            get {
                return GetResourceString("Outputs", System.Array.Empty<string>());
            }
        }

        public static string OutputSARDataset {
            get {
                return GetResourceString("OutputSARDataset", System.Array.Empty<string>());
            }
        }

        public static string RemoveThermalNoiseToolName {
            get {
                return GetResourceString("RemoveThermalNoiseToolName", System.Array.Empty<string>());
            }
        }

        public static string SaveProcessedSARDataset {
            get {
                return GetResourceString("SaveProcessedSARDataset", System.Array.Empty<string>());
            }
        }

        public static string SelectFeatureType {
            get {
                return GetResourceString("SelectFeatureType", System.Array.Empty<string>());
            }
        }

        public static string Shoreline {
            get {
                return GetResourceString("Shoreline", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The exclusion-buffer label and its tooltip are two lookups. Changing one resource entry
        /// leaves the other as it was.
        /// </summary>
        public static string ShorelineExclusionBuffer {
            get {
                return GetResourceString("ShorelineExclusionBuffer", System.Array.Empty<string>());
            }
        }

        public static string ShorelineExclusionBufferTooltip {
            get {
                return GetResourceString("ShorelineExclusionBufferTooltip", System.Array.Empty<string>());
            }
        }

        public static string ShorelineTooltip {
            get {
                return GetResourceString("ShorelineTooltip", System.Array.Empty<string>());
            }
        }

        public static string WaterPolygon {
            get {
                return GetResourceString("WaterPolygon", System.Array.Empty<string>());
            }
        }

        public static string FeatureDetection {
            get {
                return GetResourceString("FeatureDetection", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// No tokens are passed, so any placeholders in this resource come back untouched. The
        /// caller must fill them, for example with string.Format, after reading the value.
        /// </summary>
        public static string InputsFormat {
            get {
                return GetResourceString("InputsFormat", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Same as InputsFormat. Placeholder text, if any, survives the lookup and the host-name
        /// rewrite unchanged, unless it contains the phrase "ArcGIS Pro".
        /// </summary>
        public static string DetectionSettingsFormat {
            get {
                return GetResourceString("DetectionSettingsFormat", System.Array.Empty<string>());
            }
        }

        public static string OutputsFormat {
            get {
                return GetResourceString("OutputsFormat", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The unit-name keys that start here return display text only. Nothing in this class
        /// converts between the units.
        /// </summary>
        public static string SquareKilometers {
            get {
                return GetResourceString("SquareKilometers", System.Array.Empty<string>());
            }
        }

        public static string SquareHectares {
            get {
                return GetResourceString("SquareHectares", System.Array.Empty<string>());
            }
        }

        public static string SquareAres {
            get {
                return GetResourceString("SquareAres", System.Array.Empty<string>());
            }
        }

        public static string SquareMeters {
            get {
                return GetResourceString("SquareMeters", System.Array.Empty<string>());
            }
        }

        public static string SquareDecimeters {
            get {
                return GetResourceString("SquareDecimeters", System.Array.Empty<string>());
            }
        }

        public static string SquareCentimeters {
            get {
                return GetResourceString("SquareCentimeters", System.Array.Empty<string>());
            }
        }

        public static string SquareMillimeters {
            get {
                return GetResourceString("SquareMillimeters", System.Array.Empty<string>());
            }
        }

        public static string SquareStatuteMiles {
            get {
                return GetResourceString("SquareStatuteMiles", System.Array.Empty<string>());
            }
        }

        public static string InternationalAcres {
            get {
                return GetResourceString("InternationalAcres", System.Array.Empty<string>());
            }
        }

        public static string SquareInternationalYards {
            get {
                return GetResourceString("SquareInternationalYards", System.Array.Empty<string>());
            }
        }

        public static string SquareInternationalFeet {
            get {
                return GetResourceString("SquareInternationalFeet", System.Array.Empty<string>());
            }
        }

        public static string SquareInternationalInches {
            get {
                return GetResourceString("SquareInternationalInches", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Linear unit names follow the area units. Each has its own key, so an area unit and its
        /// linear counterpart are translated separately.
        /// </summary>
        public static string Kilometers {
            get {
                return GetResourceString("Kilometers", System.Array.Empty<string>());
            }
        }

        public static string Meters {
            get {
                return GetResourceString("Meters", System.Array.Empty<string>());
            }
        }

        public static string Decimeters {
            get {
                return GetResourceString("Decimeters", System.Array.Empty<string>());
            }
        }

        public static string Centimeters {
            get {
                return GetResourceString("Centimeters", System.Array.Empty<string>());
            }
        }

        public static string Millimeters {
            get {
                return GetResourceString("Millimeters", System.Array.Empty<string>());
            }
        }

        public static string InternationalNauticalMiles {
            get {
                return GetResourceString("InternationalNauticalMiles", System.Array.Empty<string>());
            }
        }

        public static string StatuteMiles {
            get {
                return GetResourceString("StatuteMiles", System.Array.Empty<string>());
            }
        }

        public static string InternationalYards {
            get {
                return GetResourceString("InternationalYards", System.Array.Empty<string>());
            }
        }

        public static string InternationalFeet {
            get {
                return GetResourceString("InternationalFeet", System.Array.Empty<string>());
            }
        }

        public static string InternationalInches {
            get {
                return GetResourceString("InternationalInches", System.Array.Empty<string>());
            }
        }

        public static string USSurveyNauticalMiles {
            get {
                return GetResourceString("USSurveyNauticalMiles", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The literal key is spelled exactly like the property, and the resource entry must carry
        /// that same spelling for the lookup to succeed.
        /// </summary>
        public static string USServeyMiles {
            get {
                return GetResourceString("USServeyMiles", System.Array.Empty<string>());
            }
        }

        public static string USSurveyFeet {
            get {
                return GetResourceString("USSurveyFeet", System.Array.Empty<string>());
            }
        }

        public static string USServiceInches {
            get {
                return GetResourceString("USServiceInches", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Angular and typographic unit names share the lookup path with the linear units, and
        /// nothing marks them as a different kind of unit.
        /// </summary>
        public static string DecimalDegrees {
            get {
                return GetResourceString("DecimalDegrees", System.Array.Empty<string>());
            }
        }

        public static string Points {
            get {
                return GetResourceString("Points", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// USSurveyInches and USSurveyMiles are separate keys from USServiceInches and
        /// USServeyMiles above, and each resolves on its own.
        /// </summary>
        public static string USSurveyInches {
            get {
                return GetResourceString("USSurveyInches", System.Array.Empty<string>());
            }
        }

        public static string USSurveyMiles {
            get {
                return GetResourceString("USSurveyMiles", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The interferometric processing strings come in label/description pairs, each half being
        /// its own resource key.
        /// </summary>
        public static string GenerateInterferogram {
            get {
                return GetResourceString("GenerateInterferogram", System.Array.Empty<string>());
            }
        }
        public static string GenerateInterferogramDesc {
            get {
                return GetResourceString("GenerateInterferogramDesc", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// A description that is missing for the current culture falls back independently of its
        /// label, as with the other pairs.
        /// </summary>
        public static string RemoveTopographicPhase {
            get {
                return GetResourceString("RemoveTopographicPhase", System.Array.Empty<string>());
            }
        }
        public static string RemoveTopographicPhaseDesc {
            get {
                return GetResourceString("RemoveTopographicPhaseDesc", System.Array.Empty<string>());
            }
        }

        public static string UnwrapPhase {
            get {
                return GetResourceString("UnwrapPhase", System.Array.Empty<string>());
            }
        }
        public static string UnwrapPhaseDesc {
            get {
                return GetResourceString("UnwrapPhaseDesc", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Like every other property, it is read-only and computed on demand. There is no setter,
        /// and no cache sits between calls.
        /// </summary>
        public static string ApplyComplexDataFilter {
            get {
                return GetResourceString("ApplyComplexDataFilter", System.Array.Empty<string>());
            }
        }
        public static string ApplyComplexDataFilterDesc {
            get {
                return GetResourceString("ApplyComplexDataFilterDesc", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// This description has no label property right beside it. The matching name is read
        /// through GenerateMaskedSARRasterToolName earlier in the class.
        /// </summary>
        public static string GenerateMaskedSARRasterDesc {
            get {
                return GetResourceString("GenerateMaskedSARRasterDesc", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The last key in the class follows the same path. Current-culture lookup, no tokens, then
        /// the host-name rewrite when the host is not "ArcGIS Pro".
        /// </summary>
        public static string SARFeatureDetectionTip {
            get {
                return GetResourceString("SARFeatureDetectionTip", System.Array.Empty<string>());
            }
        }
    }
}
