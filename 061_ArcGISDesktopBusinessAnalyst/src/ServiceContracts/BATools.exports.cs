using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// Search fields enumeration.
    /// </summary>
    /// <remarks>
    /// .NET enums cannot be passed in COM method parameter list directly and this enum should be used for that.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum SearchFields
    {
        /// <exclude/>
        All = 0,
        /// <exclude/>
        CompanyName
    }

    /// <summary>
    ///Semantic search enumeration.
    /// </summary>
    /// <remarks>
    /// .NET enums cannot be passed in COM method parameter list directly and this enum should be used for that.
    /// </remarks>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum SemanticSearchTool
    {
        /// <summary>Search POI </summary>
        POISearch,

        /// <summary>Search Variables Data Browser</summary>
        VariablesDataBrowser
    }



    /// <summary>Tag structure</summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct Tag
    {
        /// <summary>
        /// Tag ID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string id;

        /// <summary>
        /// Tag name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string name;

        /// <summary>
        /// Tag value
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string value;
    }

    /// <summary>Standard geography ID structure</summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct StandardGeographyId
    {
        /// <summary>
        /// Geography ID or null if composite standard geography ID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string GeoLevelId;

        /// <summary>
        /// Unit IDs of selected geography level or standards
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] UnitId;
    }

    /// <summary>Travel unit structure</summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct TravelUnit
    {
        /// <summary>
        /// Distance type
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public DistanceCalcType DistanceType;

        /// <summary>
        /// Measure unit
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public MeasureUnits Measure;

        /// <summary>
        /// Display text
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Text;
    }

    /// <summary>Travel mode information structure</summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct TravelModeInfo
    {
        /// <summary>
        /// Travel mode ID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ID;

        /// <summary>
        /// Travel mode name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;

        /// <summary>
        /// Travel mode alternative name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string AltName;

        /// <summary>
        /// Impedance attribute name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string ImpedanceAttributeName;

        /// <summary>
        /// Distance attribute name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string DistanceAttributeName;

        /// <summary>
        /// Time attribute name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string TimeAttributeName;

        /// <summary>
        /// Travel mode description in JSON format
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string JsonDescription;

        /// <summary>
        /// Sent as a 4-byte unsigned integer, so the DistanceCalcType values must fit in 32 bits
        /// and keep the same numbers on both sides of the COM boundary. Renumbering or reordering
        /// the enum changes what callers receive.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public DistanceCalcType DistanceType;
    }


    /// <summary>
    /// Callers see these states only as their integer values, 0 through 3, taken from declaration
    /// order. Reordering or inserting members shifts those numbers for every caller, so new states
    /// belong at the end.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum esriDemocalcIndexStatus
    {
        /// <summary>
        /// Zero is the default for this enum, so a status left unset reads as OK.
        /// </summary>
        esriDemocalcIndexStatusOK,
        esriDemocalcIndexStatusNotExist,
        esriDemocalcIndexStatusOutdated,
        esriDemocalcIndexStatusNotRequired,
    }

    /// <summary>
    /// Carries one script failure across COM, pairing the reported line with its text.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct ScriptErrorInfo
    {
        /// <summary>
        /// Marshaled as a signed 32-bit integer, so the caller receives the value as a plain long.
        /// A default instance reports line 0 with a null message.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int LineNumber;

        /// <summary>
        /// Passed as a BSTR, so a null string arrives on the other side as a null BSTR rather than
        /// an empty one.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Message;
    }

    /// <summary>
    /// TData Collection struct
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct TDataCollection
    {

        /// <summary>
        /// Collection ID
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string id;

        /// <summary>
        /// Collection title
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string title;

        /// <summary>
        /// Description
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string description;

        /// <summary>
        /// Owner name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string owner;

        /// <summary>
        /// Infographics name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string infographics;

        /// <summary>
        /// Infographics name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string infographics2;

        /// <summary>
        /// Category name
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string category;

        /// <summary>
        /// Report id
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string reportid;

        /// <summary>
        /// Keywords
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string keywords;

        /// <summary>
        /// Thumbnail file contents
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        public byte[] thumbnail;
    }

    /// <summary>BA renderer properties structure</summary>
    [ComVisible(true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct SARendererProperties
    {
        /// <exclude/>
        [MarshalAs(UnmanagedType.BStr)]
        public string ColorRampXML;

        /// <exclude/>
        public ArcGIS.Core.CIM.ClassificationMethod Method;

        /// <exclude/>
        public int ClassNum;

        /// <exclude/>
        public double ClassificationTransparency;

        /// <exclude/>
        [MarshalAs(UnmanagedType.BStr)]
        public string OutlineColorXML;

        /// <exclude/>
        public double OutlineWidth;
    }

    /// <summary>BA scoring properties structure</summary>
    [ComVisible(true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct SAScoringProperties
    {
        /// <exclude/>
        public ArcGIS.Core.CIM.BAPresetMethod PresetMethod;

        /// <exclude/>
        public ArcGIS.Core.CIM.BAPreprocessingMethod PreprocessingMethod;

        /// <exclude/>
        public ArcGIS.Core.CIM.BACombinationMethod CombinationMethod;

        /// <exclude/>
        public ArcGIS.Core.CIM.BAFinalScoreMethod FinalScoreMethod;
    }


    /// <summary>Segmentation cluster info structure</summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct SegmentationClusterInfo
    {
        /// <summary>Segmentation cluster ID</summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Id;

        /// <summary>Segmentation cluster name</summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;

        /// <summary>Segmentation cluster alias</summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Alias;

        /// <summary>Segmentation cluster long Description</summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string LongDescription;
    }

    /// <summary>
    /// Holds the bounds of a set of values in Min and Max, both sent as 8-byte doubles. When
    /// SortedFinalScoreValues is filled, its first and last entries are expected to match Min and
    /// Max. For example, scores 2.5, 4.0 and 9.1 give Min 2.5 and Max 9.1.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct ValuesRange
    {
        /// <summary>Minimum value</summary>
        [MarshalAs(UnmanagedType.R8)]
        public double Min;

        /// <summary>Maximum value</summary>
        [MarshalAs(UnmanagedType.R8)]
        public double Max;

        /// <summary>Sorted final score values. It is supported only for Nearest Neighbor methods</summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
        public double[] SortedFinalScoreValues;
    }

    /// <summary>
    /// Wraps the category list in a struct so it can cross COM as a single value. A struct left at
    /// its default has a null array, not an empty one, so readers should check for both.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct VariablesInfo
    {
        /// <summary>
        /// Sent as a SAFEARRAY of BSTR. An empty array and a null array reach the caller
        /// differently, so the side that fills this field decides which one callers will see.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] categories;
    }


}
