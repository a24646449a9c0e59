using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Layouts
{
	/// <summary>
	/// Implements a MapSeries that changes the currently displayed group layer. Requires the map to
	/// contain exclusive mode group layers. In this mode, the group layers act as radio buttons,
	/// where each page will activate a particular group layer.
	/// </summary>
	public class ThematicMapSeries : MapSeries
	{
		internal ThematicMapSeries() { }

		internal static bool IsEnabled(MapFrame mapFrame)
		{
			// With no map assigned yet the series counts as enabled; only a map lacking exclusive
			// group layers disables it.
			if (mapFrame?.Map == null)
				return true;

			var radioLayers = FindRadioLayers(mapFrame?.Map);
			if (radioLayers == null)
				return false;

			return radioLayers.Any();
		}

		internal static GroupLayer FindDefaultGroupLayer(MapFrame mapFrame)
		{
			// Must run on the CIM thread, as FindRadioLayers also enforces.
			LayoutUtil.EnsureCIMThread();

			var radioLayers = FindRadioLayers(mapFrame?.Map);
			if (radioLayers == null)
				return null;

			// The first exclusive group layer in flattened layer order is the default, or null
			// when there is none.
			return radioLayers.FirstOrDefault();
		}

		internal static GroupLayer[] FindRadioLayers(Map map)
		{
			LayoutUtil.EnsureCIMThread();

			if (map == null)
				return null;

			var all_layers = map.GetLayersAsFlattenedList();
			if (all_layers == null)
				return null;

			// Nested group layers are included because the list is flattened; only exclusive-mode
			// groups qualify.
			return all_layers.OfType<GroupLayer>()
				?.Where(g => g?.SublayerVisibilityMode == (ArcGIS.Core.CIM.SublayerVisibilityMode.Exclusive))?.ToArray();
		}
	}
}
