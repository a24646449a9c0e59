/*
 * Shared base of EntityType and RelationshipType: a named graph type with its properties and field
 * indexes.
 */
using System;
using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;

using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;


namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

/// <summary>
/// Based class for different named graph entities
/// </summary>
[SuppressMessage("Maintainability", "S3442:\"abstract\" classes should not have \"public\" constructors", Justification = "Base class to specific entity types")]
public abstract class NamedObjectType
{
	public required string Name { get; set; }
	public string Alias { get; set; } = string.Empty;
	/// <summary>
	/// Role has no default, so it holds the enum's zero value unless set.
	/// </summary>
	public esriGraphNamedObjectRole Role { get; set; }
	/// <summary>
	/// Required, so each initializer must supply an array, which may be empty; FieldIndexes instead
	/// defaults to an empty array.
	/// </summary>
	public required GraphProperty[] Properties { get; set; }
	public FieldIndex[] FieldIndexes { get; set; } = System.Array.Empty<FieldIndex>();
}
