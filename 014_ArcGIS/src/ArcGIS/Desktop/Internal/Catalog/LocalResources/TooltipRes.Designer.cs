namespace ArcGIS.Desktop.Internal.Catalog.LocalResources {
    using Framework;
    using System;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    using System.Globalization;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TooltipRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.LocalResources.TooltipRes", typeof(TooltipRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
          CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
          string s = ResourceManager.GetString(key, ci);
          for (int i = 0; i < tokens.Length; i += 2)
            s = s.Replace(tokens[i], tokens[i + 1]);
          if (FrameworkApplication.AppName != "ArcGIS Pro")
          {
            // Modify the usage string to swap out "ArcGIS Pro" with the app name
            try 
            { 
              s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", FrameworkApplication.AppName); 
            }
            catch
            {
              // Do nothing.
            }
          }
          return s;
        }

        public static string CloseLabel
        {
            get
            {
                return GetResourceString("CloseLabel");
            }
        }

        public static string RuleFeatureClusterTolerance {
            get {
                return GetResourceString("RuleFeatureClusterTolerance");
            }
        }

        public static string RuleFeatureClusterToleranceDesc {
            get {
                return GetResourceString("RuleFeatureClusterToleranceDesc");
            }
        }

        public static string RuleLineEndpointMustBeCoveredBy {
            get {
                return GetResourceString("RuleLineEndpointMustBeCoveredBy");
            }
        }

        public static string RuleLineEndpointMustBeCoveredByDesc {
            get {
                return GetResourceString("RuleLineEndpointMustBeCoveredByDesc");
            }
        }

        public static string RuleLineMustBeCoveredByBoundary {
            get {
                return GetResourceString("RuleLineMustBeCoveredByBoundary");
            }
        }

        public static string RuleLineMustBeCoveredByBoundaryDesc {
            get {
                return GetResourceString("RuleLineMustBeCoveredByBoundaryDesc");
            }
        }

        public static string RuleLineMustBeCoveredByFC {
            get {
                return GetResourceString("RuleLineMustBeCoveredByFC");
            }
        }

        public static string RuleLineMustBeCoveredByFCDesc {
            get {
                return GetResourceString("RuleLineMustBeCoveredByFCDesc");
            }
        }

        public static string RuleLineMustBeInside {
            get {
                return GetResourceString("RuleLineMustBeInside");
            }
        }

        public static string RuleLineMustBeInsideDesc {
            get {
                return GetResourceString("RuleLineMustBeInsideDesc");
            }
        }

        public static string RuleLineMustBeSinglePart {
            get {
                return GetResourceString("RuleLineMustBeSinglePart");
            }
        }

        public static string RuleLineMustBeSinglePartDesc {
            get {
                return GetResourceString("RuleLineMustBeSinglePartDesc");
            }
        }

        public static string RuleLineMustNotDangle {
            get {
                return GetResourceString("RuleLineMustNotDangle");
            }
        }

        public static string RuleLineMustNotDangleDesc {
            get {
                return GetResourceString("RuleLineMustNotDangleDesc");
            }
        }

        public static string RuleLineMustNotHavePsuedoNodes {
            get {
                return GetResourceString("RuleLineMustNotHavePsuedoNodes");
            }
        }

        public static string RuleLineMustNotHavePsuedoNodesDesc {
            get {
                return GetResourceString("RuleLineMustNotHavePsuedoNodesDesc");
            }
        }

        public static string RuleLineMustNotIntersect {
            get {
                return GetResourceString("RuleLineMustNotIntersect");
            }
        }

        public static string RuleLineMustNotIntersectDesc {
            get {
                return GetResourceString("RuleLineMustNotIntersectDesc");
            }
        }

        public static string RuleLineMustNotIntersectOrTouchInterior {
            get {
                return GetResourceString("RuleLineMustNotIntersectOrTouchInterior");
            }
        }

        public static string RuleLineMustNotIntersectOrTouchInteriorDesc {
            get {
                return GetResourceString("RuleLineMustNotIntersectOrTouchInteriorDesc");
            }
        }

        public static string RuleLineMustNotIntersectOrTouchInteriorWith {
            get {
                return GetResourceString("RuleLineMustNotIntersectOrTouchInteriorWith");
            }
        }

        public static string RuleLineMustNotIntersectOrTouchInteriorWithDesc {
            get {
                return GetResourceString("RuleLineMustNotIntersectOrTouchInteriorWithDesc");
            }
        }

        public static string RuleLineMustNotIntersectWith {
            get {
                return GetResourceString("RuleLineMustNotIntersectWith");
            }
        }

        public static string RuleLineMustNotIntersectWithDesc {
            get {
                return GetResourceString("RuleLineMustNotIntersectWithDesc");
            }
        }

        public static string RuleLineMustNotOverlap {
            get {
                return GetResourceString("RuleLineMustNotOverlap");
            }
        }

        public static string RuleLineMustNotOverlapDesc {
            get {
                return GetResourceString("RuleLineMustNotOverlapDesc");
            }
        }

        public static string RuleLineMustNotOverlapWith {
            get {
                return GetResourceString("RuleLineMustNotOverlapWith");
            }
        }

        public static string RuleLineMustNotOverlapWithDesc {
            get {
                return GetResourceString("RuleLineMustNotOverlapWithDesc");
            }
        }

        public static string RuleLineMustNotSelfIntersect {
            get {
                return GetResourceString("RuleLineMustNotSelfIntersect");
            }
        }

        public static string RuleLineMustNotSelfIntersectDesc {
            get {
                return GetResourceString("RuleLineMustNotSelfIntersectDesc");
            }
        }

        public static string RuleLineMustNotSelfOverlap {
            get {
                return GetResourceString("RuleLineMustNotSelfOverlap");
            }
        }

        public static string RuleLineMustNotSelfOverlapDesc {
            get {
                return GetResourceString("RuleLineMustNotSelfOverlapDesc");
            }
        }

        public static string RulePointDisjoint {
            get {
                return GetResourceString("RulePointDisjoint");
            }
        }

        public static string RulePointDisjointDesc {
            get {
                return GetResourceString("RulePointDisjointDesc");
            }
        }

        public static string RulePointMustBeCoveredByBoundary {
            get {
                return GetResourceString("RulePointMustBeCoveredByBoundary");
            }
        }

        public static string RulePointMustBeCoveredByBoundaryDesc {
            get {
                return GetResourceString("RulePointMustBeCoveredByBoundaryDesc");
            }
        }

        public static string RulePointMustBeCoveredByEndpoint {
            get {
                return GetResourceString("RulePointMustBeCoveredByEndpoint");
            }
        }

        public static string RulePointMustBeCoveredByEndpointDesc {
            get {
                return GetResourceString("RulePointMustBeCoveredByEndpointDesc");
            }
        }

        public static string RulePointMustBeCoveredByLine {
            get {
                return GetResourceString("RulePointMustBeCoveredByLine");
            }
        }

        public static string RulePointMustBeCoveredByLineDesc {
            get {
                return GetResourceString("RulePointMustBeCoveredByLineDesc");
            }
        }

        public static string RulePointMustBeProperlyInside {
            get {
                return GetResourceString("RulePointMustBeProperlyInside");
            }
        }

        public static string RulePointMustBeProperlyInsideDesc {
            get {
                return GetResourceString("RulePointMustBeProperlyInsideDesc");
            }
        }

        public static string RulePointMustCoincide {
            get {
                return GetResourceString("RulePointMustCoincide");
            }
        }

        public static string RulePointMustCoincideDesc {
            get {
                return GetResourceString("RulePointMustCoincideDesc");
            }
        }

        public static string RulePolygonAreaBoundaryMustBeCoveredBy {
            get {
                return GetResourceString("RulePolygonAreaBoundaryMustBeCoveredBy");
            }
        }

        public static string RulePolygonAreaBoundaryMustBeCoveredByDesc {
            get {
                return GetResourceString("RulePolygonAreaBoundaryMustBeCoveredByDesc");
            }
        }

        public static string RulePolygonBoundaryMustBeCoveredBy {
            get {
                return GetResourceString("RulePolygonBoundaryMustBeCoveredBy");
            }
        }

        public static string RulePolygonBoundaryMustBeCoveredByDesc {
            get {
                return GetResourceString("RulePolygonBoundaryMustBeCoveredByDesc");
            }
        }

        public static string RulePolygonContainsOnePoint {
            get {
                return GetResourceString("RulePolygonContainsOnePoint");
            }
        }

        public static string RulePolygonContainsOnePointDesc {
            get {
                return GetResourceString("RulePolygonContainsOnePointDesc");
            }
        }

        public static string RulePolygonContainsPoint {
            get {
                return GetResourceString("RulePolygonContainsPoint");
            }
        }

        public static string RulePolygonContainsPointDesc {
            get {
                return GetResourceString("RulePolygonContainsPointDesc");
            }
        }

        public static string RulePolygonMustBeCoveredBy {
            get {
                return GetResourceString("RulePolygonMustBeCoveredBy");
            }
        }

        public static string RulePolygonMustBeCoveredByDesc {
            get {
                return GetResourceString("RulePolygonMustBeCoveredByDesc");
            }
        }

        public static string RulePolygonMustBeCoveredByFC {
            get {
                return GetResourceString("RulePolygonMustBeCoveredByFC");
            }
        }

        public static string RulePolygonMustBeCoveredByFCDesc {
            get {
                return GetResourceString("RulePolygonMustBeCoveredByFCDesc");
            }
        }

        public static string RulePolygonMustCoverEachOther {
            get {
                return GetResourceString("RulePolygonMustCoverEachOther");
            }
        }

        public static string RulePolygonMustCoverEachOtherDesc {
            get {
                return GetResourceString("RulePolygonMustCoverEachOtherDesc");
            }
        }

        public static string RulePolygonMustNotHaveGaps {
            get {
                return GetResourceString("RulePolygonMustNotHaveGaps");
            }
        }

        public static string RulePolygonMustNotHaveGapsDesc {
            get {
                return GetResourceString("RulePolygonMustNotHaveGapsDesc");
            }
        }

        public static string RulePolygonMustNotOverlap {
            get {
                return GetResourceString("RulePolygonMustNotOverlap");
            }
        }

        public static string RulePolygonMustNotOverlapDesc {
            get {
                return GetResourceString("RulePolygonMustNotOverlapDesc");
            }
        }

        public static string RulePolygonMustNotOverlapWith {
            get {
                return GetResourceString("RulePolygonMustNotOverlapWith");
            }
        }

        public static string RulePolygonMustNotOverlapWithDesc {
            get {
                return GetResourceString("RulePolygonMustNotOverlapWithDesc");
            }
        }
        
        public static string TopologyRuleHelpLink {
            get {
                return GetResourceString("TopologyRuleHelpLink");
            }
        }
        
        public static string TopologyRuleTitle {
            get {
                return GetResourceString("TopologyRuleTitle");
            }
        }
    }
}
