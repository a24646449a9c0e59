/*
 * Static read-only accessors of localized texts for the script builder: each property calls
 * GetResourceString on every read, with a key spelled exactly as the property's own name, so a
 * rename must change the key string too or the lookup no longer matches.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res
{
    /// <summary>
    /// The script builder's snippet and solution function texts.
    /// </summary>
    internal partial class TravelAttributesPropertyPageViewRes
    {
        public static string Evaluator_ScriptBuilder_Snippet_Statements_Placeholder { get { return GetResourceString("Evaluator_ScriptBuilder_Snippet_Statements_Placeholder"); } }
        /// <summary>
        /// Stands alone, without a _Description partner, unlike the code inserter entries that
        /// follow.
        /// </summary>
        public static string Evaluator_ScriptBuilder_MoreExamples { get { return GetResourceString("Evaluator_ScriptBuilder_MoreExamples"); } }
        /// <summary>
        /// The code inserter functions come in pairs from here on: the function's entry, then the
        /// same key ending in _Description, so a new function needs both keys in the resources.
        /// </summary>
        public static string Evaluator_ScriptBuilder_CodeInserterFn_IsGlobalTurn { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_IsGlobalTurn"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_IsGlobalTurn_Description { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_IsGlobalTurn_Description"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_IsInRange { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_IsInRange"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_IsInRange_Description { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_IsInRange_Description"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_Oneway { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_Oneway"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_Oneway_Description { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_Oneway_Description"); } }
        /// <summary>
        /// Six pairs in all, kept in alphabetical order of the function part of the key.
        /// </summary>
        public static string Evaluator_ScriptBuilder_CodeInserterFn_Reclassify { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_Reclassify"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_Reclassify_Description { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_Reclassify_Description"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_SafeSum { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_SafeSum"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_SafeSum_Description { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_SafeSum_Description"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_Valence { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_Valence"); } }
        /// <summary>
        /// A new entry is added as a further getter of this same form; the key string and the
        /// property name must stay identical.
        /// </summary>
        public static string Evaluator_ScriptBuilder_CodeInserterFn_Valence_Description { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_Valence_Description"); } }
    }
}
