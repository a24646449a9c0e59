namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LabelEnumerationsRes {
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.LabelEnumerationsRes", typeof(LabelEnumerationsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var s = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                s = s.Replace(tokens[i], tokens[i + 1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != @"ArcGIS Pro") {
                try {
                    // refactor name
                    s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
            return s;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimize Labels.
        /// </summary>
        public static string ConnectionTypeMinimizeLabels {
            get {
                return GetResourceString("ConnectionTypeMinimizeLabels");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unambiguous.
        /// </summary>
        public static string ConnectionTypeUnambiguous {
            get {
                return GetResourceString("ConnectionTypeUnambiguous");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string ConstrainOffsetNoConstraint {
            get {
                return GetResourceString("ConstrainOffsetNoConstraint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The label should not be placed above the line..
        /// </summary>
        public static string ConstrainOffsetAboveLine {
            get {
                return GetResourceString("ConstrainOffsetAboveLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The label should not be placed below the line.
        /// </summary>
        public static string ConstrainOffsetBelowLine {
            get {
                return GetResourceString("ConstrainOffsetBelowLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The label should not be placed to the left of the line.
        /// </summary>
        public static string ConstrainOffsetLeftOfLine {
            get {
                return GetResourceString("ConstrainOffsetLeftOfLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The label should not be placed to the right of the line.
        /// </summary>
        public static string ConstrainOffsetRightOfLine {
            get {
                return GetResourceString("ConstrainOffsetRightOfLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uphill.
        /// </summary>
        public static string ContourAlignmentTypeUphill {
            get {
                return GetResourceString("ContourAlignmentTypeUphill");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With Page.
        /// </summary>
        public static string ContourAlignmentTypePage {
            get {
                return GetResourceString("ContourAlignmentTypePage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string ContourLadderTypeNone {
            get {
                return GetResourceString("ContourLadderTypeNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Straight.
        /// </summary>
        public static string ContourLadderTypeStraight {
            get {
                return GetResourceString("ContourLadderTypeStraight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Curved.
        /// </summary>
        public static string ContourLadderTypeCurved {
            get {
                return GetResourceString("ContourLadderTypeCurved");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point.
        /// </summary>
        public static string FeatureTypePoint {
            get {
                return GetResourceString("FeatureTypePoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        public static string FeatureTypeLine {
            get {
                return GetResourceString("FeatureTypeLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygon.
        /// </summary>
        public static string FeatureTypePolygon {
            get {
                return GetResourceString("FeatureTypePolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Straight.
        /// </summary>
        public static string GraticuleAlignmentTypeStraight {
            get {
                return GetResourceString("GraticuleAlignmentTypeStraight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Straight No Flip.
        /// </summary>
        public static string GraticuleAlignmentTypeStraightNoFlip {
            get {
                return GetResourceString("GraticuleAlignmentTypeStraightNoFlip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Curved.
        /// </summary>
        public static string GraticuleAlignmentTypeCurved {
            get {
                return GetResourceString("GraticuleAlignmentTypeCurved");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Curved No Flip.
        /// </summary>
        public static string GraticuleAlignmentTypeCurvedNoFlip {
            get {
                return GetResourceString("GraticuleAlignmentTypeCurvedNoFlip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose Best.
        /// </summary>
        public static string StackingAlignmentChooseBest {
            get {
                return GetResourceString("StackingAlignmentChooseBest");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Constrain Left or Right.
        /// </summary>
        public static string StackingAlignmentConstrainLeftOrRight {
            get {
                return GetResourceString("StackingAlignmentConstrainLeftOrRight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Constrain Left.
        /// </summary>
        public static string StackingAlignmentConstrainLeft {
            get {
                return GetResourceString("StackingAlignmentConstrainLeft");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Constrain Right.
        /// </summary>
        public static string StackingAlignmentConstrainRight {
            get {
                return GetResourceString("StackingAlignmentConstrainRight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Constrain Center.
        /// </summary>
        public static string StackingAlignmentConstrainCenter {
            get {
                return GetResourceString("StackingAlignmentConstrainCenter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string LineFeatureTypeGeneral {
            get {
                return GetResourceString("LineFeatureTypeGeneral");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Street.
        /// </summary>
        public static string LineFeatureTypeStreet {
            get {
                return GetResourceString("LineFeatureTypeStreet");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Streets with Address Range.
        /// </summary>
        public static string LineFeatureTypeStreetAddressRange {
            get {
                return GetResourceString("LineFeatureTypeStreetAddressRange");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contour.
        /// </summary>
        public static string LineFeatureTypeContour {
            get {
                return GetResourceString("LineFeatureTypeContour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to River.
        /// </summary>
        public static string LineFeatureTypeRiver {
            get {
                return GetResourceString("LineFeatureTypeRiver");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Centered, Horiz On Line.
        /// </summary>
        public static string LinePlacementMethodCenteredHorizontalOnLine {
            get {
                return GetResourceString("LinePlacementMethodCenteredHorizontalOnLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Centered, Straight On Line.
        /// </summary>
        public static string LinePlacementMethodCenteredStraightOnLine {
            get {
                return GetResourceString("LinePlacementMethodCenteredStraightOnLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Centered, Curved On Line.
        /// </summary>
        public static string LinePlacementMethodCenteredCurvedOnLine {
            get {
                return GetResourceString("LinePlacementMethodCenteredCurvedOnLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Centered, Perpendicular On Line.
        /// </summary>
        public static string LinePlacementMethodCenteredPerpendicularOnLine {
            get {
                return GetResourceString("LinePlacementMethodCenteredPerpendicularOnLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset, Horiz From Line.
        /// </summary>
        public static string LinePlacementMethodOffsetHorizontalFromLine {
            get {
                return GetResourceString("LinePlacementMethodOffsetHorizontalFromLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset, Straight From Line.
        /// </summary>
        public static string LinePlacementMethodOffsetStraightFromLine {
            get {
                return GetResourceString("LinePlacementMethodOffsetStraightFromLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset, Curved From Line.
        /// </summary>
        public static string LinePlacementMethodOffsetCurvedFromLine {
            get {
                return GetResourceString("LinePlacementMethodOffsetCurvedFromLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset, Perpendicular From Line.
        /// </summary>
        public static string LinePlacementMethodOffsetPerpendicularFromLine {
            get {
                return GetResourceString("LinePlacementMethodOffsetPerpendicularFromLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        public static string UnitMap {
            get {
                return GetResourceString("UnitMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Millimeters.
        /// </summary>
        public static string UnitMM {
            get {
                return GetResourceString("UnitMM");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inches.
        /// </summary>
        public static string UnitInch {
            get {
                return GetResourceString("UnitInch");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Points.
        /// </summary>
        public static string UnitPoint {
            get {
                return GetResourceString("UnitPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Percentage of Length/Perimeter.
        /// </summary>
        public static string UnitPercentage {
            get {
                return GetResourceString("UnitPercentage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label each feature having the Label class.
        /// </summary>
        public static string MultiPartOptionOneLabelPerFeature {
            get {
                return GetResourceString("MultiPartOptionOneLabelPerFeature");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label each disjoint part of a feature having the Label class.
        /// </summary>
        public static string MultiPartOptionOneLabelPerPart {
            get {
                return GetResourceString("MultiPartOptionOneLabelPerPart");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label each ring of a feature having the Label class.
        /// </summary>
        public static string MultiPartOptionOneLabelPerSegment {
            get {
                return GetResourceString("MultiPartOptionOneLabelPerSegment");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Best position along line.
        /// </summary>
        public static string OffsetAlongLineMethodBestPositionAlongLine {
            get {
                return GetResourceString("OffsetAlongLineMethodBestPositionAlongLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before start of line.
        /// </summary>
        public static string OffsetAlongLineMethodBeforeStartOfLine {
            get {
                return GetResourceString("OffsetAlongLineMethodBeforeStartOfLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Along line from start.
        /// </summary>
        public static string OffsetAlongLineMethodAlongLineFromStart {
            get {
                return GetResourceString("OffsetAlongLineMethodAlongLineFromStart");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Along line from end.
        /// </summary>
        public static string OffsetAlongLineMethodAlongLineFromEnd {
            get {
                return GetResourceString("OffsetAlongLineMethodAlongLineFromEnd");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After end of line.
        /// </summary>
        public static string OffsetAlongLineMethodAfterEndOfLine {
            get {
                return GetResourceString("OffsetAlongLineMethodAfterEndOfLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Center.
        /// </summary>
        public static string LabelAnchorPointCenterOfLabel {
            get {
                return GetResourceString("LabelAnchorPointCenterOfLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nearest Side.
        /// </summary>
        public static string LabelAnchorPointNearestSideOfLabel {
            get {
                return GetResourceString("LabelAnchorPointNearestSideOfLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Farthest Side.
        /// </summary>
        public static string LabelAnchorPointFarthestSideOfLabel {
            get {
                return GetResourceString("LabelAnchorPointFarthestSideOfLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Around Point.
        /// </summary>
        public static string StandardPointPlacementMethodAroundPoint {
            get {
                return GetResourceString("StandardPointPlacementMethodAroundPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Centered On Point.
        /// </summary>
        public static string PointPlacementMethodCenteredOnPoint {
            get {
                return GetResourceString("PointPlacementMethodCenteredOnPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to North Of Point.
        /// </summary>
        public static string PointPlacementMethodNorthOfPoint {
            get {
                return GetResourceString("PointPlacementMethodNorthOfPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Northeast Of Point.
        /// </summary>
        public static string PointPlacementMethodNorthEastOfPoint {
            get {
                return GetResourceString("PointPlacementMethodNorthEastOfPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to East Of Point.
        /// </summary>
        public static string PointPlacementMethodEastOfPoint {
            get {
                return GetResourceString("PointPlacementMethodEastOfPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Southeast Of Point.
        /// </summary>
        public static string PointPlacementMethodSouthEastOfPoint {
            get {
                return GetResourceString("PointPlacementMethodSouthEastOfPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to South Of Point.
        /// </summary>
        public static string PointPlacementMethodSouthOfPoint {
            get {
                return GetResourceString("PointPlacementMethodSouthOfPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Southwest Of Point.
        /// </summary>
        public static string PointPlacementMethodSouthWestOfPoint {
            get {
                return GetResourceString("PointPlacementMethodSouthWestOfPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to West Of Point.
        /// </summary>
        public static string PointPlacementMethodWestOfPoint {
            get {
                return GetResourceString("PointPlacementMethodWestOfPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Northwest Of Point.
        /// </summary>
        public static string PointPlacementMethodNorthWestOfPoint {
            get {
                return GetResourceString("PointPlacementMethodNorthWestOfPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string PolygonFeatureTypeGeneral {
            get {
                return GetResourceString("PolygonFeatureTypeGeneral");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Land Parcel.
        /// </summary>
        public static string PolygonFeatureTypeLandParcel {
            get {
                return GetResourceString("PolygonFeatureTypeLandParcel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to River.
        /// </summary>
        public static string PolygonFeatureTypeRiver {
            get {
                return GetResourceString("PolygonFeatureTypeRiver");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Boundary.
        /// </summary>
        public static string PolygonFeatureTypeBoundary {
            get {
                return GetResourceString("PolygonFeatureTypeBoundary");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horizontal In Polygon.
        /// </summary>
        public static string PolygonPlacementMethodHorizontalInPolygon {
            get {
                return GetResourceString("PolygonPlacementMethodHorizontalInPolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Straight In Polygon.
        /// </summary>
        public static string PolygonPlacementMethodStraightInPolygon {
            get {
                return GetResourceString("PolygonPlacementMethodStraightInPolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Curved In Polygon.
        /// </summary>
        public static string PolygonPlacementMethodCurvedInPolygon {
            get {
                return GetResourceString("PolygonPlacementMethodCurvedInPolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horizontal Around Polygon.
        /// </summary>
        public static string PolygonPlacementMethodHorizontalAroundPolygon {
            get {
                return GetResourceString("PolygonPlacementMethodHorizontalAroundPolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repeat Along Boundary.
        /// </summary>
        public static string PolygonPlacementMethodRepeatAlongBoundary {
            get {
                return GetResourceString("PolygonPlacementMethodRepeatAlongBoundary");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Curved Around Polygon.
        /// </summary>
        public static string PolygonPlacementMethodCurvedAroundPolygon {
            get {
                return GetResourceString("PolygonPlacementMethodCurvedAroundPolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geographic.
        /// </summary>
        public static string LabelRotationTypeGeographic {
            get {
                return GetResourceString("LabelRotationTypeGeographic");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arithmetic.
        /// </summary>
        public static string LabelRotationTypeArithmetic {
            get {
                return GetResourceString("LabelRotationTypeArithmetic");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Radians.
        /// </summary>
        public static string LabelRotationTypeRadians {
            get {
                return GetResourceString("LabelRotationTypeRadians");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arcade.
        /// </summary>
        public static string LabelRotationTypeAV3 {
            get {
                return GetResourceString("LabelRotationTypeAV3");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Straight.
        /// </summary>
        public static string RotationAlignmentTypeStraight {
            get {
                return GetResourceString("RotationAlignmentTypeStraight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horizontal.
        /// </summary>
        public static string RotationAlignmentTypeHorizontal {
            get {
                return GetResourceString("RotationAlignmentTypeHorizontal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perpendicular.
        /// </summary>
        public static string RotationAlignmentTypePerpendicular {
            get {
                return GetResourceString("RotationAlignmentTypePerpendicular");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string FeatureWeightNone {
            get {
                return GetResourceString("FeatureWeightNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low.
        /// </summary>
        public static string FeatureWeightLow {
            get {
                return GetResourceString("FeatureWeightLow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium.
        /// </summary>
        public static string FeatureWeightMedium {
            get {
                return GetResourceString("FeatureWeightMedium");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High.
        /// </summary>
        public static string FeatureWeightHigh {
            get {
                return GetResourceString("FeatureWeightHigh");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low.
        /// </summary>
        public static string LabelWeightLow {
            get {
                return GetResourceString("LabelWeightLow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium.
        /// </summary>
        public static string LabelWeightMedium {
            get {
                return GetResourceString("LabelWeightMedium");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High.
        /// </summary>
        public static string LabelWeightHigh {
            get {
                return GetResourceString("LabelWeightHigh");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label each name having the label class.
        /// </summary>
        public static string NumLabelsOptionOneLabelPerName {
            get {
                return GetResourceString("NumLabelsOptionOneLabelPerName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label each shape having the label class.
        /// </summary>
        public static string NumLabelsOptionOneLabelPerShape {
            get {
                return GetResourceString("NumLabelsOptionOneLabelPerShape");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label each part of a feature having the label class.
        /// </summary>
        public static string NumLabelsOptionOneLabelPerPart {
            get {
                return GetResourceString("NumLabelsOptionOneLabelPerPart");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On Top Of Point.
        /// </summary>
        public static string StandardPointPlacementMethodOnTopPoint {
            get {
                return GetResourceString("StandardPointPlacementMethodOnTopPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specific Angles.
        /// </summary>
        public static string StandardPointPlacementMethodSpecifiedAngles {
            get {
                return GetResourceString("StandardPointPlacementMethodSpecifiedAngles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotation Field.
        /// </summary>
        public static string StandardPointPlacementMethodRotationField {
            get {
                return GetResourceString("StandardPointPlacementMethodRotationField");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always Horizontal.
        /// </summary>
        public static string StandardPolygonPlacementMethodAlwaysHorizontal {
            get {
                return GetResourceString("StandardPolygonPlacementMethodAlwaysHorizontal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always Straight.
        /// </summary>
        public static string StandardPolygonPlacementMethodAlwaysStraight {
            get {
                return GetResourceString("StandardPolygonPlacementMethodAlwaysStraight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mixed Strategy.
        /// </summary>
        public static string StandardPolygonPlacementMethodMixedStrategy {
            get {
                return GetResourceString("StandardPolygonPlacementMethodMixedStrategy");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (None).
        /// </summary>
        public static string SpaceString {
            get {
                return GetResourceString("SpaceString");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The unit value for labels and annotation measured in page space. For symbol labels, this is relative to the symbol size..
        /// </summary>
        public static string UnitToolTipInch {
            get {
                return GetResourceString("UnitToolTipInch");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The unit value for labels and annotation set by the cartographer. For symbol labels, this is relative to the symbol size..
        /// </summary>
        public static string UnitToolTipMap {
            get {
                return GetResourceString("UnitToolTipMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A percentage of the total length of a feature. Use this setting when cartographic guidelines ask for portions of a feature that are not specific distances apart..
        /// </summary>
        public static string UnitToolTipPercentage {
            get {
                return GetResourceString("UnitToolTipPercentage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The unit value for labels and annotation measured in page space in real world distances instead of screen distances. For symbol labels, this is relative to the symbol size..
        /// </summary>
        public static string UnitToolTipPoint {
            get {
                return GetResourceString("UnitToolTipPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area.
        /// </summary>
        public static string PolygonFeatureSizeArea {
            get {
                return GetResourceString("PolygonFeatureSizeArea");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length / Perimeter.
        /// </summary>
        public static string PolygonFeatureSizeLength {
            get {
                return GetResourceString("PolygonFeatureSizeLength");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If a marker point can be placed, the label will be centered on that point. For polygon features, the goal is to find a point most inside the polygon..
        /// </summary>
        public static string AnchorPointToolTipErodedCenter {
            get {
                return GetResourceString("AnchorPointToolTipErodedCenter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If a marker point cannot be placed, multipart features that cannot show multiple labels for each feature part will use this method to place the label..
        /// </summary>
        public static string AnchorPointToolTipGeometricCenter {
            get {
                return GetResourceString("AnchorPointToolTipGeometricCenter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If a marker point cannot be placed, the label will be placed around the perimeter of the feature..
        /// </summary>
        public static string AnchorPointToolTipPerimeter {
            get {
                return GetResourceString("AnchorPointToolTipPerimeter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If a marker point cannot be placed, multipart features that cannot show multiple labels for each feature part will use this method to place the label..
        /// </summary>
        public static string AnchorPointToolTipUnclippedGeometricCenter {
            get {
                return GetResourceString("AnchorPointToolTipUnclippedGeometricCenter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Center (Eroded).
        /// </summary>
        public static string AnchorPointTypeErodedCenter {
            get {
                return GetResourceString("AnchorPointTypeErodedCenter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Center (Geometric).
        /// </summary>
        public static string AnchorPointTypeGeometricCenter {
            get {
                return GetResourceString("AnchorPointTypeGeometricCenter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perimeter.
        /// </summary>
        public static string AnchorPointTypePerimeter {
            get {
                return GetResourceString("AnchorPointTypePerimeter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Center (Geometric, Extended).
        /// </summary>
        public static string AnchorPointTypeUnclippedGeometricCenter {
            get {
                return GetResourceString("AnchorPointTypeUnclippedGeometricCenter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        public static string StandardLineOrientationLine {
            get {
                return GetResourceString("StandardLineOrientationLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page.
        /// </summary>
        public static string StandardLineOrientationPage {
            get {
                return GetResourceString("StandardLineOrientationPage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At Best.
        /// </summary>
        public static string LineLocationAtBest {
            get {
                return GetResourceString("LineLocationAtBest");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At End.
        /// </summary>
        public static string LineLocationAtEnd {
            get {
                return GetResourceString("LineLocationAtEnd");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At Start.
        /// </summary>
        public static string LineLocationAtStart {
            get {
                return GetResourceString("LineLocationAtStart");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Around Point.
        /// </summary>
        public static string PointPlacementMethodAroundPoint {
            get {
                return GetResourceString("PointPlacementMethodAroundPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exact Symbol Outline.
        /// </summary>
        public static string MeasureOffsetFromExactSymbolOutline {
            get {
                return GetResourceString("MeasureOffsetFromExactSymbolOutline");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Geometry.
        /// </summary>
        public static string MeasureOffsetFromFeatureGeometry {
            get {
                return GetResourceString("MeasureOffsetFromFeatureGeometry");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simplified Symbol.
        /// </summary>
        public static string MeasureOffsetFromSimplifiedSymbol {
            get {
                return GetResourceString("MeasureOffsetFromSimplifiedSymbol");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label.
        /// </summary>
        public static string PointOffsetMeasureTypeLabel {
            get {
                return GetResourceString("PointOffsetMeasureTypeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abbreviate.
        /// </summary>
        public static string MaplexAbbreviationOptionAbbreviate {
            get {
                return GetResourceString("MaplexAbbreviationOptionAbbreviate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string MaplexAbbreviationOptionAll {
            get {
                return GetResourceString("MaplexAbbreviationOptionAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string MaplexAbbreviationOptionNone {
            get {
                return GetResourceString("MaplexAbbreviationOptionNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Truncate.
        /// </summary>
        public static string MaplexAbbreviationOptionTruncate {
            get {
                return GetResourceString("MaplexAbbreviationOptionTruncate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string RemoveDuplicatesAll {
            get {
                return GetResourceString("RemoveDuplicatesAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within Distance.
        /// </summary>
        public static string RemoveDuplicatesFixed {
            get {
                return GetResourceString("RemoveDuplicatesFixed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string RemoveDuplicatesNone {
            get {
                return GetResourceString("RemoveDuplicatesNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string SpreadCharactersAll {
            get {
                return GetResourceString("SpreadCharactersAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed Spacing.
        /// </summary>
        public static string SpreadCharactersFixed {
            get {
                return GetResourceString("SpreadCharactersFixed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string SpreadCharactersNone {
            get {
                return GetResourceString("SpreadCharactersNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string SpreadWordsAll {
            get {
                return GetResourceString("SpreadWordsAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed Spacing.
        /// </summary>
        public static string SpreadWordsFixed {
            get {
                return GetResourceString("SpreadWordsFixed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string SpreadWordsNone {
            get {
                return GetResourceString("SpreadWordsNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downhill.
        /// </summary>
        public static string ContourAlignmentTypeDownhill {
            get {
                return GetResourceString("ContourAlignmentTypeDownhill");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t Remove.
        /// </summary>
        public static string RemoveAmbiguousTypeDontRemove {
            get {
                return GetResourceString("RemoveAmbiguousTypeDontRemove");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove All.
        /// </summary>
        public static string RemoveAmbiguousTypeRemoveAll {
            get {
                return GetResourceString("RemoveAmbiguousTypeRemoveAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within Label Class.
        /// </summary>
        public static string RemoveAmbiguousTypeWithinLabelClass {
            get {
                return GetResourceString("RemoveAmbiguousTypeWithinLabelClass");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From Geometry.
        /// </summary>
        public static string CenterLabelAnchorGeometry {
            get {
                return GetResourceString("CenterLabelAnchorGeometry");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From Symbol.
        /// </summary>
        public static string CenterLabelAnchorSymbol {
            get {
                return GetResourceString("CenterLabelAnchorSymbol");
            }
        }
    }
}
