/*
 * Wraps an HTTP POST with cancellation and returns IHttpResponseMessage instead of the framework's
 * HttpResponseMessage.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Http;

public interface IHttpClient
{
	Task<IHttpResponseMessage> PostAsync(string requestUri, HttpContent content, CancellationToken cancellationToken);
}
