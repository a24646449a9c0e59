/*
 * A sequential-layout struct that carries one server connection's fields between managed code and
 * the native sharing engine, with strings marshaled as BSTRs and flags as VARIANT_BOOLs.
 * Initialize fills every field from its arguments. ManageDataStoresPaneViewModel reads a
 * connection's values from this struct to build the ServerInfo that its server list shows.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// A server connection that sharing can publish to (a portal, a federated or standalone
    /// server), as the sharing engine lists it: its name, id and URLs and what the signed-in user
    /// may do there.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct ItemInfoValueBasic
    {
        /// <summary>
        /// With LayoutKind.Sequential the fields are laid out in the order they are declared, so
        /// reordering, inserting or removing a field changes the layout the other side of the
        /// marshaling reads.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)] public string m_path;
        [MarshalAs(UnmanagedType.BStr)] public string m_name;
        [MarshalAs(UnmanagedType.BStr)] public string m_typeID;
        [MarshalAs(UnmanagedType.BStr)] public string m_title;
        [MarshalAs(UnmanagedType.BStr)] public string m_type;
        [MarshalAs(UnmanagedType.BStr)] public string m_description;
        [MarshalAs(UnmanagedType.BStr)] public string m_url;
        /// <summary>
        /// VariantBool marshals each flag as a 16-bit VARIANT_BOOL (-1 for true, 0 for false), not
        /// as a 4-byte Win32 BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)] public bool m_isFederatedServer;
        [MarshalAs(UnmanagedType.VariantBool)] public bool m_isHosted;
        [MarshalAs(UnmanagedType.VariantBool)] public bool m_userCanPublish;
        [MarshalAs(UnmanagedType.VariantBool)] public bool m_userInAdminGroup;
        [MarshalAs(UnmanagedType.VariantBool)] public bool m_serverIsReadOnly;
        [MarshalAs(UnmanagedType.VariantBool)] public bool m_allowGPService;
        [MarshalAs(UnmanagedType.VariantBool)] public bool m_isKnowledgeServer;
        [MarshalAs(UnmanagedType.VariantBool)] public bool m_isEndeavour;
        [MarshalAs(UnmanagedType.BStr)] public string m_serverSideID;
        [MarshalAs(UnmanagedType.BStr)] public string m_adminUrl;
        [MarshalAs(UnmanagedType.BStr)] public string m_serverRole;
        /// <summary>
        /// A single string; ManageDataStoresPaneViewModel passes it unchanged as the ServerInfo
        /// server types, which the pages then search for a type name with a substring test.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)] public string m_serverTypes;
        [MarshalAs(UnmanagedType.BStr)] public string m_owningSystemUrl;
        /// <summary>
        /// A double is blittable, so it needs no MarshalAs and takes 8 bytes in the layout.
        /// </summary>
        public double m_serverVersion;
        [MarshalAs(UnmanagedType.BStr)] public string m_serverJSON;
        [MarshalAs(UnmanagedType.BStr)] public string m_connectionFilePath;

        /// <summary>
        /// Parameters follow the field order and many share a type (strings, bools), so swapping
        /// two of them compiles but fills the wrong fields. Because this is a struct, calling
        /// Initialize on a copy, such as a dictionary value read out, changes only that copy.
        /// </summary>
        public void Initialize(string path, string name, string typeID, string title, string type, string description, string url,
            bool isFederatedServer, bool isHosted, bool userCanPublish, bool userInAdminGroup, bool serverIsReadOnly, bool allowGPService,
            bool isKnowledgeServer, bool isEndeavour, string serverSideID, string adminUrl, string serverRole, string serverTypes,
            string owningSystemUrl, double serverVersion, string serverJSON, string connectionFilePath)
        {
            m_path = path;
            m_name = name;
            m_typeID = typeID;
            m_title = title;
            m_type = type;
            m_description = description;
            m_url = url;
            m_isFederatedServer = isFederatedServer;
            m_isHosted = isHosted;
            m_userCanPublish = userCanPublish;
            m_userInAdminGroup = userInAdminGroup;
            m_serverIsReadOnly = serverIsReadOnly;
            m_allowGPService = allowGPService;
            m_isKnowledgeServer = isKnowledgeServer;
            m_isEndeavour = isEndeavour;
            m_serverSideID = serverSideID;
            m_adminUrl = adminUrl;
            m_serverRole = serverRole;
            m_serverTypes = serverTypes;
            m_owningSystemUrl = owningSystemUrl;
            m_serverVersion = serverVersion;
            m_serverJSON = serverJSON;
            m_connectionFilePath = connectionFilePath;
        }
    }
}
