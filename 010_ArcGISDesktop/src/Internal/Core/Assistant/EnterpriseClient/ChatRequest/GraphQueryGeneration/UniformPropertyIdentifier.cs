/*
 * Identifier mapping where the single property named by IdentifierPropertyName identifies nodes.
 * GetIdentifierMapsTo reports UniformPropertyIdentifier, the same discriminator that
 * IdentifierMappingInfo uses when it serializes this type.
 */
using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;

using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public sealed class UniformPropertyIdentifier : IdentifierMappingInfo
{
	public override IdentifierMapsTo GetIdentifierMapsTo()
	{
		return IdentifierMapsTo.UniformPropertyIdentifier;
	}

	public required string IdentifierPropertyName { get; set; }
}
