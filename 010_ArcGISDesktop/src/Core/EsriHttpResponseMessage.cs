using System.Net;
using System.Net.Http;

namespace ArcGIS.Desktop.Core
{
  /// <summary>The response of the program's HTTP client (status, headers and body as the engine returned them).</summary>
  public class EsriHttpResponseMessage : HttpResponseMessage
  {
    public EsriHttpResponseMessage(long statusCode) : base((HttpStatusCode)statusCode)
    {
    }
  }
}
