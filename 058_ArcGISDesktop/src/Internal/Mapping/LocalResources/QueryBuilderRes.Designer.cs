namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    using ArcGIS.Desktop.Internal.Framework;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class QueryBuilderRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.QueryBuilderRes", typeof(QueryBuilderRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            var ret = ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);
            for (int i = 0; i < tokens.Length; i += 2) ret = ret.Replace(tokens[i], tokens[i + 1]);
            if (FrameworkApplication.AppName != @"ArcGIS Pro")
            {
                try { ret = System.Text.RegularExpressions.Regex.Replace(ret, @"\bArcGIS Pro\b", FrameworkApplication.AppName); }
                catch { }
            }
            return ret;
        }

        public static string AddClause {
            get {
                return GetResourceString("AddClause");
            }
        }
        
        public static string AdvanceMode {
            get {
                return GetResourceString("AdvanceMode");
            }
        }
        
        public static string ApplyClause {
            get {
                return GetResourceString("ApplyClause");
            }
        }
        
        public static string CancelClauseEdit {
            get {
                return GetResourceString("CancelClauseEdit" );
            }
        }
        
        public static string ClearExpression {
            get {
                return GetResourceString("ClearExpression");
            }
        }
        
        public static string ClearExpressionTip {
            get {
                return GetResourceString("ClearExpressionTip");
            }
        }
        
        public static string ComplexClauseMessage {
            get {
                return GetResourceString("ComplexClauseMessage");
            }
        }
        
        public static string ComplexClauseMessageForError {
            get {
                return GetResourceString("ComplexClauseMessageForError");
            }
        }
        
        public static string Edit {
            get {
                return GetResourceString("Edit" );
            }
        }
        
        public static string esriSQL_BETWEEN {
            get {
                return GetResourceString("esriSQL_BETWEEN");
            }
        }
        
        public static string esriSQL_EQ {
            get {
                return GetResourceString("esriSQL_EQ");
            }
        }
        
        public static string esriSQL_EXISTS {
            get {
                return GetResourceString("esriSQL_EXISTS");
            }
        }
        
        public static string esriSQL_GE {
            get {
                return GetResourceString("esriSQL_GE" );
            }
        }
        
        public static string esriSQL_GE_DATE {
            get {
                return GetResourceString("esriSQL_GE_DATE");
            }
        }
        
        public static string esriSQL_GT {
            get {
                return GetResourceString("esriSQL_GT" );
            }
        }
        
        public static string esriSQL_GT_AVG {
            get {
                return GetResourceString("esriSQL_GT_AVG");
            }
        }
        
        public static string esriSQL_GT_DATE {
            get {
                return GetResourceString("esriSQL_GT_DATE" );
            }
        }
        
        public static string esriSQL_IN {
            get {
                return GetResourceString("esriSQL_IN");
            }
        }
        
        public static string esriSQL_IN_TOP_10 {
            get {
                return GetResourceString("esriSQL_IN_TOP_10" );
            }
        }
        
        public static string esriSQL_IN_TOP_10_PCT {
            get {
                return GetResourceString("esriSQL_IN_TOP_10_PCT" );
            }
        }
        
        public static string esriSQL_IS_NOT_NULL {
            get {
                return GetResourceString("esriSQL_IS_NOT_NULL" );
            }
        }
        
        public static string esriSQL_IS_NULL {
            get {
                return GetResourceString("esriSQL_IS_NULL");
            }
        }
        
        public static string esriSQL_LE {
            get {
                return GetResourceString("esriSQL_LE" );
            }
        }
        
        public static string esriSQL_LE_DATE {
            get {
                return GetResourceString("esriSQL_LE_DATE");
            }
        }
        
        public static string esriSQL_LIKE {
            get {
                return GetResourceString("esriSQL_LIKE");
            }
        }
        
        public static string esriSQL_LIKE_BEGINS {
            get {
                return GetResourceString("esriSQL_LIKE_BEGINS");
            }
        }
        
        public static string esriSQL_LIKE_ENDS {
            get {
                return GetResourceString("esriSQL_LIKE_ENDS");
            }
        }
        
        public static string esriSQL_LT {
            get {
                return GetResourceString("esriSQL_LT" );
            }
        }
        
        public static string esriSQL_LT_AVG {
            get {
                return GetResourceString("esriSQL_LT_AVG");
            }
        }
        
        public static string esriSQL_LT_DATE {
            get {
                return GetResourceString("esriSQL_LT_DATE" );
            }
        }
        
        public static string esriSQL_NOT_BETWEEN {
            get {
                return GetResourceString("esriSQL_NOT_BETWEEN" );
            }
        }
        
        public static string esriSQL_NOT_EQ {
            get {
                return GetResourceString("esriSQL_NOT_EQ" );
            }
        }
        
        public static string esriSQL_NOT_EXISTS {
            get {
                return GetResourceString("esriSQL_NOT_EXISTS" );
            }
        }
        
        public static string esriSQL_NOT_IN {
            get {
                return GetResourceString("esriSQL_NOT_IN");
            }
        }
        
        public static string esriSQL_NOT_LIKE {
            get {
                return GetResourceString("esriSQL_NOT_LIKE");
            }
        }
        
        public static string esriSQL_NOT_SIMILAR_TO {
            get {
                return GetResourceString("esriSQL_NOT_SIMILAR_TO" );
            }
        }
        
        public static string esriSQL_SIMILAR_TO {
            get {
                return GetResourceString("esriSQL_SIMILAR_TO");
            }
        }
        
        public static string ExpressionFileAllFilesDescription {
            get {
                return GetResourceString("ExpressionFileAllFilesDescription");
            }
        }
        
        public static string ExpressionFileDescription {
            get {
                return GetResourceString("ExpressionFileDescription");
            }
        }
        
        public static string ExpressionParseError {
            get {
                return GetResourceString("ExpressionParseError");
            }
        }
        
        public static string GroupClause {
            get {
                return GetResourceString("GroupClause");
            }
        }
        
        public static string GroupClauseTip {
            get {
                return GetResourceString("GroupClauseTip");
            }
        }
        
        public static string InitialExpressionFileName {
            get {
                return GetResourceString("InitialExpressionFileName" );
            }
        }
        
        public static string InternalInitializationError {
            get {
                return GetResourceString("InternalInitializationError");
            }
        }
        
        public static string InternalParseExpressionError {
            get {
                return GetResourceString("InternalParseExpressionError");
            }
        }
        
        public static string InternalUniqueValueLoadError {
            get {
                return GetResourceString("InternalUniqueValueLoadError" );
            }
        }
        
        public static string InternalValidateExpressionError {
            get {
                return GetResourceString("InternalValidateExpressionError" );
            }
        }
        
        public static string LoadExpression {
            get {
                return GetResourceString("LoadExpression");
            }
        }
        
        public static string LoadExpressionTip {
            get {
                return GetResourceString("LoadExpressionTip");
            }
        }
        
        public static string ModeButtonAdvancedTip {
            get {
                return GetResourceString("ModeButtonAdvancedTip");
            }
        }
        
        public static string ModeButtonNormalTip {
            get {
                return GetResourceString("ModeButtonNormalTip");
            }
        }
        
        public static string OpenCaption {
            get {
                return GetResourceString("OpenCaption");
            }
        }
        
        public static string OpenExpressionError {
            get {
                return GetResourceString("OpenExpressionError" );
            }
        }
        
        public static string QueryBuilderAddClauseTip {
            get {
                return GetResourceString("QueryBuilderAddClauseTip");
            }
        }
        
        public static string QueryBuilderDeleteClauseTip {
            get {
                return GetResourceString("QueryBuilderDeleteClauseTip");
            }
        }
        
        public static string QueryBuilderStartEditingClauseTip {
            get {
                return GetResourceString("QueryBuilderStartEditingClauseTip");
            }
        }
        
        public static string QueryBuilderValuesLoading {
            get {
                return GetResourceString("QueryBuilderValuesLoading");
            }
        }
        
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }
        
        public static string SaveCaption {
            get {
                return GetResourceString("SaveCaption");
            }
        }
        
        public static string SaveExpression {
            get {
                return GetResourceString("SaveExpression");
            }
        }
        
        public static string SaveExpressionError {
            get {
                return GetResourceString("SaveExpressionError" );
            }
        }
        
        public static string SaveExpressionTip {
            get {
                return GetResourceString("SaveExpressionTip");
            }
        }
        
        public static string UnGroupClause {
            get {
                return GetResourceString("UnGroupClause");
            }
        }
        
        public static string UnGroupClauseTip {
            get {
                return GetResourceString("UnGroupClauseTip");
            }
        }
        
        public static string ParseDateTimeError {
            get {
                return GetResourceString("ParseDateTimeError" );
            }
        }
        
        public static string esriSQL_IN_TOP_10_DATE {
            get {
                return GetResourceString("esriSQL_IN_TOP_10_DATE" );
            }
        }
        
        public static string IsInvalidSource {
            get {
                return GetResourceString("IsInvalidSource" );
            }
        }
        
        public static string AddNewClause {
            get {
                return GetResourceString("AddNewClause" );
            }
        }

        public static string CancelUniqueValueRequestTip {
            get {
                return GetResourceString("CancelUniqueValueRequestTip" );
            }
        }

        public static string GetMoreUniqueValuesTip {
            get {
                return GetResourceString("GetMoreUniqueValuesTip" );
            }
        }

        public static string UniqueValuesProcessedFmt {
            get {
                return GetResourceString("UniqueValuesProcessedFmt" );
            }
        }

        public static string StateLabelError {
            get {
                return GetResourceString("StateLabelError" );
            }
        }

        public static string StateLabelValid {
            get {
                return GetResourceString("StateLabelValid" );
            }
        }

        public static string StateLabelValidTip {
            get {
                return GetResourceString("StateLabelValidTip" );
            }
        }

        public static string StateLabelWarning {
            get {
                return GetResourceString("StateLabelWarning" );
            }
        }

        public static string ValidationTimeout {
            get {
                return GetResourceString("ValidationTimeout" );
            }
        }

        public static string VerifyExpression {
            get {
                return GetResourceString("VerifyExpression" );
            }
        }

        public static string VerifyExpressionTip {
            get {
                return GetResourceString("VerifyExpressionTip" );
            }
        }
        
        public static string IsValidSourceNotInitialized {
            get {
                return GetResourceString("IsValidSourceNotInitialized" );
            }
        }
        
        public static string FunctionDescription_ABS {
            get {
                return GetResourceString("FunctionDescription_ABS" );
            }
        }
        
        public static string FunctionDescription_ACOS {
            get {
                return GetResourceString("FunctionDescription_ACOS" );
            }
        }
        
        public static string FunctionDescription_ASCII {
            get {
                return GetResourceString("FunctionDescription_ASCII" );
            }
        }
        
        public static string FunctionDescription_ASIN {
            get {
                return GetResourceString("FunctionDescription_ASIN" );
            }
        }
        
        public static string FunctionDescription_ATAN {
            get {
                return GetResourceString("FunctionDescription_ATAN" );
            }
        }
        
        public static string FunctionDescription_AVG {
            get {
                return GetResourceString("FunctionDescription_AVG" );
            }
        }
        
        public static string FunctionDescription_BITLENGTH {
            get {
                return GetResourceString("FunctionDescription_BITLENGTH" );
            }
        }
        
        public static string FunctionDescription_CAST {
            get {
                return GetResourceString("FunctionDescription_CAST" );
            }
        }
        
        public static string FunctionDescription_CEILING {
            get {
                return GetResourceString("FunctionDescription_CEILING" );
            }
        }
        
        public static string FunctionDescription_CHAR {
            get {
                return GetResourceString("FunctionDescription_CHAR" );
            }
        }
        
        public static string FunctionDescription_COALESCE {
            get {
                return GetResourceString("FunctionDescription_COALESCE" );
            }
        }
        
        public static string FunctionDescription_CONCAT {
            get {
                return GetResourceString("FunctionDescription_CONCAT" );
            }
        }
        
        public static string FunctionDescription_CONVERT {
            get {
                return GetResourceString("FunctionDescription_CONVERT" );
            }
        }
        
        public static string FunctionDescription_COS {
            get {
                return GetResourceString("FunctionDescription_COS" );
            }
        }
        
        public static string FunctionDescription_COSH {
            get {
                return GetResourceString("FunctionDescription_COSH" );
            }
        }
        
        public static string FunctionDescription_COUNT {
            get {
                return GetResourceString("FunctionDescription_COUNT" );
            }
        }
        
        public static string FunctionDescription_CURRENTDATE {
            get {
                return GetResourceString("FunctionDescription_CURRENTDATE" );
            }
        }
        
        public static string FunctionDescription_CURRENTTIME {
            get {
                return GetResourceString("FunctionDescription_CURRENTTIME" );
            }
        }
        
        public static string FunctionDescription_CURRENTTIMESTAMP {
            get {
                return GetResourceString("FunctionDescription_CURRENTTIMESTAMP" );
            }
        }
        
        public static string FunctionDescription_CURRENTUSER {
            get {
                return GetResourceString("FunctionDescription_CURRENTUSER" );
            }
        }

        public static string FunctionDescription_EXTRACT {
            get {
                return GetResourceString("FunctionDescription_EXTRACT" );
            }
        }

        public static string FunctionDescription_FLOOR {
            get {
                return GetResourceString("FunctionDescription_FLOOR" );
            }
        }
        
        public static string FunctionDescription_HEX {
            get {
                return GetResourceString("FunctionDescription_HEX" );
            }
        }
        
        public static string FunctionDescription_LEADING {
            get {
                return GetResourceString("FunctionDescription_LEADING" );
            }
        }
        
        public static string FunctionDescription_LEN {
            get {
                return GetResourceString("FunctionDescription_LEN" );
            }
        }

        public static string FunctionDescription_LN {
            get {
                return GetResourceString("FunctionDescription_LN" );
            }
        }

        public static string FunctionDescription_LOG {
            get {
                return GetResourceString("FunctionDescription_LOG" );
            }
        }
        
        public static string FunctionDescription_LOG10 {
            get {
                return GetResourceString("FunctionDescription_LOG10" );
            }
        }

        public static string FunctionDescription_LOWER {
            get {
                return GetResourceString("FunctionDescription_LOWER" );
            }
        }
        
        public static string FunctionDescription_MAX {
            get {
                return GetResourceString("FunctionDescription_MAX" );
            }
        }
        
        public static string FunctionDescription_MIN {
            get {
                return GetResourceString("FunctionDescription_MIN" );
            }
        }
        
        public static string FunctionDescription_MOD {
            get {
                return GetResourceString("FunctionDescription_MOD" );
            }
        }

        public static string FunctionDescription_NULLIF {
            get {
                return GetResourceString("FunctionDescription_NULLIF" );
            }
        }
        
        public static string FunctionDescription_OCTETLENGTH {
            get {
                return GetResourceString("FunctionDescription_OCTETLENGTH" );
            }
        }

        public static string FunctionDescription_POSITION {
            get {
                return GetResourceString("FunctionDescription_POSITION" );
            }
        }

        public static string FunctionDescription_POWER {
            get {
                return GetResourceString("FunctionDescription_POWER" );
            }
        }

        public static string FunctionDescription_ROUND {
            get {
                return GetResourceString("FunctionDescription_ROUND" );
            }
        }

        public static string FunctionDescription_SIGN {
            get {
                return GetResourceString("FunctionDescription_SIGN" );
            }
        }

        public static string FunctionDescription_SIN {
            get {
                return GetResourceString("FunctionDescription_SIN" );
            }
        }

        public static string FunctionDescription_SINH {
            get {
                return GetResourceString("FunctionDescription_SINH" );
            }
        }

        public static string FunctionDescription_SOUNDEX {
            get {
                return GetResourceString("FunctionDescription_SOUNDEX" );
            }
        }

        public static string FunctionDescription_STDDEV {
            get {
                return GetResourceString("FunctionDescription_STDDEV" );
            }
        }
        
        public static string FunctionDescription_STDDEV_POP {
            get {
                return GetResourceString("FunctionDescription_STDDEV_POP" );
            }
        }
        
        public static string FunctionDescription_STDDEV_SAMP {
            get {
                return GetResourceString("FunctionDescription_STDDEV_SAMP" );
            }
        }
        
        public static string FunctionDescription_SUBSTRING {
            get {
                return GetResourceString("FunctionDescription_SUBSTRING" );
            }
        }

        public static string FunctionDescription_SUBSTRINGBYTES {
            get {
                return GetResourceString("FunctionDescription_SUBSTRINGBYTES" );
            }
        }

        public static string FunctionDescription_SUM {
            get {
                return GetResourceString("FunctionDescription_SUM" );
            }
        }
        
        public static string FunctionDescription_TAN {
            get {
                return GetResourceString("FunctionDescription_TAN" );
            }
        }
        
        public static string FunctionDescription_TANH {
            get {
                return GetResourceString("FunctionDescription_TANH" );
            }
        }
        
        public static string FunctionDescription_TRAILING {
            get {
                return GetResourceString("FunctionDescription_TRAILING" );
            }
        }
        
        public static string FunctionDescription_TRANSLATE {
            get {
                return GetResourceString("FunctionDescription_TRANSLATE" );
            }
        }
        
        public static string FunctionDescription_TRIM {
            get {
                return GetResourceString("FunctionDescription_TRIM" );
            }
        }
        
        public static string FunctionDescription_TRUNCATE {
            get {
                return GetResourceString("FunctionDescription_TRUNCATE" );
            }
        }
        
        public static string FunctionDescription_UPPER {
            get {
                return GetResourceString("FunctionDescription_UPPER" );
            }
        }
        
        public static string FunctionDescription_VAR {
            get {
                return GetResourceString("FunctionDescription_VAR" );
            }
        }
        
        public static string FunctionDescription_VAR_POP {
            get {
                return GetResourceString("FunctionDescription_VAR_POP" );
            }
        }
        
        public static string FunctionDescription_VAR_SAMP {
            get {
                return GetResourceString("FunctionDescription_VAR_SAMP" );
            }
        }
        
        public static string ClassificationSqlField {
            get {
                return GetResourceString("ClassificationSqlField" );
            }
        }
        
        public static string ClassificationSqlFunction {
            get {
                return GetResourceString("ClassificationSqlFunction" );
            }
        }
        
        public static string ClassificationSqlKeyword {
            get {
                return GetResourceString("ClassificationSqlKeyword");
            }
        }
        
        public static string ClassificationSqlTable {
            get {
                return GetResourceString("ClassificationSqlTable" );
            }
        }
        
        public static string FieldAlias {
            get {
                return GetResourceString("FieldAlias");
            }
        }
        
        public static string FieldType {
            get {
                return GetResourceString("FieldType" );
            }
        }

        public static string EmptyClausesTooltip {
            get {
                return GetResourceString("EmptyClausesTooltip" );
            }
        }

        public static string ClauseFieldLabel {
            get {
                return GetResourceString("ClauseFieldLabel" );
            }
        }

        public static string ClauseFieldsLabel {
            get {
                return GetResourceString("ClauseFieldsLabel" );
            }
        }

        public static string ClauseValueLabel {
            get {
                return GetResourceString("ClauseValueLabel" );
            }
        }

        public static string ClauseValuesLabel {
            get {
                return GetResourceString("ClauseValuesLabel" );
            }
        }

        public static string FieldsMismatchError {
            get {
                return GetResourceString("FieldsMismatchError" );
            }
        }

        public static string More {
            get {
                return GetResourceString("More" );
            }
        }

        public static string ApplyClauseEdit {
            get {
                return GetResourceString("ApplyClauseEdit" );
            }
        }

        public static string ApplyClauseEditTip {
            get {
                return GetResourceString("ApplyClauseEditTip" );
            }
        }

        public static string CancelClauseEditTip {
            get {
                return GetResourceString("CancelClauseEditTip" );
            }
        }
        
        public static string SceneServiceLayerLimitedStatisticalInfo {
            get {
                return GetResourceString("SceneServiceLayerLimitedStatisticalInfo");
            }
        }
        
        public static string esriSQL_NOT_LIKE_BEGINS {
            get {
                return GetResourceString("esriSQL_NOT_LIKE_BEGINS");
            }
        }
        
        public static string esriSQL_NOT_LIKE_ENDS {
            get {
                return GetResourceString("esriSQL_NOT_LIKE_ENDS" );
            }
        }
        
        public static string ActiveQuery {
            get {
                return GetResourceString("ActiveQuery");
            }
        }
        
        public static string AddQuery {
            get {
                return GetResourceString("AddQuery");
            }
        }
        
        public static string ClearActiveQuery {
            get {
                return GetResourceString("ClearActiveQuery");
            }
        }
        
        public static string LoadExpressions {
            get {
                return GetResourceString("LoadExpressions");
            }
        }
        
        public static string NoDefinitionQueries {
            get {
                return GetResourceString("NoDefinitionQueries" );
            }
        }
        
        public static string ScrollToQueryTip {
            get {
                return GetResourceString("ScrollToQueryTip");
            }
        }
        
        public static string SetAsActiveQuery {
            get {
                return GetResourceString("SetAsActiveQuery");
            }
        }
        
        public static string Clause {
            get {
                return GetResourceString("Clause");
            }
        }
        
        public static string SQL {
            get {
                return GetResourceString("SQL");
            }
        }
        
        public static string Validate {
            get {
                return GetResourceString("Validate");
            }
        }
        
        public static string RemoveExpressionTip {
            get {
                return GetResourceString("RemoveExpressionTip");
            }
        }
        
        public static string RemoveDefinitionQueryMessage {
            get {
                return GetResourceString("RemoveDefinitionQueryMessage" );
            }
        }
        
        public static string RemoveDefinitionQueryMessageHeader {
            get {
                return GetResourceString("RemoveDefinitionQueryMessageHeader" );
            }
        }
        
        public static string EditExpressionTip {
            get {
                return GetResourceString("EditExpressionTip");
            }
        }
        
        public static string Where {
            get {
                return GetResourceString("Where");
            }
        }
        
        public static string Load {
            get {
                return GetResourceString("Load");
            }
        }
        
        public static string EraseExpression {
            get {
                return GetResourceString("EraseExpression" );
            }
        }
        
        public static string QueryNameCannotBeEmpty {
            get {
                return GetResourceString("QueryNameCannotBeEmpty");
            }
        }
        
        public static string LoadExpressionWarningMessage {
            get {
                return GetResourceString("LoadExpressionWarningMessage" );
            }
        }
        
        public static string LoadExpressionWarningTitle {
            get {
                return GetResourceString("LoadExpressionWarningTitle" );
            }
        }
        
        public static string LoadExpressionsTitle {
            get {
                return GetResourceString("LoadExpressionsTitle" );
            }
        }
        
        public static string EmptyExpressionMessage {
            get {
                return GetResourceString("EmptyExpressionMessage" );
            }
        }
        
        public static string NoQuery {
            get {
                return GetResourceString("NoQuery" );
            }
        }
        
        public static string NewDefinitionQuery {
            get {
                return GetResourceString("NewDefinitionQuery" );
            }
        }
        
        public static string SaveExpressionTitle {
            get {
                return GetResourceString("SaveExpressionTitle" );
            }
        }
        
        public static string AddQueryFromFile {
            get {
                return GetResourceString("AddQueryFromFile" );
            }
        }
        
        public static string NewQuery {
            get {
                return GetResourceString("NewQuery" );
            }
        }
        
        public static string NoQueriesDefined {
            get {
                return GetResourceString("NoQueriesDefined" );
            }
        }
        
        public static string SelectQueryExpressionFromFile {
            get {
                return GetResourceString("SelectQueryExpressionFromFile" );
            }
        }
        
        public static string AddExpressionsFromFile {
            get {
                return GetResourceString("AddExpressionsFromFile" );
            }
        }
        
        public static string CreateNewExpression {
            get {
                return GetResourceString("CreateNewExpression" );
            }
        }
        
        public static string CreateNewExpressionInSQL {
            get {
                return GetResourceString("CreateNewExpressionInSQL" );
            }
        }
        
        public static string CreateNewQueryInSQL {
            get {
                return GetResourceString("CreateNewQueryInSQL" );
            }
        }
        
        public static string NewExpression {
            get {
                return GetResourceString("NewExpression" );
            }
        }
        
        public static string NoExpressionDefined {
            get {
                return GetResourceString("NoExpressionDefined" );
            }
        }
        
        public static string QueryDoesNotHaveAnyClauses {
            get {
                return GetResourceString("QueryDoesNotHaveAnyClauses" );
            }
        }
        
        public static string AddExpressionFromFile {
            get {
                return GetResourceString("AddExpressionFromFile" );
            }
        }
        
        public static string ExpressionDoesNotHaveAnyClauses {
            get {
                return GetResourceString("ExpressionDoesNotHaveAnyClauses" );
            }
        }

        public static string Query {
            get {
                return GetResourceString("Query");
            }
        }
        
        public static string DisabledGroupClauseTip {
            get {
                return GetResourceString("DisabledGroupClauseTip");
            }
        }
        
        public static string DisabledUnGroupClauseTip {
            get {
                return GetResourceString("DisabledUnGroupClauseTip");
            }
        }
        
        public static string DefinitionQueriesFromFiles {
            get {
                return GetResourceString("DefinitionQueriesFromFiles" );
            }
        }
        
        public static string NewDefinitionQueryInSQL {
            get {
                return GetResourceString("NewDefinitionQueryInSQL" );
            }
        }
        
        public static string LoadQueryTip {
            get {
                return GetResourceString("LoadQueryTip" );
            }
        }
        
        public static string RemoveQueryTip {
            get {
                return GetResourceString("RemoveQueryTip" );
            }
        }
        
        public static string SaveQueryTip {
            get {
                return GetResourceString("SaveQueryTip" );
            }
        }
        
        public static string AvailableDefinitionQueries {
            get {
                return GetResourceString("AvailableDefinitionQueries" );
            }
        }
        
        public static string Queries {
            get {
                return GetResourceString("Queries" );
            }
        }
        
        public static string DefaultDefinitionFilterName {
            get {
                return GetResourceString("DefaultDefinitionFilterName" );
            }
        }
        
        public static string QueryClauseBooleanOperator__And {
            get {
                return GetResourceString("QueryClauseBooleanOperator__And" );
            }
        }
        
        public static string QueryClauseBooleanOperator__Or {
            get {
                return GetResourceString("QueryClauseBooleanOperator__Or");
            }
        }
        
        public static string Filter {
            get {
                return GetResourceString("Filter");
            }
        }
        
        public static string AlternateQueryName {
            get {
                return GetResourceString("AlternateQueryName");
            }
        }
        
        public static string FieldSettings_OriginalOrder {
            get {
                return GetResourceString("FieldSettings_OriginalOrder" );
            }
        }
        
        public static string FieldSettings_ShowFieldAliases {
            get {
                return GetResourceString("FieldSettings_ShowFieldAliases" );
            }
        }
        
        public static string FieldSettings_ShowFieldNames {
            get {
                return GetResourceString("FieldSettings_ShowFieldNames" );
            }
        }
        
        public static string FieldSettings_SortAscending {
            get {
                return GetResourceString("FieldSettings_SortAscending" );
            }
        }
        
        public static string FieldSettings_SortDecending {
            get {
                return GetResourceString("FieldSettings_SortDecending" );
            }
        }
        
        public static string FieldSettingsToolTip {
            get {
                return GetResourceString("FieldSettingsToolTip");
            }
        }
        
        public static string FieldSettings {
            get {
                return GetResourceString("FieldSettings" );
            }
        }
        
        public static string FieldSettings_ShowAllFields {
            get {
                return GetResourceString("FieldSettings_ShowAllFields" );
            }
        }
        
        public static string FieldSettings_ShowVisibleFields {
            get {
                return GetResourceString("FieldSettings_ShowVisibleFields" );
            }
        }
        
        public static string FieldComboBoxWatermark {
            get {
                return GetResourceString("FieldComboBoxWatermark" );
            }
        }
        
        public static string FieldSettings_ShowValuesFromDomainsAndSubtypes {
            get {
                return GetResourceString("FieldSettings_ShowValuesFromDomainsAndSubtypes" );
            }
        }
        
        public static string FieldSettings_ShowAllValues {
            get {
                return GetResourceString("FieldSettings_ShowAllValues" );
            }
        }
        
        public static string EmptyClausesNoSQLTooltip {
            get {
                return GetResourceString("EmptyClausesNoSQLTooltip");
            }
        }
        
        public static string QBSpatialFilter_PickOutline_ClearSpatialFilter_Tooltip {
            get {
                return GetResourceString("QBSpatialFilter_PickOutline_ClearSpatialFilter_Tooltip");
            }
        }
        
        public static string QBSpatialFilter_UpdateOutline_Geometry {
            get {
                return GetResourceString("QBSpatialFilter_UpdateOutline_Geometry" );
            }
        }
        
        public static string QBSpatialFilter_PickOutline_Title {
            get {
                return GetResourceString("QBSpatialFilter_PickOutline_Title" );
            }
        }
        
        public static string QBSpatialFilter_Relationship_Intersects {
            get {
                return GetResourceString("QBSpatialFilter_Relationship_Intersects" );
            }
        }
        
        public static string QBSpatialFilter_AddSpatialClause {
            get {
                return GetResourceString("QBSpatialFilter_AddSpatialClause");
            }
        }
        
        public static string QBSpatialFilter_AddSpatialFilter {
            get {
                return GetResourceString("QBSpatialFilter_AddSpatialFilter");
            }
        }
        
        public static string DeleteOutline {
            get {
                return GetResourceString("DeleteOutline");
            }
        }
        
        public static string EditOutline {
            get {
                return GetResourceString("EditOutline");
            }
        }
        
        public static string QBSpatialFilter_SpatialClause {
            get {
                return GetResourceString("QBSpatialFilter_SpatialClause" );
            }
        }
        
        public static string QBSpatialFilter_PickOutline_Geometry {
            get {
                return GetResourceString("QBSpatialFilter_PickOutline_Geometry" );
            }
        }
        
        public static string ClausePredicateLabel {
            get {
                return GetResourceString("ClausePredicateLabel" );
            }
        }
        
        public static string DefinitionQuery {
            get {
                return GetResourceString("DefinitionQuery");
            }
        }
        
        public static string QueryName {
            get {
                return GetResourceString("QueryName");
            }
        }
        
        public static string SQL_Autocomplete {
            get {
                return GetResourceString("SQL_Autocomplete" );
            }
        }
        
        public static string NewDefinitinQueryInDesigner {
            get {
                return GetResourceString("NewDefinitinQueryInDesigner" );
            }
        }
        
        public static string SQLEditor {
            get {
                return GetResourceString("SQLEditor" );
            }
        }
        
        public static string SQLEditorToggleTooltip {
            get {
                return GetResourceString("SQLEditorToggleTooltip" );
            }
        }
        
        public static string QBSpatialFilter_PickOutline_Geometry_Tooltip {
            get {
                return GetResourceString("QBSpatialFilter_PickOutline_Geometry_Tooltip" );
            }
        }
        
        public static string QBSpatialFilter_PickOutline_Geometry_Title {
            get {
                return GetResourceString("QBSpatialFilter_PickOutline_Geometry_Title");
            }
        }
        
        public static string QBSpatialFilter_PickOutline_Geometry_SelectedGeometry_Title {
            get {
                return GetResourceString("QBSpatialFilter_PickOutline_Geometry_SelectedGeometry_Title" );
            }
        }
        
        public static string QBSpatialFilter_PickOutline_Geometry_ChooseGeometry_Title {
            get {
                return GetResourceString("QBSpatialFilter_PickOutline_Geometry_ChooseGeometry_Title");
            }
        }
        
        public static string QBSpatialFilter_GeometryPickerMode_LayerGeometry {
            get {
                return GetResourceString("QBSpatialFilter_GeometryPickerMode_LayerGeometry"  );
            }
        }
        
        public static string QBSpatialFilter_GeometryPickerMode_CustomExtent {
            get {
                return GetResourceString("QBSpatialFilter_GeometryPickerMode_CustomExtent" );
            }
        }
        
        public static string QBSpatialFilter_GeometryPickerMode_QueryingLayerGeometry {
            get {
                return GetResourceString("QBSpatialFilter_GeometryPickerMode_QueryingLayerGeometry" );
            }
        }
        
        public static string QBSpatialFilter_LoadingGeometry {
            get {
                return GetResourceString("QBSpatialFilter_LoadingGeometry" );
            }
        }
        
        public static string QBSpatialFilter_SpatialClause_Not_Set_Error {
            get {
                return GetResourceString("QBSpatialFilter_SpatialClause_Not_Set_Error" );
            }
        }
    }
}
