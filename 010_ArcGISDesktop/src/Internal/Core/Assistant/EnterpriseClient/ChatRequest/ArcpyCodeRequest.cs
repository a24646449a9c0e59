namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest;

/// <summary>
/// Context of a request to the arcpy code generation skill; the reply comes back as an
/// ArcpyCodeResponse.
/// </summary>
public sealed class ArcpyCodeRequest : RequestContext
{
    public override RequestContextType GetKind() => RequestContextType.ArcpyCodeRequest;
}
