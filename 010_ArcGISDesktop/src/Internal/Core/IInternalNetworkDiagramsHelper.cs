/*
 * Declares network diagram helpers: a layer URI from the active diagram map, a diagram template
 * name lookup, diagram creation from a circuit name, and circuit names for one object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalNetworkDiagramsHelper
	{
		string GetUNLayerURIFromActiveDiagramMap();
		string GetAssociatedDiagramTemplateName(string unLayerPath, string telecomDomainName);
		Task NewDiagramFromCircuitName(string templateName, string circuitName);
		List<string> GetCircuitNamesFromObject(string telecomDomainNetworkName, string mapMemberPath, long objectID, int circuitOption);
	}
}
