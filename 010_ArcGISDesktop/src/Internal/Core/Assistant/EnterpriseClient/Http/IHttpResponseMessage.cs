/*
 * A disposable response wrapper, so callers should dispose it. It exposes the status code, a
 * success check and cancelable reading of the body as a string.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Http;

public interface IHttpResponseMessage : IDisposable
{
	Task<string> ReadContentAsStringAsync(CancellationToken cancellationToken);
	HttpStatusCode StatusCode { get; }
	void EnsureSuccessStatusCode();
}
