/*
 * Declares a COM interface reached through IUnknown, plus the records it exchanges with native
 * code for link chart nodes and links, timeline temporal items, timeline summaries, and checks on
 * datasets and raster or NITF item values. Each query method takes a repository ID, a map path and
 * a link chart or timeline URI, and returns one struct built from SafeArrays of strings, variants,
 * interface pointers or nested records. The records are flat: many long fields named as indexes
 * sit beside arrays in the same or an enclosing struct. Nothing in the marshaling links those
 * fields to the arrays, so any lookup is by convention. Both the method order and each struct's
 * field order must match the native definitions.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// ComImport with InterfaceIsIUnknown binds each method to a vtable slot by declaration order,
    /// so inserting, removing or reordering members shifts every later call onto the wrong native
    /// method; EditorBrowsable Never only hides the type from IntelliSense.
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("69618566-1F99-40EC-B2BF-46A2107C3322")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IIntelService
    {
        /// <summary>
        /// PreserveSig is not set, so a failing HRESULT is raised as an exception and the returned
        /// struct is the native out/retval value; the double array is marshaled by default as a
        /// SafeArray.
        /// </summary>
        IntelLinkChartNodeData GetLinkChartNodeData(
                int repositoryID,
                string mapPath,
                string linkChartURI,
                int dpiX,
                int dpiY,
                int symbolScalar,
                double[] symbolHighlightRGBA);

        /// <summary>
        /// Differs from GetLinkChartNodeData only by the entityIds array, which crosses as a
        /// SafeArray of BSTRs.
        /// </summary>
        IntelLinkChartNodeData GetLinkChartNodeDataForEntities(
                int repositoryID,
                string mapPath,
                string linkChartURI,
                string[] entityIds,
                int dpiX,
                int dpiY,
                int symbolScalar,
                double[] symbolHighlightRGBA);

        IntelLinkChartLinkData GetLinkChartLinkData(
                int repositoryID,
                string mapPath,
                string linkChartURI);

        IntelTimelineTemporalData GetTimelineTemporalData(
                int repositoryID,
                string mapPath,
                string timelineURI,
                int dpiX,
                int dpiY,
                int symbolScalar,
                double[] symbolHighlightRGBA);

        /// <summary>
        /// Each of the three timeline overloads adds one string array before the rendering
        /// arguments; COM matches arguments by position, not by name, so that position must stay
        /// fixed.
        /// </summary>
        IntelTimelineTemporalData GetTimelineTemporalDataForMapMembers(
                int repositoryID,
                string mapPath,
                string timelineURI,
                string[] mapMemberUris,
                int dpiX,
                int dpiY,
                int symbolScalar,
                double[] symbolHighlightRGBA);

        IntelTimelineTemporalData GetTimelineTemporalDataForLayers(
                int repositoryID,
                string mapPath,
                string timelineURI,
                string[] layerUris,
                int dpiX,
                int dpiY,
                int symbolScalar,
                double[] symbolHighlightRGBA);

        IntelTimelineTemporalData GetTimelineTemporalDataForSwimlanes(
                int repositoryID,
                string mapPath,
                string timelineURI,
                string[] swimlaneUris,
                int dpiX,
                int dpiY,
                int symbolScalar,
                double[] symbolHighlightRGBA);

        /// <summary>
        /// selectedTimeRanges crosses as a C-style array pointer, which carries no length, so the
        /// native side learns the element count only from selectedRangeCount, and that count must
        /// equal the array length.
        /// </summary>
        IntelTimelineSummaryData GetTimelineSummaryData(
                int repositoryID,
                string mapPath,
                string timelineURI,
                int dpiX,
                int dpiY,
                int symbolScalar,
                [MarshalAs(UnmanagedType.LPArray)] TimeRangeStr[] selectedTimeRanges,
                int selectedRangeCount);

        /// <summary>
        /// nint is pointer-sized, so the handle passes unchanged as a 32- or 64-bit value matching
        /// the process.
        /// </summary>
        bool GetCanEditFromDataset(nint datasetHandle);

        bool GetCanFocusFromRasterItemInfoValue(ItemInfoValue itemInfoValue);

        ICIMPayload GetColorizerFromNitfItemInfoValue(ItemInfoValue itemInfoValue);

        string GetLayerNameFromNitfItemInfoValue(ItemInfoValue itemInfoValue);
    }

    [ComVisible(true)]
    public struct IntelLinkChartLinkData
    {
        /// <summary>
        /// VT_BSTR makes each element a BSTR; the three string arrays and TempLinksArray come back
        /// as separate SafeArrays with no shared length.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] EntitySourceMapUris;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] EntityRelationshipMapUris;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] NodeKeys;

        /// <summary>
        /// With no subtype given, the SafeArray element type is inferred from TempLinkDetails,
        /// giving an array of records whose layout follows that struct's field order.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        public TempLinkDetails[] TempLinksArray;
    }

    [ComVisible(true)]
    public struct IntelLinkChartNodeData
    {
        [MarshalAs(UnmanagedType.SafeArray)]
        public NodeDataEntityDetails[] EntityDetailsArray;
        [MarshalAs(UnmanagedType.SafeArray)]
        public TempNodeDetails[] TempNodesArray;
    }

    [ComVisible(true)]
    public struct IntelTimelineMetadata
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string URI;
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
    }

    [ComVisible(true)]
    public struct IntelTimelineSummaryData
    {
        [MarshalAs(UnmanagedType.SafeArray)]
        public SummaryTemporalItem[] SummaryDetailsArray;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] TemporalItemMapMemberURIArray;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] TemporalItemSwimlaneIDArray;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] TemporalItemLayerIDArray;

        /// <summary>
        /// These scalar fields follow the four arrays because the default sequential layout fixes
        /// field offsets in declaration order.
        /// </summary>
        public long Min;
        public long Max;
        public long Total;
        public double Average;
    }

    [ComVisible(true)]
    public struct IntelTimelineTemporalData
    {
        [MarshalAs(UnmanagedType.SafeArray)]
        public TimelineLayerDetails[] LayerDetailsArray;
        [MarshalAs(UnmanagedType.SafeArray)]
        public SwimlaneDetails[] SwimlaneDetailsArray;
        [MarshalAs(UnmanagedType.SafeArray)]
        public TempTemporalItemDetails[] TempTemporalItemsArray;
        /// <summary>
        /// The elements are COM interface pointers, so each buffer object lives on the native side
        /// and is reached through a runtime callable wrapper.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        public IPreviewBufferInterop[] SymbolBuffers;

        /// <summary>
        /// VT_VARIANT elements arrive as boxed .NET values, and each value's runtime type depends
        /// on the variant type it carries.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] CategoryFieldValues;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] DisplayFieldValues;
    }

    [ComVisible(true)]
    public struct NodeDataEntityDetails
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string EntitySourceMapUri;
        [MarshalAs(UnmanagedType.SafeArray)]
        public string[] BackingFieldNames;
        [MarshalAs(UnmanagedType.SafeArray)]
        public IPreviewBufferInterop[] SymbolBuffers;
        [MarshalAs(UnmanagedType.SafeArray)]
        public string[] LabelNames;
    }

    [ComVisible(true)]
    public struct SummaryTemporalItem
    {
        /// <summary>
        /// Start and end times cross as BSTR text rather than date types, so any parsing or
        /// comparison is left to the caller.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string StartTimeRange;
        [MarshalAs(UnmanagedType.BStr)]
        public string EndTimeRange;
        public long ItemCountTotal;
        public bool IsSelected;
        /// <summary>
        /// The five long arrays are separate SafeArrays of 64-bit integers, and nothing in the
        /// marshaling ties their lengths together.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        public long[] LaneCountSwimlaneIdIndex;
        [MarshalAs(UnmanagedType.SafeArray)]
        public long[] LaneCountLayerIdIndex;
        [MarshalAs(UnmanagedType.SafeArray)]
        public long[] LaneCount;
        [MarshalAs(UnmanagedType.SafeArray)]
        public long[] TemporalItemOIDArray;
        [MarshalAs(UnmanagedType.SafeArray)]
        public long[] TemporalItemMapMemberURIIndexArray;
    }

    [ComVisible(true)]
    public struct SwimlaneDetails
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string ID;
        [MarshalAs(UnmanagedType.BStr)]
        public string Alias;
    }

    [ComVisible(true)]
    public struct TempLinkDetails
    {
        /// <summary>
        /// All seven fields are 64-bit integers in declaration order, so the native record is seven
        /// consecutive longs.
        /// </summary>
        public long OriginNodeOID;
        public long OriginNodeKeyIndex;
        public long OriginEntitySourceMapIndex;

        public long DestinationNodeOID;
        public long DestinationNodeKeyIndex;
        public long DestinationEntitySourceMapIndex;

        public long EntityRelationshipMapUriIndex;
    }

    [ComVisible(true)]
    public struct TempNodeDetails
    {
        public long FullNameIndex;
        [MarshalAs(UnmanagedType.BStr)]
        public string Key;
        public long OID;
        public long EntityDetailsIndex;

        public long SymbolIndex;
        public long HighlightedSymbolIndex;

        [MarshalAs(UnmanagedType.SafeArray)]
        public long[] RelatedOIDs;
        public long[] BackingFieldNameIndices;
        /// <summary>
        /// Each element marshals as a VARIANT, so values of mixed field types can share one array.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public object[] BackingFieldValues;
    }

    [ComVisible(true)]
    public struct TempTemporalItemDetails
    {
        /// <summary>
        /// Except for the two BSTR times, every field is a long, and the native record must list
        /// the fields in this same order.
        /// </summary>
        public long OID;
        public long TimelineLayerDetailsIndex;
        public long SymbolIndex;
        public long HighlightedSymbolIndex;
        [MarshalAs(UnmanagedType.BStr)]
        public string StartTime;
        [MarshalAs(UnmanagedType.BStr)]
        public string EndTime;
        public long CategoryValueIndex;
        public long DisplayValueIndex;
        public long ExpandedCascadeRowPosition;
        public long CollapsedCascadeRowPosition;
    }

    /// <summary>
    /// GetTimelineSummaryData passes this struct as an LPArray element, so the two strings in each
    /// element are converted to BSTRs on the way in.
    /// </summary>
    [ComVisible(true)]
    public struct TimeRangeStr
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string StartTime;
        [MarshalAs(UnmanagedType.BStr)]
        public string EndTime;
    }

    [ComVisible(true)]
    public struct TimelineLayerDetails
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string ID;
        [MarshalAs(UnmanagedType.BStr)]
        public string Alias;
        public long SwimlaneDetailsIndex;
    }
}
