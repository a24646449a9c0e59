/*
 * Declares COM calls that fetch a suitability layer or a suitability group layer from a project
 * ID, a map URI and a layer URI, plus an UndefinedDouble property.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("D310E92B-0115-473C-9E1F-3D145DD174F6"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISuitabilityAnalysisService
	{
		ISuitabilityLayer GetAnalysisLayer(int projectID, string mapUri, string saLayerUri);

		ISuitabilityGroupLayer GetAnalysisGroupLayer(int projectID, string mapUri, string saLayerUri);

		double UndefinedDouble { get; }
	}
}
