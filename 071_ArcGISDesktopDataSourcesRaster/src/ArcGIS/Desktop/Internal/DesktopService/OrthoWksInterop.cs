/*
 * Structures and a COM interface that carry ortho-workspace data across the managed/native
 * boundary. They cover parameters for adding workspace items, batch-editor search results,
 * workspace creation settings and CUDA GPU details, plus an IUnknown-based collection of item
 * infos read by count and index. The MarshalAs attributes fix how each field crosses: strings as
 * BSTR, arrays as SAFEARRAY, and explicit integer and boolean widths. The native side must read
 * exactly this layout.
 */
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// C# structs default to sequential layout, so fields cross in declaration order, and
    /// reordering or inserting a field changes what native code reads.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct AddOrthoWksItemsParams
    {
        public IOrthoWorkspaceInfoInterop WksInfo;
        /// <summary>
        /// Default struct marshalling turns an unattributed bool field into a 4-byte Win32 BOOL.
        /// </summary>
        public bool StateChanged;
        public esriOrthoWksState WksState;
        /// <summary>
        /// Each string becomes its own BSTR element of the SAFEARRAY.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] ItemIDs;
        /// <summary>
        /// The enum array travels as VT_I4, so each esriOrthoWksItemType crosses as its 32-bit
        /// integer value, and renumbering the enum changes what native code receives.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public esriOrthoWksItemType[] ItemTypes;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] ItemPaths;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public int[] AddItemToMapFlags;
        [MarshalAs(UnmanagedType.I4)]
        public int CreateAdjustedFinalBackups;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct BatchEditorSearchResult
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string ItemPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string RFxURI;
        [MarshalAs(UnmanagedType.BStr)]
        public string RFxCLSID;
        [MarshalAs(UnmanagedType.BStr)]
        public string RFxTypeName;
        /// <summary>
        /// No SafeArraySubType is given here, so the marshaller takes the element type from int[],
        /// which is VT_I4.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        public int[] ObjectIDs;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct CreateOrthoWksParams
    {
        public int ProjectID;
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string Description;
        public bool IsRealityMapping;
        public esriOrthoWksType WksType;
        [MarshalAs(UnmanagedType.BStr)]
        public string ScenarioType;
        public double ForwardOverlap;
        public double SidewardOverlap;
        public Basemap Basemap;
        [MarshalAs(UnmanagedType.BStr)]
        public string SpatialReference;
        public bool AllowAdjustmentReset;
        public bool ManageUsingSDE;
        [MarshalAs(UnmanagedType.BStr)]
        public string SDEConnectionFile;
        [MarshalAs(UnmanagedType.BStr)]
        public string DefaultReferenceDEM;
        [MarshalAs(UnmanagedType.BStr)]
        public string ImageCollectionInfoFile;
        [MarshalAs(UnmanagedType.BStr)]
        public string LidarDataRefsInfoFile;
        public bool ImportAndUsePreparedData;
        [MarshalAs(UnmanagedType.BStr)]
        public string PreparedImageCollection;
        [MarshalAs(UnmanagedType.Struct)]
        public ItemInfoValue PreparedImageCollectionIIV;
        public bool PreparedCollectionIsAdjusted;
        [MarshalAs(UnmanagedType.BStr)]
        public string PreparedControlPoints;
        [MarshalAs(UnmanagedType.BStr)]
        public string PreparedSolutionPoints;
        [MarshalAs(UnmanagedType.BStr)]
        public string PreparedSolutionTable;
        [MarshalAs(UnmanagedType.BStr)]
        public string PreparedSolutionDSM;
        [MarshalAs(UnmanagedType.BStr)]
        public string PreparedFiducialPoints;
        [MarshalAs(UnmanagedType.BStr)]
        public string PreparedFiducialTemplates;
        /// <summary>
        /// I1 makes this field a single byte, unlike the 4-byte default used by IsRealityMapping,
        /// ManageUsingSDE and the other unattributed bools here, so native code must read each at
        /// its own width.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool UsePreparedInputDataByRef;
        [MarshalAs(UnmanagedType.I1)]
        public bool IsRemoteProcessing;
        [MarshalAs(UnmanagedType.BStr)]
        public string HostPortalURL;
        [MarshalAs(UnmanagedType.BStr)]
        public string PortalItemDefaultsJSON;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] GeoTransformations;
        [MarshalAs(UnmanagedType.BStr)]
        public string RasterTypeName;
        [MarshalAs(UnmanagedType.BStr)]
        public string CameraInfosJSON;
        [MarshalAs(UnmanagedType.BStr)]
        public string PortalProjectMissionJSON;
        [MarshalAs(UnmanagedType.BStr)]
        public string ParallelProcessingFactor;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct CudaGpuInformation
    {
        public int GpuId;
        public int ComputeVersionMajor;
        public int ComputeVersionMinor;
        [MarshalAs(UnmanagedType.R4)]
        public float TotalGlobalMemory;
    }

    /// <summary>
    /// With ComImport and InterfaceIsIUnknown, the methods map in declaration order to vtable slots
    /// after QueryInterface, AddRef and Release, so reordering them calls the wrong native method.
    /// The Guid is the IID used when querying the native object.
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("BF8C2531-EB5C-4C37-AB38-8C2B18800244")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IArrayOfOrthoWksItemInfoInterop
    {
        [return: MarshalAs(UnmanagedType.I4)]
        int GetCount();

        /// <summary>
        /// The returned item crosses as a COM interface pointer and arrives wrapped in a runtime
        /// callable wrapper.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IOrthoWksItemInfoInterop GetItemInfo(int index);
    }
}
