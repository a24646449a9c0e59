/*
 * Declares a managed view of a native COM interface, found by its GUID, through which .NET code
 * drives portal sign-in and sign-out, reads tokens and signed-in user details, and stores
 * credentials in a vault. Because the interface is imported and IUnknown-based, each method is
 * bound to a vtable slot in the order it is declared, so members must not be added, removed or
 * reordered unless the native interface changes to match. Many methods take a portal URL string
 * that picks which portal connection the call acts on. The Set...Callback methods hand managed
 * dialog objects to the native side as COM interface pointers.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The runtime gets this interface from a native object by calling QueryInterface with this GUID;
  /// with no IDispatch slots, the first declared method follows directly after the three IUnknown
  /// methods; EditorBrowsable Never hides it from code completion.
  /// </summary>
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.Guid("B7FEA158-DF5F-4032-AE17-862D8EAAC332")]
  [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  internal interface IAGOSignOnService
  {
    /// <summary>
    /// The window handle is passed as a raw pointer-sized value with no type checking, so the
    /// caller must supply a valid native handle.
    /// </summary>
    void SignIn(System.IntPtr pHwnd, string portalURL);
    void SignOut(string portalURL);
    void SignInAtStartup(string portalURL);
    /// <summary>
    /// VariantBool means the native side returns a VARIANT_BOOL, where true is -1 and false is 0,
    /// and the marshaller turns it into a managed bool.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
    bool GetSignInAutomatically(string portalURL);
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
    bool GetAlwaysShowAtStartup();
    void SetAlwaysShowAtStartup(bool bAlwaysShowAtStartup);
    void SignInWithCredentials(string portalURL, string username, string password);
    /// <summary>
    /// The native SAFEARRAY of BSTRs is copied into a new managed string array when the call
    /// returns.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
    string[] GetUserGroups(string portalURL);
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
    string[] GetUSerTags(string portalURL);
    string GetUserRole(string portalURL);
    double GetSignInTime();
    void Init();
    void SetSignOnDlgCallback([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ArcGIS.Desktop.Core.ISignOnDialog pCallback);
    void SetServiceCredentialsDlgCallback([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ArcGIS.Desktop.Core.IServiceCredentialsDialog pCallback);
    void SetProxyCredentialsDlgCallback([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ArcGIS.Desktop.Core.IProxyCredentialsDialog pCallback);
    void SetSSLCertificateDlgCallback([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ArcGIS.Desktop.Core.ISSLCertificateDialog pCallback);
    void SetIsSecureURLDlgCallback([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ArcGIS.Desktop.Core.IIsSecureURLDialog pCallback);
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
    string[] GetURITokenBasemapQueryID(bool groupID);
    string GetSignedOnOrganizationType(string portalURL);
    string GetSignedOnUsername(string portalURL);
    string GetSignedOnOrganizationName(string portalURL);
    string GetToken(string portalURL);
    /// <summary>
    /// Each ref argument is sent in with its current value and then replaced by whatever the native
    /// side writes back, with expiration marshalled as a 32-bit integer.
    /// </summary>
    void GetTokenInfo(string portalURL, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string token, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string referer, [In, Out, MarshalAs(UnmanagedType.I4)] ref int expiration);
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
    bool IsSignedOn(string portalURL, bool attemptTokenRenewal);
    /// <summary>
    /// The three strings are filled by the native side; the bool result is returned alongside them.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
    bool GetUserEntitlements([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string userEntitlements, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string signature, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string errorMessage);
    /// <summary>
    /// Unlike GetTokenInfo, the expiration here is a 64-bit out value, and the token and referer
    /// start empty rather than being sent in.
    /// </summary>
    void RenewToken(string bsPortalURL, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bsToken, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bsReferer, out long lExpiration);
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
    bool HavePendingSharingJob(string portalURL);
    string GetGeoenrichmentServerURL(string portalURL);
    bool IsPortalAvailable(string portalURL);
    bool IsPortalShowingAsWorkingOffline(string portalURL);
    string GetSignedOnFirstName(string portalURL);
    string GetSignedOnLastName(string portalURL);
    string GetSignedOnFullName(string portalURL);
    string GetSignedInUserId(string portalURL);
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
    bool IsNotLicensed();
    bool IsUsingAuthAppID();
    string GetDisconnectSettings();
    string GetSubscriptionInfo(string portalURL);
    /// <summary>
    /// The user and pass strings are outputs only, written as BSTRs by the native side.
    /// </summary>
    bool LoadCredentialsFromVault(string url, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string user, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pass);
    bool SaveCredentialsToVault(string url, string user, string pass);
    bool DeleteCredentialsFromVault(string url);
    bool GetIsEndeavour(string portalURL);
    void SetAdditionalAuthorizationHeader(string portalURL, string additionalAuthHeader);

    /// <summary>
    /// The blank line does not change the layout: these methods still take the next vtable slots
    /// after SetAdditionalAuthorizationHeader.
    /// </summary>
    string GetPortalAlias(string portalURL);
    void SetPortalAlias(string portalURL, string alias);
  }
}
