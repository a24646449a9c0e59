namespace ArcGIS.Desktop.Internal.Maritime.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class MCSDisplayPropertiesRes {
        
        /// <summary>
        /// Cached ResourceManager for this class's string table, created on first access by the
        /// ResourceManager getter and reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Lazy creation has no lock, so two threads can each build a manager at the same
                // time. Either one serves the same resources, and the last write wins.
                if ((resourceMan == null)) {
                    // The base name must match the embedded resource's full name. If the namespace
                    // or class is renamed without renaming the resource, every lookup misses and
                    // returns null.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Internal.Maritime.Resources.MCSDisplayPropertiesRes", typeof(MCSDisplayPropertiesRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Every property below calls this helper. The tokens are read in pairs: each old value is
        /// followed by its replacement.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            // The current thread's UI culture is read on every call, so a string follows the
            // language active at the moment the property is read. A value cached earlier keeps its
            // old language.
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // GetString returns null when the key is in neither the culture's resources nor the
            // neutral ones. With tokens passed, the Replace below would then throw.
            var str = ResourceManager.GetString(key, culture);
            // Tokens are applied in order, each replacement running on the result of the previous
            // one. For example, ("{0}", "A", "A", "B") turns "{0}" into "B". An odd token count
            // throws at i + 1.
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);
            return str;
        }
        
        /// <summary>
        /// Every property is a key lookup under its own name. Renaming a property without renaming
        /// the key in the resource file breaks only that string.
        /// </summary>
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto-apply changes.
        /// </summary>
        public static string AutoApply {
            get {
                return GetResourceString("AutoApply");
            }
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
        ///   Looks up a localized string similar to If enabled, isolated danger symbols (ISODGR51) will be displayed with off-position light sectors..
        /// </summary>
        public static string Desc_11 {
            get {
                return GetResourceString("Desc_11");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If specified, only features in the current display and those marked as &quot;always on&quot; that have no value for DISPLAYCATEGORY will be drawn.
        /// </summary>
        public static string Desc_21 {
            get {
                return GetResourceString("Desc_21");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the standard scales, as defined by IHO, used for display decisions.
        /// </summary>
        public static string Desc_23 {
            get {
                return GetResourceString("Desc_23");
            }
        }
        
        /// <summary>
        /// This key has no default-text summary. The text comes only from the resource file.
        /// </summary>
        public static string Desc_24 {
            get {
                return GetResourceString("Desc_24");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When duplicates are allowed, specifies the number of Web Mercator pixels required to separate duplicated text descriptions.
        /// </summary>
        public static string Desc_25 {
            get {
                return GetResourceString("Desc_25");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the amount of vertical adjustment used in computing MovingCentroid..
        /// </summary>
        public static string Desc_26 {
            get {
                return GetResourceString("Desc_26");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the language used for geographical names, as used in GeoNameIndex and GeoNames2D features.
        /// </summary>
        public static string Desc_27 {
            get {
                return GetResourceString("Desc_27");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the optional language used to supplement native language geographical names in geographical names, as used in GeoNameIndex and GeoNames2D features.
        /// </summary>
        public static string Desc_28 {
            get {
                return GetResourceString("Desc_28");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the maximum scale at which geographical names are to be displayed, as used in GeoNameIndex and GeoNames2D features..
        /// </summary>
        public static string Desc_29 {
            get {
                return GetResourceString("Desc_29");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the display scale values at which each geographical name is to be displayed, as used in GeoNameIndex and GeoNames2D features.
        /// </summary>
        public static string Desc_30 {
            get {
                return GetResourceString("Desc_30");
            }
        }
        
        /// <summary>
        /// The property name must stay equal to the resource key. The lookup is by string, so the
        /// compiler cannot detect a mismatch.
        /// </summary>
        public static string Desc_AreaSymbolizationType {
            get {
                return GetResourceString("Desc_AreaSymbolizationType");
            }
        }
        
        public static string Desc_AreaSymbolSize {
            get {
                return GetResourceString("Desc_AreaSymbolSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, allows data-defined text strings to be drawn..
        /// </summary>
        public static string Desc_AttDesc {
            get {
                return GetResourceString("Desc_AttDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the color scheme to be used..
        /// </summary>
        public static string Desc_ColorScheme {
            get {
                return GetResourceString("Desc_ColorScheme");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, overlapping compass rose symbols (ACHRSC) will not be displayed..
        /// </summary>
        public static string Desc_CompassRose {
            get {
                return GetResourceString("Desc_CompassRose");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sets the valid zoom range in which features from a dataset are drawn. Zoom ranges are depicted as open-closed intervals, meaning that they include their minZoom and exclude their maxZoom. In other words, a zoom range of 3-6 means that a feature will appear at zoom level 3,  but not at zoom level 6..
        /// </summary>
        public static string Desc_DatasetDisplayRange {
            // The help text describes zoom ranges as including minZoom and excluding maxZoom, so a
            // range of 3-6 shows at level 3 but not at level 6.
            get {
                return GetResourceString("Desc_DatasetDisplayRange");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum scale at which a feature can display. This marks the upper boundary of feature visibility (only applies to point, text, and line features).
        /// </summary>
        public static string Desc_DatasetDisplayRange_maxZoom {
            get {
                return GetResourceString("Desc_DatasetDisplayRange_maxZoom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The minimum scale at which a feature can display. This marks the lower boundary of feature visibility (only applies to point, text, and line features). .
        /// </summary>
        public static string Desc_DatasetDisplayRange_minZoom {
            get {
                return GetResourceString("Desc_DatasetDisplayRange_minZoom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Selects features, based on the associated dates, that are valid for the specified time range.&apos;
        /// </summary>
        public static string Desc_DateDependencyRange {
            get {
                return GetResourceString("Desc_DateDependencyRange");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether date dependent symbols are drawn..
        /// </summary>
        public static string Desc_DateDependencySymbols {
            get {
                return GetResourceString("Desc_DateDependencySymbols");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All fathom contours will be displayed as deep contours..
        /// </summary>
        public static string Desc_DeepContour {
            get {
                return GetResourceString("Desc_DeepContour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, features with the LNAM associated with all information objects will be displayed..
        /// </summary>
        public static string Desc_DisplayAIOFeatures {
            get {
                return GetResourceString("Desc_DisplayAIOFeatures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Displays contours from the BathymetricFlatPubDisplay-IENC map service..
        /// </summary>
        public static string Desc_DisplayBathymetricIENC {
            get {
                return GetResourceString("Desc_DisplayBathymetricIENC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies what display categories are available for display..
        /// </summary>
        public static string Desc_DisplayCategory {
            get {
                return GetResourceString("Desc_DisplayCategory");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggle whether depths are displayed in feet or meters..
        /// </summary>
        public static string Desc_DisplayDepthUnits {
            get {
                return GetResourceString("Desc_DisplayDepthUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creates graphical frames that outline the extent and compilation scale of each chart..
        /// </summary>
        public static string Desc_DisplayFrames {
            get {
                return GetResourceString("Desc_DisplayFrames");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controls whether supplementary chart cell information is displayed for the floating frame when only one chart is in the display..
        /// </summary>
        public static string Desc_DisplayFrameText {
            get {
                return GetResourceString("Desc_DisplayFrameText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether to include frame descriptive text in a consistent orientation or varying orientation..
        /// </summary>
        public static string Desc_DisplayFrameTextPlacement {
            get {
                return GetResourceString("Desc_DisplayFrameTextPlacement");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, light sectors will be drawn using the specified light sector distance..
        /// </summary>
        public static string Desc_DisplayLightSectors {
            get {
                return GetResourceString("Desc_DisplayLightSectors");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If disabled, only isolated danger symbols will be drawn for off-position features..
        /// </summary>
        public static string Desc_DisplayNOBJNM {
            get {
                return GetResourceString("Desc_DisplayNOBJNM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, additional soundings are displayed..
        /// </summary>
        public static string Desc_DisplaySafeSoundings {
            get {
                return GetResourceString("Desc_DisplaySafeSoundings");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, Scale Minimum (SCAMIN) will be used in display decisions..
        /// </summary>
        public static string Desc_HonorScamin {
            get {
                return GetResourceString("Desc_HonorScamin");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies display scale and instructions usage..
        /// </summary>
        public static string Desc_IntendedUsage {
            get {
                return GetResourceString("Desc_IntendedUsage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, isolated danger symbols (ISODGR51) will be displayed with the light sector distance..
        /// </summary>
        public static string Desc_IsolatedDangers {
            get {
                return GetResourceString("Desc_IsolatedDangers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, isolated danger symbols (ISODGR51) will be displayed without the light sector distance..
        /// </summary>
        public static string Desc_IsolatedDangersOff {
            get {
                return GetResourceString("Desc_IsolatedDangersOff");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, depth area values are displayed..
        /// </summary>
        public static string Desc_LabelContours {
            get {
                return GetResourceString("Desc_LabelContours");
            }
        }
        
        public static string Desc_LabelSafetyContours {
            get {
                return GetResourceString("Desc_LabelSafetyContours");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the amount by which line symbol size is to be scaled, relative to the minimum expected display resolution (0.1mm)..
        /// </summary>
        public static string Desc_LineSymbolSize {
            get {
                return GetResourceString("Desc_LineSymbolSize");
            }
        }
        
        /// <summary>
        /// The Desc_ and Label_ keys come in pairs for each display setting. When adding a setting,
        /// add both keys to every localized resource file.
        /// </summary>
        public static string Desc_maxZoom {
            get {
                return GetResourceString("Desc_maxZoom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the minimum zoom level at which features display.  A dataset may have one or more ranges. Ranges are specified as an array of zoom level pairs. Each pair specifies the minZoom and maxZoom attributes (when minZoom is defined, the resulting range applies from minZoom through 99). A null value indicates that zoom-level visibility is not restricted for the dataset..
        /// </summary>
        public static string Desc_minZoom {
            get {
                return GetResourceString("Desc_minZoom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies that the point symbol will be drawn so that its center is the centroid of the polygon. Point symbols may not fit entirely within the polygon. If MovingCentroid is true, point symbols are drawn only if the boundary of the surrounding polygon is greater than the size of the symbol itself..
        /// </summary>
        public static string Desc_MovingCentroid {
            get {
                return GetResourceString("Desc_MovingCentroid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, optional spot soundings are displayed per S-57 Appendix B.1, Annex A, Part A, Rule 4 in situations where not all S-57 SOUNDG features are already included in the map..
        /// </summary>
        public static string Desc_OptionalDeepSoundings {
            get {
                return GetResourceString("Desc_OptionalDeepSoundings");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, the display will use the simplified symbology per S-101 specifications for points; otherwise, the paper chart symbology will be used per S-61 specifications..
        /// </summary>
        public static string Desc_PointSymbolizationType {
            get {
                return GetResourceString("Desc_PointSymbolizationType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the amount by which point symbol size is to be scaled, relative to the minimum expected display resolution (0.1mm)..
        /// </summary>
        public static string Desc_PointSymbolSize {
            get {
                return GetResourceString("Desc_PointSymbolSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If enabled, any identical text strings for the same feature, but in different text description data features, will be grouped and represented as a comma-separated list in a single text label. If disabled, duplicate text strings in different text description data features will be represented with their own text labels..
        /// </summary>
        public static string Desc_RemoveDuplicateText {
            get {
                return GetResourceString("Desc_RemoveDuplicateText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the safety contour depth value in meters..
        /// </summary>
        public static string Desc_SafetyContour {
            get {
                return GetResourceString("Desc_SafetyContour");
            }
        }
        
        public static string Desc_SafetyDepth {
            get {
                return GetResourceString("Desc_SafetyDepth");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the amount of adjustment that is to be made to the nominal scale values specified for overscale and underscale decisions..
        /// </summary>
        public static string Desc_scaleFactor {
            get {
                return GetResourceString("Desc_scaleFactor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allows controlling the depth at which the shallow contour is drawn..
        /// </summary>
        public static string Desc_ShallowContour {
            get {
                return GetResourceString("Desc_ShallowContour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If disabled, data-defined text groups will not be displayed..
        /// </summary>
        public static string Desc_TextGroups {
            get {
                return GetResourceString("Desc_TextGroups");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether halos use officially defined specifications, or specifies whether halos are to use a scalable, variable halo specification..
        /// </summary>
        public static string Desc_TextHalo {
            get {
                return GetResourceString("Desc_TextHalo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the size in pixels to use for chart, feature, and geographical names text labels..
        /// </summary>
        public static string Desc_TextSize {
            get {
                return GetResourceString("Desc_TextSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether the CHART1 symbol set is to be used to draw the water area and depth symbols, meaning that solid blue will be used to draw DRGARE features..
        /// </summary>
        public static string Desc_TwoDepthShades {
            get {
                return GetResourceString("Desc_TwoDepthShades");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string From {
            get {
                return GetResourceString("From");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The specified value is not a valid floating point number..
        /// </summary>
        public static string InvalidFloatingPointValue {
            get {
                return GetResourceString("InvalidFloatingPointValue");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off-position light sectors.
        /// </summary>
        public static string Label_11 {
            get {
                return GetResourceString("Label_11");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display category.
        /// </summary>
        public static string Label_21 {
            get {
                return GetResourceString("Label_21");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard scale.
        /// </summary>
        public static string Label_23 {
            get {
                return GetResourceString("Label_23");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text groups.
        /// </summary>
        public static string Label_24 {
            get {
                return GetResourceString("Label_24");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text spacing.
        /// </summary>
        public static string Label_25 {
            get {
                return GetResourceString("Label_25");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical offset.
        /// </summary>
        public static string Label_26 {
            get {
                return GetResourceString("Label_26");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string Label_27 {
            get {
                return GetResourceString("Label_27");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Second language.
        /// </summary>
        public static string Label_28 {
            get {
                return GetResourceString("Label_28");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum scale.
        /// </summary>
        public static string Label_29 {
            get {
                return GetResourceString("Label_29");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature scale values.
        /// </summary>
        public static string Label_30 {
            get {
                return GetResourceString("Label_30");
            }
        }
        
        public static string Label_AreaSymbolizationType {
            get {
                return GetResourceString("Label_AreaSymbolizationType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area symbol size override.
        /// </summary>
        public static string Label_AreaSymbolSize {
            get {
                return GetResourceString("Label_AreaSymbolSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data defined text.
        /// </summary>
        public static string Label_AttDesc {
            get {
                return GetResourceString("Label_AttDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color scheme.
        /// </summary>
        public static string Label_ColorScheme {
            get {
                return GetResourceString("Label_ColorScheme");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compass rose.
        /// </summary>
        public static string Label_CompassRose {
            get {
                return GetResourceString("Label_CompassRose");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dataset scale range.
        /// </summary>
        public static string Label_DatasetDisplayRange {
            get {
                return GetResourceString("Label_DatasetDisplayRange");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current display date.
        /// </summary>
        public static string Label_DateDependencyRange {
            get {
                return GetResourceString("Label_DateDependencyRange");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date dependent symbols.
        /// </summary>
        public static string Label_DateDependencySymbols {
            get {
                return GetResourceString("Label_DateDependencySymbols");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply deep contour display rules.
        /// </summary>
        public static string Label_DeepContour {
            get {
                return GetResourceString("Label_DeepContour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All information objects.
        /// </summary>
        public static string Label_DisplayAIOFeatures {
            get {
                return GetResourceString("Label_DisplayAIOFeatures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display bathymetric contours from S-102 IENC.
        /// </summary>
        public static string Label_DisplayBathymetricIENC {
            get {
                return GetResourceString("Label_DisplayBathymetricIENC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display category.
        /// </summary>
        public static string Label_DisplayCategory {
            get {
                return GetResourceString("Label_DisplayCategory");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display depth units in feet.
        /// </summary>
        public static string Label_DisplayDepthUnits {
            get {
                return GetResourceString("Label_DisplayDepthUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display chart frames.
        /// </summary>
        public static string Label_DisplayFrames {
            get {
                return GetResourceString("Label_DisplayFrames");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display supplementary chart information.
        /// </summary>
        public static string Label_DisplayFrameText {
            get {
                return GetResourceString("Label_DisplayFrameText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate frame text to maintain north alignment.
        /// </summary>
        public static string Label_DisplayFrameTextPlacement {
            get {
                return GetResourceString("Label_DisplayFrameTextPlacement");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display sector lights.
        /// </summary>
        public static string Label_DisplayLightSectors {
            get {
                return GetResourceString("Label_DisplayLightSectors");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display off-position light sectors.
        /// </summary>
        public static string Label_DisplayNOBJNM {
            get {
                return GetResourceString("Label_DisplayNOBJNM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show safe soundings.
        /// </summary>
        public static string Label_DisplaySafeSoundings {
            get {
                return GetResourceString("Label_DisplaySafeSoundings");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced options.
        /// </summary>
        public static string Label_Group_AdvancedOptions {
            get {
                return GetResourceString("Label_Group_AdvancedOptions");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data extents.
        /// </summary>
        public static string Label_Group_DataExtents {
            get {
                return GetResourceString("Label_Group_DataExtents");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date dependency.
        /// </summary>
        public static string Label_Group_DateDependency {
            get {
                return GetResourceString("Label_Group_DateDependency");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Depth contours.
        /// </summary>
        public static string Label_Group_DepthContours {
            get {
                return GetResourceString("Label_Group_DepthContours");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Depth information.
        /// </summary>
        public static string Label_Group_DepthInformation {
            get {
                return GetResourceString("Label_Group_DepthInformation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display options.
        /// </summary>
        public static string Label_Group_DisplayOptions {
            get {
                return GetResourceString("Label_Group_DisplayOptions");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display text options.
        /// </summary>
        public static string Label_Group_DisplayText {
            get {
                return GetResourceString("Label_Group_DisplayText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbology.
        /// </summary>
        public static string Label_Group_Symbology {
            get {
                return GetResourceString("Label_Group_Symbology");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Honor scale minimum (SCAMIN).
        /// </summary>
        public static string Label_HonorScamin {
            get {
                return GetResourceString("Label_HonorScamin");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intended usage.
        /// </summary>
        public static string Label_IntendedUsage {
            get {
                return GetResourceString("Label_IntendedUsage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isolated dangers w/ sector lights.
        /// </summary>
        public static string Label_IsolatedDangers {
            get {
                return GetResourceString("Label_IsolatedDangers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isolated dangers w/o sector lights.
        /// </summary>
        public static string Label_IsolatedDangersOff {
            get {
                return GetResourceString("Label_IsolatedDangersOff");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display area values.
        /// </summary>
        public static string Label_LabelContours {
            get {
                return GetResourceString("Label_LabelContours");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display safety depth and depth range values.
        /// </summary>
        public static string Label_LabelSafetyContours {
            get {
                return GetResourceString("Label_LabelSafetyContours");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line symbol size override.
        /// </summary>
        public static string Label_LineSymbolSize {
            get {
                return GetResourceString("Label_LineSymbolSize");
            }
        }
        
        public static string Label_maxZoom {
            get {
                return GetResourceString("Label_maxZoom");
            }
        }
        
        public static string Label_minZoom {
            get {
                return GetResourceString("Label_minZoom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MovingCentroid point placement.
        /// </summary>
        public static string Label_MovingCentroid {
            get {
                return GetResourceString("Label_MovingCentroid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional deep soundings.
        /// </summary>
        public static string Label_OptionalDeepSoundings {
            get {
                return GetResourceString("Label_OptionalDeepSoundings");
            }
        }
        
        public static string Label_PointSymbolizationType {
            get {
                return GetResourceString("Label_PointSymbolizationType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point symbol size override.
        /// </summary>
        public static string Label_PointSymbolSize {
            get {
                return GetResourceString("Label_PointSymbolSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove duplicated text.
        /// </summary>
        public static string Label_RemoveDuplicateText {
            get {
                return GetResourceString("Label_RemoveDuplicateText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety contour depth (in meters).
        /// </summary>
        public static string Label_SafetyContour {
            get {
                return GetResourceString("Label_SafetyContour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety depth (in meters).
        /// </summary>
        public static string Label_SafetyDepth {
            get {
                return GetResourceString("Label_SafetyDepth");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale factor multiplier.
        /// </summary>
        public static string Label_scaleFactor {
            get {
                return GetResourceString("Label_scaleFactor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shallow contour depth (in meters).
        /// </summary>
        public static string Label_ShallowContour {
            get {
                return GetResourceString("Label_ShallowContour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data defined text groups.
        /// </summary>
        public static string Label_TextGroups {
            get {
                return GetResourceString("Label_TextGroups");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text halo.
        /// </summary>
        public static string Label_TextHalo {
            get {
                return GetResourceString("Label_TextHalo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text size.
        /// </summary>
        public static string Label_TextSize {
            get {
                return GetResourceString("Label_TextSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display two color scheme.
        /// </summary>
        public static string Label_TwoDepthShades {
            get {
                return GetResourceString("Label_TwoDepthShades");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maritime Display Properties.
        /// </summary>
        public static string MaritimeDisplayProperties {
            get {
                return GetResourceString("MaritimeDisplayProperties");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a Maritime chart service.
        /// </summary>
        public static string SelectMCSLayer {
            get {
                return GetResourceString("SelectMCSLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string To {
            get {
                return GetResourceString("To");
            }
        }
    }
}
