/*
 * Wraps a URL scheme string. Each access to HTTP or HTTPS builds a new instance, so compare Value
 * rather than references.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Http;

public sealed class HttpProtocol
{
    public static HttpProtocol HTTP => new HttpProtocol(Constants.Http);

    public static HttpProtocol HTTPS => new HttpProtocol(Constants.Https);

    public string Value { get; private set; }

    private HttpProtocol(string value)
    {
        Value = value;
    }

    public override string ToString() => Value;
}
