// Stand-in: the basic/integrated authentication prompt that the browser's sign-on handler
// (SignOnDialog.xaml.cs) shows for a host asking for credentials. Sign-in is not part of this
// build: the prompt has no view, so the dialog manager shows nothing and the prompt stays
// declined (IsOK false); the handler then hands no credentials to the host.
using System.Security;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
  internal class ProxyBasicAuthenticationDlgViewModel : ViewModelBase
  {
    public ProxyBasicAuthenticationDlgViewModel(ProxyBasicAuthenticationDlgInfo info)
    {
      Info = info;
    }

    /// <summary>What the handler asked with (host, realm, saved user).</summary>
    public ProxyBasicAuthenticationDlgInfo Info { get; }

    public string UserName { get; set; }

    public SecureString Password { get; set; }

    public bool RememberCredentials { get; set; }

    /// <summary>Always false: the prompt is declined.</summary>
    public bool IsOK => false;
  }
}
