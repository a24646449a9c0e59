using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// The query results' drag data: the selected values dragged out of the results. Written from its one caller, the
	/// filtered find paths drop handler; nothing in this version starts such a drag yet (a row drag reaches the handler
	/// as QueryResultRow items).
	/// </summary>
	internal class QrmDragDropHandler
	{
		public List<QueryResultValue_SelectableObject> SelectedItems { get; } = new List<QueryResultValue_SelectableObject>();
	}
}
