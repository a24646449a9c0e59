namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TextExpressionBuilderRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.TextExpressionBuilderRes", typeof(TextExpressionBuilderRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var cultureInfo = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var str = ResourceManager.GetString(key, cultureInfo);
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return str;
        }
        
        public static string AdvancedButton => GetResourceString("AdvancedButton");
        
        public static string AdvancedLabel => GetResourceString("AdvancedLabel");
        
        public static string AllFilesDescription => GetResourceString("AllFilesDescription");
        
        public static string AppendButton => GetResourceString("AppendButton");
        
        public static string CalculatorExamples => GetResourceString("CalculatorExamples");
        
        public static string CancelButton => GetResourceString("CancelButton");
        
        public static string ErrorMessage => GetResourceString("ErrorMessage");
        
        public static string ExpressionFileDescription => GetResourceString("ExpressionFileDescription");
        
        public static string ExpressionGroupBox => GetResourceString("ExpressionGroupBox");
        
        public static string FieldsGroupBox => GetResourceString("FieldsGroupBox");
        
        public static string FieldTypeAll => GetResourceString("FieldTypeAll");
        
        public static string FieldTypeBoolean => GetResourceString("FieldTypeBoolean");
        
        public static string FieldTypeCurrency => GetResourceString("FieldTypeCurrency");
        
        public static string FieldTypeDate => GetResourceString("FieldTypeDate");
        
        public static string FieldTypeNumeric => GetResourceString("FieldTypeNumeric");
        
        public static string FieldTypeText => GetResourceString("FieldTypeText");
        
        public static string InitialExpressionFileName => GetResourceString("InitialExpressionFileName");
        
        public static string InsertButton => GetResourceString("InsertButton");
        
        public static string LoadCaption => GetResourceString("LoadCaption");
        
        public static string LoadFileFailed => GetResourceString("LoadFileFailed");
        
        public static string MoreButton => GetResourceString("MoreButton");
        
        public static string ParserJavaScript => GetResourceString("ParserJavaScript");
        
        public static string ExpressionLanguageLabel => GetResourceString("ExpressionLanguageLabel");

        public static string ParserPython => GetResourceString("ParserPython");
        
        public static string ParserVBScript => GetResourceString("ParserVBScript");
        
        public static string ExportCaption => GetResourceString("ExportCaption");
        
        public static string SaveFileFailed => GetResourceString("SaveFileFailed");
        
        public static string ShowFieldAliases => GetResourceString("ShowFieldAliases");
        
        public static string ShowFieldNames => GetResourceString("ShowFieldNames");
        
        public static string InsertValuesDefault => GetResourceString("InsertValuesDefault");
        
        public static string InsertValuesHint => GetResourceString("InsertValuesHint");
        
        public static string SortTypeAscending => GetResourceString("SortTypeAscending");
        
        public static string SortTypeDescending => GetResourceString("SortTypeDescending");
        
        public static string SortTypeOriginal => GetResourceString("SortTypeOriginal");
        
        public static string TextFunctionsGroupBox => GetResourceString("TextFunctionsGroupBox");
        
        public static string ExpressionInvalidMessage => GetResourceString("ExpressionInvalidMessage");
        
        public static string ExpressionValidMessage => GetResourceString("ExpressionValidMessage");
        
        public static string UseCodedValueLabel => GetResourceString("UseCodedValueLabel");
        
        public static string AddValueCaption => GetResourceString("AddValueCaption");
        
        public static string ResetCaption => GetResourceString("ResetCaption");
        
        public static string VerifyCaption => GetResourceString("VerifyCaption");
        
        public static string AccumulateValue => GetResourceString("AccumulateValue");
        
        public static string AccumulateValueDescription => GetResourceString("AccumulateValueDescription");
        
        public static string ConcatenateFields => GetResourceString("ConcatenateFields");
        
        public static string ConcatenateFieldsDescription => GetResourceString("ConcatenateFieldsDescription");
        
        public static string InsertFunction => GetResourceString("InsertFunction");
        
        public static string InsertSnippet => GetResourceString("InsertSnippet");
        
        public static string MaximumValue => GetResourceString("MaximumValue");
        
        public static string MaximumValueDescription => GetResourceString("MaximumValueDescription");
        
        public static string MinimumValue => GetResourceString("MinimumValue");
        
        public static string MinimumValueDescription => GetResourceString("MinimumValueDescription");
        
        public static string PercentChange => GetResourceString("PercentChange");
        
        public static string PercentChangeDescription => GetResourceString("PercentChangeDescription");
        
        public static string Reclassify => GetResourceString("Reclassify");
        
        public static string ReclassifyDescription => GetResourceString("ReclassifyDescription");
        
        public static string SequentialNumber => GetResourceString("SequentialNumber");
        
        public static string SequentialNumberDescription => GetResourceString("SequentialNumberDescription");
        
        public static string ConvertSpatialUnits => GetResourceString("ConvertSpatialUnits");
        
        public static string ConvertSpatialUnitsDescription1 => GetResourceString("ConvertSpatialUnitsDescription1");
        
        public static string ConvertSpatialUnitsDescription2 => GetResourceString("ConvertSpatialUnitsDescription2");
        
        public static string SnippetStatements => GetResourceString("SnippetStatements");

        public static string HelpersGroupBox => GetResourceString("HelpersGroupBox");

        public static string FieldCalculatorTitle => GetResourceString("FieldCalculatorTitle");

        public static string FieldTypeShape => GetResourceString("FieldTypeShape");
        
        public static string OKButton => GetResourceString("OKButton");
        
        public static string FieldsFilterButton => GetResourceString("FieldsFilterButton");
        
        public static string HelpersFilterButton => GetResourceString("HelpersFilterButton");
        
        public static string CreateAdvancedCaption => GetResourceString("CreateAdvancedCaption");
        
        public static string ClearCaption => GetResourceString("ClearCaption");
        
        public static string CodeBlock => GetResourceString("CodeBlock");
        
        public static string NoFunctionFound => GetResourceString("NoFunctionFound");

        public static string ParserArcade => GetResourceString("ParserArcade");
        
        public static string UseCodedValueArcade => GetResourceString("UseCodedValueArcade");
        
        public static string ArcadeDefaultName => GetResourceString("ArcadeDefaultName");
        
        public static string ArcadeNameEmptyError => GetResourceString("ArcadeNameEmptyError");
        
        public static string ArcadeNameHeader => GetResourceString("ArcadeNameHeader");
        
        public static string ArcadeTitleEmptyError => GetResourceString("ArcadeTitleEmptyError");
        
        public static string ParserSQL => GetResourceString("ParserSQL");
        
        public static string InsertFeatureSetByID => GetResourceString("InsertFeatureSetByID");
        
        public static string InsertFeatureSetByName => GetResourceString("InsertFeatureSetByName");
        
        public static string InsertFeatureSetFunction => GetResourceString("InsertFeatureSetFunction");
        
        public static string InsertGeometryFunction => GetResourceString("InsertGeometryFunction");
        
        public static string InsertAttachmentFunction => GetResourceString("InsertAttachmentFunction");
        
        public static string LoadingMessage => GetResourceString("LoadingMessage");
        
        public static string InsertPortalFunction => GetResourceString("InsertPortalFunction");
        
        public static string ConsoleDropDown => GetResourceString("ConsoleDropDown");
        
        public static string ConsoleLink => GetResourceString("ConsoleLink");
        public static string ConsoleTitle => GetResourceString("ConsoleTitle");
        public static string ConsoleCloseButton => GetResourceString("ConsoleCloseButton");
        
        public static string ArcadeCustomExpression => GetResourceString("ArcadeCustomExpression");
        
        public static string UncheckAdvancedWarningMessage => GetResourceString("UncheckAdvancedWarningMessage");
        
        public static string UncheckAdvancedWarningTitle => GetResourceString("UncheckAdvancedWarningTitle");
        
        public static string InsertTrackFunction => GetResourceString("InsertTrackFunction");
        
        public static string ModelBuilderVariableGroupBox => GetResourceString("ModelBuilderVariableGroupBox");
        
        public static string InsertFeatureSetByRelationshipClass => GetResourceString("InsertFeatureSetByRelationshipClass");
        
        public static string InsertFeatureSetByRelationshipName => GetResourceString("InsertFeatureSetByRelationshipName");
        
        public static string InsertValuesHeaderDomain => GetResourceString("InsertValuesHeaderDomain");
        
        public static string InsertValuesHeaderTable => GetResourceString("InsertValuesHeaderTable");
        
        public static string NoReturnFound => GetResourceString("NoReturnFound");
        
        public static string LoadRecentExpressionFailed => GetResourceString("LoadRecentExpressionFailed");
        
        public static string RecentExpression_ToolTip_Expression => GetResourceString("RecentExpression_ToolTip_Expression");
        
        public static string RecentExpression_ToolTip_CodeBlock => GetResourceString("RecentExpression_ToolTip_CodeBlock");
        
        public static string RecentExpression_Recent => GetResourceString("RecentExpression_Recent");
        
        public static string RecentExpression_ToolTip_Recent => GetResourceString("RecentExpression_ToolTip_Recent");
        
        public static string RecentExpressionsTitle => GetResourceString("RecentExpressionsTitle");
        
        public static string RecentExpression_ToolTip_ClearItem => GetResourceString("RecentExpression_ToolTip_ClearItem");
        
        public static string RecentExpression_ClearRecent => GetResourceString("RecentExpression_ClearRecent");
        
        public static string RecentExpression_ToolTip_ClearRecent => GetResourceString("RecentExpression_ToolTip_ClearRecent");
        
        public static string RecentExpression_ClearAllRecentExpressionsTitle => GetResourceString("RecentExpression_ClearAllRecentExpressionsTitle");
        
        public static string RecentExpression_ClearAllRecentExpressionsMessage => GetResourceString("RecentExpression_ClearAllRecentExpressionsMessage");
        
        public static string RecentExpressionsTitle_Arcade => GetResourceString("RecentExpressionsTitle_Arcade");
        
        public static string RecentExpressionsTitle_Python => GetResourceString("RecentExpressionsTitle_Python");
        
        public static string RecentExpressionsTitle_VB => GetResourceString("RecentExpressionsTitle_VB");
        
        public static string RecentExpressionsTitle_SQL => GetResourceString("RecentExpressionsTitle_SQL");
        
        public static string RecentExpression_NoRecent => GetResourceString("RecentExpression_NoRecent");
        
        public static string FieldSourceSuffix => GetResourceString("FieldSourceSuffix");
        
        public static string FieldTargetSuffix => GetResourceString("FieldTargetSuffix");
        
        public static string ParserVBScriptWarningMsg => GetResourceString("ParserVBScriptWarningMsg");
        
        public static string ParserVBScriptWarningTitle => GetResourceString("ParserVBScriptWarningTitle");
    }
}
