namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LayerPropertyManagerRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Private, so the only way to the resources is through the string properties below.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Built on first use rather than in a static constructor, so loading the class
                // does no resource work. There is no lock: two threads arriving together may each
                // build a manager, and the field keeps whichever was written last. Both read the
                // same embedded resources.
                if ((resourceMan == null)) {
                    // The base name must equal the manifest name of the embedded resources, and
                    // that name is not this class's namespace. If the two disagree, no lookup
                    // resolves and GetString throws MissingManifestResourceException. Satellite
                    // assemblies for other cultures are looked up relative to this class's
                    // assembly.
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.LayerPropertyManagerRes", typeof(LayerPropertyManagerRes).Assembly);
                }
                // From the first call onward this is non-null, and every later call returns the
                // same instance.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Looks up key for the current UI culture, applies the token pairs, then renames the
        /// default product name to the running application's name. Every property in this class
        /// calls it with no tokens. A key with no entry in any culture can come back as null
        /// instead of text.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // The culture is read on every call and never cached. Changing the thread's UI culture
            // therefore changes the text returned by the next property read, with no reset needed
            // here.
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // The lookup falls back through parent cultures to the neutral resources in this
            // assembly. A key found in none of them yields null.
            var unformatted = ResourceManager.GetString(key, culture);
            // tokens is read as old/new pairs, so its length must be even. With three entries, the
            // second pass reads tokens[3], which is past the end and throws
            // IndexOutOfRangeException. With zero entries the loop does nothing.
            for (int i = 0; i < tokens.Length; i += 2)
            {
                // Pairs are applied in order to the running result, so a later pair also sees text
                // written by an earlier one. Example: pairs ("{n}", "5", "5", "five") turn "{n}
                // bins" into "five bins". Replace is ordinal and case-sensitive. An empty old
                // value throws ArgumentException, and a null lookup result throws
                // NullReferenceException here.
                unformatted = unformatted.Replace(tokens[i], tokens[i + 1]);
            }
            // The rename runs after the token pass, so a token value that contains the default
            // product name is renamed too. When AppName equals the default name, the text is
            // returned exactly as looked up and no regex runs.
            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // Any exception from the rename is dropped, and unformatted keeps the value it had
                // before the call. This includes the ArgumentNullException that Regex.Replace
                // raises on a null lookup result, so a missing key still comes back as null.
                try
                {
                    // \b on both sides makes the name match only as whole words. With AppName
                    // "Viewer", the default name followed by " options" becomes "Viewer options".
                    // The same name followed directly by a letter or digit is left alone, because
                    // \b needs a non-word character or the end of the text after it. The match is
                    // case-sensitive. AppName is used as a replacement pattern, so a "$" in it is
                    // read as a substitution such as $0.
                    unformatted = global::System.Text.RegularExpressions.Regex.Replace(unformatted, "\\bArcGIS Pro\\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                }
            }
            // Every property returns this value unchanged, so a null here reaches the caller as
            // null.
            return unformatted;
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not create {0} because this layer references an advanced symbol layer in the masking source. Advanced symbol layers cannot be edited and therefore cannot be important into a mask..
        /// </summary>
        public static string AdvancedSymbolLayerMaskingError {
            // The text carries a {0} placeholder. No tokens are passed, so it comes back unfilled,
            // and the caller must fill it, for example with
            // string.Format(AdvancedSymbolLayerMaskingError, name).
            get {
                return GetResourceString("AdvancedSymbolLayerMaskingError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about masking symbol layers.
        /// </summary>
        public static string AdvancedSymbolLayerMaskingLearnMore {
            get {
                // The literal passed here is the key the .resx entry must carry. Renaming the
                // property does not rename the entry, and a literal with no entry gives null.
                return GetResourceString("AdvancedSymbolLayerMaskingLearnMore");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not create a masking symbol layer encoding because this layer has no renderer.
        /// </summary>
        public static string AdvancedSymbolLayerMaskingNoRenderer {
            get {
                // Nothing is cached per property. Each read repeats the culture lookup and, under
                // another application name, the regex pass, so two reads around a culture change
                // return different text.
                return GetResourceString("AdvancedSymbolLayerMaskingNoRenderer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not create a masking symbol layer encoding because the layer cannot be encoded as a valid layer definition.
        /// </summary>
        public static string AdvancedSymbolLayerMaskingNoSld {
            get {
                return GetResourceString("AdvancedSymbolLayerMaskingNoSld");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SLD.
        /// </summary>
        public static string AdvancedSymbolLayerMaskingSLD {
            get {
                return GetResourceString("AdvancedSymbolLayerMaskingSLD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sources.
        /// </summary>
        public static string AdvancedSymbolLayerMaskingSources {
            get {
                return GetResourceString("AdvancedSymbolLayerMaskingSources");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbol Layers.
        /// </summary>
        public static string AdvancedSymbolLayerMaskingSymbolLayer {
            get {
                return GetResourceString("AdvancedSymbolLayerMaskingSymbolLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target.
        /// </summary>
        public static string AdvancedSymbolLayerMaskingTarget {
            get {
                return GetResourceString("AdvancedSymbolLayerMaskingTarget");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Masking.
        /// </summary>
        public static string AdvancedSymbolLayerMaskingTitle {
            get {
                return GetResourceString("AdvancedSymbolLayerMaskingTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alpha Blending.
        /// </summary>
        public static string AlphaBlending {
            get {
                // AlphaBlending and AlphaBlendingHeader are separate keys, so each can be
                // translated on its own even though the neutral texts differ only in letter case.
                return GetResourceString("AlphaBlending");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alpha blending.
        /// </summary>
        public static string AlphaBlendingHeader {
            get {
                return GetResourceString("AlphaBlendingHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Indicates whether alpha blending is used for the layer&apos;s symbology..
        /// </summary>
        public static string AlphaBlendingToolTip {
            get {
                return GetResourceString("AlphaBlendingToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flat Hex.
        /// </summary>
        public static string BinTypeFlatHex {
            get {
                return GetResourceString("BinTypeFlatHex");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Flat Triangle.
        /// </summary>
        public static string BInTypeFlatTriangle {
            get {
                return GetResourceString("BInTypeFlatTriangle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Geohash.
        /// </summary>
        public static string BinTypeGeohash {
            get {
                return GetResourceString("BinTypeGeohash");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pointy Hex.
        /// </summary>
        public static string BinTypePointyHex {
            get {
                return GetResourceString("BinTypePointyHex");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pointy Triangle.
        /// </summary>
        public static string BinTypePointyTriangle {
            get {
                return GetResourceString("BinTypePointyTriangle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Square.
        /// </summary>
        public static string BinTypeSquare {
            get {
                return GetResourceString("BinTypeSquare");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compress Textures.
        /// </summary>
        public static string CompressTextures {
            get {
                // CompressTextures and CompressTexturesHeader hold the same neutral text under
                // separate keys. Changing one entry leaves the other as it was.
                return GetResourceString("CompressTextures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compress Textures.
        /// </summary>
        public static string CompressTexturesHeader {
            get {
                return GetResourceString("CompressTexturesHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates whether to compress textures to optimize the layer for faster rendering in a scene. The compression might slightly degrade visual quality..
        /// </summary>
        public static string CompressTexturesTip {
            get {
                return GetResourceString("CompressTexturesTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;different values&gt;.
        /// </summary>
        public static string DifferentValues {
            get {
                // The angle brackets are part of the stored text; the summary shows them escaped
                // only because it is XML.
                return GetResourceString("DifferentValues");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display Field.
        /// </summary>
        public static string DisplayField {
            get {
                return GetResourceString("DisplayField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Draw quality and performance.
        /// </summary>
        public static string DrawQualityPerformance {
            get {
                return GetResourceString("DrawQualityPerformance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation Source(s).
        /// </summary>
        public static string ElevationSourceRepair {
            get {
                return GetResourceString("ElevationSourceRepair");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expression.
        /// </summary>
        public static string Expression {
            get {
                return GetResourceString("Expression");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extrusion Value.
        /// </summary>
        public static string ExpressionTitle {
            get {
                // ExpressionTitle and ExtrusionValue hold the same neutral text under separate
                // keys, so each screen that uses one can be translated without touching the other.
                return GetResourceString("ExpressionTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base Height.
        /// </summary>
        public static string ExtrusionBaseHeight {
            get {
                return GetResourceString("ExtrusionBaseHeight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The base of the shape will be placed at this height in the scene..
        /// </summary>
        public static string ExtrusionBaseHeightTip {
            get {
                return GetResourceString("ExtrusionBaseHeightTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Expression Builder.
        /// </summary>
        public static string ExtrusionExpressionButtonHeader {
            get {
                return GetResourceString("ExtrusionExpressionButtonHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to create an extrusion expression..
        /// </summary>
        public static string ExtrusionExpressionButtonToolTip {
            get {
                return GetResourceString("ExtrusionExpressionButtonToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extrusion Expression.
        /// </summary>
        public static string ExtrusionExpressionFieldPickerHeader {
            get {
                return GetResourceString("ExtrusionExpressionFieldPickerHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a valid extrusion expression..
        /// </summary>
        public static string ExtrusionExpressionFieldPickerToolTip {
            get {
                return GetResourceString("ExtrusionExpressionFieldPickerToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Height.
        /// </summary>
        public static string ExtrusionMaxHeight {
            get {
                return GetResourceString("ExtrusionMaxHeight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum height the shape will be extruded..
        /// </summary>
        public static string ExtrusionMaxHeightTip {
            get {
                return GetResourceString("ExtrusionMaxHeightTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Height.
        /// </summary>
        public static string ExtrusionMinHeight {
            get {
                return GetResourceString("ExtrusionMinHeight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The height will be extruded by a minimum of this specified value..
        /// </summary>
        public static string ExtrusionMinHeightTip {
            get {
                return GetResourceString("ExtrusionMinHeightTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ExtrusionNone.
        /// </summary>
        public static string ExtrusionNone {
            get {
                return GetResourceString("ExtrusionNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to disable extrusion..
        /// </summary>
        public static string ExtrusionNoneTip {
            get {
                return GetResourceString("ExtrusionNoneTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string ExtrusionType {
            get {
                // ExtrusionType and SummaryStatsType share the neutral text "Type" but are
                // separate keys, and translations may give them different words.
                return GetResourceString("ExtrusionType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extrusion Unit.
        /// </summary>
        public static string ExtrusionUnitComboHeader {
            get {
                return GetResourceString("ExtrusionUnitComboHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Extrusion Unit..
        /// </summary>
        public static string ExtrusionUnitComboToolTip {
            get {
                return GetResourceString("ExtrusionUnitComboToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extrusion Value.
        /// </summary>
        public static string ExtrusionValue {
            get {
                return GetResourceString("ExtrusionValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The height of each shape will be varied by the specified value from its base height..
        /// </summary>
        public static string ExtrusionValueTip {
            get {
                return GetResourceString("ExtrusionValueTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string FaceCullingBack {
            get {
                return GetResourceString("FaceCullingBack");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Culls back facing polygons..
        /// </summary>
        public static string FaceCullingBackTip {
            get {
                return GetResourceString("FaceCullingBackTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build-In.
        /// </summary>
        public static string FaceCullingBuildIn {
            get {
                return GetResourceString("FaceCullingBuildIn");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Culls back facing polygons in build-in scene layers..
        /// </summary>
        public static string FaceCullingBuildInTip {
            get {
                return GetResourceString("FaceCullingBuildInTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Front.
        /// </summary>
        public static string FaceCullingFront {
            get {
                return GetResourceString("FaceCullingFront");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Culls front facing polygons..
        /// </summary>
        public static string FaceCullingFrontTip {
            get {
                return GetResourceString("FaceCullingFrontTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string FaceCullingNone {
            get {
                // FaceCullingNone, SmoothShadingNone and AggregationTypeNone each hold the bare
                // word, while the None property holds it wrapped in angle brackets. Picking the
                // wrong property changes what the user sees.
                return GetResourceString("FaceCullingNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No face culling will be applied. Features with orientations facing away from the camera will be presented..
        /// </summary>
        public static string FaceCullingNoneTip {
            get {
                return GetResourceString("FaceCullingNoneTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flicker.
        /// </summary>
        public static string FeatureLayerFlickerButtonCaption {
            get {
                return GetResourceString("FeatureLayerFlickerButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicates whether the features or tables will be displayed in a flickering manner..
        /// </summary>
        public static string FeatureLayerFlickerButtonMessage {
            get {
                return GetResourceString("FeatureLayerFlickerButtonMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Layer Source.
        /// </summary>
        public static string LayerRepair {
            get {
                // LayerRepair and TableRepair return the same neutral text from separate keys. An
                // edit to one entry does not carry over to the other.
                return GetResourceString("LayerRepair");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about definition queries.
        /// </summary>
        public static string LearnMoreAboutDefQueryForSceneLayers {
            get {
                return GetResourceString("LearnMoreAboutDefQueryForSceneLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Data Normal (May reverse lighting direction).
        /// </summary>
        public static string LightingOneSideDataNormal {
            get {
                return GetResourceString("LightingOneSideDataNormal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighting to use normal data from the feature geometry..
        /// </summary>
        public static string LightingOneSideDataNormalDescription {
            get {
                return GetResourceString("LightingOneSideDataNormalDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset Normal.
        /// </summary>
        public static string LightingOneSideResetNormal {
            get {
                // LightingOneSideResetNormal and LightingTwoSideResetNormal share a neutral label.
                // The two are told apart only by their description properties.
                return GetResourceString("LightingOneSideResetNormal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighting to ignore the feature geometry and reset the normal towards up in the Y axis..
        /// </summary>
        public static string LightingOneSideResetNormalDescription {
            get {
                return GetResourceString("LightingOneSideResetNormalDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Data Normal (orients away from ring center).
        /// </summary>
        public static string LightingTwoSideDataNormal {
            get {
                return GetResourceString("LightingTwoSideDataNormal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighting to calculate shading in real time (based on intensity of light and geometry of mesh) using normal data from the feature geometry. (orients normal away from geometry ring center and provides shading on both sides of the polygon.).
        /// </summary>
        public static string LightingTwoSideDataNormalDescription {
            get {
                return GetResourceString("LightingTwoSideDataNormalDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Data Normal (based on winding order).
        /// </summary>
        public static string LightingTwoSideDataNormalFromWindingOrder {
            get {
                return GetResourceString("LightingTwoSideDataNormalFromWindingOrder");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighting to calculate shading in real time (based on intensity of light and geometry of mesh) using normal data from the feature geometry (determine normal from surface windings and provides shading on both sides of the polygon.).
        /// </summary>
        public static string LightingTwoSideDataNormalFromWindingOrderDescription {
            get {
                return GetResourceString("LightingTwoSideDataNormalFromWindingOrderDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset Normal.
        /// </summary>
        public static string LightingTwoSideResetNormal {
            get {
                return GetResourceString("LightingTwoSideResetNormal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighting to calculate shading in real time (based on intensity of light and geometry of the mesh) ignoring geometry (resets to up pointing normal in the Y axis and provides shading on both sides of the polygon.).
        /// </summary>
        public static string LightingTwoSideResetNormalDescription {
            get {
                return GetResourceString("LightingTwoSideResetNormalDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset Normal (based on winding order).
        /// </summary>
        public static string LightingTwoSideResetNormalFromWindingOrder {
            get {
                return GetResourceString("LightingTwoSideResetNormalFromWindingOrder");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighting to calculate shading in real time (based on intensity of light and geometry of the mesh) ignoring geometry (resets to up pointing normal in the Y axis and determines normal from surface winding and provides shading on both sides of the polygon.).
        /// </summary>
        public static string LightingTwoSideResetNormalFromWindingOrderDescription {
            get {
                return GetResourceString("LightingTwoSideResetNormalFromWindingOrderDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading....
        /// </summary>
        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Match the size to the density map&apos;s bin size..
        /// </summary>
        public static string LockBinSize {
            get {
                return GetResourceString("LockBinSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mask Source.
        /// </summary>
        public static string MaskSource {
            get {
                return GetResourceString("MaskSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Distance.
        /// </summary>
        public static string MaxDistance {
            get {
                // Distance and scale captions come in matching pairs (MaxDistance with MaxScale,
                // MinDistance with MinScale), each with its own tip key.
                return GetResourceString("MaxDistance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum distance at which this layer appears..
        /// </summary>
        public static string MaxDistanceTip {
            get {
                return GetResourceString("MaxDistanceTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Scale.
        /// </summary>
        public static string MaxScale {
            get {
                return GetResourceString("MaxScale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum scale at which this layer appears..
        /// </summary>
        public static string MaxScaleTip {
            get {
                return GetResourceString("MaxScaleTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Distance.
        /// </summary>
        public static string MinDistance {
            get {
                return GetResourceString("MinDistance");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum distance at which this layer appears..
        /// </summary>
        public static string MinDistanceTip {
            get {
                return GetResourceString("MinDistanceTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Scale.
        /// </summary>
        public static string MinScale {
            get {
                return GetResourceString("MinScale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum scale at which this layer appears..
        /// </summary>
        public static string MinScaleTip {
            get {
                return GetResourceString("MinScaleTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;None&gt;.
        /// </summary>
        public static string None {
            get {
                // Same stored text as XYEventLayer_UpdateDataSource_EmptyField, but under its own
                // key.
                return GetResourceString("None");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show real world symbol sizes.
        /// </summary>
        public static string RealWorldSymbolSizes {
            get {
                return GetResourceString("RealWorldSymbolSizes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Real World Symbol Sizes.
        /// </summary>
        public static string RealWorldSymbolSizesHeader {
            get {
                return GetResourceString("RealWorldSymbolSizesHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether symbols will be displayed in real world units..
        /// </summary>
        public static string RealWorldSymbolSizesTip {
            get {
                return GetResourceString("RealWorldSymbolSizesTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale symbols.
        /// </summary>
        public static string ScaleSymbols {
            get {
                return GetResourceString("ScaleSymbols");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size features and labels.
        /// </summary>
        public static string ScaleSymbolsLabel2D {
            get {
                // ScaleSymbolsLabel2D and ScaleSymbolsLabel3D hold identical neutral text under
                // separate keys.
                return GetResourceString("ScaleSymbolsLabel2D");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size features and labels.
        /// </summary>
        public static string ScaleSymbolsLabel3D {
            get {
                return GetResourceString("ScaleSymbolsLabel3D");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must be selected in Exclusion Fields table to be removed from the list.
        /// </summary>
        public static string SelectedExclusionField {
            get {
                return GetResourceString("SelectedExclusionField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Served Layer Source.
        /// </summary>
        public static string ServiceLayerRepair {
            get {
                return GetResourceString("ServiceLayerRepair");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show MapTips.
        /// </summary>
        public static string ShowMapTips {
            get {
                return GetResourceString("ShowMapTips");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables or disables the use of map tips for the layer..
        /// </summary>
        public static string ShowMapTipsTooltip {
            get {
                return GetResourceString("ShowMapTipsTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flat.
        /// </summary>
        public static string SmoothShadingFlat {
            get {
                return GetResourceString("SmoothShadingFlat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculates a polygon facet (face)&apos;s shade, using the cross product of two of its component triangle (light sources face out from the outside usually)..
        /// </summary>
        public static string SmoothShadingFlatTip {
            get {
                return GetResourceString("SmoothShadingFlatTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string SmoothShadingNone {
            get {
                return GetResourceString("SmoothShadingNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies that no smoothing will be applied..
        /// </summary>
        public static string SmoothShadingNoneTip {
            get {
                return GetResourceString("SmoothShadingNoneTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smooth.
        /// </summary>
        public static string SmoothShadingSmooth {
            get {
                return GetResourceString("SmoothShadingSmooth");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolates the shading between the vertices of the polygon&apos;s facets (faces)..
        /// </summary>
        public static string SmoothShadingSmoothTip {
            get {
                return GetResourceString("SmoothShadingSmoothTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Included:.
        /// </summary>
        public static string SubtypeLayersViewAddAllLayers {
            get {
                return GetResourceString("SubtypeLayersViewAddAllLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Selected Layers To Map:.
        /// </summary>
        public static string SubtypeLayersViewAddLayers {
            get {
                return GetResourceString("SubtypeLayersViewAddLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add or Remove Layers.
        /// </summary>
        public static string SubtypeLayersViewAddRemoveLayers {
            get {
                return GetResourceString("SubtypeLayersViewAddRemoveLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Subtypes:.
        /// </summary>
        public static string SubtypeLayersViewAllSubtypes {
            get {
                return GetResourceString("SubtypeLayersViewAllSubtypes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Included Subtypes:.
        /// </summary>
        public static string SubtypeLayersViewIncludedSubtypes {
            get {
                return GetResourceString("SubtypeLayersViewIncludedSubtypes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Up.
        /// </summary>
        public static string SubtypeLayersViewMoveDownLayers {
            get {
                return GetResourceString("SubtypeLayersViewMoveDownLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Down.
        /// </summary>
        public static string SubtypeLayersViewMoveUpLayers {
            get {
                return GetResourceString("SubtypeLayersViewMoveUpLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Excluded:.
        /// </summary>
        public static string SubtypeLayersViewRemoveAllLayers {
            get {
                return GetResourceString("SubtypeLayersViewRemoveAllLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Selected Layers From Map:.
        /// </summary>
        public static string SubtypeLayersViewRemoveLayers {
            get {
                return GetResourceString("SubtypeLayersViewRemoveLayers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select subtypes to remove them from the layers..
        /// </summary>
        public static string SubtypeLayersViewSubtext {
            get {
                return GetResourceString("SubtypeLayersViewSubtext");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary Statistics.
        /// </summary>
        public static string SummaryStats {
            get {
                return GetResourceString("SummaryStats");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No changes have been made to the active map view since the layer statistics were cached..
        /// </summary>
        public static string SummaryStatsCachedWarning {
            get {
                return GetResourceString("SummaryStatsCachedWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify summary statistics for the selected layer. Results will be shown for the features in the current map view based on the specified field name, type, and alias..
        /// </summary>
        public static string SummaryStatsDescription {
            get {
                return GetResourceString("SummaryStatsDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected result field alias is already in use. Please specify a unique field alias to obtain results..
        /// </summary>
        public static string SummaryStatsDuplicateWarning {
            get {
                return GetResourceString("SummaryStatsDuplicateWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comprehensive set of statistics are always calculated using the Create Grid Report tool..
        /// </summary>
        public static string SummaryStatsGridWarning {
            get {
                return GetResourceString("SummaryStatsGridWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary Statistics for {0}.
        /// </summary>
        public static string SummaryStatsHeading {
            get {
                // The text carries a {0} placeholder that is returned unfilled. The caller
                // supplies the value, for example string.Format(SummaryStatsHeading, layerName).
                return GetResourceString("SummaryStatsHeading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about calculating summary statistics.
        /// </summary>
        public static string SummaryStatsLearnMore {
            get {
                return GetResourceString("SummaryStatsLearnMore");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N/A.
        /// </summary>
        public static string SummaryStatsNA {
            get {
                return GetResourceString("SummaryStatsNA");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removes the selected row..
        /// </summary>
        public static string SummaryStatsRemoveToolTip {
            get {
                return GetResourceString("SummaryStatsRemoveToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result Field Alias.
        /// </summary>
        public static string SummaryStatsResultFieldAlias {
            get {
                return GetResourceString("SummaryStatsResultFieldAlias");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result Field Name.
        /// </summary>
        public static string SummaryStatsResultFieldName {
            get {
                return GetResourceString("SummaryStatsResultFieldName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string SummaryStatsType {
            get {
                return GetResourceString("SummaryStatsType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Layer Source.
        /// </summary>
        public static string TableRepair {
            get {
                return GetResourceString("TableRepair");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show symbols as transparent for feature selection.
        /// </summary>
        public static string TransparentSymbols {
            get {
                return GetResourceString("TransparentSymbols");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transparent Symbols.
        /// </summary>
        public static string TransparentSymbolsHeader {
            get {
                return GetResourceString("TransparentSymbolsHeader");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specifies whether symbols should return the optimal x,y location for spatial operations..
        /// </summary>
        public static string TransparentSymbolsToolTip {
            get {
                return GetResourceString("TransparentSymbolsToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bin Size.
        /// </summary>
        public static string BinSize {
            get {
                return GetResourceString("BinSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bin Type.
        /// </summary>
        public static string BinType {
            get {
                return GetResourceString("BinType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a bin type.
        /// </summary>
        public static string ChooseBinType {
            get {
                return GetResourceString("ChooseBinType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bin type cannot be changed..
        /// </summary>
        public static string ChooseBinTypeDisabled {
            get {
                return GetResourceString("ChooseBinTypeDisabled");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Coordinate System.
        /// </summary>
        public static string SelectCoordinateSystem {
            get {
                // SelectCoordinateSystem and BinningCoordinateSystemPickerDialogTitle return the
                // same neutral text from separate keys.
                return GetResourceString("SelectCoordinateSystem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify input coordinate system..
        /// </summary>
        public static string SelectCoordinateSystemDescription {
            get {
                return GetResourceString("SelectCoordinateSystemDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference Scale.
        /// </summary>
        public static string ReferenceScale {
            get {
                return GetResourceString("ReferenceScale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The reference scale determines the size of symbols and text at the current map scale..
        /// </summary>
        public static string ReferenceScaleTip {
            get {
                return GetResourceString("ReferenceScaleTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Predefined LOD Selection.
        /// </summary>
        public static string UsePredefinedLODSelection {
            get {
                return GetResourceString("UsePredefinedLODSelection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use predefined LOD selection.
        /// </summary>
        public static string UsePredefinedLODSelectionHeader {
            get {
                return GetResourceString("UsePredefinedLODSelectionHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether a predefined level of detail (LOD) selection should be used..
        /// </summary>
        public static string UsePredefinedLODSelectionToolTip {
            get {
                return GetResourceString("UsePredefinedLODSelectionToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Binning.
        /// </summary>
        public static string AggregationTypeBinning {
            get {
                return GetResourceString("AggregationTypeBinning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clustering.
        /// </summary>
        public static string AggregationTypeClustering {
            get {
                return GetResourceString("AggregationTypeClustering");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string AggregationTypeNone {
            get {
                return GetResourceString("AggregationTypeNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client-side.
        /// </summary>
        public static string BinningAggregationTypeClientSide {
            get {
                // BinningAggregationTypeClientSide and
                // BinningComputationSettingsClientSideOptionLabel share neutral text. Each key
                // still resolves independently.
                return GetResourceString("BinningAggregationTypeClientSide");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server-side (database).
        /// </summary>
        public static string BinningAggregationTypeDatabase {
            get {
                return GetResourceString("BinningAggregationTypeDatabase");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Two-dimensional grids represent the distribution of data across the map..
        /// </summary>
        public static string AggregationTypeBinningTooltip {
            get {
                return GetResourceString("AggregationTypeBinningTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a predefined LOD resolution to the list.
        /// </summary>
        public static string AggregationTypeClusteringTooltip {
            get {
                return GetResourceString("AggregationTypeClusteringTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string AggregationTypeNoneTooltip {
            get {
                return GetResourceString("AggregationTypeNoneTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Computes cluster locations on the client.
        /// </summary>
        public static string BinningAggregationTypeClientSideTooltip {
            get {
                return GetResourceString("BinningAggregationTypeClientSideTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Computes cluster locations on the client.
        /// </summary>
        public static string BinningAggregationTypeDatabaseTooltip {
            get {
                return GetResourceString("BinningAggregationTypeDatabaseTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Coordinate System.
        /// </summary>
        public static string BinningCoordinateSystemPickerDialogTitle {
            get {
                return GetResourceString("BinningCoordinateSystemPickerDialogTitle");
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
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string CancelButtonText {
            get {
                return GetResourceString("CancelButtonText");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Computation Method.
        /// </summary>
        public static string BinningComputationSettingsEntryText {
            get {
                return GetResourceString("BinningComputationSettingsEntryText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client-side.
        /// </summary>
        public static string BinningComputationSettingsClientSideOptionLabel {
            get {
                return GetResourceString("BinningComputationSettingsClientSideOptionLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client-side.
        /// </summary>
        public static string BinningComputationSettingsClientSideOptionAutomationText {
            get {
                // The automation text is a separate key from the visible label, so the name read
                // by accessibility tools can be translated apart from the on-screen caption.
                return GetResourceString("BinningComputationSettingsClientSideOptionAutomationText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client-side: computation of grid is done in memory on the client..
        /// </summary>
        public static string BinningComputationSettingsClientSideOptionDescription {
            get {
                return GetResourceString("BinningComputationSettingsClientSideOptionDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server-side (database).
        /// </summary>
        public static string BinningComputationSettingsDatabaseOptionLabel {
            get {
                return GetResourceString("BinningComputationSettingsDatabaseOptionLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server-side (database).
        /// </summary>
        public static string BinningComputationSettingsDatabaseOptionAutomationText {
            get {
                // Same split as the client-side pair: the database option's label and automation
                // text are separate keys with matching neutral text.
                return GetResourceString("BinningComputationSettingsDatabaseOptionAutomationText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server-side (database): computation of grid is done on the server in the database..
        /// </summary>
        public static string BinningComputationSettingsDatabaseOptionDescription {
            get {
                return GetResourceString("BinningComputationSettingsDatabaseOptionDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client-side is applicable to standard feature layers. Server-side (database) is applicable to feature layers sourced from a database..
        /// </summary>
        public static string BinningComputationSettingsInformationText {
            get {
                return GetResourceString("BinningComputationSettingsInformationText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more about density map computation options.
        /// </summary>
        public static string BinningComputationLearnMore {
            get {
                return GetResourceString("BinningComputationLearnMore");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extrude 2D Polygons.
        /// </summary>
        public static string ExtrusionOperationName {
            get {
                return GetResourceString("ExtrusionOperationName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Improved Perspective Accuracy.
        /// </summary>
        public static string ImprovedPerspective {
            get {
                return GetResourceString("ImprovedPerspective");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Real World.
        /// </summary>
        public static string RealWorldUnits {
            get {
                return GetResourceString("RealWorldUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screen.
        /// </summary>
        public static string ScreenUnits {
            get {
                return GetResourceString("ScreenUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify symbol sizes to be displayed in screen or real world units..
        /// </summary>
        public static string SymbolsInSceneToolTipDesc {
            get {
                return GetResourceString("SymbolsInSceneToolTipDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error estimate when projecting points..
        /// </summary>
        public static string SymbolsInSceneToolTipHeading {
            get {
                return GetResourceString("SymbolsInSceneToolTipHeading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Experimental. Experience substantially more accurate perspective projections. This operation may incur a performance penalty, depending on your scene..
        /// </summary>
        public static string SymbolsInSceneToolTipImprovedPerspective {
            get {
                return GetResourceString("SymbolsInSceneToolTipImprovedPerspective");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Improved Perspective Accuracy.
        /// </summary>
        public static string SymbolsInSceneToolTipImprovedPerspectiveDesc {
            get {
                return GetResourceString("SymbolsInSceneToolTipImprovedPerspectiveDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Real World Units.
        /// </summary>
        public static string SymbolsInSceneToolTipRealWorldUnits {
            get {
                return GetResourceString("SymbolsInSceneToolTipRealWorldUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow symbol size modifications in real world units..
        /// </summary>
        public static string SymbolsInSceneToolTipRealWorldUnitsDesc {
            get {
                return GetResourceString("SymbolsInSceneToolTipRealWorldUnitsDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screen Units.
        /// </summary>
        public static string SymbolsInSceneToolTipScreenUnits {
            get {
                return GetResourceString("SymbolsInSceneToolTipScreenUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow symbol size modifications in screen units..
        /// </summary>
        public static string SymbolsInSceneToolTipScreenUnitsDesc {
            get {
                return GetResourceString("SymbolsInSceneToolTipScreenUnitsDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add or Remove Tables.
        /// </summary>
        public static string SubtypeTablesViewAddRemoveTables {
            get {
                return GetResourceString("SubtypeTablesViewAddRemoveTables");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select subtypes to remove them from the tables..
        /// </summary>
        public static string SubtypeTablesViewSubTitle {
            get {
                return GetResourceString("SubtypeTablesViewSubTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible Range.
        /// </summary>
        public static string ScaleRangeCaption3D {
            get {
                return GetResourceString("ScaleRangeCaption3D");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible Scale Range.
        /// </summary>
        public static string ScaleRangeCaption {
            get {
                return GetResourceString("ScaleRangeCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check this option and specify the layer&apos;s visible range for a minimum distance, a maximum distance, or both. If the map scene is within the specified range, the layer is visible..
        /// </summary>
        public static string ScaleRangeTooltip {
            get {
                // ScaleRangeTooltip and ScaleRangeTooltip3D hold identical neutral text, but each
                // is looked up under its own key.
                return GetResourceString("ScaleRangeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check this option and specify the layer&apos;s visible range for a minimum distance, a maximum distance, or both. If the map scene is within the specified range, the layer is visible..
        /// </summary>
        public static string ScaleRangeTooltip3D {
            get {
                return GetResourceString("ScaleRangeTooltip3D");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbols in Scene.
        /// </summary>
        public static string SymbolsInScene {
            get {
                return GetResourceString("SymbolsInScene");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update XY Event Data Source.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_UpdateXYDataSource {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_UpdateXYDataSource");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specifies the coordinate system of the data referenced by the layer.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_CSDescription {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_CSDescription");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Making Event-Based Features.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_HelpLink {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_HelpLink");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input Coordinate System:.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_InputCS {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_InputCS");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select Table.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_SelectTable {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_SelectTable");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show input coordinate system details.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_ShowCSDetails {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_ShowCSDetails");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specify Z Field.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_SpecifyXYZ {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_SpecifyXYZ");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to XY Event Layer Properties Manager.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_Title {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_Title");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to X Field:.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_XField {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_XField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Y Field:.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_YField {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_YField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Z Field:.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_ZField {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_ZField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt;None&gt;.
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_EmptyField {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_EmptyField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The selected table appears to have no OID field, giving to link to a relationship class. Operating on the layer will fail..
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_No_OID_Field_Warning {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_No_OID_Field_Warning");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to X field cannot be None..
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_XField_CannotBe_None {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_XField_CannotBe_None");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Y field cannot be None..
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_YField_CannotBe_None {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_YField_CannotBe_None");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Y field cannot be same as X field..
        /// </summary>
        public static string XYEventLayer_UpdateDataSource_YField_CannotBe_XField {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_YField_CannotBe_XField");
            }
        }

        public static string XYEventLayer_UpdateDataSource_Datasource {
            get {
                return GetResourceString("XYEventLayer_UpdateDataSource_Datasource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable M Offset Field.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_EnableMOffset {
            get {
                // The "Rount" prefix is part of the key. Every route-event key below uses it, and
                // each .resx entry must match it character for character.
                return GetResourceString("RountEventLayer_UpdateDataSource_EnableMOffset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Table:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_EventTable {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_EventTable");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event Identifier:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_EventTable_EventIdentifier {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_EventTable_EventIdentifier");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From Measure:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_FromMeasure {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_FromMeasure");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Route Identifier (Location Errors):.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_GenerateErrorField {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_GenerateErrorField");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Measure:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_Measure {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_Measure");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Multiple Point Features:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_MultiPointFeature {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_MultiPointFeature");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset Field:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_Offset {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_Offset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Event Treatment:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_PointEventTreatment {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_PointEventTreatment");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Features:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_PointFeature {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_PointFeature");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Route Identifier:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_RouteIdentifier {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_RouteIdentifier");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Route Reference:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_RouteReference {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_RouteReference");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the event table to locate M-enabled route events along the M-aware routes..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_SelectEventTable_Tooltip {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_SelectEventTable_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Event Table.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_SelectEventTable_Title {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_SelectEventTable_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Route Feature Class.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_SelectFeatureClass {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_SelectFeatureClass");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Route Event Layer Properties Manager.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_Title {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_Title");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To Measure:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_ToMeasure {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_ToMeasure");
            }
        }

        public static string RountEventLayer_UpdateDataSource {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Make sure the feature class contains M geometry and is opened in an editing session..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_FeatureClassHasNoMValue_Error {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_FeatureClassHasNoMValue_Error");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event identifier field cannot be None..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_None_EventIdentifierField_Error {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_None_EventIdentifierField_Error");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From measure field and to measure field cannot be same..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_None_FromAndToMeasureField_Same_Error {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_None_FromAndToMeasureField_Same_Error");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From measure field cannot be None..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_None_FromMeasureField_Error {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_None_FromMeasureField_Error");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Measure field cannot be None..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_None_MeasureField_Error {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_None_MeasureField_Error");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Route identifier field cannot be None..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_None_RouteIdentifierField_Error {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_None_RouteIdentifierField_Error");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To measure field cannot be None..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_None_ToMeasureField_Error {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_None_ToMeasureField_Error");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Offset Field:.
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_Offset_Tooltip {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_Offset_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the polyline feature class containing the routes to which measures in the event table are associated with..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_SelectFeatureClass_Tooltip {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_SelectFeatureClass_Tooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specify whether the event table uses single point or multiple point features..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_Narrator_MultiPointFeature {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_Narrator_MultiPointFeature");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the desired result for point events physically located outside of a point geometry, when the event table uses point features..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_Narrator_PointEventTreatment {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_Narrator_PointEventTreatment");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specify the from measure of the event table..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_FromMeasure_Tooltip {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_FromMeasure_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the measure of the event table..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_Measure_Tooltip {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_Measure_Tooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the error field into which location error information should be written. This field is optional..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_RouteIdentifierEventTableField_Tooltip {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_RouteIdentifierEventTableField_Tooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the route identifier field of the event table providing unique identifiers for the routes to which measures in the event table are associated with..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_RouteIdentifierField_Tooltip {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_RouteIdentifierField_Tooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specify the to measure of the event table..
        /// </summary>
        public static string RountEventLayer_UpdateDataSource_ToMeasure_Tooltip {
            get {
                return GetResourceString("RountEventLayer_UpdateDataSource_ToMeasure_Tooltip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Density map computation cannot be changed..
        /// </summary>
        public static string BinningComputationSettingsNotSupportedInformationText {
            get {
                return GetResourceString("BinningComputationSettingsNotSupportedInformationText");
            }
        }
    }
}
