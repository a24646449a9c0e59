/*
 * Describes one data store entry for COM interop in a sequential layout. It holds names,
 * server-side and client-side folder and connection paths, file server location, validation and
 * type enums, portal item details and sharing flags. Strings travel as BSTRs, flags as one-byte
 * booleans and modified as a 64-bit integer.
 */
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Sharing;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Sharing
{
    [StructLayout(LayoutKind.Sequential)]
    [ComVisible(true), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct DataStoreItem
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string name;
        [MarshalAs(UnmanagedType.BStr)]
        public string displayName;
        /// <summary>
        /// U1 makes each bool a single byte instead of the default four-byte Win32 BOOL, so native
        /// code must declare these as one-byte fields in the same order.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool isManaged;
        [MarshalAs(UnmanagedType.U1)]
        public bool isFolder; // to indicate the datastore is folder
        [MarshalAs(UnmanagedType.BStr)]
        public string folderPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string folderClientPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string hostName;
        [MarshalAs(UnmanagedType.BStr)]
        public string connectionString;
        [MarshalAs(UnmanagedType.BStr)]
        public string connectionClientString;
        [MarshalAs(UnmanagedType.BStr)]
        public string fileServerPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string fileServerHost;
        /// <summary>
        /// The enum fields carry no MarshalAs attribute, so they marshal as their underlying 32-bit
        /// int values.
        /// </summary>
        public esriDataStoreValidation dataStoreValidation;
        public esriManagedDataStoreType managedDataStoreType;
        [MarshalAs(UnmanagedType.U1)]
        public bool isPortalDataStoreItem;
        public esriDataStoreType dataStoreType;

        [MarshalAs(UnmanagedType.BStr)]
        public string itemid;
        [MarshalAs(UnmanagedType.BStr)]
        public string owner;
        [MarshalAs(UnmanagedType.BStr)]
        public string tags;
        [MarshalAs(UnmanagedType.BStr)]
        public string serverId;
        [MarshalAs(UnmanagedType.BStr)]
        public string portalFolder;

        [MarshalAs(UnmanagedType.I8)]
        public long modified;

        [MarshalAs(UnmanagedType.BStr)]
        public string folderId;
        [MarshalAs(UnmanagedType.U1)]
        public bool shareWithMyOrganization;
        [MarshalAs(UnmanagedType.U1)]
        public bool shareWithEveryone;
        /// <summary>
        /// The group IDs travel as one string rather than as an array.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string sharedGroupIDs;
        [MarshalAs(UnmanagedType.U1)]
        public bool requireServicesRestart;
    }
}
