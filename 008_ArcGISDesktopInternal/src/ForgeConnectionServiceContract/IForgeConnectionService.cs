/*
 * Declares a COM interface, bound by its GUID and derived from IUnknown only, through which
 * managed code calls a native service. Most calls take an HttpParamInfo by reference plus
 * call-specific identifiers, and hand back a BSTR result together with an out response body,
 * integer status code and header string. The transfer calls return a one-byte bool instead, and
 * the credential calls move plain strings. Because the runtime maps methods to vtable slots in
 * declaration order, the order of the members is part of the contract.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using IAuthorizedProxy = ArcGIS.Desktop.Internal.ForgeConnectionServiceContract;

namespace ArcGIS.Desktop.Internal.ForgeConnectionServiceContract
{
    /// <summary>
    /// The GUID must match the native interface identifier. With InterfaceIsIUnknown the first
    /// declared method takes the slot right after QueryInterface, AddRef and Release, with no
    /// IDispatch slots in between.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [ComImport, Guid("9B710908-EA62-4A5E-B5E9-F8AF4E3457DD")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IForgeConnectionService
    {
        #region Normal Calls

        /// <summary>
        /// IAuthorizedProxy aliases this same namespace, so the type is the HttpParamInfo declared
        /// alongside this interface. Passing it as [In] ref sends the struct's address but copies
        /// nothing back after the call.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string FetchNextGroup(
            [In, MarshalAs(UnmanagedType.Struct)] ref IAuthorizedProxy.HttpParamInfo paramInfo,
            string path,
            [MarshalAs(UnmanagedType.BStr)] out string response,
            out int status_code,
            [MarshalAs(UnmanagedType.BStr)] out string responseHeaders);

        /// <summary>
        /// Same shape as FetchNextGroup, with a payload string in place of the path.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetToken(
            [In, MarshalAs(UnmanagedType.Struct)] ref IAuthorizedProxy.HttpParamInfo paramInfo,
            string payload,
            [MarshalAs(UnmanagedType.BStr)] out string response,
            out int status_code,
            [MarshalAs(UnmanagedType.BStr)] out string responseHeaders);

        /// <summary>
        /// Unlike its neighbours, this takes only the bearer string and no HttpParamInfo, and
        /// returns no status code or headers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string SetToken(
            [In, MarshalAs(UnmanagedType.BStr)] string bearerToken);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetHubList(
            [In, MarshalAs(UnmanagedType.Struct)] ref IAuthorizedProxy.HttpParamInfo paramInfo,
            [MarshalAs(UnmanagedType.BStr)] out string response,
            out int status_code,
            [MarshalAs(UnmanagedType.BStr)] out string responseHeaders);

        /// <summary>
        /// String parameters without an attribute still marshal as BSTR, since that is the default
        /// for strings in COM interface methods.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetProjects(
            [In, MarshalAs(UnmanagedType.Struct)] ref IAuthorizedProxy.HttpParamInfo paramInfo,
            string hubId,
            [MarshalAs(UnmanagedType.BStr)] out string response,
            out int status_code,
            [MarshalAs(UnmanagedType.BStr)] out string responseHeaders);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTopFolders(
            [In, MarshalAs(UnmanagedType.Struct)] ref IAuthorizedProxy.HttpParamInfo paramInfo,
            string hubId,
            string projectId,
            [MarshalAs(UnmanagedType.BStr)] out string response,
            out int status_code,
            [MarshalAs(UnmanagedType.BStr)] out string responseHeaders);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFolderContents(
            [In, MarshalAs(UnmanagedType.Struct)] ref IAuthorizedProxy.HttpParamInfo paramInfo,
            string projectId,
            string folderId,
            [MarshalAs(UnmanagedType.BStr)] out string response,
            out int status_code,
            [MarshalAs(UnmanagedType.BStr)] out string responseHeaders);

        #endregion

        #region Auth Calls
        /// <summary>
        /// Identical signature to GetToken, so callers can build both requests the same way.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string RefreshToken(
            [In, MarshalAs(UnmanagedType.Struct)] ref IAuthorizedProxy.HttpParamInfo paramInfo,
            string payload,
            [MarshalAs(UnmanagedType.BStr)] out string response,
            out int status_code,
            [MarshalAs(UnmanagedType.BStr)] out string responseHeaders);
        #endregion

        #region Item Calls

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemMetadata(
            [In, MarshalAs(UnmanagedType.Struct)] ref IAuthorizedProxy.HttpParamInfo paramInfo,
            string projectId, string itemId,
            [MarshalAs(UnmanagedType.BStr)] out string response,
            out int status_code,
            [MarshalAs(UnmanagedType.BStr)] out string responseHeaders);

        /// <summary>
        /// I1 marshals the result as a single byte. Without it the marshaler would assume the
        /// two-byte VARIANT_BOOL that COM interfaces use by default and could misread the native
        /// value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool DownloadItem(string projectId, string itemId, string targetPath);

        /// <summary>
        /// Returns no response body or headers. The outcome comes back through the bool, the two
        /// identifier strings and status_code.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool UploadItem(
            string projectId,
            string folderId,
            int cloudVersion,
            string cloudItemId,
            string sourcePath,
            [MarshalAs(UnmanagedType.BStr)] out string respItemId,
            [MarshalAs(UnmanagedType.BStr)] out string respStorageURL,
            out int status_code);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetThumbnail(
            [In, MarshalAs(UnmanagedType.Struct)] ref IAuthorizedProxy.HttpParamInfo paramInfo, string sourceUri,
            [MarshalAs(UnmanagedType.BStr)] out string response,
            out int status_code,
            [MarshalAs(UnmanagedType.BStr)] out string responseHeaders);

        #endregion

        #region Credentials
        /// <summary>
        /// The callback is passed as a COM interface pointer, so a managed implementation is
        /// exposed to the native side and can be invoked while this call runs.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetProxyInfo(
            [MarshalAs(UnmanagedType.Interface)] IProxyCredentialsDialog pCallback,
            [MarshalAs(UnmanagedType.BStr)] out string proxyServer,
            [MarshalAs(UnmanagedType.BStr)] out string proxyUser,
            [MarshalAs(UnmanagedType.BStr)] out string proxyPassword);

        /// <summary>
        /// For ComImport interfaces a failing HRESULT is turned into a managed exception, which is
        /// the only failure signal these void methods have.
        /// </summary>
        void ClearCredentials();
        void PersistCredentials(
            [In, MarshalAs(UnmanagedType.BStr)] string authCode,
            [In, MarshalAs(UnmanagedType.BStr)] string refreshToken);
        void RetrieveCredentials(
            [MarshalAs(UnmanagedType.BStr)] out string authCode,
            [MarshalAs(UnmanagedType.BStr)] out string refreshToken);
        #endregion

        #region IItemIndex Calls

        /// <summary>
        /// Fills an ItemInfoValue struct directly rather than returning response strings and a
        /// status code.
        /// </summary>
        void GetItemInfo([In, MarshalAs(UnmanagedType.Struct)] ref IAuthorizedProxy.HttpParamInfo paramInfo, string projectId, string folderId, string itemId, [MarshalAs(UnmanagedType.Struct)] out ItemInfoValue itemInfoValue);

        #endregion IItemIndex Calls
    }
}
