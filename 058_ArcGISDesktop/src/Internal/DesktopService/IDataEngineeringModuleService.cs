using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// IDataEngineeringModuleService
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("9D4C41AF-1379-4436-B13E-24CFA65F04A4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDataEngineeringModuleService
    {
        /// <summary>
        /// This is the only member, so it occupies the first slot after the three IUnknown slots.
        /// </summary>
        IDataEngineeringService GetDEService(int repID, string path);
    }

    /// <summary>
    /// IDataEngineeringService
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("57584101-F7F1-4F10-8711-167ED9358458")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDataEngineeringService
    {
        /// <summary>
        /// Slot order must match the native interface, as with the other IUnknown-based interfaces
        /// here.
        /// </summary>
        void SetProp(
            [MarshalAs(UnmanagedType.BStr)] string prop,
            [MarshalAs(UnmanagedType.BStr)] string val);

        void CommitChanges();

        void CreateSummaryStatistics(
            [MarshalAs(UnmanagedType.BStr)] string seriesType);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryStatistics(
             [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]   string[] valueField,
             [MarshalAs(UnmanagedType.BStr)]  string weightField,
            int is_sample);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFieldDescriptions();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCount([MarshalAs(UnmanagedType.BStr)]  string countField);

        /// <summary>
        /// locationId is a 64-bit long, so the native parameter must be 64-bit as well.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
        double[] GetValuesSpaceTimeCubeLayer(
             [MarshalAs(UnmanagedType.BStr)]  string layerURI,
             [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]  string[] fields,
            long locationId);
    }

    /// <summary>
    /// _IDataEngineeringServiceCallback
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("24C6FB7F-7ACB-4E8E-A673-E6ED4F531A5F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface _IDataEngineeringServiceCallback
    {
        /// <summary>
        /// The slot-order rule applies here as well. Keep both callbacks in this order.
        /// </summary>
        void OnStatCreated([MarshalAs(UnmanagedType.I4)] int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string layerURI);
        void OnStatsPropertiesChanged([MarshalAs(UnmanagedType.I4)] int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string layerURI,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] hints);
    }
}
