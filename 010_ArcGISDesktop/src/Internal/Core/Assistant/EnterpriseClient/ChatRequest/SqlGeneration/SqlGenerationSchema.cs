/*
 * Base type for SQL generation schemas. System.Text.Json writes and reads a "schemaType" property
 * that names the concrete type, so each new subclass needs its own JsonDerivedType entry.
 */
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlGeneration;

[JsonPolymorphic(TypeDiscriminatorPropertyName = "schemaType")]
[JsonDerivedType(
    typeof(ArcgisRelationalSchema),
    typeDiscriminator: nameof(ArcgisRelationalSchema))]
public abstract class SqlGenerationSchema
{
    public abstract SchemaType GetSchemaType();
}
