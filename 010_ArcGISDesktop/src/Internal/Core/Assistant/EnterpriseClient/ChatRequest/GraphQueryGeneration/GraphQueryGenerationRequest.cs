/*
 * Graph query request, tagged by GetKind, that carries a required schema.
 */
using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public sealed class GraphQueryGenerationRequest : RequestContext
{
	public override RequestContextType GetKind()
	{
		return RequestContextType.GraphQueryGenerationRequest;
	}

	/// <summary>
	/// Defaults to true, so an explanation is requested unless a caller clears it.
	/// </summary>
	public bool ExplainQuery { get; set; } = true;

	public required GraphQueryGenerationSchema SchemaInformation { get; set; }
}
