using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping;

public partial class StyleItemInternal
{
	/// <summary>The item's CIM object, read on the queued thread.</summary>
	public Task<CIMObject> GetObjectAsync() => QueuedTask.Run(GetObject);
}
