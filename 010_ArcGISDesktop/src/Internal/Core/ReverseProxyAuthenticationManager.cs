using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;

//OVERVIEW
//Manger class to handle reverse proxy authentication for WebView browser control and this must only be used with WebView browser control.
namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Keeps reverse proxy auth state per portal host: an extra header value and cookies taken from
  /// the WebView2 sign-in, later reused for HttpClient and IAP requests.
  /// </summary>
  public class ReverseProxyAuthenticationManager
  {
    private const string Additional_Auth_Header = @"X-GFE-SSL-Certificate";
    public static readonly string _portalHasReverseProxy = @"PortalHasReverseProxy";

    //Representing Tuple for Additional Auth Header Value and Cookie container dictionary that has the root url to cookie container (A unique Cookie Container for each root url).
    private static readonly ConcurrentDictionary<string, (string, CookieContainer)> _reverseProxyAuthSessionPortals = new ConcurrentDictionary<string, (string, CookieContainer)>();
    //Cache for reverse proxy enabled portals to avoid repeated registry lookups
    //Key is the hostname of the portal, value is whether reverse proxy is enabled
    private static readonly ConcurrentDictionary<string, bool> _reverseProxyUrlsCache = new ConcurrentDictionary<string, bool>();
    #region Interop Calls

    [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool InternetSetCookie(string lpszUrl, string lpszCookieName, string lpszCookieData);

    //This native function to extend the cookie setting using Flag parameter.
    [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool InternetSetCookieEx(string lpszUrl, string lpszCookieName, string lpszCookieData, int dwFlags, IntPtr dwReserved);

    private const int INTERNET_COOKIE_HTTPONLY = 0x00002000; //HttpOnly Cookie support to make it non-scriptable.
    //Get cookie function in Wininet.dll.
    [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool InternetGetCookieEx(string url, string cookieName, StringBuilder cookieData, ref int size, int flags, IntPtr reserved);

    #endregion

    #region Cookies Handling 

    //Internet API to set cookies through http requests. It stores the cookies in user folder cookies directory.
    internal static void SetCookie(string url, CoreWebView2Cookie cookie)
    {
      if (cookie is null || string.IsNullOrEmpty(cookie.Name) || string.IsNullOrEmpty(cookie.Value))
        return;

      // Cookies are written without flags, so the HttpOnly constant is not applied here. A failure
      // is only read from the last error and otherwise ignored.
      if (!InternetSetCookieEx(url, cookie.Name, cookie.Value, 0, IntPtr.Zero))
        Marshal.GetLastWin32Error();
    }

    internal static void DeleteWebViewCookies(OAuthSignOnDlgViewModel vm, CoreWebView2 coreWebView2, string url)
    {
      if (vm is null || !vm.FetchReverseProxyAuthSession || coreWebView2 is null || string.IsNullOrEmpty(url))
        return;

      var uri = new Uri(url);
      // Cookies are cleared only for a portal with no captured session yet, so an existing
      // session's browser cookies survive a new dialog.
      if (_reverseProxyAuthSessionPortals.ContainsKey(uri.Host))
        return;

      coreWebView2.CookieManager.DeleteAllCookies();
    }

    internal static async System.Threading.Tasks.Task SetCookies(string url, string urlHostname, CoreWebView2 coreWebView2, string additionalAuthHeaderValue)
    {
      if (string.IsNullOrEmpty(url))
        return;

      //For each portal root URL, we store collection of cookies.
      var cookieContainer = new CookieContainer();
      // The entry is replaced before the cookies are read, so a portal that returns no cookies
      // still keeps its header value with an empty container.
      _reverseProxyAuthSessionPortals[urlHostname] = (additionalAuthHeaderValue, cookieContainer);

      //To set the collection of cookies, we do GetCookiesAsync and this is asynchronous.
      var cookies = await coreWebView2.CookieManager.GetCookiesAsync(coreWebView2.Source);
      if (cookies == null || !cookies.Any())
        return;

      //Clean up the cookies if it exists and perform a fresh write of cookies.
      DeleteCookies(url);

      foreach (var cookie in cookies)
      {
        SetCookie(url, cookie);
        // Only name and value are copied; domain, path and expiry from the browser cookie are
        // dropped and the cookie is scoped to the root URL.
        cookieContainer.Add(new Uri(url), new Cookie(cookie.Name, cookie.Value));
      }
    }

    //Delete the previously saved cookies, if any.
    //We delete it anytime we call each time to create cookies.
    internal static void DeleteCookies(string url)
    {
      if (string.IsNullOrEmpty(url))
        return;

      try
      {
        // Parse out the scheme+host so we hit the same partition (the same place SetCookie writes to).
        var uri = new Uri(url);
        var rootUrl = uri.Scheme + "://" + uri.Host;

        // Ask WinInet for the cookies WE set. Passing null cookieName returns the full cookie string
        // ("name1=val1; name2=val2"). This scopes the work to cookies we owned vs. the entire user cache.
        int size = 512;     // initial buffer size, see http://msdn.microsoft.com/en-us/library/windows/desktop/aa384700(v=vs.85).aspx
        var cookieStringBuilder = new StringBuilder(size);
        // On a short buffer the call fails and writes the needed size back into size, which the
        // retry then uses.
        bool osCall = InternetGetCookieEx(rootUrl, null, cookieStringBuilder, ref size, 0, IntPtr.Zero);

        // If a previous call didn't get all the cookie data from the OS (use case of the cookies set). We need too bigger buffer.
        if (!osCall && size > 512)
        {
          cookieStringBuilder = new StringBuilder(size);
          osCall = InternetGetCookieEx(rootUrl, null, cookieStringBuilder, ref size, 0, IntPtr.Zero);
        }

        if (!osCall || cookieStringBuilder.Length == 0)
          return;

        // For each cookie
        var cookieParts = cookieStringBuilder.ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var cookiePart in cookieParts)
        {
          var nameValue = cookiePart.Split(new[] { '=' }, 2);
          if (nameValue.Length != 2)
            continue;

          var cookieName = nameValue[0].Trim();

          // A cookie is deleted by resetting its value and its expiration date to the past.
          // When modifying an existing cookie, the name, URL, and path parameters must identify the cookie to change.

          // Try each combination of attributes
          var expireCookie = cookieName + "=; expires=Thu, 01 Jan 1970 00:00:00 GMT";
          // Expiry is tried first with no path, then with path "/", then with the host as domain,
          // stopping at the first write that succeeds.
          if (!InternetSetCookieEx(rootUrl, cookieName, expireCookie, 0, IntPtr.Zero))
          {
            expireCookie = cookieName + "=; expires=Thu, 01 Jan 1970 00:00:00 GMT; path=/";
            if (!InternetSetCookieEx(rootUrl, cookieName, expireCookie, 0, IntPtr.Zero))
            {
              expireCookie = cookieName + "=; expires=Thu, 01 Jan 1970 00:00:00 GMT; path=/; domain=" + uri.Host;
              if (!InternetSetCookieEx(rootUrl, cookieName, expireCookie, 0, IntPtr.Zero))
                Marshal.GetLastWin32Error();
            }
          }
        }
      }
      catch { }
    }

    #endregion

    #region Additional Auth Header Handling

    private static string FindAdditionalAuthHeader(CoreWebView2HttpRequestHeaders requestHeaders, CoreWebView2HttpResponseHeaders responseHeaders, string basePortalUrl)
    {
      var header = string.Empty;
      var value = string.Empty;
      //1. Check the request header first.
      if (requestHeaders != null)
      {
        foreach (var pair in requestHeaders)
        {
          if (string.Equals(pair.Key, Additional_Auth_Header, StringComparison.OrdinalIgnoreCase))
          {
            header = pair.Key + @": " + pair.Value;
            // The header value is captured from the request first, then from the response.
            value = pair.Value;
            break;
          }
        }
      }

      // No header was found in the request headers. Time to search response headers
      if (header.Equals(string.Empty))
      {
       if (responseHeaders != null)
        {
          foreach (var pair in responseHeaders)
          {
            if (string.Equals(pair.Key, Additional_Auth_Header, StringComparison.OrdinalIgnoreCase))
            {
              header = pair.Key + @": " + pair.Value;
              value = pair.Value;
              break;
            }
          }
        }
      }

      if (string.IsNullOrEmpty(header)) 
        return string.Empty;

      //Set the additional Auth header and value in the cache now.
      SignOn.SignOnNativeService.SetAdditionalAuthorizationHeader(basePortalUrl, header);
      return value;
    }

    #endregion

    internal static async System.Threading.Tasks.Task<bool?> OnReverseProxyAuthCompleted(CoreWebView2 coreWebView2, OAuthSignOnDlgViewModel vm, CoreWebView2HttpRequestHeaders requestHeaders, CoreWebView2HttpResponseHeaders responseHeaders)
    {
      //We fetch this collection of cookies each time. Store it in collection to contact the reverse proxy server.
      var uri = new Uri(coreWebView2.Source);
      var urlHostname = uri.Scheme + "://" + uri.Host;

      string value = FindAdditionalAuthHeader(requestHeaders, responseHeaders, urlHostname);

      //Portal root Url is the primary key to fetch the collection of cookies.
      await SetCookies(urlHostname, uri.Host, coreWebView2, value);

      vm.DialogResult = true;
      return true;
    }

    #region Url Methods

    public static string GetHostname(string portalURL)
    {
      string hostname = string.Empty;
      try
      {
        var uri = new Uri(portalURL);
        hostname = uri.Host;

        if (uri.Segments != null && uri.Segments.Length >= 2)
        {
          hostname += uri.Segments[0];
          hostname += uri.Segments[1];
        }

        if (hostname.EndsWith('/'))
          hostname = hostname.Substring(0, hostname.Length - 1);
      }
      catch { }

      return hostname;
    }

    public static string GetBaseUrlWithWebAdapter(Uri uri)
    {
      var baseUrl = uri.GetLeftPart(UriPartial.Authority);
      var pathWithoutArcGIS = uri.GetLeftPart(UriPartial.Path);

      // Also append 'portal' etc instance web adaptor name.
      if (uri.Segments != null && uri.Segments.Length >= 2)
      {
        baseUrl += uri.Segments[0];
        baseUrl += uri.Segments[1].TrimEnd('/');
      }

      return baseUrl;
    }

    #endregion Url Methods

    #region Regkey Methods

    /// <summary>
    /// Cached per bare host, while the registry key uses host plus web adaptor, so two web adaptors
    /// on one host share one cached answer.
    /// </summary>
    public static bool IsReverseProxyEnabledForPortal(string portalUrl)
    {
      if(string.IsNullOrEmpty(portalUrl))
        return false;

      // An unparseable non-empty URL throws here; only null or empty returns false.
      var uri = new Uri(portalUrl);
      // Check cache first to avoid repeated registry lookups
      if (_reverseProxyUrlsCache.TryGetValue(uri.Host, out bool isProxyEnabled))
        return isProxyEnabled;

      // Get the portal's hostname as the registry key.
      var hostname = GetHostname(portalUrl);
      var subKey = PortalRegistryManager._SignIn_SettingsRegPath + hostname;

      using var settingsKey = Registry.CurrentUser.OpenSubKey(subKey);
      if (settingsKey == null)
      {
        // Cache the negative result to avoid future registry lookups
        _reverseProxyUrlsCache[uri.Host] = false;
        return false;
      }    

      var enabled = settingsKey.GetValue(ReverseProxyAuthenticationManager._portalHasReverseProxy);
      if (enabled == null)
      {
        _reverseProxyUrlsCache[uri.Host] = false;
        return false;
      }

      // Only a stored value of exactly 1 counts as enabled.
      var result = Convert.ToInt32(enabled) == 1;
      // Cache the result for subsequent calls
      _reverseProxyUrlsCache[uri.Host] = result;
      return result;
    }

    internal static void SetReverseProxyAuthSessionPortalRegkey(string portalUrl, bool portalHasReverseProxy)
    {
      if (string.IsNullOrEmpty(portalUrl))
        return;

      var uri = new Uri(portalUrl);
      // The cache is updated even when the registry key below does not exist and nothing is
      // written.
      _reverseProxyUrlsCache[uri.Host] = portalHasReverseProxy;

      var portalHostName = GetHostname(portalUrl);
      var subKey = PortalRegistryManager._SignIn_SettingsRegPath + portalHostName;

      using var settingsKey = Registry.CurrentUser.OpenSubKey(subKey, true);
      if (settingsKey == null)
        return;

      settingsKey.SetValue(ReverseProxyAuthenticationManager._portalHasReverseProxy, portalHasReverseProxy == true ? 1 : 0, RegistryValueKind.DWord);
    }

    #endregion Regkey Methods

    /// <summary>
    /// The caller owns the returned client. The handler is not disposed with the client, so the
    /// shared cookie container stays in use.
    /// </summary>
    internal static HttpClient PrepareHttpClient(Uri portalUri)
    {
      // Lets try to pass the Reverse proxy headers and cookie container for the TLS/HTTP requests if we fetched the cookies for the portal.
      if (!_reverseProxyAuthSessionPortals.ContainsKey(portalUri.Host))
        return new HttpClient();

      // Add the authentication headers if we had the chance to fetch it during login process of the portal.
      var tuple = _reverseProxyAuthSessionPortals[portalUri.Host];

      if (tuple.Item2 is not null)
      {
        var httpClient = new HttpClient(new HttpClientHandler() { CookieContainer = tuple.Item2, UseCookies = true, AllowAutoRedirect = true }, false);
        if (!string.IsNullOrEmpty(tuple.Item1))
          httpClient.DefaultRequestHeaders.Add(Additional_Auth_Header, tuple.Item1);

        return httpClient;
      }
      else
      {
        var httpClient = new HttpClient();
        if (!string.IsNullOrEmpty(tuple.Item1))
          httpClient.DefaultRequestHeaders.Add(Additional_Auth_Header, tuple.Item1);
        return httpClient;
      }
    }

    #region Pki Methods
    internal static string GetCertificateSerialNumber(string portalUrl)
    {
      if (!PortalManager.CheckRegistryPKIRememberCertificate(portalUrl))
        return string.Empty;

      var hostname = GetHostname(portalUrl);
      if (string.IsNullOrEmpty(hostname))
        return string.Empty;    

      var subKey = PortalRegistryManager._SignIn_SettingsRegPath + hostname;
      using var settingsKey = Registry.CurrentUser.OpenSubKey(subKey);
      if (settingsKey is null)
        return string.Empty;

      var value = settingsKey.GetValue(PortalRegistryManager._PortalPKICertSerialNumber);
      if (value is null)
        return string.Empty;

      return value.ToString();
    }

    internal static string GetDerEncodeSerialNumber(string serialNumber)
    {
      if (string.IsNullOrEmpty(serialNumber))
        return string.Empty;

      // Example: "0a:1b:2c" becomes "0a1b2c", which is the bytes 0x0A 0x1B 0x2C in Base64. An odd
      // length such as "abc" is padded to "0abc". A non-hex character makes byte.Parse throw.
      serialNumber = serialNumber.Replace(" ", "").Replace(":", "");

      //If the serial number has leading zero, its not represented in display, but it does have.
      if (serialNumber.Length % 2 != 0)
        serialNumber = "0" + serialNumber;

      int numberChars = serialNumber.Length / 2;
      var bytes = new byte[numberChars];

      for (int i = 0; i < numberChars; i++)
        bytes[i] = byte.Parse(serialNumber.Substring(i * 2, 2), NumberStyles.HexNumber);

      return Convert.ToBase64String(bytes);
    }

    #endregion Pki Methods

    internal static void ReverseProxyAuthSession(string portalUrl, ViewModelBase parent)
    {
      if (string.IsNullOrEmpty(portalUrl))
        return;

            // Does the portalUrl have reverse proxy enabled else ignore the functionality.
            if (!IsReverseProxyEnabledForPortal(portalUrl))
                return;

            // Opens the sign-in dialog in reverse proxy mode, which fills in the session state
            // through OnReverseProxyAuthCompleted.
            DialogManager.ShowDialog(new OAuthSignOnDlgViewModel(portalUrl, false, new SIGNONDLGINFO { isReverseProxyAuthSession = true}), parent); // Need this for Multi-factor authentication handling
    }

    internal static void GetIAPAuthSession(ref IAPAuthSessionInfo info)
    {
      if (string.IsNullOrEmpty(info.iapResourceUrl))
        return;

      var uri = new Uri(info.iapResourceUrl);
      if (!_reverseProxyAuthSessionPortals.ContainsKey(uri.Host))
        return;

      info.iapAdditionalHeaderKey = Additional_Auth_Header;
      info.iapAdditionalHeaderValue = _reverseProxyAuthSessionPortals[uri.Host].Item1;
      // Header fields are set before the cookie checks, so the header is returned even when no
      // cookies were captured.
      info.iapAuthSessionCookieKey = "Cookie";

      var cookieContainer = _reverseProxyAuthSessionPortals[uri.Host].Item2;
      if (cookieContainer is null) 
        return;

      try
      {
        var cookies = cookieContainer.GetAllCookies();
        if (cookies is null || cookies.Count == 0)
          return;

        var sb = new StringBuilder();
        foreach (Cookie cookie in cookies)
        {
          if (!string.IsNullOrEmpty(cookie.Name) && cookie.Value is not null)
          {
            if (sb.Length > 0) sb.Append("; ");
            // Builds a Cookie header value in the form "a=1; b=2".
            sb.Append(cookie.Name).Append('=').Append(cookie.Value);
          }
        }
        if (sb.Length > 0)
          info.iapAuthSessionCookieValue = sb.ToString();
      }
      catch
      {
      }
    }

  }
}
