using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.SystemCore
{
  /// <summary>
  /// Signing on to portals from an application that hosts the core libraries
  /// (<see cref="ArcGISSignOn.Instance"/>).
  /// </summary>
  public interface IArcGISSignOn
  {
    /// <summary>Signs out of the portal.</summary>
    void SignOut(Uri portalUri);

    /// <summary>Whether the user is signed on to the portal.</summary>
    bool IsSignedOn(Uri portalUri);

    /// <summary>Signs on to the portal with a user name and password; gives the referer and token.</summary>
    bool SignInWithCredentials(Uri portalUri, string user, string password, out string referer, out string token);

    /// <summary>Sets the handler that is called when a token needs to be renewed.</summary>
    void SetSignonHandler(ISignOnHandler handler);

    /// <summary>The portal address in the form the sign-on keeps (lower case, no trailing home page); false when it is no address.</summary>
    Tuple<bool, Uri> GetFormattedPortalUri(Uri portalUri);
  }

  /// <summary>
  /// The callback that the native sign-on calls when a token needs to be renewed; the application
  /// implements it and hands it to <see cref="IArcGISSignOn.SetSignonHandler"/>.
  /// </summary>
  [ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface ISignOnHandler
  {
  }

  /// <summary>
  /// Turns the failures that the native sign-on reports into the exceptions of the framework.
  /// </summary>
  internal static class SystemCoreExceptionTranslator
  {
    private const int E_INVALIDARG = unchecked((int)0x80070057);
    private const int E_ACCESSDENIED = unchecked((int)0x80070005);

    internal static Exception TranslateException(COMException exception)
    {
      switch (exception.HResult)
      {
        case E_INVALIDARG:
          return new ArgumentException(exception.Message, exception);
        case E_ACCESSDENIED:
          return new UnauthorizedAccessException(exception.Message, exception);
        default:
          return new InvalidOperationException(exception.Message, exception);
      }
    }
  }
}
