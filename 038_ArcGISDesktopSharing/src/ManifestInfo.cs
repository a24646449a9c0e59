/*
 * Carries sharing settings across native interop in a sequential struct whose strings travel as
 * BSTRs. Its fields are the context, service and server types, repository and template IDs, paths
 * and names, layer and table lists, tiling file and a message.
 */
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Sharing;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal struct ManifestInfo
    {
        /// <summary>
        /// The enum fields marshal as their underlying int values.
        /// </summary>
        public eSharingContext _sharingContext;
        public eSVCServiceType _eServiceType;
        public eSVCServerType _eServerType;
        public int _repositoryID;
        public int _sharingTemplateID;
        [MarshalAs(UnmanagedType.BStr)]
        public string _activeMapPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string _sharingName;
        [MarshalAs(UnmanagedType.BStr)]
        public string _sharingID;
        [MarshalAs(UnmanagedType.BStr)]
        public string _onPremisePath;
        [MarshalAs(UnmanagedType.BStr)]
        public string _inputConnectionID;
        [MarshalAs(UnmanagedType.BStr)]
        public string _bsServiceSubType;
        [MarshalAs(UnmanagedType.BStr)]
        public string _sdDraftFilePath;
        [MarshalAs(UnmanagedType.BStr)]
        public string _layerList;
        [MarshalAs(UnmanagedType.BStr)]
        public string _tableList;
        [MarshalAs(UnmanagedType.BStr)]
        public string _bsTilingSchemaFile;
        [MarshalAs(UnmanagedType.BStr)]
        public string _message;
        /// <summary>
        /// These bools have no MarshalAs, so inside a struct they marshal as four-byte Win32 BOOLs,
        /// unlike the one-byte flags in DataStoreItem.
        /// </summary>
        public bool _bLoadTilingFromBasemapLayer;
        public bool _isViewingModeGlobalScene;
        public bool _isPortal;
        public bool _forVectorTileService;
    }
}
