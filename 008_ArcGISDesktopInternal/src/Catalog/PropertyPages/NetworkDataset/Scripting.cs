/*
 * Scripting language, support status and code inserter categories.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum ScriptingLanguageType
    {
        Python = 0,
        VBScript = 1,
    }

    public enum ScriptingLanguageLifeCycleSupportStatus
    {
        None = 0,
        Deprecated = 1,
        Full = 2,
    }

    /// <summary>
    /// All through Other run from 0 to 10, while None is set apart at 720, so
    /// default(CodeInserterCategory) is All, not None.
    /// </summary>
    public enum CodeInserterCategory
    {
        All,
        Solution,
        Turn,
        Junction,
        Edge,
        GlobalFunction,
        Enum,
        Snippet,
        Numeric,
        Text,
        Other,
        // no category: a filter that yields no inserters
        None = 720
    }
}
