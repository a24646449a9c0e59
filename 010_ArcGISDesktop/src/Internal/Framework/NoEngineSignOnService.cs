/*
 * Answers every IAGOSignOnService call with a fixed value. Its only state is the
 * always-show-at-startup flag, which this instance stores through its setter and returns from its
 * getter. The dialog callbacks it is handed are dropped, so this service never raises a sign-in,
 * credential, proxy, certificate or secure-address dialog.
 */
using ArcGIS.Desktop.Core;

// Stand-in: the portal sign-in of the native engine, which is not part of this build. The start
// registers it (ServiceManager) when the engine offers no sign-in service. Nobody is ever signed
// in: sign-ins do nothing, every portal answers "not signed in" with no user, token or
// entitlements, and the credential vault holds nothing.
namespace ArcGIS.Desktop.Internal.Framework
{
  internal sealed class NoEngineSignOnService : IAGOSignOnService
  {
    /// <summary>
    /// Starts false and changes only through SetAlwaysShowAtStartup.
    /// </summary>
    private bool _alwaysShowAtStartup;

    public void SignIn(System.IntPtr pHwnd, string portalURL) { }
    public void SignOut(string portalURL) { }
    public void SignInAtStartup(string portalURL) { }
    public bool GetSignInAutomatically(string portalURL) => false;
    public bool GetAlwaysShowAtStartup() => _alwaysShowAtStartup;
    public void SetAlwaysShowAtStartup(bool bAlwaysShowAtStartup) => _alwaysShowAtStartup = bAlwaysShowAtStartup;
    public void SignInWithCredentials(string portalURL, string username, string password) { }
    /// <summary>
    /// Returns empty arrays rather than null, so callers can enumerate the groups, tags and basemap
    /// query IDs without a null check.
    /// </summary>
    public string[] GetUserGroups(string portalURL) => new string[0];
    public string[] GetUSerTags(string portalURL) => new string[0];
    public string GetUserRole(string portalURL) => string.Empty;
    public double GetSignInTime() => 0;
    public void Init() { }
    /// <summary>
    /// These setters keep nothing, so none of these dialogs can be shown.
    /// </summary>
    public void SetSignOnDlgCallback(ISignOnDialog pCallback) { }
    public void SetServiceCredentialsDlgCallback(IServiceCredentialsDialog pCallback) { }
    public void SetProxyCredentialsDlgCallback(IProxyCredentialsDialog pCallback) { }
    public void SetSSLCertificateDlgCallback(ISSLCertificateDialog pCallback) { }
    public void SetIsSecureURLDlgCallback(IIsSecureURLDialog pCallback) { }
    public string[] GetURITokenBasemapQueryID(bool groupID) => new string[0];
    public string GetSignedOnOrganizationType(string portalURL) => string.Empty;
    public string GetSignedOnUsername(string portalURL) => string.Empty;
    public string GetSignedOnOrganizationName(string portalURL) => string.Empty;
    public string GetToken(string portalURL) => string.Empty;
    /// <summary>
    /// Because the parameters are ref, any values the caller passes in are overwritten with an
    /// empty token, an empty referer and a zero expiration.
    /// </summary>
    public void GetTokenInfo(string portalURL, ref string token, ref string referer, ref int expiration)
    {
      token = string.Empty;
      referer = string.Empty;
      expiration = 0;
    }
    /// <summary>
    /// The IsSignedOn extension in AGOSignOnServiceExtensions calls this for the active portal, so
    /// that extension also returns false.
    /// </summary>
    public bool IsSignedOn(string portalURL, bool attemptTokenRenewal) => false;
    /// <summary>
    /// Returns false with "Not signed in." as the error, so callers that show errorMessage show
    /// that text.
    /// </summary>
    public bool GetUserEntitlements(out string userEntitlements, out string signature, out string errorMessage)
    {
      userEntitlements = string.Empty;
      signature = string.Empty;
      errorMessage = "Not signed in.";
      return false;
    }
    /// <summary>
    /// Renewal returns an empty token and a zero expiration rather than failing.
    /// </summary>
    public void RenewToken(string bsPortalURL, out string bsToken, out string bsReferer, out long lExpiration)
    {
      bsToken = string.Empty;
      bsReferer = string.Empty;
      lExpiration = 0;
    }
    public bool HavePendingSharingJob(string portalURL) => false;
    public string GetGeoenrichmentServerURL(string portalURL) => string.Empty;
    public bool IsPortalAvailable(string portalURL) => false;
    public bool IsPortalShowingAsWorkingOffline(string portalURL) => false;
    public string GetSignedOnFirstName(string portalURL) => string.Empty;
    public string GetSignedOnLastName(string portalURL) => string.Empty;
    public string GetSignedOnFullName(string portalURL) => string.Empty;
    public string GetSignedInUserId(string portalURL) => string.Empty;
    /// <summary>
    /// This is the only member that always answers true, so callers see the user as not licensed.
    /// </summary>
    public bool IsNotLicensed() => true;
    public bool IsUsingAuthAppID() => false;
    public string GetDisconnectSettings() => string.Empty;
    public string GetSubscriptionInfo(string portalURL) => string.Empty;
    /// <summary>
    /// Returns false with an empty user and password rather than null.
    /// </summary>
    public bool LoadCredentialsFromVault(string url, out string user, out string pass)
    {
      user = string.Empty;
      pass = string.Empty;
      return false;
    }
    /// <summary>
    /// Saving fails, so a later LoadCredentialsFromVault still finds nothing.
    /// </summary>
    public bool SaveCredentialsToVault(string url, string user, string pass) => false;
    public bool DeleteCredentialsFromVault(string url) => false;
    public bool GetIsEndeavour(string portalURL) => false;
    public void SetAdditionalAuthorizationHeader(string portalURL, string additionalAuthHeader) { }
    public string GetPortalAlias(string portalURL) => string.Empty;
    /// <summary>
    /// The alias is dropped, so GetPortalAlias keeps returning an empty string.
    /// </summary>
    public void SetPortalAlias(string portalURL, string alias) { }
  }
}
