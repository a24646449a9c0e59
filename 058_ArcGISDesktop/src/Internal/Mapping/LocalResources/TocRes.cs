/*
 * Serves the table-of-contents display strings as static read-only properties, each of which
 * passes its own name as the key to one shared private lookup. The lookup builds a single
 * ResourceManager on first use and fetches the entry for the calling thread's current UI culture.
 * It then applies any old/new token pairs in order, and finally swaps the hard-coded default
 * product name for the running application's name when the two differ. Only the manager is kept
 * between calls, so every property read repeats the whole lookup and substitution.
 */
namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TOCRes {
        
        /// <summary>
        /// Shared by every property in this class; it stays null until the first read of
        /// ResourceManager, then keeps the manager it was given.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Marked Advanced so code completion can hide it; since it is private, only members of
        /// this class reach it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Lazy creation: the manager is built on the first lookup, not when the type
                // loads. No lock is taken, so two threads arriving together before the field is
                // set may each build one; whichever assigns last is kept, and both use the same
                // base name and assembly.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name is matched against the embedded resource names of this class's
                    // assembly, not against the class namespace, which here carries an extra
                    // Internal segment.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.TOCRes", typeof(TOCRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Central lookup behind every property. tokens is read as consecutive old/new pairs; the
        /// getters in this class pass none, so for them the result is the stored text with only the
        /// app-name step applied.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // Read at call time and never stored, so a change to the calling thread's UI culture
            // shows on the very next property read. Reads from threads with different UI cultures
            // can return different languages.
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            
            // ResourceManager falls back from the requested culture through its parent cultures to
            // the neutral resources when the key has no entry there. Key matching is
            // case-sensitive because the manager is never set to ignore case. If no resource set
            // can be found at all, GetString throws, and that exception is not caught here.
            var str = ResourceManager.GetString(key, culture);
            // Steps by two: tokens[i] is the text to find and tokens[i + 1] its replacement.
            // Example: tokens {"{0}", "Roads", "{1}", "3"} turn "{0} ({1})" into "Roads ({1})" on
            // the first pass and "Roads (3)" on the second.
            for (int i = 0; i < tokens.Length; i += 2)
            {
                // String.Replace is ordinal and replaces every occurrence. Each pair works on the
                // output of the previous one, so a later pair can match text that an earlier
                // replacement inserted.
                str = str.Replace(tokens[i], tokens[i + 1]);
            }
            
            // Replace "ArcGIS Pro" with the actual application name only when it's different
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // The != test above is an ordinal, case-sensitive comparison, so any difference in
                // spelling or case triggers the rename. It runs after the token pairs, so
                // product-name text that arrived through a token value is renamed too.
                try
                {
                    // \b on both ends makes the match whole-word: "ArcGIS Professional" is left
                    // alone because "Pro" is followed by "f", a word character. The match is
                    // case-sensitive. The application name is used as a replacement pattern, so
                    // any "$" sequence in it is read as substitution syntax.
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // Ignore string replacement errors
                }
            }
            
            // When the rename threw, this is still the text from the token step.
            return str;
        }
        
        /// <summary>
        /// Every property below has this shape: the property name is passed verbatim as the key.
        /// Renaming a property leaves its key unchanged, and renaming a key in the resources means
        /// changing the string here to match.
        /// </summary>
        public static string BrokenConnectionStatus {
            get {
                return GetResourceString("BrokenConnectionStatus");
            }
        }
        
        /// <summary>
        /// A resource whose key differs from this literal only in letter case is not found, since
        /// the lookup is case-sensitive.
        /// </summary>
        public static string CIMAnnotationLayer {
            get {
                return GetResourceString("CIMAnnotationLayer");
            }
        }
        
        public static string CIMDimensionLayer {
            get {
                return GetResourceString("CIMDimensionLayer");
            }
        }
        
        public static string CIMServiceCompositeSubLayer {
            get {
                return GetResourceString("CIMServiceCompositeSubLayer");
            }
        }
        
        public static string CIMDynamicServiceLayer {
            get {
                return GetResourceString("CIMDynamicServiceLayer");
            }
        }
        
        public static string CIMServiceSubLayer {
            get {
                return GetResourceString("CIMServiceSubLayer");
            }
        }
        
        /// <summary>
        /// Nothing is cached per property. Each read re-runs the culture lookup, the token loop and
        /// the rename, though the manager keeps its own loaded resource sets between calls.
        /// </summary>
        public static string CIMFeatureLayer {
            get {
                return GetResourceString("CIMFeatureLayer");
            }
        }
        
        public static string CIMFeatureMosaicSubLayer {
            get {
                return GetResourceString("CIMFeatureMosaicSubLayer");
            }
        }
        
        public static string CIMGALayer {
            get {
                return GetResourceString("CIMGALayer");
            }
        }
        
        /// <summary>
        /// The first property read of any kind in this class is what creates the manager; no
        /// property has to be read before another.
        /// </summary>
        public static string CIMGroupLayer {
            get {
                return GetResourceString("CIMGroupLayer");
            }
        }
        
        public static string CIMImageMosaicSubLayer {
            get {
                return GetResourceString("CIMImageMosaicSubLayer");
            }
        }
        
        public static string CIMImageServiceLayer {
            get {
                return GetResourceString("CIMImageServiceLayer");
            }
        }
        
        public static string CIMKMLLayer {
            get {
                return GetResourceString("CIMKMLLayer");
            }
        }
        
        public static string CIMLASDatasetLayer {
            get {
                return GetResourceString("CIMLASDatasetLayer");
            }
        }
        
        public static string CIMMosaicLayer {
            get {
                return GetResourceString("CIMMosaicLayer");
            }
        }
        
        public static string CIMNALayer {
            get {
                return GetResourceString("CIMNALayer");
            }
        }
        
        public static string CIMNetworkDatasetLayer {
            get {
                return GetResourceString("CIMNetworkDatasetLayer");
            }
        }
        
        public static string CIMParcelFabricLayer {
            get {
                return GetResourceString("CIMParcelFabricLayer");
            }
        }
        
        public static string CIMRasterCatalogLayer {
            get {
                return GetResourceString("CIMRasterCatalogLayer");
            }
        }
        
        /// <summary>
        /// No tokens are passed, so the loop in GetResourceString does no work, and any placeholder
        /// text in the stored value is returned unreplaced.
        /// </summary>
        public static string CIMRasterLayer {
            get {
                return GetResourceString("CIMRasterLayer");
            }
        }
        
        public static string CIMIndexedSceneLayer {
            get {
                return GetResourceString("CIMIndexedSceneLayer");
            }
        }
        
        public static string CIMTerrainLayer {
            get {
                return GetResourceString("CIMTerrainLayer");
            }
        }
        
        public static string CIMTiledServiceLayer {
            get {
                return GetResourceString("CIMTiledServiceLayer");
            }
        }
        
        public static string CIMTinLayer {
            get {
                return GetResourceString("CIMTinLayer");
            }
        }
        
        /// <summary>
        /// Paired with SetFocusImage further down: the two are separate keys with separate
        /// translations, and neither is derived from the other.
        /// </summary>
        public static string ClearFocusImage {
            get {
                return GetResourceString("ClearFocusImage");
            }
        }
        
        public static string Editable {
            get {
                return GetResourceString("Editable");
            }
        }
        
        public static string FileSystemWorkspace {
            get {
                return GetResourceString("FileSystemWorkspace");
            }
        }
        
        public static string FocusableImageLayers {
            get {
                return GetResourceString("FocusableImageLayers");
            }
        }
        
        public static string InMemoryWorkspace {
            get {
                return GetResourceString("InMemoryWorkspace");
            }
        }
        
        public static string BrokenManagedSublayer {
            get {
                return GetResourceString("BrokenManagedSublayer");
            }
        }
        
        public static string BrokenManagedSubtable {
            get {
                return GetResourceString("BrokenManagedSubtable");
            }
        }
        
        public static string InvalidSublayer {
            get {
                return GetResourceString("InvalidSublayer");
            }
        }
        
        /// <summary>
        /// The KMLDefault_ keys form a run of eight entries, each fetched on its own. The
        /// underscore is part of the key text and must appear in the resource name too.
        /// </summary>
        public static string KMLDefault_Document {
            get {
                return GetResourceString("KMLDefault_Document");
            }
        }
        
        public static string KMLDefault_Folder {
            get {
                return GetResourceString("KMLDefault_Folder");
            }
        }
        
        public static string KMLDefault_GroundOverlay {
            get {
                return GetResourceString("KMLDefault_GroundOverlay");
            }
        }
        
        public static string KMLDefault_NetworkLink {
            get {
                return GetResourceString("KMLDefault_NetworkLink");
            }
        }
        
        public static string KMLDefault_PhotoOverlay {
            get {
                return GetResourceString("KMLDefault_PhotoOverlay");
            }
        }
        
        public static string KMLDefault_Placemark {
            get {
                return GetResourceString("KMLDefault_Placemark");
            }
        }
        
        public static string KMLDefault_ScreenOverlay {
            get {
                return GetResourceString("KMLDefault_ScreenOverlay");
            }
        }
        
        public static string KMLDefault_Tour {
            get {
                return GetResourceString("KMLDefault_Tour");
            }
        }
        
        /// <summary>
        /// The rename step applies here as to every key, so a translation that mentions the default
        /// product name shows the running application's name instead.
        /// </summary>
        public static string Labeled {
            get {
                return GetResourceString("Labeled");
            }
        }
        
        public static string LocalDatabaseWorkspace {
            get {
                return GetResourceString("LocalDatabaseWorkspace");
            }
        }
        
        /// <summary>
        /// The word None is passed as an ordinary string key, like every other key in this class.
        /// </summary>
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        public static string NonFocusableLayers {
            get {
                return GetResourceString("NonFocusableLayers");
            }
        }
        
        public static string NotEditable {
            get {
                return GetResourceString("NotEditable");
            }
        }
        
        public static string NotLabeled {
            get {
                return GetResourceString("NotLabeled");
            }
        }
        
        public static string NotSelectable {
            get {
                return GetResourceString("NotSelectable");
            }
        }
        
        public static string NotSnappable {
            get {
                return GetResourceString("NotSnappable");
            }
        }
        
        public static string NotVisible {
            get {
                return GetResourceString("NotVisible");
            }
        }

        /// <summary>
        /// Member order carries no meaning here: lookups go by key, so properties can sit anywhere
        /// in the class.
        /// </summary>
        public static string EmptyFeatureLayers {
            get {
                return GetResourceString("EmptyFeatureLayers");
            }
        }
        
        public static string RemoteDatabaseWorkspace {
            get {
                return GetResourceString("RemoteDatabaseWorkspace");
            }
        }
        
        public static string Selectable {
            get {
                return GetResourceString("Selectable");
            }
        }
        
        public static string Service {
            get {
                return GetResourceString("Service");
            }
        }
        
        public static string SetFocusImage {
            get {
                return GetResourceString("SetFocusImage");
            }
        }
        
        public static string Snappable {
            get {
                return GetResourceString("Snappable");
            }
        }
        
        /// <summary>
        /// Seven TOC_CategoryName_Ortho keys follow in a row. Each is fetched on its own, so a
        /// missing translation for one falls back by culture without affecting the others.
        /// </summary>
        public static string TOC_CategoryName_OrthoControlPoints {
            get {
                return GetResourceString("TOC_CategoryName_OrthoControlPoints");
            }
        }
        
        public static string TOC_CategoryName_OrthoDataProducts {
            get {
                return GetResourceString("TOC_CategoryName_OrthoDataProducts");
            }
        }
        
        public static string TOC_CategoryName_OrthoFlightData {
            get {
                return GetResourceString("TOC_CategoryName_OrthoFlightData");
            }
        }
        
        public static string TOC_CategoryName_OrthoQAQCData {
            get {
                return GetResourceString("TOC_CategoryName_OrthoQAQCData");
            }
        }
        
        public static string TOC_CategoryName_OrthoReferenceData {
            get {
                return GetResourceString("TOC_CategoryName_OrthoReferenceData");
            }
        }
        
        public static string TOC_CategoryName_OrthoSolutionData {
            get {
                return GetResourceString("TOC_CategoryName_OrthoSolutionData");
            }
        }
        
        public static string TOC_CategoryName_OrthoSourceData {
            get {
                return GetResourceString("TOC_CategoryName_OrthoSourceData");
            }
        }
        
        public static string Unknown {
            get {
                return GetResourceString("Unknown");
            }
        }
        
        public static string Visible {
            get {
                return GetResourceString("Visible");
            }
        }
        
        public static string InvalidBuildingSceneSubLayer {
            get {
                return GetResourceString("InvalidBuildingSceneSubLayer");
            }
        }
        
        public static string CharmToolTipElevation {
            get {
                return GetResourceString("CharmToolTipElevation");
            }
        }
        
        public static string CIMVoxelLayer {
            get {
                return GetResourceString("CIMVoxelLayer");
            }
        }

        public static string ErrorUpdatingLayerLegendClassLabel {
            get {
                return GetResourceString("ErrorUpdatingLayerLegendClassLabel");
            }
        }

        public static string CIMGraphicsLayer {
            get {
                return GetResourceString("CIMGraphicsLayer");
            }
        }
        
        public static string LinkChartRelationships {
            get {
                return GetResourceString("LinkChartRelationships");
            }
        }
        
        public static string LinkChartEntities {
            get {
                return GetResourceString("LinkChartEntities");
            }
        }

        public static string CIMVectorTileLayer {
            get {
                return GetResourceString("CIMVectorTileLayer");
            }
        }
        
        public static string ActiveDefinitionQuery {
            get {
                return GetResourceString("ActiveDefinitionQuery");
            }
        }

        public static string CIMBuildingSceneLayer {
            get {
                return GetResourceString("CIMBuildingSceneLayer");
            }
        }
        
        public static string CIMBuildingDisciplineSceneLayer {
            get {
                return GetResourceString("CIMBuildingDisciplineSceneLayer");
            }
        }
        
        public static string CIMPointCloudLayer {
            get {
                return GetResourceString("CIMPointCloudLayer");
            }
        }
        
        public static string InvalidBuildingSubLayer {
            get {
                return GetResourceString("InvalidBuildingSubLayer");
            }
        }
        
        /// <summary>
        /// Four StandaloneVideo keys sit together; like the rest, they differ only in the key
        /// string handed to the shared lookup.
        /// </summary>
        public static string StandaloneVideoFrameCenterGraphicElement {
            get {
                return GetResourceString("StandaloneVideoFrameCenterGraphicElement");
            }
        }
        
        public static string StandaloneVideoFrameOutlineGraphicElement {
            get {
                return GetResourceString("StandaloneVideoFrameOutlineGraphicElement");
            }
        }
        
        public static string StandaloneVideoPlatformPositionGraphicElement {
            get {
                return GetResourceString("StandaloneVideoPlatformPositionGraphicElement");
            }
        }
        
        public static string StandaloneVideoPlatformTrailGraphicElement {
            get {
                return GetResourceString("StandaloneVideoPlatformTrailGraphicElement");
            }
        }
        
        public static string RemovingEmptyLayers {
            get {
                return GetResourceString("RemovingEmptyLayers");
            }
        }
        
        public static string RangeEnabled {
            get {
                return GetResourceString("RangeEnabled");
            }
        }
        
        public static string TimeEnabled {
            get {
                return GetResourceString("TimeEnabled");
            }
        }
        
        public static string DisplayFiltersEnabled {
            get {
                return GetResourceString("DisplayFiltersEnabled");
            }
        }
        
        public static string VisibilityRangeSet {
            get {
                return GetResourceString("VisibilityRangeSet");
            }
        }
        
        public static string StandaloneTable {
            get {
                return GetResourceString("StandaloneTable");
            }
        }
        
        public static string CIMAnnotationSubLayer {
            get {
                return GetResourceString("CIMAnnotationSubLayer");
            }
        }
        
        public static string ActiveFilter {
            get {
                return GetResourceString("ActiveFilter");
            }
        }
        
        public static string ClearFilter {
            get {
                return GetResourceString("ClearFilter");
            }
        }
        
        public static string CIMSubtypeGroupLayer {
            get {
                return GetResourceString("CIMSubtypeGroupLayer");
            }
        }
        
        public static string CIMMapImageLayer {
            get {
                return GetResourceString("CIMMapImageLayer");
            }
        }
        
        public static string CIMCatalogLayer {
            get {
                return GetResourceString("CIMCatalogLayer");
            }
        }
        
        public static string CIMTiles3DLayer {
            get {
                return GetResourceString("CIMTiles3DLayer");
            }
        }
        
        /// <summary>
        /// ClearSelection, ClearSelectionDescription and ClearSelectionHelpText are three separate
        /// keys. A longer key that starts with a shorter one is still matched whole, never by
        /// prefix.
        /// </summary>
        public static string ClearSelection {
            get {
                return GetResourceString("ClearSelection");
            }
        }
        
        public static string ClearSelectionDescription {
            get {
                return GetResourceString("ClearSelectionDescription");
            }
        }
        
        public static string ClearSelectionHelpText {
            get {
                return GetResourceString("ClearSelectionHelpText");
            }
        }
        
        public static string TOCItemsNotCopyable {
            get {
                return GetResourceString("TOCItemsNotCopyable");
            }
        }
        
        public static string ContourIntervalHeadingDescription {
            get {
                return GetResourceString("ContourIntervalHeadingDescription");
            }
        }
        
        /// <summary>
        /// No token pairs are passed, so any placeholders in the stored text come back untouched,
        /// and filling them in is left to the caller.
        /// </summary>
        public static string HeadingWithDescriptionFormat {
            get {
                return GetResourceString("HeadingWithDescriptionFormat");
            }
        }
        
        /// <summary>
        /// Last key in the class. A new entry added after it needs a matching key in the resources
        /// of every culture that should translate it; otherwise culture fallback supplies the
        /// neutral text.
        /// </summary>
        public static string CIMGaussianSplatLayer {
            get {
                return GetResourceString("CIMGaussianSplatLayer");
            }
        }
    }
}
