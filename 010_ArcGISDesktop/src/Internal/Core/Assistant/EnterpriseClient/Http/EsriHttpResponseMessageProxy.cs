/*
 * Adapts an EsriHttpResponseMessage to IHttpResponseMessage by passing the status, the success
 * check and content reads through to the wrapped response.
 */
using System.Threading.Tasks;
using System.Threading;
using System.Net;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Http;

internal sealed class EsriHttpResponseMessageProxy : IHttpResponseMessage
{
    private readonly EsriHttpResponseMessage _httpResponseMessage;

    public EsriHttpResponseMessageProxy(EsriHttpResponseMessage httpResponseMessage)
    {
        _httpResponseMessage = httpResponseMessage;
    }

    public HttpStatusCode StatusCode => _httpResponseMessage.StatusCode;

    /// <summary>
    /// Empty, so disposing the proxy leaves the wrapped response undisposed.
    /// </summary>
    public void Dispose()
    {
    }

    public void EnsureSuccessStatusCode()
    {
        _httpResponseMessage.EnsureSuccessStatusCode();
    }

    public Task<string> ReadContentAsStringAsync(CancellationToken cancellationToken)
    {
        return _httpResponseMessage.Content.ReadAsStringAsync(cancellationToken);
    }
}
