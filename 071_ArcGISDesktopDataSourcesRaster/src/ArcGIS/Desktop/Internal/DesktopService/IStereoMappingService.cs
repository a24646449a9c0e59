/*
 * Declares the native COM interface for stereo mapping. It checks whether an image pair or a
 * collection forms a valid stereo model, sets a map's source model, and queries stereo pairs and
 * the stereo table. It also drives zoom, pan, scale and overlay in a viewer, and reads colorizer
 * hints, histograms and image names for the current model. Most calls address a map by
 * repositoryID and mapPath, and the view calls add a viewerID. Several methods return more than
 * one result through out parameters, and none uses I1, so every bool crosses as VARIANT_BOOL.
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
    [global::System.Runtime.InteropServices.Guid("F0DFC10B-31C9-4A23-812C-C781BFD7070C")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IStereoMappingService
    {
        /// <summary>
        /// Returns two bools, the unannotated result and pcs, both marshaled as VARIANT_BOOL; both
        /// item infos are passed by ref as pointers.
        /// </summary>
        bool IsValidStereoModel(ref ESRI.ArcGIS.ItemIndex.ItemInfoValue leftItemInfo, ref ESRI.ArcGIS.ItemIndex.ItemInfoValue rightItemInfo, out bool pcs);
        /// <summary>
        /// Returns an int instead of a bool, and gives back pcs through an out parameter.
        /// </summary>
        int IsValidStereoModelCollection(ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, out bool pcs);
        bool SetStereoMapSourceModel(int repositoryID, string mapPath, int viewerID, ref ESRI.ArcGIS.ItemIndex.ItemInfoValue leftItemInfo, ref ESRI.ArcGIS.ItemIndex.ItemInfoValue rightItemInfo, string spatialRef, string demDataConn);
        /// <summary>
        /// The int[] return defaults to a SAFEARRAY of VT_I4.
        /// </summary>
        int[] SetStereoMapSourceCollection(int repositoryID, string mapPath, int viewerID, ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, string spatialRef);
        int[] QueryStereoPairs(int repositoryID, string mapPath);
        /// <summary>
        /// The three ID arrays come back as separate out SAFEARRAYs that the native side allocates;
        /// the signature does not tie their lengths. hGeometry is a raw pointer-sized handle.
        /// </summary>
        void QueryStereoTable(int repositoryID, string mapPath, string whereclause, nint hGeometry, string sortField, string sortDirection, bool bRefresh, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_I4)] out int[] pPairIDs, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_I4)] out int[] ppImage1IDs, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_I4)] out int[] ppImage2IDs);
        /// <summary>
        /// The In attribute makes ppPairIDs travel only to the native side, so any change made
        /// there is not copied back into the managed array.
        /// </summary>
        void QueryBestStereoPair(int repositoryID, string mapPath, double x, double y, [global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_I4)] int[] ppPairIDs);
        void ZoomOrPanToCurrentStereoModel(int repositoryID, string mapPath, int viewerID, bool zoom);
        /// <summary>
        /// The extent and the zoom flag reach the caller only through the five out parameters; the
        /// method returns void.
        /// </summary>
        void ExtentZoomorPan(int repositoryID, string mapPath, int viewerID, int leftImageID, int rightImageID, out double xMin, out double yMin, out double xMax, out double yMax, out bool zoom);
        void ZoomToSelectedPair(int repositoryID, string mapPath, int pairId, int viewerId);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetStereoTableConnection(int repositoryID, string mapPath);
        void CreateAndSetDefaultStereoModelColorizers(int repositoryID, string mapPath);
        /// <summary>
        /// Returns a bool plus two out BSTRs, which the runtime frees after copying them into
        /// managed strings.
        /// </summary>
        bool GetStereoModelColorizerHints(int repositoryID, string mapPath, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string leftImageHints, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string rightImageHints);
        /// <summary>
        /// bandIDs goes in as a SAFEARRAY of VT_I4, minP and maxP as doubles, and the result comes
        /// back as a SAFEARRAY of VT_R8.
        /// </summary>
        double[] GetPercentClipMinMaxByBandIndex(int repositoryID, string mapPath, bool leftImage, int[] bandIDs, double minP, double maxP);
        /// <summary>
        /// Returns the counts as an int[] SAFEARRAY and the lookups as a second, out, SAFEARRAY.
        /// </summary>
        int[] GetRasterHistogramCountByBandIndex(int repositoryID, string mapPath, bool leftImage, int bandID, int colorIndex, out int[] lookups);
        /// <summary>
        /// type is a plain int, not an enum, so the meaning of its values is not fixed in this
        /// declaration.
        /// </summary>
        void ToggleOverlayView(int repositoryID, string mapPath, int viewerID, int type);
        void SetScaleFromCurrentStereoModel(int repositoryID, string mapPath, int viewerID, double factor);
        /// <summary>
        /// Same shape as GetStereoModelColorizerHints: a bool result and two out BSTRs.
        /// </summary>
        bool GetCurrentStereoModelImageNames(int repositoryID, string mapPath, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string leftImageName, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string rightImageName);
        /// <summary>
        /// demDataConn is a string connection, the same kind of value SetStereoMapSourceModel
        /// takes.
        /// </summary>
        void SetDEMSource(int repositoryID, string mapPath, string demDataConn);
    }
    #nullable restore
}
