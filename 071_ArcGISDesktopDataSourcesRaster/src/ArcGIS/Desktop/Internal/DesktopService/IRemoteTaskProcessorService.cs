/*
 * Declares the native COM interface for remote processing tasks on a portal. Every method except
 * the last takes the portal URL first. SubmitJob returns a string, and the per-job calls for
 * status, messages, info, output and cancel each take the same portalURL, taskType and taskName
 * triple plus a jobID string. The last two methods create a service item from those strings and
 * add a service URL to a map. Calls dispatch through the vtable in declaration order.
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
    [global::System.Runtime.InteropServices.Guid("BEDDB41F-2B43-46AF-B2CE-6FA4FB77A90B")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IRemoteTaskProcessorService
    {
        /// <summary>
        /// taskType is an enum and crosses as its underlying integer, so its values must match the
        /// native enumeration.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        bool DoesSupportTaskType(string portalURL, ArcGIS.Desktop.Internal.DesktopService.esriRemoteTaskType taskType);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetPortalSharingPrivileges(string portalURL);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string SubmitJob(string portalURL, ArcGIS.Desktop.Internal.DesktopService.esriRemoteTaskType taskType, string taskName, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet taskParams);
        /// <summary>
        /// The status enum comes back as its underlying integer and is cast to esriRemoteJobStatus
        /// without any range check, so a value the enum does not name still arrives.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.esriRemoteJobStatus GetJobStatus(string portalURL, ArcGIS.Desktop.Internal.DesktopService.esriRemoteTaskType taskType, string taskName, string jobID);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetJobMessages(string portalURL, ArcGIS.Desktop.Internal.DesktopService.esriRemoteTaskType taskType, string taskName, string jobID);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetJobInfo(string portalURL, ArcGIS.Desktop.Internal.DesktopService.esriRemoteTaskType taskType, string taskName, string jobID);
        /// <summary>
        /// outputParamName comes before jobID here, unlike the other per-job calls, where jobID
        /// follows taskName directly.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetJobOutput(string portalURL, ArcGIS.Desktop.Internal.DesktopService.esriRemoteTaskType taskType, string taskName, string outputParamName, string jobID);
        /// <summary>
        /// CancelJob reports its result as a one-byte I1 bool.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        bool CancelJob(string portalURL, ArcGIS.Desktop.Internal.DesktopService.esriRemoteTaskType taskType, string taskName, string jobID);
        /// <summary>
        /// serviceType is a string here, not the esriRemoteTaskType enum used by the job calls.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        bool IsServiceNameAvailable(string portalURL, string serviceType, string name);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        bool IsDataSourceAccessible(string portalURL, ArcGIS.Desktop.Internal.DesktopService.esriRemoteTaskType taskType, string dataSourceURI);
        /// <summary>
        /// All nine arguments are strings passed as BSTRs, including sharingInfo.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string CreateJobResultServiceItem(string portalURL, string serviceType, string name, string title, string desc, string tags, string folder, string folderId, string sharingInfo);
        /// <summary>
        /// Unlike every other method here, it addresses a map by repositoryID and mapPath and takes
        /// no portal URL.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string AddJobResultServiceToMap(int repositoryID, string mapPath, string serviceURL);
    }
    #nullable restore
}
