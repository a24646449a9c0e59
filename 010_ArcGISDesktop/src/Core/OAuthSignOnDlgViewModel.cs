using System;
using System.Diagnostics;
using System.Web;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The OAuth sign-in dialog's state: the page its browser shows (the sign-in page the engine
  /// gives, else the portal), and the end of the sign-in, when the browser reaches the redirect
  /// address with an authorization code (accepted) or an error (cancelled). The portal's sign-in
  /// service itself is not part of this program.
  /// </summary>
  internal class OAuthSignOnDlgViewModel : ViewModelBase
  {
    private SIGNONDLGINFO _info;
    private string _sourceURI;
    private bool? _dialogResult;

    /// <param name="portalUrl">The portal signed in to.</param>
    /// <param name="signInFromBrowser">The sign-in runs in the system's web browser rather than the dialog's.</param>
    /// <param name="info">What the engine hands the dialog; the result goes back in it.</param>
    public OAuthSignOnDlgViewModel(string portalUrl, bool signInFromBrowser, SIGNONDLGINFO info)
    {
      PortalUrl = portalUrl;
      SignInFromBrowserSetting = signInFromBrowser;
      _info = info;
      _sourceURI = string.IsNullOrEmpty(info.urlOAuth) ? portalUrl : info.urlOAuth;
    }

    public string PortalUrl { get; }
    public bool SignInFromBrowserSetting { get; }

    /// <summary>The dialog fetches a reverse proxy's session (its cookies) rather than an OAuth code.</summary>
    public bool FetchReverseProxyAuthSession => _info.isReverseProxyAuthSession;

    /// <summary>The dialog's data with the sign-in's result.</summary>
    public SIGNONDLGINFO Info => _info;

    public string SourceURI
    {
      get => _sourceURI;
      private set => SetProperty(ref _sourceURI, value, nameof(SourceURI));
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set
      {
        if (value != true)
          _info.isCanceled = true;
        SetProperty(ref _dialogResult, value, nameof(DialogResult));
      }
    }

    public void SetSourceURI(string url) => SourceURI = url;

    /// <summary>
    /// At the redirect address the sign-in ends: its code is kept and the dialog accepted, or,
    /// with an error, cancelled.
    /// </summary>
    public void OnNavigated(string url)
    {
      if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(_info.redirectURI)
        || !url.StartsWith(_info.redirectURI, StringComparison.OrdinalIgnoreCase))
        return;
      var query = HttpUtility.ParseQueryString(new Uri(url).Query);
      string code = query["code"];
      if (!string.IsNullOrEmpty(code))
      {
        _info.authorizationCode = code;
        _info.isCanceled = false;
        DialogResult = true;
      }
      else if (query["error"] != null)
      {
        DialogResult = false;
      }
    }

    /// <summary>Opens the address in the system's web browser; closeDialog ends this dialog (the browser carries on).</summary>
    public void SignInFromBrowser(string url, bool closeDialog)
    {
      if (!string.IsNullOrEmpty(url))
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
      if (closeDialog)
        DialogResult = false;
    }
  }
}
