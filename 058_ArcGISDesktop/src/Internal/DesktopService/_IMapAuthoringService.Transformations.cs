using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal partial interface _IMapAuthoringService
    {
        /// <summary>The datum transformations offered between a source and a target XY/Z pair, for the map at mapPath of the project.</summary>
        INativePropertySet[] QueryDatumTransformationChoices(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath,
                                                             int sourceWKID, [MarshalAs(UnmanagedType.BStr)] string sourceWKT, int sourceVCSWKID, [MarshalAs(UnmanagedType.BStr)] string sourceVCSWKT,
                                                             int targetWKID, [MarshalAs(UnmanagedType.BStr)] string targetWKT, int targetVCSWKID, [MarshalAs(UnmanagedType.BStr)] string targetVCSWKT);
    }
}
