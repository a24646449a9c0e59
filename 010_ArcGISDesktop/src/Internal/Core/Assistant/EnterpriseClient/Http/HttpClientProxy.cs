/*
 * Sends POST requests through one static HttpClient shared by all instances. It attaches the token
 * as a content header and wraps the reply as an IHttpResponseMessage.
 */
using System.Threading.Tasks;
using System.Threading;
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Http;

internal sealed class HttpClientProxy : IHttpClient
{
    private readonly string _token;
    private static readonly System.Net.Http.HttpClient _httpClient = new System.Net.Http.HttpClient();

    public HttpClientProxy(string token)
    {
        _token = token;
    }

    public async Task<IHttpResponseMessage> PostAsync(string requestUri, System.Net.Http.HttpContent? content, CancellationToken cancellationToken)
    {
        // With null content no header is added, so such a request is sent without the token.
        content?.Headers.Add(Constants.TokenHeaderName, _token);
        return new HttpResponseMessageProxy(await _httpClient.PostAsync(requestUri, content, cancellationToken));
    }
}
