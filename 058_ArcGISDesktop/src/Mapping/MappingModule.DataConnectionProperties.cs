using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
	internal sealed partial class MappingModule
	{
		/// <summary>The properties of a data connection's source as the engine reads them (shown by the elevation source page).</summary>
		internal static Task<INativePropertySet> QueryPropertiesFromDataConnectionAsync(CIMDataConnection dataConnection, Progressor progressor)
		{
			return Current.InternalQueryPropertiesFromDataConnectionAsync(dataConnection, progressor);
		}

		internal Task<INativePropertySet> InternalQueryPropertiesFromDataConnectionAsync(CIMDataConnection dataConnection, Progressor progressor)
		{
			return QueuedTask.Run(() => MapAuthoringService.QueryDataConnectionProperties(dataConnection?.ToXml()), progressor);
		}
	}
}
