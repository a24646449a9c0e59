/*
 * Describes a graph schema for query generation by its entity types, relationship types and
 * identifier info, and reports ArcgisGraphSchema as its schema type.
 */
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public sealed class ArcgisGraphSchema : GraphQueryGenerationSchema
{
    public override SchemaType GetSchemaType() => SchemaType.ArcgisGraphSchema;

    /// <summary>
    /// Starts as a new reference with Wkid 4326 and every other member null, so it is never null
    /// unless a caller sets it so.
    /// </summary>
    public SpatialReference SpatialReference { get; set; } = new()
    {
        Wkid = 4326,
    };

    public required EntityType[] EntityTypes { get; set; }

    public required RelationshipType[] RelationshipTypes { get; set; }

    public required IdentifierInfo IdentifierInfo { get; set; }
}
