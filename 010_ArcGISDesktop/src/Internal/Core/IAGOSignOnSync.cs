using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The native sign-on service's calls back into the program (SignOn registers for them through
  /// IDesktopServiceRegisterSync). COM interface; keep member order and signatures unchanged.
  /// </summary>
  [ComImport]
  [Guid("298B8ABF-3CB5-414A-A051-905015107B14")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IAGOSignOnSync
  {
    void OnSignedOnStateChanged(string strPortalURL, bool bSignedOn);
    void OnAvailableStatusChanged(string strPortalURL, bool bAvailable);
    void OnActivePortalChanged(string strActivePortalURL, bool bAvailable);
    void OnNewPortalAdded(string strPortalURL);
    void OnPortalRemoved(string strPortalURL);
    void OnPortalEdited(string oldPortalURL, string editedPortalURL);
    void OnAliasChanged(string portalURL, string alias);
  }
}
