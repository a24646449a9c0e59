/*
 * Wraps the required identifier mapping, whose concrete subtype is written with an
 * identifierMapsTo discriminator.
 */
using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public sealed class IdentifierInfo
{
	public required IdentifierMappingInfo MappingInfo { get; set; }
}
