/*
 * Sends GET and POST requests for STAC data through HttpClient and returns a success flag with
 * error text, plus the response body. Each request builds a new client from GetHttpClientAsync.
 * That client uses the WebProxy cached in _webProxy, which GetWebProxyAsync fills from the raster
 * service's proxy settings or from the system default proxy. A timeout triggers one retry on a
 * rebuilt client with a longer limit. A proxy tunnel error asks the raster service to handle proxy
 * authentication, reloads the proxy and retries. Both fields persist across requests on the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal;
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC.Models
{
    class STACHttpClient : ISTACClient
    {
        /// <summary>
        /// Reused by every client this instance builds. It is cleared only when proxy
        /// authentication runs, so the next client reloads the proxy settings.
        /// </summary>
        private WebProxy _webProxy;
        /// <summary>
        /// Read from the "Cancelled" member of the proxy-authentication result. Once true, tunnel
        /// errors stop retrying and GetHttpClientAsync no longer runs the authentication command.
        /// </summary>
        private bool _proxyDlgCancelled = false;
        /// <summary>
        /// The body is empty unless the status code is a success. The error text is the caught
        /// exception's message, or ReasonPhrase for a non-success status. Failures during the
        /// request are caught here, not thrown.
        /// </summary>
        public async Task<Tuple<ResponseStatus, string>> GetRequestAsync(string url, Dictionary<string, string> customHeaderValues)
        {
            var httpClient =  await GetHttpClientAsync(url, customHeaderValues, false);

            string responseBody = string.Empty;
            string errorMessage = string.Empty;
            bool retStatus = false;
            HttpResponseMessage response = null;

            // The first attempt gets 60 seconds; a client rebuilt after a timeout gets 200.
            httpClient.Timeout = TimeSpan.FromSeconds(60);
            bool retry = false;
            do
            {
                try
                {
                    response = await httpClient.GetAsync(url);
                    retry = false;
                }
                catch (TaskCanceledException ex) when (ex.InnerException is TimeoutException)
                {
                    // retry flips rather than being set, so a first timeout retries once and a
                    // second timeout ends the loop with response null and the timeout message.
                    retry = !retry;
                    if (!retry)
                        errorMessage = ex.Message;
                    httpClient.Dispose();
                    httpClient = await GetHttpClientAsync(url, customHeaderValues, false);
                    httpClient.Timeout = TimeSpan.FromSeconds(200);
                }
                catch (HttpRequestException e)
                {
                    // A tunnel failure rebuilds the client with handleProxy true, which runs
                    // authentication and reloads the proxy before the loop retries. These retries
                    // have no count limit; they continue until a request gets through, a different
                    // error occurs, or authentication reports cancellation.
                    if (e.HttpRequestError == HttpRequestError.ProxyTunnelError && !_proxyDlgCancelled)
                    {
                        retry = true;
                        httpClient.Dispose();
                        httpClient = await GetHttpClientAsync(url, customHeaderValues, true);
                    }
                    else
                    {
                        retry = false;
                        // Unlike the POST path, the GET error text also appends the inner
                        // exception's full text.
                        errorMessage = e.Message + e.InnerException?.ToString();
                    }
                }
                catch (Exception e)
                {
                    retry = false;
                    errorMessage = e.Message + e.InnerException?.ToString();
                }
            }
            while (retry);

            // A null response means the loop ended on an exception, so the status stays false and
            // keeps the message set in the catch block.
            if (response != null)
            {
                if (response.IsSuccessStatusCode)
                {
                    responseBody = await response.Content.ReadAsStringAsync();
                    retStatus = true;
                }
                else
                    errorMessage = response.ReasonPhrase;
            }

            response?.Dispose();
            // Each call owns the client it built, including any client rebuilt during retries, so
            // it is disposed here and not reused.
            httpClient.Dispose();
            return new Tuple<ResponseStatus, string>(new ResponseStatus(retStatus, errorMessage), responseBody);
        }

        public async Task<Tuple<ResponseStatus, string>> PostRequestAsync(string url, string content, Dictionary<string, string> customHeaderValues)
        {
            var httpClient = await GetHttpClientAsync(url, customHeaderValues, false);

            string responseBody = string.Empty;
            string errorMessage = string.Empty;
            bool retStatus = false;
            HttpResponseMessage response = null;

            httpClient.Timeout = TimeSpan.FromSeconds(60);

            bool retry = false;
            // Built once with a JSON UTF-8 content type and passed to every attempt of the loop.
            StringContent httpContent = new(content, System.Text.Encoding.UTF8, "application/json");
            do
            {
                try
                {
                    response = await httpClient.PostAsync(url, httpContent);
                    retry = false;
                }
                catch (TaskCanceledException ex) when (ex.InnerException is TimeoutException)
                {
                    // Same one-retry rule as the GET path: a second timeout leaves response null
                    // and reports the timeout message.
                    retry = !retry;
                    if (!retry)
                        errorMessage = ex.Message;
                    httpClient.Dispose();
                    httpClient = await GetHttpClientAsync(url, customHeaderValues, false);
                    httpClient.Timeout = TimeSpan.FromSeconds(200);
                }
                catch (HttpRequestException e)
                {
                    if (e.HttpRequestError == HttpRequestError.ProxyTunnelError && !_proxyDlgCancelled)
                    {
                        retry = true;
                        httpClient.Dispose();
                        httpClient = await GetHttpClientAsync(url, customHeaderValues, true);
                    }
                    else
                    {
                        retry = false;
                        errorMessage = e.Message;
                    }
                }
                catch (Exception e)
                {
                    retry = false;
                    errorMessage = e.Message;
                }
            }
            while (retry);

            if (response != null)
            {
                if (response.IsSuccessStatusCode)
                {
                    responseBody = await response.Content.ReadAsStringAsync();
                    retStatus = true;
                }
                else
                    errorMessage = response.ReasonPhrase;
            }

            response?.Dispose();
            httpClient.Dispose();
            return new Tuple<ResponseStatus, string>(new ResponseStatus(retStatus, errorMessage), responseBody);
        }

        /// <summary>
        /// Runs the GetProxyServerInfo command on a QueuedTask and reads the server, user and
        /// password members from its JSON result. The server value is split on ';' and each entry
        /// is read as name=host:port. For example, "https=host:8080" splits on ':' into
        /// "https=host" and "8080", then on '=' to give host "host" and port 8080. The first entry
        /// that parses becomes the proxy, with the returned user and password as credentials.
        /// </summary>
        private static async Task<WebProxy> GetWebProxyAsync(string uri)
        {
            var result = await QueuedTask.Run(() =>
            {
                return DataSourcesRasterModule.RasterService.ExecuteSTACCommand(DesktopService.esriSTACCommand.GetProxyServerInfo, "");
            });

            var jObject = PortalUtils.ToJSONObject(result);
            PortalUtils.TryGetMemberValue(jObject, "ProxyServer", out string proxyServer);
            PortalUtils.TryGetMemberValue(jObject, "ProxyUser", out string proxyUser);
            PortalUtils.TryGetMemberValue(jObject, "ProxyPassword", out string proxyPassword);

            if (!String.IsNullOrEmpty(proxyServer))
            {
                var serverList = proxyServer.Split(';');
                foreach (var server in serverList)
                {
                    if (server.Contains(":"))
                    {
                        var serverPairList = server.Split(':');
                        // Entries lacking an '=' before the colon, or whose text after the first
                        // colon is not an integer, are skipped.
                        if (serverPairList.Length >= 2)
                        {
                            var hostnameList = serverPairList[0].Split('=');
                            if (hostnameList.Length >= 2)
                            {
                                if (int.TryParse(serverPairList[1], out int portNumber))
                                {
                                    return new WebProxy(hostnameList[1], portNumber) { Credentials = new NetworkCredential(proxyUser, proxyPassword) };
                                }
                            }
                        }
                    }
                }
            }

            // If no entry parsed, this falls back to the system default proxy chosen for this URL,
            // with default credentials.
            var defaultProxy = HttpClient.DefaultProxy.GetProxy(new Uri(uri));
            return new WebProxy(defaultProxy) { UseDefaultCredentials = true };
        }

        private async Task<HttpClient> GetHttpClientAsync(string url, Dictionary<string, string> customHeaderValues, bool handleProxy)
        {
            var httpClientHandler = new HttpClientHandler();
            // The AcceptEncoding headers added below advertise gzip and deflate, and this setting
            // lets the handler decompress those responses.
            httpClientHandler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate | DecompressionMethods.None;

            // Only tunnel-error retries pass handleProxy true, so ordinary requests never trigger
            // the authentication command.
            if (handleProxy && !_proxyDlgCancelled)
            {
                // Cleared so that the proxy is reloaded after authentication, which may have
                // changed the stored proxy settings.
                _webProxy = null;

                var result = await QueuedTask.Run(() =>
                {
                    return DataSourcesRasterModule.RasterService.ExecuteSTACCommand(DesktopService.esriSTACCommand.HandleProxyAuthenticationRequired, "");
                });

                PortalUtils.TryGetMemberValue(PortalUtils.ToJSONObject(result), "Cancelled", out _proxyDlgCancelled);
            }

            // Loaded once per instance and then reused by later clients until authentication
            // clears it.
            if (_webProxy == null)
                _webProxy = await GetWebProxyAsync(url);

            // UseProxy is forced on, so requests go through the loaded proxy, or the default proxy
            // if none parsed.
            httpClientHandler.Proxy = _webProxy;
            httpClientHandler.UseProxy = true;

            var httpClient = new HttpClient(httpClientHandler);

            httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
            httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("deflate"));

            // A null dictionary adds no custom headers. Each pair becomes a default header on
            // every request this client sends.
            if (customHeaderValues != null)
            {
                foreach (var customHeader in customHeaderValues)
                {
                    // add custom header values as needed
                    httpClient.DefaultRequestHeaders.Add(customHeader.Key, customHeader.Value);
                }
            }
            return httpClient;
        }
    }
}
