/*
 * A relationship graph type: the NamedObjectType members plus the required pairs of origin and
 * destination entity types that were observed.
 */
using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;

using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public sealed class RelationshipType : NamedObjectType
{
	public required EndPoint[] ObservedEndPoints { get; set; }
}
