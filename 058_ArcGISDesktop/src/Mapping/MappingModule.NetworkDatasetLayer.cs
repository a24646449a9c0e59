using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// The network dataset layer's travel modes, read and written through the engine's transportation
	/// network service on the engine's thread.
	/// </summary>
	internal sealed partial class MappingModule
	{
		/// <summary>The network dataset of the layer; null when the engine gives no readable document.</summary>
		internal static Task<DENetworkDataset> GetDENetworkDatasetFromLayerAsync(int projectID, string mapPath, string layerPath)
		{
			return QueuedTask.Run(() => XmlUtil.DeserializeXML<DENetworkDataset>(
				Current.MapTransportationNetworkService.GetDENetworkDatasetFromLayer(projectID, mapPath, layerPath), bThrow: false));
		}

		internal static Task<INativePropertySet> GetNetworkDatasetEditStatusFromDataConnectionAsync(CIMDataConnection dataConnection)
		{
			return QueuedTask.Run(() => Current.MapTransportationNetworkService.GetNetworkDatasetEditStatusFromDataConnection(dataConnection?.ToXml()));
		}

		internal static Task<INativePropertySet> GetTravelModesFromDataConnectionAsync(CIMDataConnection dataConnection)
		{
			return QueuedTask.Run(() => Current.MapTransportationNetworkService.GetTravelModesFromDataConnection(dataConnection?.ToXml()));
		}

		internal static Task UpdateTravelModesFromLayerAsync(int projectID, string mapPath, string layerPath, INativePropertySet travelModes)
		{
			return QueuedTask.Run(() => Current.MapTransportationNetworkService.UpdateTravelModesFromLayer(projectID, mapPath, layerPath, travelModes));
		}
	}
}
