using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;
/// <summary>
/// Specifies a base for different way of assigning identifiers to nodes.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "identifierMapsTo")]
[JsonDerivedType(typeof(UniformPropertyIdentifier), "UniformPropertyIdentifier")]
public abstract class IdentifierMappingInfo
{
	/// <summary>
	/// This is a method, so it is not serialized. The JSON type comes from the "identifierMapsTo"
	/// discriminator, and UniformPropertyIdentifier is the only registered derived type.
	/// </summary>
	public abstract IdentifierMapsTo GetIdentifierMapsTo();
}
