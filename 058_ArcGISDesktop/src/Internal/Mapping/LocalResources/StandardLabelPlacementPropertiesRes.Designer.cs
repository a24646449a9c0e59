namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal class StandardLabelPlacementPropertiesRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.StandardLabelPlacementPropertiesRes", typeof(StandardLabelPlacementPropertiesRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo cul = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, cul);
            for (int index = 0; index < tokens.Length; index += 2)
                resourceString = resourceString.Replace(tokens[index], tokens[index + 1]);

            // Change all occurrences of "ArcGIS Pro" to application name, e.g. "CybeRix"
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
            return resourceString;
        }


        public static string DuplicateLabelsCombo { get { return GetResourceString("DuplicateLabelsCombo"); } }



        public static string FeatureWeightLabel { get { return GetResourceString("FeatureWeightLabel"); } }



        public static string LabelBufferLabel { get { return GetResourceString("LabelBufferLabel"); } }



        public static string LabelWeightLabel { get { return GetResourceString("LabelWeightLabel"); } }



        public static string PlaceInsidePolygonLabel { get { return GetResourceString("PlaceInsidePolygonLabel"); } }



        public static string PlaceOverlappingLabel { get { return GetResourceString("PlaceOverlappingLabel"); } }


        public static string LocationAlongLineLabel { get { return GetResourceString("LocationAlongLineLabel"); } }


        public static string LinePrioritiesAboveLabel { get { return GetResourceString("LinePrioritiesAboveLabel"); } }


        public static string LinePrioritiesAfterLabel { get { return GetResourceString("LinePrioritiesAfterLabel"); } }


        public static string LinePrioritiesAtLabel { get { return GetResourceString("LinePrioritiesAtLabel"); } }


        public static string LinePrioritiesBeforeLabel { get { return GetResourceString("LinePrioritiesBeforeLabel"); } }


        public static string LinePrioritiesBelowLabel { get { return GetResourceString("LinePrioritiesBelowLabel"); } }


        public static string LinePrioritiesOnLineLabel { get { return GetResourceString("LinePrioritiesOnLineLabel"); } }


        public static string BeforeAfterDistanceLabel { get { return GetResourceString("BeforeAfterDistanceLabel"); } }

        public static string MapUnitsLabel { get { return GetResourceString("MapUnitsLabel"); } }

        public static string OffsetLabel { get { return GetResourceString("OffsetLabel"); } }

        public static string PositionAboveCheckBox { get { return GetResourceString("PositionAboveCheckBox"); } }

        public static string PositionBelowCheckBox { get { return GetResourceString("PositionBelowCheckBox"); } }

        public static string PositionCurvedLabel { get { return GetResourceString("PositionCurvedLabel"); } }

        public static string PositionHorizontalLabel { get { return GetResourceString("PositionHorizontalLabel"); } }

        public static string PositionLeftCheckBox { get { return GetResourceString("PositionLeftCheckBox"); } }

        public static string PositionOnLineCheckBox { get { return GetResourceString("PositionOnLineCheckBox"); } }

        public static string PositionParallelLabel { get { return GetResourceString("PositionParallelLabel"); } }

        public static string PositionPerpendicularLabel { get { return GetResourceString("PositionPerpendicularLabel"); } }

        public static string PositionRightCheckBox { get { return GetResourceString("PositionRightCheckBox"); } }

        public static string NoFurtherOptionsLabel { get { return GetResourceString("NoFurtherOptionsLabel"); } }

        public static string AddButton { get { return GetResourceString("AddButton"); } }

        public static string PlaceLabelPerpendicularToAngleCheckBox { get { return GetResourceString("PlaceLabelPerpendicularToAngleCheckBox"); } }

        public static string RemoveButton { get { return GetResourceString("RemoveButton"); } }

        public static string AlignmentTypeLabel { get { return GetResourceString("AlignmentTypeLabel"); } }

        public static string RotationTypeLabel { get { return GetResourceString("RotationTypeLabel"); } }

        public static string OrientationSystemLabel { get { return GetResourceString("OrientationSystemLabel"); } }

        public static string PolygonPlacementMethodLabel { get { return GetResourceString("PolygonPlacementMethodLabel"); } }

        public static string PositionLabel { get { return GetResourceString("PositionLabel"); } }

        public static string PositionOrientationLabel { get { return GetResourceString("PositionOrientationLabel"); } }

        public static string PlaceLabelLabel { get { return GetResourceString("PlaceLabelLabel"); } }

        public static string PolygonAlwaysHorizontalRadioButton { get { return GetResourceString("PolygonAlwaysHorizontalRadioButton"); } }

        public static string PolygonAlwaysStraightRadioButton { get { return GetResourceString("PolygonAlwaysStraightRadioButton"); } }

        public static string PolygonTryHorizontalThenStraightRadioButton { get { return GetResourceString("PolygonTryHorizontalThenStraightRadioButton"); } }

        public static string AngleFieldLabel { get { return GetResourceString("AngleFieldLabel"); } }

        public static string AnglesLabel { get { return GetResourceString("AnglesLabel"); } }

        public static string PriorityHintLabel { get { return GetResourceString("PriorityHintLabel"); } }

        public static string PriorityLabel { get { return GetResourceString("PriorityLabel"); } }

        public static string AlignToLabel { get { return GetResourceString("AlignToLabel"); } }

        public static string LinePositionHintLabel { get { return GetResourceString("LinePositionHintLabel"); } }

        public static string ErrorPositionInvalid { get { return GetResourceString("ErrorPositionInvalid"); } }

        public static string ErrorPrioritiesEmpty { get { return GetResourceString("ErrorPrioritiesEmpty"); } }

        public static string ErrorPriorityLessThanZero { get { return GetResourceString("ErrorPriorityLessThanZero"); } }

        public static string None { get { return GetResourceString("None"); } }

        public static string ErrorPriorityGreaterThanThree { get { return GetResourceString("ErrorPriorityGreaterThanThree"); } }

        public static string TabHeaderConflict { get { return GetResourceString("TabHeaderConflict"); } }

        public static string TabHeaderPosition { get { return GetResourceString("TabHeaderPosition"); } }
    }
}
