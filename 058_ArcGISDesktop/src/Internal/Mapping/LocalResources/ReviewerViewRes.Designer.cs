namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ReviewerViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.ReviewerViewRes", typeof(ReviewerViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    // only replace the whole words
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return resourceString;
        }
        
        public static string AddButtonToolTip {
            get {
                return GetResourceString("AddButtonToolTip");
            }
        }
        
        public static string AttrCompRule {
            get {
                return GetResourceString("AttrCompRule");
            }
        }
        
        public static string AttributeComparisonExp {
            get {
                return GetResourceString("AttributeComparisonExp");
            }
        }
        
        public static string DigitalCoverage {
            get {
                return GetResourceString("DigitalCoverage");
            }
        }
        
        public static string DigitalCoverageTT {
            get {
                return GetResourceString("DigitalCoverageTT");
            }
        }
        
        public static string DigitizedDir {
            get {
                return GetResourceString("DigitizedDir");
            }
        }
        
        public static string FeatureOnFeatureLineContainLine {
            get {
                return GetResourceString("FeatureOnFeatureLineContainLine");
            }
        }
        
        public static string FeatureOnFeatureLineContainMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineContainMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineContainPt {
            get {
                return GetResourceString("FeatureOnFeatureLineContainPt");
            }
        }
        
        public static string FeatureOnFeatureLineCrossLine {
            get {
                return GetResourceString("FeatureOnFeatureLineCrossLine");
            }
        }
        
        public static string FeatureOnFeatureLineCrossMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineCrossMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineCrossPoly {
            get {
                return GetResourceString("FeatureOnFeatureLineCrossPoly");
            }
        }
        
        public static string FeatureOnFeatureLineEvlpIntersectLine {
            get {
                return GetResourceString("FeatureOnFeatureLineEvlpIntersectLine");
            }
        }
        
        public static string FeatureOnFeatureLineEvlpIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineEvlpIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineEvlpIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeatureLineEvlpIntersectPoly");
            }
        }
        
        public static string FeatureOnFeatureLineEvlpIntersectPt {
            get {
                return GetResourceString("FeatureOnFeatureLineEvlpIntersectPt");
            }
        }
        
        public static string FeatureOnFeatureLineEvlpNotIntersectLine {
            get {
                return GetResourceString("FeatureOnFeatureLineEvlpNotIntersectLine");
            }
        }
        
        public static string FeatureOnFeatureLineEvlpNotIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineEvlpNotIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineEvlpNotIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeatureLineEvlpNotIntersectPoly");
            }
        }
        
        public static string FeatureOnFeatureLineEvlpNotIntersectPt {
            get {
                return GetResourceString("FeatureOnFeatureLineEvlpNotIntersectPt");
            }
        }
        
        public static string FeatureOnFeatureLineIntersectLine {
            get {
                return GetResourceString("FeatureOnFeatureLineIntersectLine");
            }
        }
        
        public static string FeatureOnFeatureLineIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeatureLineIntersectPoly");
            }
        }
        
        public static string FeatureOnFeatureLineIntersectPt {
            get {
                return GetResourceString("FeatureOnFeatureLineIntersectPt");
            }
        }
        
        public static string FeatureOnFeatureLineNotContainLine {
            get {
                return GetResourceString("FeatureOnFeatureLineNotContainLine");
            }
        }
        
        public static string FeatureOnFeatureLineNotContainMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineNotContainMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineNotContainPt {
            get {
                return GetResourceString("FeatureOnFeatureLineNotContainPt");
            }
        }
        
        public static string FeatureOnFeatureLineNotCrossLine {
            get {
                return GetResourceString("FeatureOnFeatureLineNotCrossLine");
            }
        }
        
        public static string FeatureOnFeatureLineNotCrossMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineNotCrossMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineNotCrossPoly {
            get {
                return GetResourceString("FeatureOnFeatureLineNotCrossPoly");
            }
        }
        
        public static string FeatureOnFeatureLineNotIntersectLine {
            get {
                return GetResourceString("FeatureOnFeatureLineNotIntersectLine");
            }
        }
        
        public static string FeatureOnFeatureLineNotIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineNotIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineNotIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeatureLineNotIntersectPoly");
            }
        }
        
        public static string FeatureOnFeatureLineNotIntersectPt {
            get {
                return GetResourceString("FeatureOnFeatureLineNotIntersectPt");
            }
        }
        
        public static string FeatureOnFeatureLineNotOverlapLine {
            get {
                return GetResourceString("FeatureOnFeatureLineNotOverlapLine");
            }
        }
        
        public static string FeatureOnFeatureLineNotTouchLine {
            get {
                return GetResourceString("FeatureOnFeatureLineNotTouchLine");
            }
        }
        
        public static string FeatureOnFeatureLineNotTouchMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineNotTouchMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineNotTouchPoly {
            get {
                return GetResourceString("FeatureOnFeatureLineNotTouchPoly");
            }
        }
        
        public static string FeatureOnFeatureLineNotTouchPt {
            get {
                return GetResourceString("FeatureOnFeatureLineNotTouchPt");
            }
        }
        
        public static string FeatureOnFeatureLineNotWithinLine {
            get {
                return GetResourceString("FeatureOnFeatureLineNotWithinLine");
            }
        }
        
        public static string FeatureOnFeatureLineNotWithinPoly {
            get {
                return GetResourceString("FeatureOnFeatureLineNotWithinPoly");
            }
        }
        
        public static string FeatureOnFeatureLineOverlapLine {
            get {
                return GetResourceString("FeatureOnFeatureLineOverlapLine");
            }
        }
        
        public static string FeatureOnFeatureLineRelatesLine {
            get {
                return GetResourceString("FeatureOnFeatureLineRelatesLine");
            }
        }
        
        public static string FeatureOnFeatureLineRelatesMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineRelatesMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineRelatesPoly {
            get {
                return GetResourceString("FeatureOnFeatureLineRelatesPoly");
            }
        }
        
        public static string FeatureOnFeatureLineRelatesPt {
            get {
                return GetResourceString("FeatureOnFeatureLineRelatesPt");
            }
        }
        
        public static string FeatureOnFeatureLineTouchLine {
            get {
                return GetResourceString("FeatureOnFeatureLineTouchLine");
            }
        }
        
        public static string FeatureOnFeatureLineTouchMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureLineTouchMultiPt");
            }
        }
        
        public static string FeatureOnFeatureLineTouchPoly {
            get {
                return GetResourceString("FeatureOnFeatureLineTouchPoly");
            }
        }
        
        public static string FeatureOnFeatureLineTouchPt {
            get {
                return GetResourceString("FeatureOnFeatureLineTouchPt");
            }
        }
        
        public static string FeatureOnFeatureLineWithinLine {
            get {
                return GetResourceString("FeatureOnFeatureLineWithinLine");
            }
        }
        
        public static string FeatureOnFeatureLineWithinpoly {
            get {
                return GetResourceString("FeatureOnFeatureLineWithinpoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtContainMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtContainMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtContainPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtContainPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtCrossLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtCrossLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtCrossPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtCrossPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtEvlpIntersectLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtEvlpIntersectLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtEvlpIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtEvlpIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtEvlpIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtEvlpIntersectPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtEvlpIntersectPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtEvlpIntersectPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtEvlpNotIntersectLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtEvlpNotIntersectLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtEvlpNotIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtEvlpNotIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtEvlpNotIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtEvlpNotIntersectPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtEvlpNotIntersectPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtEvlpNotIntersectPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtIntersectLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtIntersectLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtIntersectPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtIntersectPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtIntersectPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotContainMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotContainMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotContainPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotContainPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotCrossLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotCrossLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotCrossPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotCrossPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotIntersectLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotIntersectLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotIntersectPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotIntersectPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotIntersectPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotOverlapMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotOverlapMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotTouchLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotTouchLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotTouchPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotTouchPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotWithinLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotWithinLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotWithinMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotWithinMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotWithinPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotWithinPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtNotWithinPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtNotWithinPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtOverlapMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtOverlapMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtRelatesLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtRelatesLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtRelatesMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtRelatesMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtRelatesPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtRelatesPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtRelatesPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtRelatesPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtTouchLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtTouchLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtTouchPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtTouchPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtWithinLine {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtWithinLine");
            }
        }
        
        public static string FeatureOnFeatureMultiPtWithinMultiPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtWithinMultiPt");
            }
        }
        
        public static string FeatureOnFeatureMultiPtWithinPoly {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtWithinPoly");
            }
        }
        
        public static string FeatureOnFeatureMultiPtWithinPt {
            get {
                return GetResourceString("FeatureOnFeatureMultiPtWithinPt");
            }
        }
        
        public static string FeatureOnFeaturePolyContainLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyContainLine");
            }
        }
        
        public static string FeatureOnFeaturePolyContainMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyContainMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyContainPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyContainPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyContainPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyContainPt");
            }
        }
        
        public static string FeatureOnFeaturePolyCrossLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyCrossLine");
            }
        }
        
        public static string FeatureOnFeaturePolyCrossMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyCrossMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyEvlpIntersectLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyEvlpIntersectLine");
            }
        }
        
        public static string FeatureOnFeaturePolyEvlpIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyEvlpIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyEvlpIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyEvlpIntersectPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyEvlpIntersectPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyEvlpIntersectPt");
            }
        }
        
        public static string FeatureOnFeaturePolyEvlpNotIntersectLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyEvlpNotIntersectLine");
            }
        }
        
        public static string FeatureOnFeaturePolyEvlpNotIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyEvlpNotIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyEvlpNotIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyEvlpNotIntersectPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyEvlpNotIntersectPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyEvlpNotIntersectPt");
            }
        }
        
        public static string FeatureOnFeaturePolyIntersectLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyIntersectLine");
            }
        }
        
        public static string FeatureOnFeaturePolyIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyIntersectPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyIntersectPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyIntersectPt");
            }
        }
        
        public static string FeatureOnFeaturePolyNotContainLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotContainLine");
            }
        }
        
        public static string FeatureOnFeaturePolyNotContainMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotContainMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyNotContainPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotContainPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyNotContainPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotContainPt");
            }
        }
        
        public static string FeatureOnFeaturePolyNotCrossLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotCrossLine");
            }
        }
        
        public static string FeatureOnFeaturePolyNotCrossMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotCrossMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyNotIntersectLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotIntersectLine");
            }
        }
        
        public static string FeatureOnFeaturePolyNotIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyNotIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotIntersectPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyNotIntersectPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotIntersectPt");
            }
        }
        
        public static string FeatureOnFeaturePolyNotOverlapPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotOverlapPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyNotTouchLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotTouchLine");
            }
        }
        
        public static string FeatureOnFeaturePolyNotTouchMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotTouchMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyNotTouchPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotTouchPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyNotTouchPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotTouchPt");
            }
        }
        
        public static string FeatureOnFeaturePolyNotWithinPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyNotWithinPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyOverlapPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyOverlapPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyRelatesLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyRelatesLine");
            }
        }
        
        public static string FeatureOnFeaturePolyRelatesMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyRelatesMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyRelatesPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyRelatesPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyRelatesPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyRelatesPt");
            }
        }
        
        public static string FeatureOnFeaturePolyTouchLine {
            get {
                return GetResourceString("FeatureOnFeaturePolyTouchLine");
            }
        }
        
        public static string FeatureOnFeaturePolyTouchMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyTouchMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePolyTouchPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyTouchPoly");
            }
        }
        
        public static string FeatureOnFeaturePolyTouchPt {
            get {
                return GetResourceString("FeatureOnFeaturePolyTouchPt");
            }
        }
        
        public static string FeatureOnFeaturePolyWithinPoly {
            get {
                return GetResourceString("FeatureOnFeaturePolyWithinPoly");
            }
        }
        
        public static string FeatureOnFeaturePtContainPt {
            get {
                return GetResourceString("FeatureOnFeaturePtContainPt");
            }
        }
        
        public static string FeatureOnFeaturePtEvlpIntersectLine {
            get {
                return GetResourceString("FeatureOnFeaturePtEvlpIntersectLine");
            }
        }
        
        public static string FeatureOnFeaturePtEvlpIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePtEvlpIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePtEvlpIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeaturePtEvlpIntersectPoly");
            }
        }
        
        public static string FeatureOnFeaturePtEvlpIntersectPt {
            get {
                return GetResourceString("FeatureOnFeaturePtEvlpIntersectPt");
            }
        }
        
        public static string FeatureOnFeaturePtEvlpNotIntersectLine {
            get {
                return GetResourceString("FeatureOnFeaturePtEvlpNotIntersectLine");
            }
        }
        
        public static string FeatureOnFeaturePtEvlpNotIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePtEvlpNotIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePtEvlpNotIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeaturePtEvlpNotIntersectPoly");
            }
        }
        
        public static string FeatureOnFeaturePtEvlpNotIntersectPt {
            get {
                return GetResourceString("FeatureOnFeaturePtEvlpNotIntersectPt");
            }
        }
        
        public static string FeatureOnFeaturePtIntersectLine {
            get {
                return GetResourceString("FeatureOnFeaturePtIntersectLine");
            }
        }
        
        public static string FeatureOnFeaturePtIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePtIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePtIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeaturePtIntersectPoly");
            }
        }
        
        public static string FeatureOnFeaturePtIntersectPt {
            get {
                return GetResourceString("FeatureOnFeaturePtIntersectPt");
            }
        }
        
        public static string FeatureOnFeaturePtNotContainPt {
            get {
                return GetResourceString("FeatureOnFeaturePtNotContainPt");
            }
        }
        
        public static string FeatureOnFeaturePtNotIntersectLine {
            get {
                return GetResourceString("FeatureOnFeaturePtNotIntersectLine");
            }
        }
        
        public static string FeatureOnFeaturePtNotIntersectMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePtNotIntersectMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePtNotIntersectPoly {
            get {
                return GetResourceString("FeatureOnFeaturePtNotIntersectPoly");
            }
        }
        
        public static string FeatureOnFeaturePtNotIntersectPt {
            get {
                return GetResourceString("FeatureOnFeaturePtNotIntersectPt");
            }
        }
        
        public static string FeatureOnFeaturePtNotTouchLine {
            get {
                return GetResourceString("FeatureOnFeaturePtNotTouchLine");
            }
        }
        
        public static string FeatureOnFeaturePtNotTouchPoly {
            get {
                return GetResourceString("FeatureOnFeaturePtNotTouchPoly");
            }
        }
        
        public static string FeatureOnFeaturePtNotWithinLine {
            get {
                return GetResourceString("FeatureOnFeaturePtNotWithinLine");
            }
        }
        
        public static string FeatureOnFeaturePtNotWithinMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePtNotWithinMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePtNotWithinPoly {
            get {
                return GetResourceString("FeatureOnFeaturePtNotWithinPoly");
            }
        }
        
        public static string FeatureOnFeaturePtNotWithinPt {
            get {
                return GetResourceString("FeatureOnFeaturePtNotWithinPt");
            }
        }
        
        public static string FeatureOnFeaturePtRelatesLine {
            get {
                return GetResourceString("FeatureOnFeaturePtRelatesLine");
            }
        }
        
        public static string FeatureOnFeaturePtRelatesMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePtRelatesMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePtRelatesPoly {
            get {
                return GetResourceString("FeatureOnFeaturePtRelatesPoly");
            }
        }
        
        public static string FeatureOnFeaturePtRelatesPt {
            get {
                return GetResourceString("FeatureOnFeaturePtRelatesPt");
            }
        }
        
        public static string FeatureOnFeaturePtTouchLine {
            get {
                return GetResourceString("FeatureOnFeaturePtTouchLine");
            }
        }
        
        public static string FeatureOnFeaturePtTouchPoly {
            get {
                return GetResourceString("FeatureOnFeaturePtTouchPoly");
            }
        }
        
        public static string FeatureOnFeaturePtWithinLine {
            get {
                return GetResourceString("FeatureOnFeaturePtWithinLine");
            }
        }
        
        public static string FeatureOnFeaturePtWithinMultiPt {
            get {
                return GetResourceString("FeatureOnFeaturePtWithinMultiPt");
            }
        }
        
        public static string FeatureOnFeaturePtWithinPoly {
            get {
                return GetResourceString("FeatureOnFeaturePtWithinPoly");
            }
        }
        
        public static string FeatureOnFeaturePtWithinPt {
            get {
                return GetResourceString("FeatureOnFeaturePtWithinPt");
            }
        }
        
        public static string Filter {
            get {
                return GetResourceString("Filter");
            }
        }
        
        public static string InDir {
            get {
                return GetResourceString("InDir");
            }
        }
        
        public static string MissingValencyPoint {
            get {
                return GetResourceString("MissingValencyPoint");
            }
        }
        
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        public static string NewEventOnEventRuleName {
            get {
                return GetResourceString("NewEventOnEventRuleName");
            }
        }
        
        public static string NewFeatureOnFeatureRule {
            get {
                return GetResourceString("NewFeatureOnFeatureRule");
            }
        }
        
        public static string NewPolygonSliverRuleName {
            get {
                return GetResourceString("NewPolygonSliverRuleName");
            }
        }
        
        public static string NewPolylineOrPathClosesOnSelfRuleName {
            get {
                return GetResourceString("NewPolylineOrPathClosesOnSelfRuleName");
            }
        }
        
        public static string NewUnnecessaryPolygonBoundariesRule {
            get {
                return GetResourceString("NewUnnecessaryPolygonBoundariesRule");
            }
        }
        
        public static string OutDir {
            get {
                return GetResourceString("OutDir");
            }
        }
        
        public static string PolygonSliverRuleErrorMessage {
            get {
                return GetResourceString("PolygonSliverRuleErrorMessage");
            }
        }
        
        public static string PolylineOrPathClosesOnSelfClosed {
            get {
                return GetResourceString("PolylineOrPathClosesOnSelfClosed");
            }
        }
        
        public static string PolylineOrPathClosesOnSelfRuleErrorMessage {
            get {
                return GetResourceString("PolylineOrPathClosesOnSelfRuleErrorMessage");
            }
        }
        
        public static string PolylineOrPathClosesOnSelfUnClosed {
            get {
                return GetResourceString("PolylineOrPathClosesOnSelfUnClosed");
            }
        }
        
        public static string RemoveButtonToolTip {
            get {
                return GetResourceString("RemoveButtonToolTip");
            }
        }
        
        public static string RuleCategoryAttributes {
            get {
                return GetResourceString("RuleCategoryAttributes");
            }
        }
        
        public static string RuleCategoryDefault {
            get {
                return GetResourceString("RuleCategoryDefault");
            }
        }
        
        public static string RuleCategoryEvent {
            get {
                return GetResourceString("RuleCategoryEvent");
            }
        }
        
        public static string RuleCategoryFeatureIntegrity {
            get {
                return GetResourceString("RuleCategoryFeatureIntegrity");
            }
        }
        
        public static string RuleCategoryMetadata {
            get {
                return GetResourceString("RuleCategoryMetadata");
            }
        }
        
        public static string RuleCategoryPolygon {
            get {
                return GetResourceString("RuleCategoryPolygon");
            }
        }
        
        public static string RuleCategoryPolyline {
            get {
                return GetResourceString("RuleCategoryPolyline");
            }
        }
        
        public static string RuleCategorySpatialRelationship {
            get {
                return GetResourceString("RuleCategorySpatialRelationship");
            }
        }
        
        public static string RuleCategoryZValue {
            get {
                return GetResourceString("RuleCategoryZValue");
            }
        }
        
        public static string SQLExpressionsMustBeAppliedErrorMessage {
            get {
                return GetResourceString("SQLExpressionsMustBeAppliedErrorMessage");
            }
        }
        
        public static string SearchGoalQueryBuilderAlternateName {
            get {
                return GetResourceString("SearchGoalQueryBuilderAlternateName");
            }
        }
        
        public static string SecondaryLayerLabel {
            get {
                return GetResourceString("SecondaryLayerLabel");
            }
        }
        
        public static string ShowErrorForMissingPointToolTip {
            get {
                return GetResourceString("ShowErrorForMissingPointToolTip");
            }
        }
        
        public static string UnnecessaryPolygonBoundariesErrorMessage {
            get {
                return GetResourceString("UnnecessaryPolygonBoundariesErrorMessage");
            }
        }
        
        public static string UseDigitizedDir {
            get {
                return GetResourceString("UseDigitizedDir");
            }
        }
        
        public static string ValencyRuleNameToolTip {
            get {
                return GetResourceString("ValencyRuleNameToolTip");
            }
        }
    }
}
