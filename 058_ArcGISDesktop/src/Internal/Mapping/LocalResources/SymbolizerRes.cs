/*
 * Provides a flat set of static, get-only string properties, each of which looks up one string by
 * a fixed key through GetResourceString and returns the result unchanged. No property keeps a
 * field, so every read makes a new call, and no property depends on another or on any order of
 * access. In every entry the key literal is the property's own name spelled exactly, and the
 * second argument is always an empty string array. Two syntaxes appear, a block-bodied getter in
 * the earlier entries and an expression-bodied arrow in the later ones, and both produce the same
 * kind of read-only property.
 */
namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    internal partial class SymbolizerRes {
        
        /// <summary>
        /// Every property below follows this pattern: the literal passed to GetResourceString
        /// matches the property name character for character, and no values are supplied alongside
        /// it. The literal, not the property name, decides which entry is requested. Renaming the
        /// property alone therefore leaves the lookup unchanged, while editing the literal makes
        /// the property ask for a different key.
        /// </summary>
        public static string UnclassedNormalization {
            get {
                // Array.Empty<string>() returns a shared zero-length array, so each read passes
                // GetResourceString an empty array rather than null and allocates no new array.
                return GetResourceString("UnclassedNormalization", System.Array.Empty<string>());
            }
        }
        
        public static string UnclassedUpperLabel {
            get {
                return GetResourceString("UnclassedUpperLabel", System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// The getter is static and takes no input, so the only thing that can vary between reads
        /// is what GetResourceString returns for this key.
        /// </summary>
        public static string UnclassedOutline {
            get {
                return GetResourceString("UnclassedOutline", System.Array.Empty<string>());
            }
        }

        public static string HistogramView {
            get {
                return GetResourceString("HistogramView", System.Array.Empty<string>());
            }
        }

        public static string TransparencyRangeHighValues {
            get {
                return GetResourceString("TransparencyRangeHighValues", System.Array.Empty<string>());
            }
        }

        public static string TransparencyRangeLowValues {
            get {
                return GetResourceString("TransparencyRangeLowValues", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// TransparencyRange, TransparencyRangeLowValues and TransparencyRangeHighValues are three
        /// separate keys. Reading one never yields another's text, and a shared prefix in the name
        /// creates no link between them in this code.
        /// </summary>
        public static string TransparencyRange {
            get {
                return GetResourceString("TransparencyRange", System.Array.Empty<string>());
            }
        }

        public static string UnclassedSymbolTemplate {
            get {
                return GetResourceString("UnclassedSymbolTemplate", System.Array.Empty<string>());
            }
        }
        
        public static string Description {
            get {
                return GetResourceString("Description", System.Array.Empty<string>());
            }
        }
        
        public static string OutOfRangeValues {
            get {
                return GetResourceString("OutOfRangeValues", System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// ShowValuesOutOfRange here and ShowOutOfRangeValues further down use different keys built
        /// from the same words. Each returns its own entry, so choosing one over the other selects
        /// a different string.
        /// </summary>
        public static string ShowValuesOutOfRange {
            get {
                return GetResourceString("ShowValuesOutOfRange", System.Array.Empty<string>());
            }
        }
        
        public static string UnclassedDefaultSymbolLabel {
            get {
                return GetResourceString("UnclassedDefaultSymbolLabel", System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// Gons and Gradians are separate keys, each resolved on its own. A caller that needs both
        /// text entries must read both properties.
        /// </summary>
        public static string Gons {
            get {
                return GetResourceString("Gons", System.Array.Empty<string>());
            }
        }
        
        public static string Gradians {
            get {
                return GetResourceString("Gradians", System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// This key differs from ShowValuesOutOfRange only in word order. Because lookup uses the
        /// exact literal, swapping the two literals would swap which entry each property returns.
        /// </summary>
        public static string ShowOutOfRangeValues {
            get {
                return GetResourceString("ShowOutOfRangeValues", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerAdvancedDisableScaleMsg {
            get {
                return GetResourceString("SymbolizerAdvancedDisableScaleMsg", System.Array.Empty<string>());
            }
        }
        
        public static string ConvertToStaticRaster {
            get {
                return GetResourceString("ConvertToStaticRaster", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapConvertToRasterLicenseError {
            get {
                return GetResourceString("HeatMapConvertToRasterLicenseError", System.Array.Empty<string>());
            }
        }
        
        public static string HeatMapConvertToRasterTooltip {
            get {
                return GetResourceString("HeatMapConvertToRasterTooltip", System.Array.Empty<string>());
            }
        }
        
        public static string UniqueValueLabelSeparator {
            get {
                return GetResourceString("UniqueValueLabelSeparator", System.Array.Empty<string>());
            }
        }
        
        public static string ColorRampHeatMap {
            get {
                return GetResourceString("ColorRampHeatMap", System.Array.Empty<string>());
            }
        }
        
        public static string ConvertToStaticRasterTooltip {
            get {
                return GetResourceString("ConvertToStaticRasterTooltip", System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// The Histogram-prefixed properties that follow are independent getters. Their position in
        /// the class has no effect on lookup, so entries can be reordered or regrouped without
        /// changing any result.
        /// </summary>
        public static string HistogramEditValue {
            get {
                return GetResourceString("HistogramEditValue", System.Array.Empty<string>());
            }
        }
        
        public static string HistogramInsertBreak {
            get {
                return GetResourceString("HistogramInsertBreak", System.Array.Empty<string>());
            }
        }
        
        public static string HistogramRemoveAsCriticalBreak {
            get {
                return GetResourceString("HistogramRemoveAsCriticalBreak", System.Array.Empty<string>());
            }
        }
        
        public static string HistogramRemoveBreak {
            get {
                return GetResourceString("HistogramRemoveBreak", System.Array.Empty<string>());
            }
        }
        
        public static string HistogramSetAsCriticalBreak {
            get {
                return GetResourceString("HistogramSetAsCriticalBreak", System.Array.Empty<string>());
            }
        }
        
        public static string HistogramAverage {
            get {
                return GetResourceString("HistogramAverage", System.Array.Empty<string>());
            }
        }
        
        public static string ShowAlternateSymbols {
            get {
                return GetResourceString("ShowAlternateSymbols", System.Array.Empty<string>());
            }
        }
        
        public static string AppearanceCompensation {
            get {
                return GetResourceString("AppearanceCompensation", System.Array.Empty<string>());
            }
        }
        
        public static string Area {
            get {
                return GetResourceString("Area", System.Array.Empty<string>());
            }
        }
        
        public static string DataRepresents {
            get {
                return GetResourceString("DataRepresents", System.Array.Empty<string>());
            }
        }
        
        public static string ExcludedValuesLabel {
            get {
                return GetResourceString("ExcludedValuesLabel", System.Array.Empty<string>());
            }
        }
        
        public static string FillColor {
            get {
                return GetResourceString("FillColor", System.Array.Empty<string>());
            }
        }
        
        public static string Height {
            get {
                return GetResourceString("Height", System.Array.Empty<string>());
            }
        }
        
        public static string LabelSuffix {
            get {
                return GetResourceString("LabelSuffix", System.Array.Empty<string>());
            }
        }
        
        public static string LegendCount {
            get {
                return GetResourceString("LegendCount", System.Array.Empty<string>());
            }
        }
        
        public static string MaximumSize {
            get {
                return GetResourceString("MaximumSize", System.Array.Empty<string>());
            }
        }
        
        public static string MinimumSize {
            get {
                return GetResourceString("MinimumSize", System.Array.Empty<string>());
            }
        }
        
        public static string Radius {
            get {
                return GetResourceString("Radius", System.Array.Empty<string>());
            }
        }

        public static string SymbolFill {
            get {
                return GetResourceString("SymbolFill", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolForm {
            get {
                return GetResourceString("SymbolForm", System.Array.Empty<string>());
            }
        }
        
        public static string Template {
            get {
                return GetResourceString("Template", System.Array.Empty<string>());
            }
        }
        
        public static string Unit {
            get {
                return GetResourceString("Unit", System.Array.Empty<string>());
            }
        }
        
        public static string UnknownUnitName {
            get {
                return GetResourceString("UnknownUnitName", System.Array.Empty<string>());
            }
        }
        
        public static string DistanceFromCenter {
            get {
                return GetResourceString("DistanceFromCenter", System.Array.Empty<string>());
            }
        }
        
        public static string Width {
            get {
                return GetResourceString("Width", System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// NullValues and ShowNullValues are distinct keys, and neither getter derives its text
        /// from the other.
        /// </summary>
        public static string NullValues {
            get {
                return GetResourceString("NullValues", System.Array.Empty<string>());
            }
        }
        
        public static string ProportionalDefaultLabel {
            get {
                return GetResourceString("ProportionalDefaultLabel", System.Array.Empty<string>());
            }
        }
        
        public static string ShowNullValues {
            get {
                return GetResourceString("ShowNullValues", System.Array.Empty<string>());
            }
        }
        
        public static string ProportionalSymbolizerReverseOrder {
            get {
                return GetResourceString("ProportionalSymbolizerReverseOrder", System.Array.Empty<string>());
            }
        }
        
        public static string UnclassedSymbols {
            get {
                return GetResourceString("UnclassedSymbols", System.Array.Empty<string>());
            }
        }
        
        /// <summary>
        /// AddSizeStop and AddStop are separate entries, so changing one key has no effect on the
        /// other property.
        /// </summary>
        public static string AddSizeStop {
            get {
                return GetResourceString("AddSizeStop", System.Array.Empty<string>());
            }
        }
        
        public static string AddStop {
            get {
                return GetResourceString("AddStop", System.Array.Empty<string>());
            }
        }
        
        public static string LogLabel {
            get {
                return GetResourceString("LogLabel", System.Array.Empty<string>());
            }
        }
        
        public static string SymbolizerSLD3DScene {
            get {
                return GetResourceString("SymbolizerSLD3DScene", System.Array.Empty<string>());
            }
        }
        
        public static string UnclassedReverseOrder {
            get {
                return GetResourceString("UnclassedReverseOrder", System.Array.Empty<string>());
            }
        }
        
        public static string UnclassedReverseSymbol {
            get {
                return GetResourceString("UnclassedReverseSymbol", System.Array.Empty<string>());
            }
        }

        public static string VisualVariablesHeaderText {
            get {
                return GetResourceString("VisualVariablesHeaderText", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Here the braces sit on their own lines, but the getter behaves the same as the
        /// single-line form above: it makes one call with the same-named key and an empty array.
        /// </summary>
        public static string SLDGroupLayerBrokenFeatureLayers
        {
            get
            {
                return GetResourceString("SLDGroupLayerBrokenFeatureLayers", System.Array.Empty<string>());
            }
        }

        public static string SLDGroupLayerNoFeatureLayers
        {
            get
            {
                return GetResourceString("SLDGroupLayerNoFeatureLayers", System.Array.Empty<string>());
            }
        }

        public static string SLDGroupLayerNoLayers
        {
            get
            {
                return GetResourceString("SLDGroupLayerNoLayers", System.Array.Empty<string>());
            }
        }

        public static string SLDDrawingOrder
        {
            get
            {
                return GetResourceString("SLDDrawingOrder", System.Array.Empty<string>());
            }
        }

        public static string SLDFeatureLayerGeometryType
        {
            get
            {
                return GetResourceString("SLDFeatureLayerGeometryType", System.Array.Empty<string>());
            }
        }

        public static string DictionaryRendererConfiguration
        {
            get
            {
                return GetResourceString("DictionaryRendererConfiguration", System.Array.Empty<string>());
            }
        }

        public static string DictionaryRendererConfigProperty
        {
            get
            {
                return GetResourceString("DictionaryRendererConfigProperty", System.Array.Empty<string>());
            }
        }

        public static string DictionaryRendererConfigValue
        {
            get
            {
                return GetResourceString("DictionaryRendererConfigValue", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The expression-bodied arrow compiles to a get-only property with no backing field, the
        /// same as the block getters above. Each read of ApplyDisplayFilter therefore calls
        /// GetResourceString again, and this class caches nothing between reads.
        /// </summary>
        public static string ApplyDisplayFilter => GetResourceString("ApplyDisplayFilter", System.Array.Empty<string>());

        public static string DisplayFilters => GetResourceString("DisplayFilters", System.Array.Empty<string>());

        public static string Filter => GetResourceString("Filter", System.Array.Empty<string>());

        public static string DisplayFilterAllFeatures => GetResourceString("DisplayFilterAllFeatures", System.Array.Empty<string>());

        public static string DisplayFilterDefaultLabel => GetResourceString("DisplayFilterDefaultLabel", System.Array.Empty<string>());

        public static string DataFilterShowQueryTooltip => GetResourceString("DataFilterShowQueryTooltip", System.Array.Empty<string>());

        public static string AddDisplayFilter => GetResourceString("AddDisplayFilter", System.Array.Empty<string>());
        
        /// <summary>
        /// Field, HeightField and WidthField each request their own key. A maintainer adding
        /// another field-related entry must give it its own literal, because no key is built from
        /// parts at run time.
        /// </summary>
        public static string Field => GetResourceString("Field", System.Array.Empty<string>());

        public static string HeightField => GetResourceString("HeightField", System.Array.Empty<string>());

        public static string WidthField => GetResourceString("WidthField", System.Array.Empty<string>());

        public static string EnableSizeRange => GetResourceString("EnableSizeRange", System.Array.Empty<string>());

        public static string MaintainAspectRatio => GetResourceString("MaintainAspectRatio", System.Array.Empty<string>());

        public static string ShowLegend => GetResourceString("ShowLegend", System.Array.Empty<string>());

        public static string SymbolizerSizePolygons => GetResourceString("SymbolizerSizePolygons", System.Array.Empty<string>());

        public static string ClassBreaksGraduatedSymbolNoField => GetResourceString("ClassBreaksGraduatedSymbolNoField", System.Array.Empty<string>());

        public static string ProportionalNoField => GetResourceString("ProportionalNoField", System.Array.Empty<string>());

        public static string UnclassedNoField => GetResourceString("UnclassedNoField", System.Array.Empty<string>());

        public static string CannotModifySymbology => GetResourceString("CannotModifySymbology", System.Array.Empty<string>());

        public static string ResetDisplayFilter => GetResourceString("ResetDisplayFilter", System.Array.Empty<string>());

        /// <summary>
        /// The Annotation-prefixed run is still plain key lookups with no values passed. Nothing in
        /// these getters checks whether the annotation feature is in use before returning text.
        /// </summary>
        public static string AnnotationDrawUnplacedAnno => GetResourceString("AnnotationDrawUnplacedAnno", System.Array.Empty<string>());

        public static string AnnotationSymbolSubstitutionExpander => GetResourceString("AnnotationSymbolSubstitutionExpander", System.Array.Empty<string>());

        public static string AnnotationSymbolSubstitutionNoSubstitution => GetResourceString("AnnotationSymbolSubstitutionNoSubstitution", System.Array.Empty<string>());

        public static string AnnotationSymbolSubstitutionSubstituteWithColor => GetResourceString("AnnotationSymbolSubstitutionSubstituteWithColor", System.Array.Empty<string>());

        public static string AnnotationSymbolSubstitutionSymbolCollection => GetResourceString("AnnotationSymbolSubstitutionSymbolCollection", System.Array.Empty<string>());

        public static string AnnotationUnplacedAnnoColor => GetResourceString("AnnotationUnplacedAnnoColor", System.Array.Empty<string>());

        public static string AnnotationUnplacedExpander => GetResourceString("AnnotationUnplacedExpander", System.Array.Empty<string>());

        public static string AnnotationSymbolIsNotSubstituted => GetResourceString("AnnotationSymbolIsNotSubstituted", System.Array.Empty<string>());

        public static string AnnotationSymbolIsSubstituted => GetResourceString("AnnotationSymbolIsSubstituted", System.Array.Empty<string>());

        public static string AnnotationSymbolizerOpenFailed => GetResourceString("AnnotationSymbolizerOpenFailed", System.Array.Empty<string>());

        public static string AnnotationDrawUnplacedColor => GetResourceString("AnnotationDrawUnplacedColor", System.Array.Empty<string>());

        public static string AnnotationRestoreAllSymbols => GetResourceString("AnnotationRestoreAllSymbols", System.Array.Empty<string>());

        public static string AnnotationRestoreSymbol => GetResourceString("AnnotationRestoreSymbol", System.Array.Empty<string>());

        public static string AnnotationSubstituteInline => GetResourceString("AnnotationSubstituteInline", System.Array.Empty<string>());

        public static string AnnotationSymbolPrecedence => GetResourceString("AnnotationSymbolPrecedence", System.Array.Empty<string>());

        public static string AnnotationSymbolSubstitutionHelp => GetResourceString("AnnotationSymbolSubstitutionHelp", System.Array.Empty<string>());

        public static string CannotModifySubtypeGroupLayerSymbology => GetResourceString("CannotModifySubtypeGroupLayerSymbology", System.Array.Empty<string>());

        public static string ChangeDrawOrderSLD => GetResourceString("ChangeDrawOrderSLD", System.Array.Empty<string>());

        public static string ResetSLD => GetResourceString("ResetSLD", System.Array.Empty<string>());

        public static string UpdateGroupNameSLD => GetResourceString("UpdateGroupNameSLD", System.Array.Empty<string>());

        public static string LearnMore => GetResourceString("LearnMore", System.Array.Empty<string>());

        public static string SldAlternateSymbolWarning => GetResourceString("SldAlternateSymbolWarning", System.Array.Empty<string>());

        public static string SldDrawTypeJoin => GetResourceString("SldDrawTypeJoin", System.Array.Empty<string>());

        public static string SldDrawTypeJoinDescription => GetResourceString("SldDrawTypeJoinDescription", System.Array.Empty<string>());

        public static string SldDrawTypeJoinMerge => GetResourceString("SldDrawTypeJoinMerge", System.Array.Empty<string>());

        public static string SldDrawTypeJoinMergeDescription => GetResourceString("SldDrawTypeJoinMergeDescription", System.Array.Empty<string>());

        public static string SldDrawTypeNoJoin => GetResourceString("SldDrawTypeNoJoin", System.Array.Empty<string>());

        public static string SldDrawTypeNoJoinDescription => GetResourceString("SldDrawTypeNoJoinDescription", System.Array.Empty<string>());

        public static string SldLearnMoreToolTip => GetResourceString("SldLearnMoreToolTip", System.Array.Empty<string>());

        public static string SldResetToolTip => GetResourceString("SldResetToolTip", System.Array.Empty<string>());

        public static string SldResetWarning => GetResourceString("SldResetWarning", System.Array.Empty<string>());

        public static string LayerSpace => GetResourceString("LayerSpace", System.Array.Empty<string>());

        public static string ProportionalRendererNoField => GetResourceString("ProportionalRendererNoField", System.Array.Empty<string>());

        public static string DefaultSymbolClassCreated => GetResourceString("DefaultSymbolClassCreated", System.Array.Empty<string>());

        public static string SLDBasicView => GetResourceString("SLDBasicView", System.Array.Empty<string>());

        public static string LimitedStatisticalInfoNoHistogramUnclassed => GetResourceString("LimitedStatisticalInfoNoHistogramUnclassed", System.Array.Empty<string>());

        public static string SceneServiceLayerMaximumUniqueValuesAddedAutomatically => GetResourceString("SceneServiceLayerMaximumUniqueValuesAddedAutomatically", System.Array.Empty<string>());

        public static string SceneServiceLayerUniqueValuesNotAvailable => GetResourceString("SceneServiceLayerUniqueValuesNotAvailable", System.Array.Empty<string>());

        public static string LimitedStatisticalInfoNoHistogramVV => GetResourceString("LimitedStatisticalInfoNoHistogramVV", System.Array.Empty<string>());

        /// <summary>
        /// NotVisibleDash, CloseBracket, SpaceColonSpace, SpaceOpenBracket, ColonSpace and similar
        /// entries are returned exactly as GetResourceString gives them. No trimming, padding or
        /// joining happens in this class, so any leading or trailing spaces in the returned value
        /// reach the caller unchanged.
        /// </summary>
        public static string NotVisibleDash => GetResourceString("NotVisibleDash", System.Array.Empty<string>());

        public static string SymbolSpace => GetResourceString("SymbolSpace", System.Array.Empty<string>());

        public static string CloseBracket => GetResourceString("CloseBracket", System.Array.Empty<string>());

        public static string SldNotVisibleToolTip => GetResourceString("SldNotVisibleToolTip", System.Array.Empty<string>());

        public static string SpaceColonSpace => GetResourceString("SpaceColonSpace", System.Array.Empty<string>());

        public static string SpaceOpenBracket => GetResourceString("SpaceOpenBracket", System.Array.Empty<string>());

        public static string ColonSpace => GetResourceString("ColonSpace", System.Array.Empty<string>());

        public static string SymbolLayerSpace => GetResourceString("SymbolLayerSpace", System.Array.Empty<string>());

        /// <summary>
        /// MaximumColonSpace and MinimumColonSpace are two keys. The getters do not combine Maximum
        /// or Minimum with a separator; each whole string comes from its own entry.
        /// </summary>
        public static string MaximumColonSpace => GetResourceString("MaximumColonSpace", System.Array.Empty<string>());

        public static string MinimumColonSpace => GetResourceString("MinimumColonSpace", System.Array.Empty<string>());

        public static string ScaleRangeOnly => GetResourceString("ScaleRangeOnly", System.Array.Empty<string>());

        public static string DotDensityNoField => GetResourceString("DotDensityNoField", System.Array.Empty<string>());

        public static string FormatAllSymbols => GetResourceString("FormatAllSymbols", System.Array.Empty<string>());

        public static string ReverseFieldOrder => GetResourceString("ReverseFieldOrder", System.Array.Empty<string>());

        public static string ReverseSymbolOrder => GetResourceString("ReverseSymbolOrder", System.Array.Empty<string>());

        public static string Meters => GetResourceString("Meters", System.Array.Empty<string>());

        public static string DotSize => GetResourceString("DotSize", System.Array.Empty<string>());

        public static string DotValue => GetResourceString("DotValue", System.Array.Empty<string>());

        public static string TextBoxValidationMessage => GetResourceString("TextBoxValidationMessage", System.Array.Empty<string>());

        public static string UniqueValueUserEnteredEmpty => GetResourceString("UniqueValueUserEnteredEmpty", System.Array.Empty<string>());

        public static string UniqueValueUserEnteredInvalid => GetResourceString("UniqueValueUserEnteredInvalid", System.Array.Empty<string>());

        public static string VisualVariableInvalidField => GetResourceString("VisualVariableInvalidField", System.Array.Empty<string>());

        public static string UniqueValueFieldLabel => GetResourceString("UniqueValueFieldLabel", System.Array.Empty<string>());

        public static string AnnotationDisplayGeometryExpander => GetResourceString("AnnotationDisplayGeometryExpander", System.Array.Empty<string>());

        public static string AnnotationDrawGeometryCheckBox => GetResourceString("AnnotationDrawGeometryCheckBox", System.Array.Empty<string>());

        /// <summary>
        /// The key keeps the exact spelling SymbologyHypen used in the property name. Correcting
        /// the spelling in the literal alone would request a different key than the one used now.
        /// </summary>
        public static string SymbologyHypen => GetResourceString("SymbologyHypen", System.Array.Empty<string>());

        public static string SlapLayerName => GetResourceString("SlapLayerName", System.Array.Empty<string>());

        public static string Labels => GetResourceString("Labels", System.Array.Empty<string>());

        public static string DotPlacement => GetResourceString("DotPlacement", System.Array.Empty<string>());

        public static string DotPlacementToolTip => GetResourceString("DotPlacementToolTip", System.Array.Empty<string>());

        public static string DotPlacementToolTipTitle => GetResourceString("DotPlacementToolTipTitle", System.Array.Empty<string>());

        public static string PrimarySymbology => GetResourceString("PrimarySymbology", System.Array.Empty<string>());

        public static string SymbolizerAdvancedOptions => GetResourceString("SymbolizerAdvancedOptions", System.Array.Empty<string>());

        public static string BasemapLayerSymbology => GetResourceString("BasemapLayerSymbology", System.Array.Empty<string>());

        public static string SymbolLayerDrawingToolTip => GetResourceString("SymbolLayerDrawingToolTip", System.Array.Empty<string>());

        public static string VaryByAttributeToolTip => GetResourceString("VaryByAttributeToolTip", System.Array.Empty<string>());

        public static string AutoAdjustDensity => GetResourceString("AutoAdjustDensity", System.Array.Empty<string>());

        /// <summary>
        /// No values are passed in the second argument, so this getter does no substitution.
        /// Whatever the returned text contains goes back to the caller as-is for any later use.
        /// </summary>
        public static string LabelPreviewFormatString => GetResourceString("LabelPreviewFormatString", System.Array.Empty<string>());

        /// <summary>
        /// MoveValueDown is singular and MoveValuesUp below is plural. In each case the literal
        /// matches its own property name exactly, so the lookup uses that exact wording.
        /// </summary>
        public static string MoveValueDown => GetResourceString("MoveValueDown", System.Array.Empty<string>());

        public static string MoveValuesUp => GetResourceString("MoveValuesUp", System.Array.Empty<string>());

        public static string RemoveSelectedValues => GetResourceString("RemoveSelectedValues", System.Array.Empty<string>());

        public static string DotDensityMasking => GetResourceString("DotDensityMasking", System.Array.Empty<string>());

        public static string DotDensityMaskingControlLayer => GetResourceString("DotDensityMaskingControlLayer", System.Array.Empty<string>());

        public static string DotDensityMaskingExcludeDotsFromTheseAreas => GetResourceString("DotDensityMaskingExcludeDotsFromTheseAreas", System.Array.Empty<string>());

        public static string DotDensityMaskingPlaceDotsOnlyInTheseAreas => GetResourceString("DotDensityMaskingPlaceDotsOnlyInTheseAreas", System.Array.Empty<string>());

        public static string UVMoveToExistingHeading => GetResourceString("UVMoveToExistingHeading", System.Array.Empty<string>());

        public static string UpdateDescriptionMultipleClasses => GetResourceString("UpdateDescriptionMultipleClasses", System.Array.Empty<string>());

        public static string UseMasking => GetResourceString("UseMasking", System.Array.Empty<string>());

        public static string FeatureLevelMaskingLearnMore => GetResourceString("FeatureLevelMaskingLearnMore", System.Array.Empty<string>());

        public static string FeatureLevelMaskingNotAvailable => GetResourceString("FeatureLevelMaskingNotAvailable", System.Array.Empty<string>());

        public static string PrimarySymbologyInvalidField => GetResourceString("PrimarySymbologyInvalidField", System.Array.Empty<string>());

        public static string DotDensityAutoAdjustScaleToolTip => GetResourceString("DotDensityAutoAdjustScaleToolTip", System.Array.Empty<string>());

        /// <summary>
        /// The OperationMessage entries from here on are each a single fixed key. None of them
        /// takes the operation or its values as input, so the same text comes back whatever the
        /// caller is doing.
        /// </summary>
        public static string SymbologyUndoRedoMessage => GetResourceString("SymbologyUndoRedoMessage", System.Array.Empty<string>());

        public static string ClassBreakCriticalBreakOperationMessage => GetResourceString("ClassBreakCriticalBreakOperationMessage", System.Array.Empty<string>());

        public static string ClassBreakLabelOperationMessage => GetResourceString("ClassBreakLabelOperationMessage", System.Array.Empty<string>());

        public static string ClassBreakMinBreakOperationMessage => GetResourceString("ClassBreakMinBreakOperationMessage", System.Array.Empty<string>());

        public static string ClassBreakNumberFormatOperationMessage => GetResourceString("ClassBreakNumberFormatOperationMessage", System.Array.Empty<string>());

        public static string ClassBreakTemplateSymbolOperationMessage => GetResourceString("ClassBreakTemplateSymbolOperationMessage", System.Array.Empty<string>());

        public static string ClassBreakTemplateSymbolSizeOperationMessage => GetResourceString("ClassBreakTemplateSymbolSizeOperationMessage", System.Array.Empty<string>());

        public static string CurrentTab => GetResourceString("CurrentTab", System.Array.Empty<string>());

        public static string DisplayObsOperationMessage => GetResourceString("DisplayObsOperationMessage", System.Array.Empty<string>());

        public static string HeatmapLabelsOperationMessage => GetResourceString("HeatmapLabelsOperationMessage", System.Array.Empty<string>());

        public static string LegendHeadingOperationMessage => GetResourceString("LegendHeadingOperationMessage", System.Array.Empty<string>());

        public static string ObservationsPerTrack => GetResourceString("ObservationsPerTrack", System.Array.Empty<string>());

        public static string ObservationsPerTrackToolTip => GetResourceString("ObservationsPerTrackToolTip", System.Array.Empty<string>());

        public static string ObsExpirySettingOperationMessage => GetResourceString("ObsExpirySettingOperationMessage", System.Array.Empty<string>());

        public static string PreviousTab => GetResourceString("PreviousTab", System.Array.Empty<string>());

        public static string PropExclusionOperationMessage => GetResourceString("PropExclusionOperationMessage", System.Array.Empty<string>());

        public static string PropLabelDescriptionOperationMessage => GetResourceString("PropLabelDescriptionOperationMessage", System.Array.Empty<string>());

        public static string ShowPreviousObservations => GetResourceString("ShowPreviousObservations", System.Array.Empty<string>());

        public static string ShowPreviousObsOperationMessage => GetResourceString("ShowPreviousObsOperationMessage", System.Array.Empty<string>());

        public static string SingleSymbolDescriptionOperationMessage => GetResourceString("SingleSymbolDescriptionOperationMessage", System.Array.Empty<string>());

        public static string SingleSymbolLabelOperationMessage => GetResourceString("SingleSymbolLabelOperationMessage", System.Array.Empty<string>());

        public static string UnclassedLabelDescriptionOperationMessage => GetResourceString("UnclassedLabelDescriptionOperationMessage", System.Array.Empty<string>());

        public static string UVDescriptionOperationMessage => GetResourceString("UVDescriptionOperationMessage", System.Array.Empty<string>());

        public static string UVGroupHeadingOperationMessage => GetResourceString("UVGroupHeadingOperationMessage", System.Array.Empty<string>());

        /// <summary>
        /// ClassBreaksColorSchemeOperationMessage, DotDensityColorSchemeOperationMessage and
        /// UVColorSchemeOperationMessage are three separate keys with a shared suffix. Each returns
        /// only its own entry.
        /// </summary>
        public static string ClassBreaksColorSchemeOperationMessage => GetResourceString("ClassBreaksColorSchemeOperationMessage", System.Array.Empty<string>());

        public static string DotDensityColorSchemeOperationMessage => GetResourceString("DotDensityColorSchemeOperationMessage", System.Array.Empty<string>());

        public static string UVColorSchemeOperationMessage => GetResourceString("UVColorSchemeOperationMessage", System.Array.Empty<string>());

        public static string ClassBreakExpressionOperationMessage => GetResourceString("ClassBreakExpressionOperationMessage", System.Array.Empty<string>());

        /// <summary>
        /// The literal ProportionaExpressionOperationMessage matches this property name letter for
        /// letter. It must keep this exact spelling to go on requesting the same entry as now.
        /// </summary>
        public static string ProportionaExpressionOperationMessage => GetResourceString("ProportionaExpressionOperationMessage", System.Array.Empty<string>());

        public static string UnclassedExpressionOperationMessage => GetResourceString("UnclassedExpressionOperationMessage", System.Array.Empty<string>());

        public static string UVExpressionOperationMessage => GetResourceString("UVExpressionOperationMessage", System.Array.Empty<string>());

        public static string ClassBreakSampleSizeOperationMessage => GetResourceString("ClassBreakSampleSizeOperationMessage", System.Array.Empty<string>());

        public static string ClassBreaksBackgroundSymbolOperationMessage => GetResourceString("ClassBreaksBackgroundSymbolOperationMessage", System.Array.Empty<string>());

        /// <summary>
        /// Keys are plain string literals checked only when they are used. A mistyped key in a new
        /// entry therefore compiles without complaint and shows up only when that property is read
        /// and GetResourceString is asked for a key spelled that way.
        /// </summary>
        public static string ClassBreaksCountOperationMessage => GetResourceString("ClassBreaksCountOperationMessage", System.Array.Empty<string>());
    }
}
