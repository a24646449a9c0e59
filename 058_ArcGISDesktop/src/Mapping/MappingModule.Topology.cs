using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
	internal sealed partial class MappingModule
	{
		private ITopologyLayerService _topologyLayerService;

		/// <summary>The engine's topology layer queries, found once and then cached.</summary>
		internal ITopologyLayerService TopologyLayerService => _topologyLayerService ??= ServiceManager.Find<ITopologyLayerService>();

		/// <summary>
		/// The error summary of a topology layer (one nested property set per rule), read on the MCT;
		/// Current must be set before it is called.
		/// </summary>
		internal static Task<INativePropertySet> GetTopologyErrorsPropertiesAsync(int repositoryID, string mapPath, string layerPath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return Current.TopologyLayerService.GetTopologyErrorsProperties(repositoryID, mapPath, layerPath);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Unable to get the errors properties of the topology layer.");
				}
			});
		}

		/// <summary>The feature layers of a topology layer with their ranks, read on the MCT.</summary>
		internal static Task<INativePropertySet> GetTopologyFeatureLayersPropertiesAsync(int repositoryID, string mapPath, string layerPath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return Current.TopologyLayerService.GetTopologyFeatureLayersProperties(repositoryID, mapPath, layerPath);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Exception("Unable to get feature layer properties of the topology layer.");
				}
			});
		}
	}
}
