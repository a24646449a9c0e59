using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal partial interface _IMapAuthoringService
    {
        /// <summary>
        /// The elevation sources (their CIM XML) that the data connection makes for the map, and the datum
        /// transformations (their CIM XML) the map needs for them (the elevation surface source page's call;
        /// no declaration gives it).
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] GetElevationSourcesFromDataConnection(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string dataConnectionXML, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] datumTransformXMLs);
    }
}
