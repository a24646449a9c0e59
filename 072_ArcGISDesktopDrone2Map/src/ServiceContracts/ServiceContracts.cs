/*
 * Declares the contracts shared with JSON and with native interop code: an enum of processing
 * engines that is serialized by its EnumMember names, and plain structs of paths and settings
 * whose strings are marshaled as COM BSTRs. The structs hold no logic, so their field order and
 * marshaling attributes set the sequential layout that native callers read.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ServiceContracts
{

    [JsonConverter(typeof(ArcGIS.Desktop.Drone2Map.Util.UnknownHandlingStringEnumConverter))]
    enum ProcessingEngineEnum
    {
        /// <summary>
        /// Each EnumMember value is the exact JSON string written and read for that member.
        /// </summary>
        [EnumMember(Value = "P4D")]
        P4D,

        [EnumMember(Value = "OM")]
        OM,

        [EnumMember(Value = "SURE")]
        SURE,

        [EnumMember(Value = "Unknown")]
        Unknown,
    }

    /// <summary>
    /// EditorBrowsable Never hides this struct from IntelliSense without limiting access to it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct QualityReportParameters
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string ProjectName;
        [MarshalAs(UnmanagedType.BStr)]
        public string OutReportFile;
        [MarshalAs(UnmanagedType.BStr)]
        public string OutReportFolder;
        [MarshalAs(UnmanagedType.BStr)]
        public string FgdbPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string MdPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string SolutionTablePath;
        [MarshalAs(UnmanagedType.BStr)]
        public string SolutionPointsTablePath;
        [MarshalAs(UnmanagedType.BStr)]
        public string ControlPointsTablePath;
        [MarshalAs(UnmanagedType.BStr)]
        public string DemPath;
    }

    internal struct ServiceAvailableInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string SharingServerURL;
        [MarshalAs(UnmanagedType.BStr)]
        public string UserName;
        [MarshalAs(UnmanagedType.BStr)]
        public string ServiceName;
        public D2MServiceType ServerType;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct SureTileBasedProcessingParameters
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string SurfaceReconFolder;
        [MarshalAs(UnmanagedType.BStr)]
        public string WaterbodyShapefile;
        [MarshalAs(UnmanagedType.BStr)]
        public string CorrectionFeaturesShapefile;
        [MarshalAs(UnmanagedType.BStr)]
        public string TilesShapefile;
        [MarshalAs(UnmanagedType.BStr)]
        public string OutputDirectory;
        /// <summary>
        /// I1 marshals the flag as a single byte rather than the default four-byte Win32 BOOL, so
        /// native code must read one byte here.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool UseGPU;
    }
}
