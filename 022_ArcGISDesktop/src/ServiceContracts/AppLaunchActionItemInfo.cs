/*
 * Carries one launch action item across COM: its id, label, description, URL flags and URLs, and
 * its category and layer lists. It is passed by ref to IIndoorsService.AddLaunchActionItem and
 * EditLaunchActionItem. As a C# struct it has sequential layout by default, so the field order
 * here is the native layout.
 */
using System.Runtime.InteropServices;
namespace ServiceContracts
{
    [ComVisible(true)]
    internal struct AppLaunchActionItemInfo
    {
        [MarshalAs(UnmanagedType.BStr)] public string launchActionId;
        [MarshalAs(UnmanagedType.BStr)] public string launchActionLabel;
        [MarshalAs(UnmanagedType.BStr)] public string launchActionDescription;
        [MarshalAs(UnmanagedType.Bool)] public bool isWebUrlEnabled;
        [MarshalAs(UnmanagedType.BStr)] public string webLayerUrl;
        [MarshalAs(UnmanagedType.BStr)] public string mobileLayerUrl;
        /// <summary>
        /// Each array crosses as a SAFEARRAY whose element type is fixed here: BSTR for the string
        /// arrays and VT_I4 for mapServiceLayerIds.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] public string[] categoryIds;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] public string[] categoryNames;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] public string[] layerURIs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] public string[] layerNames;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] public string[] layerURLs;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] public int[] mapServiceLayerIds;
        [MarshalAs(UnmanagedType.Bool)] public bool isMobileUrlEnabled;
        [MarshalAs(UnmanagedType.Bool)] public bool hasInvalidTargets;
    };
}
