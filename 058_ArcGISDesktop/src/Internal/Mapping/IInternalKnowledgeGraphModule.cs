/*
 * Gives access to the module's IKGInternal object.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalKnowledgeGraphModule
	{
		IKGInternal GetKGInternal();
	}
}
