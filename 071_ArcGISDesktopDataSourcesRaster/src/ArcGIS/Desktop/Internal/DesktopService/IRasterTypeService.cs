/*
 * Declares the native COM interface for raster types. It lists the type names, reads their
 * parameters for a data connection, updates them against a current property set and saves them
 * under an output name. It also supplies a fresh INativePropertySet and reads variables, cameras,
 * frames tables, trajectories and sensor spatial references from files. Calls dispatch through the
 * vtable in declaration order, like the other DesktopService imports. Property sets are the shared
 * currency between calls: the caller passes them in and gets them back as interface pointers.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.CompilerServices;
    
    #nullable enable
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Runtime.InteropServices.Guid("CB7A1CAB-6594-4306-969B-11452AA1B717")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IRasterTypeService
    {
        /// <summary>
        /// Takes no input; the names come back as a SAFEARRAY of BSTR, one string per type.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] QueryRasterTypeNames();
        /// <summary>
        /// An unannotated interface return marshals as an interface pointer, the same as the
        /// explicit Interface returns in this file.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryRasterTypeParameters(string rasterTypeName, string dataConnectionXml);
        /// <summary>
        /// pCurrentProperties goes in as an interface pointer, and a separate property set comes
        /// back as the return value.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryUpdatedRasterTypeParameters(string rasterTypeName, string dataConnectionXml, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pCurrentProperties);
        /// <summary>
        /// Takes an input name, a parameter set and an output name, and returns a BSTR.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string SetRasterTypeParameters(string inRasterTypeName, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pParameters, string outRasterTypeName);
        /// <summary>
        /// This is the one method here that returns a property set without taking any input.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet CreateNativePropertySet();
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryVariables(string inVariableFilePath, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pGDALProperties);
        void GetUpdatedVariableNames(string gribTabPaths, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pVariables, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pGDALProperties);
        /// <summary>
        /// The double return is blittable and comes back unchanged.
        /// </summary>
        double GetCellSpacing(string pVariableName, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pGDALMetadata);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetRasterTypeDataSourceInfo(string inRasterTypeName);
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetUAVCameraParameters(string inCameraFilePath);
        /// <summary>
        /// focalLength, columns and rows are passed by value, next to the camera make and model
        /// strings.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetClosestMatchCameraParameters(string cameraMake, string cameraModel, double focalLength, int columns, int rows);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string TryGetInfoFromFramesTable(string frameTablePath);
        /// <summary>
        /// cameraIDs crosses as a SAFEARRAY of BSTR.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string TryGetFrameCameraParameters(string cameraTablePath, string[] cameraIDs);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string SaveFramesTableWithUpdatedSR(string wksGDBPath, string frTable, string wkidStr);
        /// <summary>
        /// I1 reads the result as a one-byte bool.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        bool IsCloudStorage(string uri);
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryTrajectoryInfo(string filePath);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] QueryTrajectoryTypeNames();
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QuerySensorDataSR(string inFolder, string rasterType);
        /// <summary>
        /// CanOpen takes a path and an array of type names and returns a SAFEARRAY of BSTR; the
        /// signature does not tie the length of the result to the length of the input.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] CanOpen(string path, string[] rasterTypeNames);
    }
    #nullable restore
}
