/*
 * Sends POST requests through one EsriHttpClient shared by all instances. It adds the token to the
 * URL as a query parameter and runs the blocking Post call as a background task. The reply is
 * wrapped so callers get the same IHttpResponseMessage as from the other client.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Http;

internal sealed class EsriHttpClientProxy : IHttpClient
{
    private readonly string _token;
    private static readonly EsriHttpClient _httpClient = new EsriHttpClient();

    public EsriHttpClientProxy(string token)
    {
        _token = token;
    }

    public async Task<IHttpResponseMessage> PostAsync(string requestUri, HttpContent? content, CancellationToken cancellationToken)
    {
        // requestUri must not already hold a query string, because "?" is added directly; the
        // token is joined without encoding.
        string requestUriWithToken = requestUri + "?token=" + _token;
        using BackgroundProgressorSource bps = new BackgroundProgressorSource();
        using CancellationTokenRegistration registration = cancellationToken.Register(bps.CancellationTokenSource.Cancel);
        return new EsriHttpResponseMessageProxy(await BackgroundTask.Run(() => _httpClient.Post(requestUriWithToken, content), bps.Progressor));
    }
}
