/*
 * Graph named-object roles: Regular is 0 and the default, Provenance 1, Document 2.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public enum esriGraphNamedObjectRole
{
	esriGraphNamedObjectRegular = 0,
	esriGraphNamedObjectProvenance,
	esriGraphNamedObjectDocument
}
