/*
 * Supplies topology-layer display strings as static properties that each pass their own name to a
 * private lookup backed by their own lazily built ResourceManager. That lookup repeats the TOCRes
 * steps: it reads the entry for the calling thread's UI culture, applies old/new token pairs in
 * order, then renames the default product name to the running application's name when they differ.
 * Each resource class owns a separate manager with a separate base name, so a key present only in
 * another class's resources is not found through this one.
 */
namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TopologyLayerRes {
        
        /// <summary>
        /// Null until the first lookup. Each resource class keeps its own field rather than sharing
        /// one.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Lazy, unlocked creation: concurrent first reads may build two managers, and the
                // last assignment stays. Both use the same base name, so their results match.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Together, the base name and the assembly pick the embedded resources. The
                    // name omits the Internal namespace segment, so it must be kept in step with
                    // the embedded resource name rather than with the namespace.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.TopologyLayerRes", typeof(TopologyLayerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // Taken per call from the calling thread, so changing that thread's UI culture changes
            // the result of the next property read.
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            
            // Looks up the key with fallback to parent and neutral cultures. An exception for a
            // missing resource set propagates to the caller, since only the rename below is
            // guarded.
            var str = ResourceManager.GetString(key, culture);
            // Pairs chain: tokens {"A", "B", "B", "C"} turn "A" into "B", and then into "C",
            // because the second pair runs on the first pair's output.
            for (int i = 0; i < tokens.Length; i += 2)
            {
                str = str.Replace(tokens[i], tokens[i + 1]);
            }
            
            // Replace "ArcGIS Pro" with the actual application name only when it's different
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // Reached only when the application name differs from the literal under ordinal
                // comparison. It runs after the token pairs, so text introduced by a token is
                // renamed as well.
                try
                {
                    // A whole-word, case-sensitive match. The application name acts as a
                    // replacement pattern, so "$" sequences in it are expanded by Regex rules.
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // Ignore string replacement errors
                }
            }
            
            // Holds the renamed text, or the token step's result if the rename threw.
            return str;
        }
        
        /// <summary>
        /// The property name and the key are the same literal. Renaming either one alone breaks the
        /// link, because the key is the only thing tying the property to its text.
        /// </summary>
        public static string FeatureLayer {
            get {
                return GetResourceString("FeatureLayer");
            }
        }
        
        /// <summary>
        /// Subtype1, Subtype2, FeatureLayer1 and FeatureLayer2 are distinct keys. The trailing
        /// digit is part of the key, not an index passed to the lookup.
        /// </summary>
        public static string Subtype1 {
            get {
                return GetResourceString("Subtype1");
            }
        }
        
        public static string Subtype2 {
            get {
                return GetResourceString("Subtype2");
            }
        }
        
        public static string Rule {
            get {
                return GetResourceString("Rule");
            }
        }
        
        public static string FeatureLayer1 {
            get {
                return GetResourceString("FeatureLayer1");
            }
        }
        
        public static string FeatureLayer2 {
            get {
                return GetResourceString("FeatureLayer2");
            }
        }
        
        /// <summary>
        /// Separate from FeatureLayer: the lookup matches the whole key, so this plural key never
        /// falls back to the singular one.
        /// </summary>
        public static string FeatureLayers {
            get {
                return GetResourceString("FeatureLayers");
            }
        }
        
        public static string XYRank {
            get {
                return GetResourceString("XYRank");
            }
        }
        
        public static string ZRank {
            get {
                return GetResourceString("ZRank");
            }
        }
        
        /// <summary>
        /// Keys from here on share prefixes such as AreaArea_, LineLine_ and Point_. A prefix is
        /// plain key text; this class does no grouping or parsing of it.
        /// </summary>
        public static string AreaArea_BoundaryMustBeCoveredByBoundaryOf {
            get {
                return GetResourceString("AreaArea_BoundaryMustBeCoveredByBoundaryOf");
            }
        }
        
        public static string AreaArea_MustBeCoveredBy {
            get {
                return GetResourceString("AreaArea_MustBeCoveredBy");
            }
        }
        
        public static string AreaArea_MustBeCoveredByFeatureClassOf {
            get {
                return GetResourceString("AreaArea_MustBeCoveredByFeatureClassOf");
            }
        }
        
        public static string AreaArea_MustCoverEachOther {
            get {
                return GetResourceString("AreaArea_MustCoverEachOther");
            }
        }
        
        public static string AreaArea_MustNotOverlapWith {
            get {
                return GetResourceString("AreaArea_MustNotOverlapWith");
            }
        }
        
        public static string AreaLine_BoundaryMustBeCoveredBy {
            get {
                return GetResourceString("AreaLine_BoundaryMustBeCoveredBy");
            }
        }
        
        public static string AreaPoint_ContainsOnePoint {
            get {
                return GetResourceString("AreaPoint_ContainsOnePoint");
            }
        }
        
        public static string AreaPoint_ContainsPoint {
            get {
                return GetResourceString("AreaPoint_ContainsPoint");
            }
        }
        
        /// <summary>
        /// These getters pass no token pairs, so any placeholders in the stored text reach the
        /// caller unreplaced.
        /// </summary>
        public static string Area_MustNotHaveGaps {
            get {
                return GetResourceString("Area_MustNotHaveGaps");
            }
        }
        
        public static string Area_MustNotOverlap {
            get {
                return GetResourceString("Area_MustNotOverlap");
            }
        }
        
        public static string LineArea_MustBeCoveredByBoundaryOf {
            get {
                return GetResourceString("LineArea_MustBeCoveredByBoundaryOf");
            }
        }
        
        public static string LineArea_MustBeInside {
            get {
                return GetResourceString("LineArea_MustBeInside");
            }
        }
        
        public static string LineLine_MustBeCoveredByFeatureClassOf {
            get {
                return GetResourceString("LineLine_MustBeCoveredByFeatureClassOf");
            }
        }
        
        public static string LineLine_MustNotIntersectOrTouchInteriorWith {
            get {
                return GetResourceString("LineLine_MustNotIntersectOrTouchInteriorWith");
            }
        }
        
        public static string LineLine_MustNotIntersectWith {
            get {
                return GetResourceString("LineLine_MustNotIntersectWith");
            }
        }
        
        public static string LineLine_MustNotOverlapWith {
            get {
                return GetResourceString("LineLine_MustNotOverlapWith");
            }
        }
        
        public static string LinePoint_EndpointMustBeCoveredBy {
            get {
                return GetResourceString("LinePoint_EndpointMustBeCoveredBy");
            }
        }
        
        public static string Line_MustBeSinglePart {
            get {
                return GetResourceString("Line_MustBeSinglePart");
            }
        }
        
        public static string Line_MustNotHaveDangles {
            get {
                return GetResourceString("Line_MustNotHaveDangles");
            }
        }
        
        public static string Line_MustNotHavePseudoNodes {
            get {
                return GetResourceString("Line_MustNotHavePseudoNodes");
            }
        }
        
        public static string Line_MustNotIntersect {
            get {
                return GetResourceString("Line_MustNotIntersect");
            }
        }
        
        public static string Line_MustNotIntersectOrTouchInterior {
            get {
                return GetResourceString("Line_MustNotIntersectOrTouchInterior");
            }
        }
        
        public static string Line_MustNotOverlap {
            get {
                return GetResourceString("Line_MustNotOverlap");
            }
        }
        
        public static string Line_MustNotSelfIntersect {
            get {
                return GetResourceString("Line_MustNotSelfIntersect");
            }
        }
        
        public static string Line_MustNotSelfOverlap {
            get {
                return GetResourceString("Line_MustNotSelfOverlap");
            }
        }
        
        public static string PointArea_MustBeCoveredByBoundaryOf {
            get {
                return GetResourceString("PointArea_MustBeCoveredByBoundaryOf");
            }
        }
        
        public static string PointArea_MustBeProperlyInside {
            get {
                return GetResourceString("PointArea_MustBeProperlyInside");
            }
        }
        
        public static string PointLine_MustBeCoveredBy {
            get {
                return GetResourceString("PointLine_MustBeCoveredBy");
            }
        }
        
        public static string PointLine_MustBeCoveredByEndpointOf {
            get {
                return GetResourceString("PointLine_MustBeCoveredByEndpointOf");
            }
        }
        
        public static string PointPoint_MustCoincideWith {
            get {
                return GetResourceString("PointPoint_MustCoincideWith");
            }
        }
        
        public static string Point_MustBeDisjoint {
            get {
                return GetResourceString("Point_MustBeDisjoint");
            }
        }

        /// <summary>
        /// Reads are not cached here; every access repeats the lookup and relies on the manager's
        /// own cache of loaded resource sets.
        /// </summary>
        public static string Errors {
            get {
                return GetResourceString("Errors");
            }
        }

        public static string Exceptions {
            get {
                return GetResourceString("Exceptions");
            }
        }

        public static string ExportToFile {
            get {
                return GetResourceString("ExportToFile");
            }
        }
        
        /// <summary>
        /// Five TopologyState keys follow, each fetched separately; choosing among them is left to
        /// the callers.
        /// </summary>
        public static string TopologyStateEmpty {
            get {
                return GetResourceString("TopologyStateEmpty");
            }
        }
        
        public static string TopologyStateUnanalyzed {
            get {
                return GetResourceString("TopologyStateUnanalyzed");
            }
        }
        
        public static string TopologyStateUnknown {
            get {
                return GetResourceString("TopologyStateUnknown");
            }
        }
        
        public static string TopologyStateValidatedWithErrors {
            get {
                return GetResourceString("TopologyStateValidatedWithErrors");
            }
        }
        
        public static string TopologyStateValidatedWithoutErrors {
            get {
                return GetResourceString("TopologyStateValidatedWithoutErrors");
            }
        }

        public static string NoTopologyRules {
            get {
                return GetResourceString("NoTopologyRules");
            }
        }

        public static string RulesSaveAsLabel {
            get {
                return GetResourceString("RulesSaveAsLabel");
            }
        }

        public static string XYRanksLabel {
            get {
                return GetResourceString("XYRanksLabel");
            }
        }

        public static string ZRanksLabel {
            get {
                return GetResourceString("ZRanksLabel");
            }
        }

        /// <summary>
        /// Key matching is case-sensitive, so a resource named with different casing would not
        /// satisfy this lookup.
        /// </summary>
        public static string NoFeatureLayers {
            get {
                return GetResourceString("NoFeatureLayers");
            }
        }

        public static string XYClusterToleranceLabel {
            get {
                return GetResourceString("XYClusterToleranceLabel");
            }
        }

        public static string ZClusterToleranceLabel {
            get {
                return GetResourceString("ZClusterToleranceLabel");
            }
        }

        public static string UnknownUnit {
            get {
                return GetResourceString("UnknownUnit");
            }
        }

        public static string GenerateSummary {
            get {
                return GetResourceString("GenerateSummary");
            }
        }
        
        /// <summary>
        /// Final key. Adding another means adding a getter here and the same key to the resources,
        /// at least in the neutral set so that fallback has a value.
        /// </summary>
        public static string Totals {
            get {
                return GetResourceString("Totals");
            }
        }
    }
}
