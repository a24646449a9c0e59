/*
 * Exposes a settable workspace connection, a dictionary of long lists, and two asynchronous calls:
 * PrepareTypesList and AddToMap.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalKnowledgeGraphMapHelper
	{
		CIMWorkspaceConnection DataConnection { get; set; }
		Dictionary<string, List<long>> TypesList { get; }
		Task PrepareTypesList(object input);
		Task AddToMap();
	}
}
