/*
 * Serves the measure results view's localized text as static read-only properties, and each
 * property passes its own key to one private lookup helper. The helper fetches the text from a
 * lazily created ResourceManager, using the UI culture of the calling thread. It then applies
 * optional find-and-replace token pairs. When the running application name is not "ArcGIS Pro", it
 * swaps whole-word occurrences of that phrase for the actual name. Only the ResourceManager is
 * cached, so every property read repeats the lookup and the renaming.
 */
namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    internal class MeasureResultsViewRes {
        
        /// <summary>
        /// Stays null until the first string is requested. ResourceManager then fills it, and it is
        /// kept for the life of the process.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.MeasureResultsViewRes", typeof(MeasureResultsViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            // The culture is read on each call rather than stored, so a UI culture change on this
            // thread takes effect on the next property read.
            global::System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, culture);
            // Tokens are consumed in pairs: the entry at an even index is the text to find, and
            // the entry after it replaces every occurrence. For example, ("{n}", "3") turns "Step
            // {n} of {n}" into "Step 3 of 3". Pairs run in order, so a later pair also sees text
            // inserted by an earlier one.
            for (int i = 0; (i < tokens.Length); i = (i + 2)) {
                resourceString = resourceString.Replace(tokens[i], tokens[(i + 1)]);
            }
            // This is a plain string comparison, so only an exact, case-sensitive match of the
            // application name skips the rename.
            if ((ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")) {
                // If the replace throws, the empty catch keeps the token-substituted text
                // unchanged and the caller still gets a string.
                try {
                    // The \b anchors restrict the match to the whole phrase. With an application
                    // name of "Custom Map", "Open ArcGIS Pro." becomes "Open Custom Map.". "ArcGIS
                    // Professional" is left alone because a word character follows "Pro".
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch {
                }
            }
            return resourceString;
        }
        
        /// <summary>
        /// Each property below passes a key identical to its own name. Renaming a property does not
        /// rename the key, because the string literal is what must match an entry in the resource
        /// file.
        /// </summary>
        public static string Area {
            get {
                return GetResourceString("Area");
            }
        }
        
        public static string AreaItemName {
            get {
                return GetResourceString("AreaItemName");
            }
        }
        
        public static string ClearResultsTooltip {
            get {
                return GetResourceString("ClearResultsTooltip");
            }
        }
        
        public static string CloseTooltip {
            get {
                return GetResourceString("CloseTooltip");
            }
        }
        
        public static string CopyFiltered {
            get {
                return GetResourceString("CopyFiltered");
            }
        }
        
        public static string CopyFilteredTooltip {
            get {
                return GetResourceString("CopyFilteredTooltip");
            }
        }
        
        public static string CopyResultsTooltip {
            get {
                return GetResourceString("CopyResultsTooltip");
            }
        }
        
        public static string Distance {
            get {
                return GetResourceString("Distance");
            }
        }
        
        public static string DistanceItemName {
            get {
                return GetResourceString("DistanceItemName");
            }
        }
        
        public static string FeatureName {
            get {
                return GetResourceString("FeatureName");
            }
        }
        
        public static string GeodesicItemName {
            get {
                return GetResourceString("GeodesicItemName");
            }
        }
        
        public static string GreatEllipticItemName {
            get {
                return GetResourceString("GreatEllipticItemName");
            }
        }
        
        /// <summary>
        /// The text is returned exactly as stored, so any placeholders in it are left for the
        /// caller to fill.
        /// </summary>
        public static string HeaderFormatArea {
            get {
                return GetResourceString("HeaderFormatArea");
            }
        }
        
        public static string HeaderFormatLength {
            get {
                return GetResourceString("HeaderFormatLength");
            }
        }
        
        public static string HeaderFormatPath {
            get {
                return GetResourceString("HeaderFormatPath");
            }
        }
        
        public static string HeaderFormatPerimeter {
            get {
                return GetResourceString("HeaderFormatPerimeter");
            }
        }
        
        public static string HeaderFormatSegment {
            get {
                return GetResourceString("HeaderFormatSegment");
            }
        }
        
        public static string HeaderFormatSum {
            get {
                return GetResourceString("HeaderFormatSum");
            }
        }
        
        public static string HeaderFormatXY {
            get {
                return GetResourceString("HeaderFormatXY");
            }
        }
        
        public static string HeaderFormatZ {
            get {
                return GetResourceString("HeaderFormatZ");
            }
        }
        
        public static string ImperialUnit {
            get {
                return GetResourceString("ImperialUnit");
            }
        }
        
        public static string LatestOnly {
            get {
                return GetResourceString("LatestOnly");
            }
        }
        
        public static string LatestOnlyTooltip {
            get {
                return GetResourceString("LatestOnlyTooltip");
            }
        }
        
        public static string LineFeatures {
            get {
                return GetResourceString("LineFeatures");
            }
        }
        
        public static string LoxodromicItemName {
            get {
                return GetResourceString("LoxodromicItemName");
            }
        }
        
        public static string MeasureAreaTooltip {
            get {
                return GetResourceString("MeasureAreaTooltip");
            }
        }
        
        public static string MeasureDistanceTooltip {
            get {
                return GetResourceString("MeasureDistanceTooltip");
            }
        }
        
        public static string MeasureFeaturesTooltip {
            get {
                return GetResourceString("MeasureFeaturesTooltip");
            }
        }
        
        public static string MeasureUnitTooltip {
            get {
                return GetResourceString("MeasureUnitTooltip");
            }
        }
        
        public static string MeasureTitle {
            get {
                return GetResourceString("MeasureTitle");
            }
        }
        
        public static string MetricUnit {
            get {
                return GetResourceString("MetricUnit");
            }
        }
        
        public static string MinimalResult {
            get {
                return GetResourceString("MinimalResult");
            }
        }
        
        public static string MinimalResultTooltip {
            get {
                return GetResourceString("MinimalResultTooltip");
            }
        }
        
        public static string ModeHeader {
            get {
                return GetResourceString("ModeHeader");
            }
        }
        
        public static string NetBearingLabel {
            get {
                return GetResourceString("NetBearingLabel");
            }
        }
        
        public static string NetBearingTooltip {
            get {
                return GetResourceString("NetBearingTooltip");
            }
        }
        
        public static string NetDistanceLabel {
            get {
                return GetResourceString("NetDistanceLabel");
            }
        }
        
        public static string NetDistanceTooltip {
            get {
                return GetResourceString("NetDistanceTooltip");
            }
        }
        
        public static string NetElevationLabel {
            get {
                return GetResourceString("NetElevationLabel");
            }
        }
        
        public static string NetElevationTooltip {
            get {
                return GetResourceString("NetElevationTooltip");
            }
        }
        
        public static string OptionsHeader {
            get {
                return GetResourceString("OptionsHeader");
            }
        }
        
        public static string OptionsTooltip {
            get {
                return GetResourceString("OptionsTooltip");
            }
        }
        
        public static string Perimeter {
            get {
                return GetResourceString("Perimeter");
            }
        }
        
        public static string PlanarItemName {
            get {
                return GetResourceString("PlanarItemName");
            }
        }
        
        public static string PointFeatures {
            get {
                return GetResourceString("PointFeatures");
            }
        }
        
        public static string PolygonFeatures {
            get {
                return GetResourceString("PolygonFeatures");
            }
        }
        
        public static string ResetAutoSize {
            get {
                return GetResourceString("ResetAutoSize");
            }
        }
        
        public static string ResetAutoSizeTooltip {
            get {
                return GetResourceString("ResetAutoSizeTooltip");
            }
        }
        
        public static string Resizing {
            get {
                return GetResourceString("Resizing");
            }
        }
        
        public static string ResultHeader {
            get {
                return GetResourceString("ResultHeader");
            }
        }
        
        /// <summary>
        /// This key sits out of alphabetical order among the others. Order has no effect on lookup,
        /// since each getter names its key directly.
        /// </summary>
        public static string MeasureVerticalTooltip {
            get {
                return GetResourceString("MeasureVerticalTooltip");
            }
        }
        
        public static string ShowPathNetChange {
            get {
                return GetResourceString("ShowPathNetChange");
            }
        }
        
        public static string ShowPathNetChangeTooltip {
            get {
                return GetResourceString("ShowPathNetChangeTooltip");
            }
        }
        
        public static string ShowSegments {
            get {
                return GetResourceString("ShowSegments");
            }
        }
        
        public static string ShowSegmentsTooltip {
            get {
                return GetResourceString("ShowSegmentsTooltip");
            }
        }
        
        public static string ShowResults {
            get {
                return GetResourceString("ShowResults");
            }
        }
        
        /// <summary>
        /// Like the HeaderFormat keys, this text is returned unformatted.
        /// </summary>
        public static string StartMessageFormat {
            get {
                return GetResourceString("StartMessageFormat");
            }
        }
        
        public static string UnknownAbbreviation {
            get {
                return GetResourceString("UnknownAbbreviation");
            }
        }
        
        /// <summary>
        /// Two reads of the same property may return different text if the UI culture changed in
        /// between, because no value is cached.
        /// </summary>
        public static string UnknownDisplay {
            get {
                return GetResourceString("UnknownDisplay");
            }
        }
    }
}
