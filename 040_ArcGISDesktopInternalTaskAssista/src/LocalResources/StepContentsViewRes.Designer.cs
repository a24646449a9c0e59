namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    using System;
    
    internal class StepContentsViewRes {
        private static global::System.Resources.ResourceManager resourceMan;
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.StepContentsViewRes", typeof(StepContentsViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
                [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo c = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string text = ResourceManager.GetString(key, c);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                text = text.Replace(tokens[i], tokens[i + 1]);
            }
            var appName = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName;
            if (appName != "ArcGIS Pro")
            {
                try
                {
                    text = System.Text.RegularExpressions.Regex.Replace(text, @"\bArcGIS Pro\b", appName);
                }
                catch (Exception ex)
                {
                    // swallow any Regex exceptions
                }
            }
            return text;
        }
        
        public static string ActiveViewLabel {
            get {
                return GetResourceString("ActiveViewLabel");
            }
        }
        
        public static string ApplyToViewLabel {
            get {
                return GetResourceString("ApplyToViewLabel");
            }
        }
        
        public static string ApplyToViewTooltip {
            get {
                return GetResourceString("ApplyToViewTooltip");
            }
        }
        
        public static string CurrentViewButton {
            get {
                return GetResourceString("CurrentViewButton");
            }
        }
        
        public static string CurrentViewButtonTooltip {
            get {
                return GetResourceString("CurrentViewButtonTooltip");
            }
        }
        
        public static string EdgeSnappingTooltip {
            get {
                return GetResourceString("EdgeSnappingTooltip");
            }
        }
        
        public static string EditabilityDoNothingTooltip {
            get {
                return GetResourceString("EditabilityDoNothingTooltip");
            }
        }
        
        public static string EditabilityHelpTooltip {
            get {
                return GetResourceString("EditabilityHelpTooltip");
            }
        }
        
        public static string EditabilityOffTooltip {
            get {
                return GetResourceString("EditabilityOffTooltip");
            }
        }
        
        public static string EditabilityOnTooltip {
            get {
                return GetResourceString("EditabilityOnTooltip");
            }
        }
        
        public static string EditabilityTooltipHeader {
            get {
                return GetResourceString("EditabilityTooltipHeader");
            }
        }
        
        public static string ElementSnappingTooltip {
            get {
                return GetResourceString("ElementSnappingTooltip");
            }
        }
        
        public static string EndSnappingTooltip {
            get {
                return GetResourceString("EndSnappingTooltip");
            }
        }
        
        public static string GuideSnappingTooltip {
            get {
                return GetResourceString("GuideSnappingTooltip");
            }
        }
        
        public static string HasActiveLayoutView {
            get {
                return GetResourceString("HasActiveLayoutView");
            }
        }
        
        public static string HasInvalidActiveView {
            get {
                return GetResourceString("HasInvalidActiveView");
            }
        }
        
        public static string HighlightDoNothingTooltip {
            get {
                return GetResourceString("HighlightDoNothingTooltip");
            }
        }
        
        public static string HighlightHelpTooltip {
            get {
                return GetResourceString("HighlightHelpTooltip");
            }
        }
        
        public static string HighlightOffTooltip {
            get {
                return GetResourceString("HighlightOffTooltip");
            }
        }
        
        public static string HighlightOnTooltip {
            get {
                return GetResourceString("HighlightOnTooltip");
            }
        }
        
        public static string HighlightTooltipHeader {
            get {
                return GetResourceString("HighlightTooltipHeader");
            }
        }
        
        public static string Instructions1 {
            get {
                return GetResourceString("Instructions1");
            }
        }
        
        public static string Instructions2 {
            get {
                return GetResourceString("Instructions2");
            }
        }
        
        public static string InstructionsLabel {
            get {
                return GetResourceString("InstructionsLabel");
            }
        }
        
        public static string IntersectionSnappingTooltip {
            get {
                return GetResourceString("IntersectionSnappingTooltip");
            }
        }
        
        public static string LabellingDoNothingTooltip {
            get {
                return GetResourceString("LabellingDoNothingTooltip");
            }
        }
        
        public static string LabellingHelpTooltip {
            get {
                return GetResourceString("LabellingHelpTooltip");
            }
        }
        
        public static string LabellingOffTooltip {
            get {
                return GetResourceString("LabellingOffTooltip");
            }
        }
        
        public static string LabellingOnTooltip {
            get {
                return GetResourceString("LabellingOnTooltip");
            }
        }
        
        public static string LabellingTooltipHeader {
            get {
                return GetResourceString("LabellingTooltipHeader");
            }
        }
        
        public static string LayerInvalid {
            get {
                return GetResourceString("LayerInvalid");
            }
        }
        
        public static string LayerLabel {
            get {
                return GetResourceString("LayerLabel");
            }
        }
        
        public static string MidpointSnappingTooltip {
            get {
                return GetResourceString("MidpointSnappingTooltip");
            }
        }
        
        public static string PointSnappingTooltip {
            get {
                return GetResourceString("PointSnappingTooltip");
            }
        }
        
        public static string PreviousStepButton {
            get {
                return GetResourceString("PreviousStepButton");
            }
        }
        
        public static string PreviousStepButtonTooltip {
            get {
                return GetResourceString("PreviousStepButtonTooltip");
            }
        }
        
        public static string ResetButton {
            get {
                return GetResourceString("ResetButton");
            }
        }
        
        public static string ResetButtonTooltip {
            get {
                return GetResourceString("ResetButtonTooltip");
            }
        }
        
        public static string SelectabilityDoNothingTooltip {
            get {
                return GetResourceString("SelectabilityDoNothingTooltip");
            }
        }
        
        public static string SelectabilityHelpTooltip {
            get {
                return GetResourceString("SelectabilityHelpTooltip");
            }
        }
        
        public static string SelectabilityOffTooltip {
            get {
                return GetResourceString("SelectabilityOffTooltip");
            }
        }
        
        public static string SelectabilityOnTooltip {
            get {
                return GetResourceString("SelectabilityOnTooltip");
            }
        }
        
        public static string SelectableTooltipHeader {
            get {
                return GetResourceString("SelectableTooltipHeader");
            }
        }
        
        public static string SettingsLabel {
            get {
                return GetResourceString("SettingsLabel");
            }
        }
        
        public static string SnappabilityDoNothingTooltip {
            get {
                return GetResourceString("SnappabilityDoNothingTooltip");
            }
        }
        
        public static string SnappabilityHelpTooltip {
            get {
                return GetResourceString("SnappabilityHelpTooltip");
            }
        }
        
        public static string SnappabilityOffTooltip {
            get {
                return GetResourceString("SnappabilityOffTooltip");
            }
        }
        
        public static string SnappabilityOnTooltip {
            get {
                return GetResourceString("SnappabilityOnTooltip");
            }
        }
        
        public static string SnappabilityTooltipHeader {
            get {
                return GetResourceString("SnappabilityTooltipHeader");
            }
        }
        
        public static string SnappingOffLabel {
            get {
                return GetResourceString("SnappingOffLabel");
            }
        }
        
        public static string SnappingOnLabel {
            get {
                return GetResourceString("SnappingOnLabel");
            }
        }
        
        public static string TableInvalid {
            get {
                return GetResourceString("TableInvalid");
            }
        }
        
        public static string TableLabel {
            get {
                return GetResourceString("TableLabel");
            }
        }
        
        public static string TangentSnappingTooltip {
            get {
                return GetResourceString("TangentSnappingTooltip");
            }
        }
        
        public static string ToggleSnapping {
            get {
                return GetResourceString("ToggleSnapping");
            }
        }
        
        public static string VertexSnappingTooltip {
            get {
                return GetResourceString("VertexSnappingTooltip");
            }
        }
        
        public static string VisibilityDoNothingTooltip {
            get {
                return GetResourceString("VisibilityDoNothingTooltip");
            }
        }
        
        public static string VisibilityHelpTooltip {
            get {
                return GetResourceString("VisibilityHelpTooltip");
            }
        }
        
        public static string VisibilityOffTooltip {
            get {
                return GetResourceString("VisibilityOffTooltip");
            }
        }
        
        public static string VisibilityOnTooltip {
            get {
                return GetResourceString("VisibilityOnTooltip");
            }
        }
        
        public static string VisibleTooltipHeader {
            get {
                return GetResourceString("VisibleTooltipHeader");
            }
        }
        
        public static string ToggleGroundToGrid {
            get {
                return GetResourceString("ToggleGroundToGrid");
            }
        }
        
        public static string GroundToGridOnLabel {
            get {
                return GetResourceString("GroundToGridOnLabel");
            }
        }
        
        public static string GroundToGridOffLabel {
            get {
                return GetResourceString("GroundToGridOffLabel");
            }
        }
        
        public static string G2GDirectionOffsetCheckBoxToolTip {
            get {
                return GetResourceString("G2GDirectionOffsetCheckBoxToolTip");
            }
        }

        public static string G2GDirectionOffset {
            get {
                return GetResourceString("G2GDirectionOffset");
            }
        }
        
        public static string G2GConstantScaleFactorToolTip {
            get {
                return GetResourceString("G2GConstantScaleFactorToolTip");
            }
        }
        
        public static string G2GDistanceFactorCheckBoxToolTip {
            get {
                return GetResourceString("G2GDistanceFactorCheckBoxToolTip");
            }
        }

        public static string G2GDistanceFactor {
            get {
                return GetResourceString("G2GDistanceFactor");
            }
        }
    }

}
