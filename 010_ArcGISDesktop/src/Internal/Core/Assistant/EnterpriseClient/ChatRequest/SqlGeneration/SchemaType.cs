/*
 * Its only member, ArcgisRelationalSchema, is 0 and so is the default.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlGeneration;

public enum SchemaType
{
	ArcgisRelationalSchema = 0
}
