/*
 * Defines small value types for edits and backstage options: a COM-visible struct that marshals a
 * type name as a BSTR alongside a range of new properties, plus enums for edit operations, event
 * flags and option kinds.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public enum CRUDOperation
    {
        Added,
        Deleted,
        Updated,
        Renamed
    }

    [ComVisible(true)]
    public struct AddProperties
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string typeName;
        /// <summary>
        /// Position of the first new property; together with newPropsCount it marks a range of
        /// properties.
        /// </summary>
        public int newPropsStartIndex;
        public int newPropsCount;
    }

    // Backstage App Event Arg Flags
    public enum BackStageEventArgFlags
    {
        /// <summary>
        /// Each value is a separate bit, so flags can be combined with bitwise OR; None is zero.
        /// </summary>
        None = 0x00000000,
        SelectionLimitChanged = 0x00000001,
        AggregationLimitChanged = 0x00000002
    }

    // BackStage Option Types
    public enum BackStageOptionType
    {
        ExtractText,
        Preview
    }

    // BackStage Option List Types
    public enum BackStageOptionListType
    {
        Include,
        Exclude
    }
}
