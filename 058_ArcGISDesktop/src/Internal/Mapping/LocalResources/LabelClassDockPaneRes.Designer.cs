namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LabelClassDockPaneRes {

        private static global::System.Resources.ResourceManager resourceMan;
      
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.LabelClassDockPaneRes", typeof(LabelClassDockPaneRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
    
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, cultureInfo);

            for (int i = 0; i < tokens.Length; i += 2)
                val = val.Replace(tokens[i], tokens[i + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // Ignore
                    // Just leave the original string as is
                }
            }

            return val;
        }

        public static string AddButton {
            get {
				return GetResourceString("AddButton" );
            }
        }
        
        public static string AdvancedButton {
            get {
				return GetResourceString("AdvancedButton" );
            }
        }
        
        public static string ApplyButton {
            get {
				return GetResourceString("ApplyButton" );
            }
        }
        
        public static string CancelButton {
            get {
				return GetResourceString("CancelButton" );
            }
        }
        
        public static string ClassPaneHeader {
            get {
				return GetResourceString("ClassPaneHeader" );
            }
        }
        
        public static string ExpressionPageRemoveLineBreaks {
            get {
				return GetResourceString("ExpressionPageRemoveLineBreaks" );
            }
        }
        
        public static string ExpressionPageRemoveSpaces {
            get {
				return GetResourceString("ExpressionPageRemoveSpaces" );
            }
        }
        
        public static string ExpressionPaneHeader {
            get {
				return GetResourceString("ExpressionPaneHeader" );
            }
        }
        
        public static string LabelClassVisibility {
            get {
				return GetResourceString("LabelClassVisibility" );
            }
        }
        
        public static string LayerPrefix {
            get {
				return GetResourceString("LayerPrefix" );
            }
        }
        
        public static string MultipleLabelClassesSelectedMessage {
            get {
				return GetResourceString("MultipleLabelClassesSelectedMessage" );
            }
        }
        
        public static string MultipleValuesHeader {
            get {
				return GetResourceString("MultipleValuesHeader" );
            }
        }
        
        public static string NoLabelingPropertiesMessage {
            get {
				return GetResourceString("NoLabelingPropertiesMessage" );
            }
        }
        
        public static string NoLayerSelected {
            get {
				return GetResourceString("NoLayerSelected" );
            }
        }
        
        public static string NoLayerSelectedMessage {
            get {
				return GetResourceString("NoLayerSelectedMessage" );
            }
        }
        
        public static string PositionPaneHeader {
            get {
				return GetResourceString("PositionPaneHeader" );
            }
        }
        
        public static string PropertiesPaneHeader {
            get {
				return GetResourceString("PropertiesPaneHeader" );
            }
        }
        
        public static string RemoveButton {
            get {
				return GetResourceString("RemoveButton" );
            }
        }
        
        public static string RenameButton {
            get {
				return GetResourceString("RenameButton" );
            }
        }
        
        public static string SavePositionToStyleMenuItem {
            get {
				return GetResourceString("SavePositionToStyleMenuItem" );
            }
        }
        
        public static string SaveSymbolToStyleMenuItem {
            get {
				return GetResourceString("SaveSymbolToStyleMenuItem" );
            }
        }
        
        public static string SQLPaneHeader {
            get {
				return GetResourceString("SQLPaneHeader" );
            }
        }
        
        public static string TextSymbolPaneHeader {
            get {
				return GetResourceString("TextSymbolPaneHeader" );
            }
        }
        
        public static string ToggleEditModeButton {
            get {
				return GetResourceString("ToggleEditModeButton" );
            }
        }

        public static string CreateLabelClassButton
        {
            get
            {
                return GetResourceString("CreateLabelClassButton");
            }
        }

        public static string ImportLabelClassButton
        {
            get
            {
                return GetResourceString("ImportLabelClassButton");
            }
        }


        public static string RemoveLabelClassButton
        {
            get
            {
                return GetResourceString("RemoveLabelClassButton");
            }
        }

        public static string RenameLabelClassButton
        {
            get
            {
                return GetResourceString("RenameLabelClassButton");
            }
        }


        public static string SaveExpressionDialog
        {
            get
            {
                return GetResourceString("SaveExpressionDialog");
            }
        }

        public static string SaveExpressionMessage
        {
            get
            {
                return GetResourceString("SaveExpressionMessage");
            }
        }
        public static string SaveWhereClauseDialog
        {
            get
            {
                return GetResourceString("SaveWhereClauseDialog");
            }
        }

        public static string SaveWhereClauseMessage
        {
            get
            {
                return GetResourceString("SaveWhereClauseMessage");
            }
        }


        public static string ExpressionHelpTopicString
        {
            get
            {
                return GetResourceString("ExpressionHelpTopicString");
            }
        }

        public static string SQLQueryHelpTopicString
        {
            get
            {
                return GetResourceString("SQLQueryHelpTopicString");
            }
        }

        public static string ScalesHeader
        {
            get
            {
                return GetResourceString("ScalesHeader");
            }
        }

        public static string CreateLabelClassesFromSymbologyButton
        {
            get
            {
                return GetResourceString("CreateLabelClassesFromSymbologyButton");
            }
        }

        public static string CreateLabelClassesFromSymbologyDisabledTooltip
        {
            get
            {
                return GetResourceString("CreateLabelClassesFromSymbologyDisabledTooltip");
            }
        }

        public static string BurgerButtonTooltip
        {
            get
            {
                return GetResourceString("BurgerButtonTooltip");
            }
        }

        public static string ClassDropDown
        {
            get
            {
                return GetResourceString("ClassDropDown");
            }
        }

        public static string LabelClassHyphenFormat
        {
            get
            {
                return GetResourceString("LabelClassHyphenFormat");
            }
        }

        public static string LabelClassPaneTitle
        {
            get
            {
                return GetResourceString("LabelClassPaneTitle");
            }
        }

        public static string MultipleLayersHeader
        {
            get
            {
                return GetResourceString("MultipleLayersHeader");
            }
        }
        
        public static string Zoom2DFmt
        {
            get
            {
                return GetResourceString("Zoom2DFmt");
            }
        }

        public static string Zoom3DFmt
        {
            get
            {
                return GetResourceString("Zoom3DFmt");
            }
        }

        public static string MinScaleTipFmt
        {
            get
            {
                return GetResourceString("MinScaleTipFmt");
            }
        }
        public static string MinDistanceTipFmt
        {
            get
            {
                return GetResourceString("MinDistanceTipFmt");
            }
        }

        public static string MaxScaleTipFmt
        {
            get
            {
                return GetResourceString("MaxScaleTipFmt");
            }
        }

        public static string MaxDistanceTipFmt
        {
            get
            {
                return GetResourceString("MaxDistanceTipFmt");
            }
        }

        public static string AnnoNameLower
        {
            get
            {
                return GetResourceString("AnnoNameLower");
            }
        }

        public static string AnnoClassNameLower
        {
            get
            {
                return GetResourceString("AnnoClassNameLower");
            }
        }

        public static string LabelClassNameLower
        {
            get
            {
                return GetResourceString("LabelClassNameLower");
            }
        }
    }
}
