using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// One sharing job as it is handed by ref to the sharing engine (publish, stage, package,
    /// save): what to share, where to, and with whom; the engine writes the job's id, processing
    /// folder and results back into it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct SharingInfo
    {
        public eSharingOperation sharingOperation;
        public int processID;
        public int overwriteFlag;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool externalProcessing;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool shareWithEveryone;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool shareWithMyOrganization;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] manifestPaths;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] selectedCategories;
        [MarshalAs(UnmanagedType.BStr)]
        public string connectionID;
        [MarshalAs(UnmanagedType.BStr)]
        public string targetServerURL;
        [MarshalAs(UnmanagedType.BStr)]
        public string sharingServerURL;
        [MarshalAs(UnmanagedType.BStr)]
        public string userName;
        [MarshalAs(UnmanagedType.BStr)]
        public string webItemName;
        [MarshalAs(UnmanagedType.BStr)]
        public string webItemTitle;
        [MarshalAs(UnmanagedType.BStr)]
        public string sharedGroupIDs;
        [MarshalAs(UnmanagedType.BStr)]
        public string stagingFolder;
        [MarshalAs(UnmanagedType.BStr)]
        public string processingFolder;
        [MarshalAs(UnmanagedType.BStr)]
        public string originalAPRX;
        [MarshalAs(UnmanagedType.BStr)]
        public string miscConfigProps;
        [MarshalAs(UnmanagedType.BStr)]
        public string layerPublishingProps;
        [MarshalAs(UnmanagedType.BStr)]
        public string sharingResults;
        [MarshalAs(UnmanagedType.BStr)]
        public string map20CIMPath;
        // The view the web map or layer is shared from, the web item's summary and tags, whether the scene is global,
        // and a package's own settings (JSON).
        public int viewerID;
        [MarshalAs(UnmanagedType.BStr)]
        public string summary;
        [MarshalAs(UnmanagedType.BStr)]
        public string tags;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool isViewingModeGlobalScene;
        [MarshalAs(UnmanagedType.BStr)]
        public string packagingProps;

        /// <summary>Back to an unset job: no operation, no id, nothing to share, every text empty.</summary>
        public void Reset()
        {
            this = default;
            sharingOperation = eSharingOperation.Unknown;
            processID = -1;
            manifestPaths = new string[0];
            selectedCategories = new string[0];
            connectionID = targetServerURL = sharingServerURL = userName = webItemName = webItemTitle = string.Empty;
            sharedGroupIDs = stagingFolder = processingFolder = originalAPRX = miscConfigProps = layerPublishingProps = sharingResults = map20CIMPath = string.Empty;
            viewerID = -1;
            summary = tags = packagingProps = string.Empty;
        }
    }
}
