/*
 * Carries the inputs for a filtered all-shortest-paths search across a COM boundary as a single
 * value type. Every list field is marshalled as a SAFEARRAY. Entity and relationship identifiers
 * travel as arrays of VARIANT, so each element can hold any identifier type, and type names travel
 * as arrays of BSTR. The fields fall into start, end, excluded, included and waypoint groups,
 * followed by link direction lists, a path length limit and a directed flag.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// ComVisible exposes the struct to COM callers, and C# lays out struct fields sequentially by
    /// default, so reordering or inserting fields changes the layout the COM side sees.
    /// </summary>
    [ComVisible(true)]
    public struct FindAllShortestPathsFilteredParams
    {
        // Single from or to entities
        // In an array to work with COM's VARIANT
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] singleFromEntityIDs;
        /// <summary>
        /// Declared directly after its identifier array; the start, end, exclusion, inclusion and
        /// waypoint groups each repeat this identifier-then-type-name pairing.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] singleFromEntityTypes;
        // Type of Entities or Relationships to be started from or ended at in finding paths
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] fromEntityTypes;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] singleToEntityIDs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] singleToEntityTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] toEntityTypes;
        // Entities & Links excluded/included in the paths
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] singleExcludedEntityIDs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] singleExcludedEntityTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] excludedEntityTypes;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] singleExcludedRelationshipIDs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] singleExcludedRelationshipTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] excludedRelationshipTypes;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] singleIncludedEntityIDs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] singleIncludedEntityTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] includedEntityTypes;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] singleIncludedRelationshipIDs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] singleIncludedRelationshipTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] includedRelationshipTypes;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] singleWaypointEntityIDs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] singleWaypointEntityTypes;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] singleWaypointRelationshipIDs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] singleWaypointRelationshipTypes;

        /// <summary>
        /// The three link direction lists carry type names only, with no identifier arrays beside
        /// them.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] forwardOnlyLinkTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] backwardOnlyLinkTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] bothwaysLinkTypes;

        /// <summary>
        /// With no MarshalAs attribute it crosses as a plain 32-bit unsigned integer, so it cannot
        /// hold a negative limit.
        /// </summary>
        public uint maxPathLength;

        /// <summary>
        /// VariantBool marshals this field as a 2-byte VARIANT_BOOL, where true is -1 and false is
        /// 0, instead of the 4-byte Win32 BOOL that struct fields get by default.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool directed;
    }
}
