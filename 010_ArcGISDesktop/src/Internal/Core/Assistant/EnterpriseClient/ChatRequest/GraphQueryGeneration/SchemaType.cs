/*
 * Its only member, ArcgisGraphSchema, is 0 and so is the default.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public enum SchemaType
{
	ArcgisGraphSchema = 0
}
