using System.Diagnostics.CodeAnalysis;using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;
/// <summary>
/// Specifies a base for different types of graph data sources 
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "schemaType")]
[JsonDerivedType(typeof(ArcgisGraphSchema), "ArcgisGraphSchema")]
public abstract class GraphQueryGenerationSchema
{
	/// <summary>
	/// Gets the schema type identifier.
	/// </summary>
	public abstract SchemaType GetSchemaType();
}
