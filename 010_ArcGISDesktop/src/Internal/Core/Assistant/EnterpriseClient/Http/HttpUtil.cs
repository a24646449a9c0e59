/*
 * Picks a client by domain: a domain ending in ".arcgis.com" gets EsriHttpClientProxy and any
 * other gets HttpClientProxy; the check is case-sensitive, so ".ArcGIS.com" goes to
 * HttpClientProxy.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Http;

public static class HttpUtil
{
    public static IHttpClient GetHttpClient(string domain, string token)
    {
        return domain.EndsWith(".arcgis.com") ? new EsriHttpClientProxy(token) : new HttpClientProxy(token);
    }
}
