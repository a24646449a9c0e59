using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForMapView
	{
		/// <summary>
		/// Returns the first feature layer, at any nesting depth, whose shape type matches and
		/// whose name equals the given name under a current-culture comparison; null map or blank
		/// name gives null.
		/// </summary>
		public static Task<FeatureLayer> FeatureLayerExists(this Map map, string featureLayerName, mitaDorType geometryType)
		{
			if (map == null || string.IsNullOrWhiteSpace(featureLayerName))
			{
				return Task.FromResult<FeatureLayer>(null);
			}
			var layers = map.GetLayersAsFlattenedList().Where(p => p is FeatureLayer && ((FeatureLayer)p).ShapeType == geometryType);
			if (layers != null)
			{
				foreach (var layer in layers)
				{
					// Name comparison is case-sensitive, so "Roads" does not match "roads".
					if (featureLayerName.Equals(layer.Name, StringComparison.CurrentCulture))
					{
						return Task.FromResult(layer as FeatureLayer);
					}
				}
			}
			return Task.FromResult<FeatureLayer>(null);
		}

		/// <summary>The same search over feature layers of every shape type (the alerts tab's form, which knows only the layer's name).</summary>
		public static Task<FeatureLayer> FeatureLayerExists(this Map map, string featureLayerName)
		{
			if (map == null || string.IsNullOrWhiteSpace(featureLayerName))
			{
				return Task.FromResult<FeatureLayer>(null);
			}
			return Task.FromResult(map.GetLayersAsFlattenedList().OfType<FeatureLayer>().FirstOrDefault(layer => featureLayerName.Equals(layer.Name, StringComparison.CurrentCulture)));
		}

		/// <summary>Selects the features of the IDs given for each map member (the alerts tab's form of the selection).</summary>
		public static void SetSelection(this Map map, Dictionary<MapMember, List<long>> selection) => map.SetSelection(SelectionSet.FromDictionary(selection));
	}
}
