/*
 * Abstract data source whose concrete class is recorded in a "dataSourceType" JSON property, so a
 * SqlWhereClauseGenerationRequest can carry either of the two registered kinds and read it back as
 * the right class.
 */
using System.Text.Json.Serialization;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlWhereClauseGeneration;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlWhereClauseGeneration;

[JsonPolymorphic(TypeDiscriminatorPropertyName = "dataSourceType")]
[JsonDerivedType(typeof(ArcgisRelationalDatabaseDataSource), nameof(ArcgisRelationalDatabaseDataSource))]
[JsonDerivedType(typeof(ArcgisFileDataSource), nameof(ArcgisFileDataSource))]
public abstract class DataSource
{
    /// <summary>
    /// Enum tag for use in code; as a method it is not serialized, so the discriminator above is
    /// what reaches the JSON.
    /// </summary>
    public abstract DataSourceType GetDataSourceType();
}
