/*
 * Describes a relational database for SQL generation by its database platform and its tables.
 * GetSchemaType returns the enum member named like the "schemaType" discriminator that the base
 * class registers for this type.
 */
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlGeneration;

public sealed class ArcgisRelationalSchema : SqlGenerationSchema
{
    public override SchemaType GetSchemaType() => SchemaType.ArcgisRelationalSchema;
    public required esriConnectionDBMS DatabasePlatform { get; set; }
    public required Table[] Tables { get; set; }
}
