using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// An HTTP client whose Get and Post go through the core's HTTP manager (the engine's client,
  /// which adds the portal's tokens, proxies and certificates). The request address is combined
  /// with BaseAddress; the default request headers and the timeout are handed on with each request.
  /// </summary>
  public class EsriHttpClient : HttpClient
  {
    internal HttpParamInfo _param_info;

    public EsriHttpClient()
    {
      _param_info = new HttpParamInfo { allow_redirect = true, show_dialogs = true };
    }

    /// <summary>Sends a GET request; a 400 response when there is no address or no HTTP manager.</summary>
    public EsriHttpResponseMessage Get(string requestUri)
    {
      var esriHttpManager = ((IInternalCoreModule)CoreModule.Current)?.GetEsriHttpManager();
      Uri combinedUri = GetCombinedUri(requestUri);
      if (esriHttpManager == null || combinedUri.ToString().Length == 0)
        return new EsriHttpResponseMessage(400);

      var paramInfo = _param_info;
      SetRequestHeaders(ref paramInfo);
      return esriHttpManager.Get(paramInfo, GetEncodedURL(combinedUri));
    }

    /// <summary>Sends a POST request with the content; a 400 response when there is no address or no HTTP manager.</summary>
    public EsriHttpResponseMessage Post(string requestUri, HttpContent content)
    {
      var esriHttpManager = ((IInternalCoreModule)CoreModule.Current)?.GetEsriHttpManager();
      Uri combinedUri = GetCombinedUri(requestUri);
      if (esriHttpManager == null || combinedUri.ToString().Length == 0)
        return new EsriHttpResponseMessage(400);

      var paramInfo = _param_info;
      SetRequestHeaders(ref paramInfo);
      return esriHttpManager.Post(paramInfo, GetEncodedURL(combinedUri), content);
    }

    /// <summary>Sends a POST request with the content (Post, run on the thread pool).</summary>
    public new Task<EsriHttpResponseMessage> PostAsync(string requestUri, HttpContent content)
    {
      return Task.Run(() => Post(requestUri, content));
    }

    /// <summary>The request address, relative ones resolved against BaseAddress; empty for none.</summary>
    internal Uri GetCombinedUri(string requestUri)
    {
      if (string.IsNullOrEmpty(requestUri))
        return BaseAddress ?? new Uri(string.Empty, UriKind.Relative);
      var uri = new Uri(requestUri, UriKind.RelativeOrAbsolute);
      if (!uri.IsAbsoluteUri && BaseAddress != null)
        uri = new Uri(BaseAddress, uri);
      return uri;
    }

    /// <summary>The address with its characters escaped as a request line needs them.</summary>
    internal string GetEncodedURL(Uri uri) => uri.IsAbsoluteUri ? uri.AbsoluteUri : uri.OriginalString;

    /// <summary>Copies the default request headers and the timeout into the engine's request parameters.</summary>
    internal void SetRequestHeaders(ref HttpParamInfo paramInfo)
    {
      var headers = DefaultRequestHeaders;
      paramInfo.accept_parameters = headers.Accept.Select(h => h.ToString()).ToArray();
      paramInfo.accept_charsets = headers.AcceptCharset.Select(h => h.ToString()).ToArray();
      paramInfo.accept_encodings = headers.AcceptEncoding.Select(h => h.ToString()).ToArray();
      paramInfo.accept_languages = headers.AcceptLanguage.Select(h => h.ToString()).ToArray();
      paramInfo.accept_connections = headers.Connection.ToArray();
      paramInfo.pragmas = headers.Pragma.Select(h => h.ToString()).ToArray();
      paramInfo.user_agents = headers.UserAgent.Select(h => h.ToString()).ToArray();
      paramInfo.cache_control = headers.CacheControl?.ToString();
      paramInfo.host = headers.Host;
      if (Timeout != System.Threading.Timeout.InfiniteTimeSpan)
      {
        paramInfo.timeout_days = Timeout.Days;
        paramInfo.timeout_hours = Timeout.Hours;
        paramInfo.timeout_minutes = Timeout.Minutes;
        paramInfo.timeout_seconds = Timeout.Seconds;
      }
    }
  }
}
