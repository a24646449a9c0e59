using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// This is a helper class usefull to generalize the way of getting the selection coming from the
	/// GraphLayers or InvestigationLayers located on the Map View.
	/// </summary>
	internal sealed class NamedObjectSelection
	{
		public NamedObjectSelection()
		{
		}

		/// <summary>
		/// An empty selection of the graph behind the connection (a catalog item's graph).
		/// </summary>
		public NamedObjectSelection(CIMWorkspaceConnection dataConnection)
		{
			DataConnection = dataConnection;
		}

		public CIMWorkspaceConnection DataConnection { get; set; }
		public Dictionary<string, List<long>> SelectionByType { get; set; } = new Dictionary<string, List<long>>();

	}
}
