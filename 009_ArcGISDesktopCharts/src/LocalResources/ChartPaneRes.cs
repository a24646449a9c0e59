/*
 * Each static property returns one localized string: it passes a key spelled exactly like its own
 * name to GetResourceString. That method asks the ResourceManager property for the entry under the
 * calling thread's current UI culture. The manager is built on the first read of any property and
 * is kept in resourceMan for every later read, so it is the only state the class holds. Strings
 * are never cached here: each property read is a fresh lookup, and a change of UI culture shows in
 * the next read. An absent key yields null rather than an exception.
 */
namespace ArcGIS.Desktop.Charts.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ChartPaneRes {
        
        /// <summary>
        /// Null until the first read of ResourceManager; from then on it holds the one manager that
        /// every property lookup in this class goes through.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
                
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // The first access from any property creates the manager; later accesses only return
            // the cached one. No resources are loaded at this point, so a missing resource
            // surfaces later, on the first GetString call, not here.
            get {
                // A plain reference check with no operator overloads involved: the branch runs
                // only while no manager has been stored yet.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the manifest name of the embedded neutral
                    // resources, namespace included; if it does not, lookups throw
                    // MissingManifestResourceException on first use. The assembly is taken from
                    // typeof(ChartPaneRes), so moving this class to another assembly without its
                    // resources breaks every property. Satellite assemblies for other cultures are
                    // found relative to that same assembly.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Charts.LocalResources.ChartPaneRes", typeof(ChartPaneRes).Assembly);
                    // The manager is fully built in a local before it is published, so the field
                    // never holds a half-made object.
                    resourceMan = temp;
                }
                // Returns the same instance on every call after the first, and that instance keeps
                // the resource sets it has loaded for each culture, so repeated reads in one
                // culture do not reload them.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a string for the current UI culture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key) {
            // The culture is read from the calling thread on every call, so a property read on a
            // background thread uses that thread's UI culture, which may differ from the UI
            // thread's. ResourceManager walks the culture fallback chain: with fr-CA it tries
            // fr-CA, then fr, then the neutral resources, and returns null only if none of them
            // holds the key.
            return ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);
        }
        
        /// <summary>
        /// The key is the literal "Add", not derived from the property name at run time. Renaming
        /// the property leaves the lookup unchanged, while renaming the string without renaming the
        /// resource entry makes the property return null.
        /// </summary>
        public static string Add {
            get {
                return GetResourceString("Add");
            }
        }
        
        /// <summary>
        /// The getter looks the string up on every read. A binding that reads it again after a
        /// culture change shows the new text, but a copy a caller stored earlier keeps the old one.
        /// </summary>
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }
        
        /// <summary>
        /// If no culture along the fallback chain holds this key, the result is null. String
        /// concatenation in C# treats that null as empty, so a missing entry can show up as blank
        /// text rather than as an error.
        /// </summary>
        public static string BoxMeanLinesDesc {
            get {
                return GetResourceString("BoxMeanLinesDesc");
            }
        }
        
        public static string BoxSideBySideDesc {
            get {
                return GetResourceString("BoxSideBySideDesc");
            }
        }
        
        /// <summary>
        /// Keys are matched case-sensitively, because nothing here sets ResourceManager.IgnoreCase.
        /// "COUNT" therefore finds only an entry spelled in capitals; an entry named "Count" would
        /// not match, and the property would return null.
        /// </summary>
        public static string COUNT {
            get {
                return GetResourceString("COUNT");
            }
        }
        
        /// <summary>
        /// Reading this property may be what creates the manager if no other property has been read
        /// yet; nothing depends on which property is read first.
        /// </summary>
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        /// <summary>
        /// The property returns the stored text unchanged. If the entry holds composite format
        /// placeholders, filling them in is left to the caller, and a call to string.Format with
        /// too few arguments throws a FormatException there, not here.
        /// </summary>
        public static string ChartOperationFailed {
            get {
                return GetResourceString("ChartOperationFailed");
            }
        }
        
        /// <summary>
        /// Each property is independent: a missing or misspelled entry for one key affects only
        /// that property, never the others, since each lookup stands alone.
        /// </summary>
        public static string ChartPropertiesMenuItemHeader {
            get {
                return GetResourceString("ChartPropertiesMenuItemHeader");
            }
        }
        
        public static string ChartTitleLabel {
            get {
                return GetResourceString("ChartTitleLabel");
            }
        }
        
        public static string CustomGallery {
            get {
                return GetResourceString("CustomGallery");
            }
        }
        
        /// <summary>
        /// Members are ordered by ordinal comparison of their names, with capitals before lower
        /// case: "COUNT" comes before "Cancel" because 'O' (79) sorts below 'a' (97). The order has
        /// no effect on lookup; it only keeps the list easy to scan when entries are added.
        /// </summary>
        public static string CustomSortDisabledDesc {
            get {
                return GetResourceString("CustomSortDisabledDesc");
            }
        }
        
        public static string DataLabel {
            get {
                return GetResourceString("DataLabel");
            }
        }
        
        /// <summary>
        /// The DimensionalProfile keys form one prefix group. Each still has its own resource
        /// entry, so changing the text of one leaves the others as they are.
        /// </summary>
        public static string DimensionalProfileChangeDetectionTrend {
            get {
                return GetResourceString("DimensionalProfileChangeDetectionTrend");
            }
        }
        
        public static string DimensionalProfileDefaultTimeInterval {
            get {
                return GetResourceString("DimensionalProfileDefaultTimeInterval");
            }
        }
        
        public static string DimensionalProfileError {
            get {
                return GetResourceString("DimensionalProfileError");
            }
        }
        
        /// <summary>
        /// DimensionalProfileFitTypeHarmonic and TemporalProfileFitTypeHarmonic are separate keys
        /// with separate entries. Editing one translation does not change the other, even when both
        /// hold the same text.
        /// </summary>
        public static string DimensionalProfileFitTypeHarmonic {
            get {
                return GetResourceString("DimensionalProfileFitTypeHarmonic");
            }
        }
        
        public static string DimensionalProfileFitTypeLinear {
            get {
                return GetResourceString("DimensionalProfileFitTypeLinear");
            }
        }
        
        public static string DimensionalProfileLine {
            get {
                return GetResourceString("DimensionalProfileLine");
            }
        }
        
        /// <summary>
        /// "DimensionalProfileLoadMore" sorts before "DimensionalProfileLoading" because 'M' (77)
        /// is below 'i' (105) in ordinal order, which is why the two appear in this sequence.
        /// </summary>
        public static string DimensionalProfileLoadMore {
            get {
                return GetResourceString("DimensionalProfileLoadMore");
            }
        }
        
        public static string DimensionalProfileLoading {
            get {
                return GetResourceString("DimensionalProfileLoading");
            }
        }
        
        public static string DimensionalProfileLocation {
            get {
                return GetResourceString("DimensionalProfileLocation");
            }
        }
        
        public static string DimensionalProfileLocationLabel {
            get {
                return GetResourceString("DimensionalProfileLocationLabel");
            }
        }
        
        public static string DimensionalProfileMessageLabel {
            get {
                return GetResourceString("DimensionalProfileMessageLabel");
            }
        }
        
        public static string DimensionalProfilePixelLabel {
            get {
                return GetResourceString("DimensionalProfilePixelLabel");
            }
        }
        
        /// <summary>
        /// The singular and plural forms (PlotTypeBand and PlotTypeBands) are distinct keys.
        /// Picking which one to show is up to the caller; nothing here chooses between them by
        /// count.
        /// </summary>
        public static string DimensionalProfilePlotTypeBand {
            get {
                return GetResourceString("DimensionalProfilePlotTypeBand");
            }
        }
        
        public static string DimensionalProfilePlotTypeBands {
            get {
                return GetResourceString("DimensionalProfilePlotTypeBands");
            }
        }
        
        /// <summary>
        /// Capitals inside a key, as in CCDC, are part of the exact key text and must match the
        /// resource entry letter for letter.
        /// </summary>
        public static string DimensionalProfilePlotTypeCCDC {
            get {
                return GetResourceString("DimensionalProfilePlotTypeCCDC");
            }
        }
        
        public static string DimensionalProfilePlotTypeDimensions {
            get {
                return GetResourceString("DimensionalProfilePlotTypeDimensions");
            }
        }
        
        public static string DimensionalProfilePlotTypeLandTrendr {
            get {
                return GetResourceString("DimensionalProfilePlotTypeLandTrendr");
            }
        }
        
        public static string DimensionalProfilePlotTypeVariable {
            get {
                return GetResourceString("DimensionalProfilePlotTypeVariable");
            }
        }
        
        public static string DimensionalProfilePlotTypeVariables {
            get {
                return GetResourceString("DimensionalProfilePlotTypeVariables");
            }
        }
        
        public static string DimensionalProfileSeriesCCDCLandTrendrCreate {
            get {
                return GetResourceString("DimensionalProfileSeriesCCDCLandTrendrCreate");
            }
        }
        
        public static string DimensionalProfileSeriesCCDCLandTrendrUpdate {
            get {
                return GetResourceString("DimensionalProfileSeriesCCDCLandTrendrUpdate");
            }
        }
        
        public static string DimensionalProfileTranspose {
            get {
                return GetResourceString("DimensionalProfileTranspose");
            }
        }
        
        public static string DimensionalProfileUnsupportedData {
            get {
                return GetResourceString("DimensionalProfileUnsupportedData");
            }
        }
        
        /// <summary>
        /// The Element keys are plain captions returned as they stand; nothing in this class ties
        /// them to any chart part.
        /// </summary>
        public static string ElementAllLines {
            get {
                return GetResourceString("ElementAllLines");
            }
        }
        
        public static string ElementAllText {
            get {
                return GetResourceString("ElementAllText");
            }
        }
        
        public static string ElementAxisLabels {
            get {
                return GetResourceString("ElementAxisLabels");
            }
        }
        
        public static string ElementAxisLines {
            get {
                return GetResourceString("ElementAxisLines");
            }
        }
        
        public static string ElementAxisTitles {
            get {
                return GetResourceString("ElementAxisTitles");
            }
        }
        
        public static string ElementBackground {
            get {
                return GetResourceString("ElementBackground");
            }
        }
        
        public static string ElementChartTitle {
            get {
                return GetResourceString("ElementChartTitle");
            }
        }
        
        public static string ElementDescriptionText {
            get {
                return GetResourceString("ElementDescriptionText");
            }
        }
        
        public static string ElementGridLines {
            get {
                return GetResourceString("ElementGridLines");
            }
        }
        
        public static string ElementGuideLabel {
            get {
                return GetResourceString("ElementGuideLabel");
            }
        }
        
        public static string ElementLegendText {
            get {
                return GetResourceString("ElementLegendText");
            }
        }
        
        public static string ElementLegendTitle {
            get {
                return GetResourceString("ElementLegendTitle");
            }
        }
        
        public static string ElementVerticalGridLines {
            get {
                return GetResourceString("ElementVerticalGridLines");
            }
        }
        
        public static string ElementXAxisLine {
            get {
                return GetResourceString("ElementXAxisLine");
            }
        }
        
        public static string ElementYAxisLine {
            get {
                return GetResourceString("ElementYAxisLine");
            }
        }
        
        /// <summary>
        /// Like every other property, this one goes through the single private helper, so the
        /// choice of culture and the fallback behavior are decided in one place for all keys.
        /// </summary>
        public static string ExpressionTitle {
            get {
                return GetResourceString("ExpressionTitle");
            }
        }
        
        public static string FormatCategory {
            get {
                return GetResourceString("FormatCategory");
            }
        }
        
        /// <summary>
        /// GraphMValues and GraphZValues differ by one letter, which is enough for separate
        /// lookups; a typo in that letter in either the key string or the resource entry gives
        /// null.
        /// </summary>
        public static string GraphMValues {
            get {
                return GetResourceString("GraphMValues");
            }
        }
        
        public static string GraphZValues {
            get {
                return GetResourceString("GraphZValues");
            }
        }
        
        public static string HeaderBand {
            get {
                return GetResourceString("HeaderBand");
            }
        }
        
        public static string HeaderField {
            get {
                return GetResourceString("HeaderField");
            }
        }
        
        public static string HeaderFields {
            get {
                return GetResourceString("HeaderFields");
            }
        }
        
        public static string HeaderSymbol {
            get {
                return GetResourceString("HeaderSymbol");
            }
        }
        
        public static string HeaderValues {
            get {
                return GetResourceString("HeaderValues");
            }
        }
        
        public static string HeaderVariable {
            get {
                return GetResourceString("HeaderVariable");
            }
        }
        
        public static string LineSingleChartDesc {
            get {
                return GetResourceString("LineSingleChartDesc");
            }
        }
        
        /// <summary>
        /// The statistic names in capitals (MAJORITY, MAX, MEAN, MEDIAN, MIN, MINORITY, SUM, NONE)
        /// are looked up exactly as spelled. They are separate entries from the StatMax, StatMean
        /// and other Stat keys further down.
        /// </summary>
        public static string MAJORITY {
            get {
                return GetResourceString("MAJORITY");
            }
        }
        
        public static string MAX {
            get {
                return GetResourceString("MAX");
            }
        }
        
        public static string MEAN {
            get {
                return GetResourceString("MEAN");
            }
        }
        
        public static string MEDIAN {
            get {
                return GetResourceString("MEDIAN");
            }
        }
        
        public static string MIN {
            get {
                return GetResourceString("MIN");
            }
        }
        
        public static string MINORITY {
            get {
                return GetResourceString("MINORITY");
            }
        }
        
        public static string MeanLinesButtonLabel {
            get {
                return GetResourceString("MeanLinesButtonLabel");
            }
        }
        
        /// <summary>
        /// Underscores are ordinary characters in a key; "MultiSeriesChart_GridChart_Label" must
        /// appear in the resources with the same underscores.
        /// </summary>
        public static string MultiSeriesChart_GridChart_Label {
            get {
                return GetResourceString("MultiSeriesChart_GridChart_Label");
            }
        }
        
        public static string MultiSeriesChart_SingleChart_Label {
            get {
                return GetResourceString("MultiSeriesChart_SingleChart_Label");
            }
        }
        
        public static string MultiSeriesGridDesc {
            get {
                return GetResourceString("MultiSeriesGridDesc");
            }
        }
        
        /// <summary>
        /// "NONE" sorts before "NullCategoryDefaultLabel" because capital 'O' comes before
        /// lower-case 'u'.
        /// </summary>
        public static string NONE {
            get {
                return GetResourceString("NONE");
            }
        }
        
        /// <summary>
        /// A null return here means the key is missing. It says nothing about an empty text, which
        /// the resources can also hold and which is returned as an empty string.
        /// </summary>
        public static string NullCategoryDefaultLabel {
            get {
                return GetResourceString("NullCategoryDefaultLabel");
            }
        }
        
        public static string NumberFormatTooltip {
            get {
                return GetResourceString("NumberFormatTooltip");
            }
        }
        
        public static string PearsonsRDisabledTooltip {
            get {
                return GetResourceString("PearsonsRDisabledTooltip");
            }
        }
        
        public static string PlacementLeft {
            get {
                return GetResourceString("PlacementLeft");
            }
        }
        
        public static string PlacementRight {
            get {
                return GetResourceString("PlacementRight");
            }
        }
        
        public static string PointStyleCircle {
            get {
                return GetResourceString("PointStyleCircle");
            }
        }
        
        public static string PointStyleCross {
            get {
                return GetResourceString("PointStyleCross");
            }
        }
        
        public static string PointStyleDiamond {
            get {
                return GetResourceString("PointStyleDiamond");
            }
        }
        
        public static string PointStyleFivePointStar {
            get {
                return GetResourceString("PointStyleFivePointStar");
            }
        }
        
        public static string PointStyleFourPointStar {
            get {
                return GetResourceString("PointStyleFourPointStar");
            }
        }
        
        public static string PointStyleSquare {
            get {
                return GetResourceString("PointStyleSquare");
            }
        }
        
        public static string PointStyleTriangle {
            get {
                return GetResourceString("PointStyleTriangle");
            }
        }
        
        public static string PredefinedGallery {
            get {
                return GetResourceString("PredefinedGallery");
            }
        }
        
        public static string ProfileGraphStyleFill {
            get {
                return GetResourceString("ProfileGraphStyleFill");
            }
        }
        
        public static string ProfileGraphStyleLineAndVertices {
            get {
                return GetResourceString("ProfileGraphStyleLineAndVertices");
            }
        }
        
        public static string ProfileGraphStyleLineOnly {
            get {
                return GetResourceString("ProfileGraphStyleLineOnly");
            }
        }
        
        public static string ReferenceTime {
            get {
                return GetResourceString("ReferenceTime");
            }
        }
        
        public static string RegressionExponential {
            get {
                return GetResourceString("RegressionExponential");
            }
        }
        
        public static string RegressionLinear {
            get {
                return GetResourceString("RegressionLinear");
            }
        }
        
        public static string RegressionLog {
            get {
                return GetResourceString("RegressionLog");
            }
        }
        
        public static string RegressionPolynomial {
            get {
                return GetResourceString("RegressionPolynomial");
            }
        }
        
        public static string RegressionPower {
            get {
                return GetResourceString("RegressionPower");
            }
        }
        
        /// <summary>
        /// "Row" and "RowCount" are separate entries even though one name is a prefix of the other;
        /// lookup matches whole keys only.
        /// </summary>
        public static string Row {
            get {
                return GetResourceString("Row");
            }
        }
        
        public static string RowCount {
            get {
                return GetResourceString("RowCount");
            }
        }
        
        /// <summary>
        /// "SPMDisplayPearsonsR", "SPMDisplayRSquared" and "SPMDisplayScatterPlots" sort before
        /// "SameNameMessage" because capital 'P' is below lower-case 'a'.
        /// </summary>
        public static string SPMDisplayPearsonsR {
            get {
                return GetResourceString("SPMDisplayPearsonsR");
            }
        }
        
        public static string SPMDisplayRSquared {
            get {
                return GetResourceString("SPMDisplayRSquared");
            }
        }
        
        public static string SPMDisplayScatterPlots {
            get {
                return GetResourceString("SPMDisplayScatterPlots");
            }
        }
        
        public static string SUM {
            get {
                return GetResourceString("SUM");
            }
        }
        
        /// <summary>
        /// The property hands back the localized text itself; it does not check names or compare
        /// anything.
        /// </summary>
        public static string SameNameMessage {
            get {
                return GetResourceString("SameNameMessage");
            }
        }
        
        public static string ScatterSingleChartDesc {
            get {
                return GetResourceString("ScatterSingleChartDesc");
            }
        }
        
        public static string SelectedRows {
            get {
                return GetResourceString("SelectedRows");
            }
        }
        
        /// <summary>
        /// SeriesTypeBar and SeriesTypeLine are two independent lookups; the class holds no mapping
        /// from a series type value to either key.
        /// </summary>
        public static string SeriesTypeBar {
            get {
                return GetResourceString("SeriesTypeBar");
            }
        }
        
        public static string SeriesTypeLine {
            get {
                return GetResourceString("SeriesTypeLine");
            }
        }
        
        public static string ShowTrend {
            get {
                return GetResourceString("ShowTrend");
            }
        }
        
        public static string SideBySideDesc {
            get {
                return GetResourceString("SideBySideDesc");
            }
        }
        
        public static string SideBySideLabel {
            get {
                return GetResourceString("SideBySideLabel");
            }
        }
        
        public static string SnapToFirst {
            get {
                return GetResourceString("SnapToFirst");
            }
        }
        
        public static string SnapToLast {
            get {
                return GetResourceString("SnapToLast");
            }
        }
        
        /// <summary>
        /// The Sort keys run in ordinal order: "SortLabelCCW" precedes "SortLabelCW" because 'C' is
        /// below 'W' at the first differing character.
        /// </summary>
        public static string SortAlphabetical {
            get {
                return GetResourceString("SortAlphabetical");
            }
        }
        
        public static string SortAscending {
            get {
                return GetResourceString("SortAscending");
            }
        }
        
        public static string SortByCustom {
            get {
                return GetResourceString("SortByCustom");
            }
        }
        
        public static string SortCustom {
            get {
                return GetResourceString("SortCustom");
            }
        }
        
        public static string SortDescending {
            get {
                return GetResourceString("SortDescending");
            }
        }
        
        /// <summary>
        /// The CW and CCW pairs for labels and values are four separate entries, each resolved
        /// through the same fallback chain.
        /// </summary>
        public static string SortLabelCCW {
            get {
                return GetResourceString("SortLabelCCW");
            }
        }
        
        public static string SortLabelCW {
            get {
                return GetResourceString("SortLabelCW");
            }
        }
        
        public static string SortMeanAsc {
            get {
                return GetResourceString("SortMeanAsc");
            }
        }
        
        public static string SortMeanDsc {
            get {
                return GetResourceString("SortMeanDsc");
            }
        }
        
        public static string SortMedianAsc {
            get {
                return GetResourceString("SortMedianAsc");
            }
        }
        
        public static string SortMedianDsc {
            get {
                return GetResourceString("SortMedianDsc");
            }
        }
        
        public static string SortValueCCW {
            get {
                return GetResourceString("SortValueCCW");
            }
        }
        
        public static string SortValueCW {
            get {
                return GetResourceString("SortValueCW");
            }
        }
        
        public static string SortXAxisAsc {
            get {
                return GetResourceString("SortXAxisAsc");
            }
        }
        
        public static string SortXAxisDsc {
            get {
                return GetResourceString("SortXAxisDsc");
            }
        }
        
        public static string SortYAxisAsc {
            get {
                return GetResourceString("SortYAxisAsc");
            }
        }
        
        public static string SortYAxisDsc {
            get {
                return GetResourceString("SortYAxisDsc");
            }
        }
        
        /// <summary>
        /// "Stacked100Desc" sorts first among the Stacked keys because the digit '1' (49) is below
        /// every letter.
        /// </summary>
        public static string Stacked100Desc {
            get {
                return GetResourceString("Stacked100Desc");
            }
        }
        
        public static string Stacked100Label {
            get {
                return GetResourceString("Stacked100Label");
            }
        }
        
        public static string StackedArea100Label {
            get {
                return GetResourceString("StackedArea100Label");
            }
        }
        
        public static string StackedAreaLabel {
            get {
                return GetResourceString("StackedAreaLabel");
            }
        }
        
        public static string StackedDesc {
            get {
                return GetResourceString("StackedDesc");
            }
        }
        
        public static string StackedLabel {
            get {
                return GetResourceString("StackedLabel");
            }
        }
        
        /// <summary>
        /// The Stat keys follow "StackedLabel" because "Stac" sorts below "Stat" ('c' before 't').
        /// Each one is an ordinary single lookup.
        /// </summary>
        public static string StatMax {
            get {
                return GetResourceString("StatMax");
            }
        }
        
        public static string StatMean {
            get {
                return GetResourceString("StatMean");
            }
        }
        
        public static string StatMedian {
            get {
                return GetResourceString("StatMedian");
            }
        }
        
        public static string StatMin {
            get {
                return GetResourceString("StatMin");
            }
        }
        
        public static string StatStdDev {
            get {
                return GetResourceString("StatStdDev");
            }
        }
        
        public static string StatSum {
            get {
                return GetResourceString("StatSum");
            }
        }
        
        /// <summary>
        /// The SurfaceProfile group works like the others; a reader running on a thread other than
        /// the UI thread gets that thread's UI culture.
        /// </summary>
        public static string SurfaceProfileDistance {
            get {
                return GetResourceString("SurfaceProfileDistance");
            }
        }
        
        public static string SurfaceProfileLabel {
            get {
                return GetResourceString("SurfaceProfileLabel");
            }
        }
        
        public static string SurfaceProfileLine {
            get {
                return GetResourceString("SurfaceProfileLine");
            }
        }
        
        public static string SurfaceProfileMultiLayer {
            get {
                return GetResourceString("SurfaceProfileMultiLayer");
            }
        }
        
        public static string SurfaceProfileSingleLayer {
            get {
                return GetResourceString("SurfaceProfileSingleLayer");
            }
        }
        
        /// <summary>
        /// The TemporalProfile keys are separate from the DimensionalProfile ones, so the two sets
        /// can be translated independently.
        /// </summary>
        public static string TemporalProfileChartBandsLabel {
            get {
                return GetResourceString("TemporalProfileChartBandsLabel");
            }
        }
        
        public static string TemporalProfileChartSelectBandsLabel {
            get {
                return GetResourceString("TemporalProfileChartSelectBandsLabel");
            }
        }
        
        public static string TemporalProfileChartVariablesLabel {
            get {
                return GetResourceString("TemporalProfileChartVariablesLabel");
            }
        }
        
        public static string TemporalProfileDefaultTimeInterval {
            get {
                return GetResourceString("TemporalProfileDefaultTimeInterval");
            }
        }
        
        public static string TemporalProfileFitTypeHarmonic {
            get {
                return GetResourceString("TemporalProfileFitTypeHarmonic");
            }
        }
        
        public static string TemporalProfileFitTypeLinear {
            get {
                return GetResourceString("TemporalProfileFitTypeLinear");
            }
        }
        
        /// <summary>
        /// "TrajectoryProfile" keys sort before "Transformation" keys because 'j' is below 'n'.
        /// </summary>
        public static string TrajectoryProfileCreate {
            get {
                return GetResourceString("TrajectoryProfileCreate");
            }
        }
        
        public static string TrajectoryProfileLayers {
            get {
                return GetResourceString("TrajectoryProfileLayers");
            }
        }
        
        public static string TrajectoryProfileMultiTrack {
            get {
                return GetResourceString("TrajectoryProfileMultiTrack");
            }
        }
        
        public static string TrajectoryProfileSelectLayers {
            get {
                return GetResourceString("TrajectoryProfileSelectLayers");
            }
        }
        
        public static string TrajectoryProfileSelectPoints {
            get {
                return GetResourceString("TrajectoryProfileSelectPoints");
            }
        }
        
        public static string TrajectoryProfileSelectTrajectories {
            get {
                return GetResourceString("TrajectoryProfileSelectTrajectories");
            }
        }
        
        public static string TrajectoryProfileSingleTrack {
            get {
                return GetResourceString("TrajectoryProfileSingleTrack");
            }
        }
        
        public static string TrajectoryProfileUpdate {
            get {
                return GetResourceString("TrajectoryProfileUpdate");
            }
        }
        
        public static string TrajectoryProfileVariableError {
            get {
                return GetResourceString("TrajectoryProfileVariableError");
            }
        }
        
        public static string TrajectoryProfileVariableValuesError {
            get {
                return GetResourceString("TrajectoryProfileVariableValuesError");
            }
        }
        
        /// <summary>
        /// The Transformation keys only return display text; the class holds no link from these
        /// strings to any transformation type.
        /// </summary>
        public static string TransformationBoxCox {
            get {
                return GetResourceString("TransformationBoxCox");
            }
        }
        
        public static string TransformationInverse {
            get {
                return GetResourceString("TransformationInverse");
            }
        }
        
        public static string TransformationLog {
            get {
                return GetResourceString("TransformationLog");
            }
        }
        
        public static string TransformationNone {
            get {
                return GetResourceString("TransformationNone");
            }
        }
        
        public static string TransformationSqrt {
            get {
                return GetResourceString("TransformationSqrt");
            }
        }
        
        public static string TrendDisabledTooltip {
            get {
                return GetResourceString("TrendDisabledTooltip");
            }
        }
        
        /// <summary>
        /// "TrendError" follows the Transformation keys because "Tra" sorts below "Tre".
        /// </summary>
        public static string TrendError {
            get {
                return GetResourceString("TrendError");
            }
        }
        
        public static string Values {
            get {
                return GetResourceString("Values");
            }
        }
        
        public static string WarningHeader {
            get {
                return GetResourceString("WarningHeader");
            }
        }
        
        /// <summary>
        /// "Warning_UniqueValueCount" sorts after "WarningHeader" because the underscore (95) is
        /// above capital 'H' (72).
        /// </summary>
        public static string Warning_UniqueValueCount {
            get {
                return GetResourceString("Warning_UniqueValueCount");
            }
        }
        
        /// <summary>
        /// "YAxisLabel" is the last key that starts with a capital; the lower-case timeUnit keys
        /// follow it, since every capital letter sorts below every lower-case one.
        /// </summary>
        public static string YAxisLabel {
            get {
                return GetResourceString("YAxisLabel");
            }
        }
        
        /// <summary>
        /// Keys starting in lower case are matched just as written. An entry named "TimeUnitDays"
        /// would not be found, because the lookup is case-sensitive.
        /// </summary>
        public static string timeUnitDays {
            get {
                return GetResourceString("timeUnitDays");
            }
        }
        
        public static string timeUnitHours {
            get {
                return GetResourceString("timeUnitHours");
            }
        }
        
        public static string timeUnitMinutes {
            get {
                return GetResourceString("timeUnitMinutes");
            }
        }
        
        public static string timeUnitMonths {
            get {
                return GetResourceString("timeUnitMonths");
            }
        }
        
        public static string timeUnitSeconds {
            get {
                return GetResourceString("timeUnitSeconds");
            }
        }
        
        public static string timeUnitWeeks {
            get {
                return GetResourceString("timeUnitWeeks");
            }
        }
        
        /// <summary>
        /// The last property follows the same rule as all the others: one call to GetResourceString
        /// with its own name as the key, and null if the entry is missing from every culture it
        /// tries.
        /// </summary>
        public static string timeUnitYears {
            get {
                return GetResourceString("timeUnitYears");
            }
        }
    }
}
