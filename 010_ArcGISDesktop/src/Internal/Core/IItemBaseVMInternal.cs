/*
 * Exposes a single read-only Item property named ProjectItem.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IItemBaseVMInternal
	{
		Item ProjectItem { get; }
	}
}
