/*
 * Its only member, UniformPropertyIdentifier, is 0 and so is the default.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;

public enum IdentifierMapsTo
{
	UniformPropertyIdentifier = 0
}
