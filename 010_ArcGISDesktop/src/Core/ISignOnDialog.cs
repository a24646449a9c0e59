using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Methods map to vtable slots after IUnknown in declaration order. Inserting or reordering one
  /// shifts every later slot and calls the wrong native method.
  /// </summary>
  [ComImport, Guid("3ACDB18B-1D28-43A1-83BC-85DC2A5F9D33"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
   EditorBrowsable(EditorBrowsableState.Never)]
  internal interface ISignOnDialog
  {
    /// <summary>
    /// Every info struct is passed by ref, so values the dialog writes come back to the caller,
    /// such as CertificateErrorDlgInfo.isYes.
    /// </summary>
    void ShowDialog(ref SIGNONDLGINFO info);

    /// <summary>
    /// Shows the Certificate Error
    /// </summary>
    /// <param name="info"></param>
    void ShowCertificateError(ref CertificateErrorDlgInfo info);

    /// <summary>
    /// Shows the proxy basic auth
    /// </summary>
    /// <param name="info"></param>
    void ShowProxyBasicAuthentication(ref ProxyBasicAuthenticationDlgInfo info);

    /// <summary>
    /// Used to show the PKI Authentication info
    /// </summary>
    /// <param name="info"></param>
    void ShowPKIAuthentication(ref PKIAuthenticationDlgInfo info);

    /// <summary>
    /// Used to show the 1-drive sign in prompt if we are in the closed state or we aren't signed in and are trying to sign in from a context where a pane isn't available 
    /// </summary>
    /// <param name="info">The dialog info for the 1-drive sign in prompt</param>
    void ShowOneDriveSignInPrompt(ref OneDriveSignInPromptInfo info);

    /// <summary>
    /// Used to request the IAP token for a IAP web resource needing authentication.
    /// </summary>
    /// <param name="info">The IAP auth session information</param>
    void GetIAPAuthSession(ref IAPAuthSessionInfo info);
  }
}
