// Stand-in: the prompts of the engine's sign-in service (OAuth sign-in, certificate errors, basic and
// PKI authentication, the cloud drive's sign-in), which is not part of this build. The sign-on
// model hands it to the service as its dialog callback; every prompt is answered as declined
// (cancelled, not OK, no certificate, not signed in), so nobody is signed in through
// it. The session of an identity-aware proxy is asked of the reverse proxy manager.
using System;
using System.Runtime.InteropServices;
using System.Security;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
  internal sealed class SignOnDialogViewModel : ISignOnDialog
  {
    public void ShowDialog(ref SIGNONDLGINFO info)
    {
      info.isCanceled = true;
      info.authorizationCode = string.Empty;
    }

    public void ShowCertificateError(ref CertificateErrorDlgInfo info) => info.isYes = false;

    public void ShowProxyBasicAuthentication(ref ProxyBasicAuthenticationDlgInfo info)
    {
      info.isOK = false;
      info.password = string.Empty;
    }

    public void ShowPKIAuthentication(ref PKIAuthenticationDlgInfo info) => info.isOK = false;

    public void ShowOneDriveSignInPrompt(ref OneDriveSignInPromptInfo info) => info.isSignedIn = false;

    public void GetIAPAuthSession(ref IAPAuthSessionInfo info) => ReverseProxyAuthenticationManager.GetIAPAuthSession(ref info);

    /// <summary>The characters of a secure string (empty for none).</summary>
    internal static string SecureStringToString(SecureString value)
    {
      if (value == null)
        return string.Empty;
      IntPtr ptr = IntPtr.Zero;
      try
      {
        ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
        return Marshal.PtrToStringUni(ptr) ?? string.Empty;
      }
      finally
      {
        if (ptr != IntPtr.Zero)
          Marshal.ZeroFreeGlobalAllocUnicode(ptr);
      }
    }
  }
}
