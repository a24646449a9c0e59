/*
 * Adapts System.Net.Http.HttpResponseMessage to IHttpResponseMessage by passing each member
 * through to the wrapped response.
 */
using System.Threading.Tasks;
using System.Threading;
using System.Net;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Http;

internal sealed class HttpResponseMessageProxy : IHttpResponseMessage
{
    private readonly System.Net.Http.HttpResponseMessage _httpResponseMessage;

    public HttpResponseMessageProxy(System.Net.Http.HttpResponseMessage httpResponseMessage)
    {
        _httpResponseMessage = httpResponseMessage;
    }

    /// <summary>
    /// Unlike the Esri proxy, disposing this proxy also disposes the wrapped response and releases
    /// its content.
    /// </summary>
    public void Dispose()
    {
        _httpResponseMessage.Dispose();
    }

    public async Task<string> ReadContentAsStringAsync(CancellationToken cancellationToken)
    {
        return await _httpResponseMessage.Content.ReadAsStringAsync(cancellationToken);
    }

    public HttpStatusCode StatusCode => _httpResponseMessage.StatusCode;

    /// <summary>
    /// Throws HttpRequestException when the status code is outside the 200–299 range.
    /// </summary>
    public void EnsureSuccessStatusCode()
    {
        _httpResponseMessage.EnsureSuccessStatusCode();
    }
}
