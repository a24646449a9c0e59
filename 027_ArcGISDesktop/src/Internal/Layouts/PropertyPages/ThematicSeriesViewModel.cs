/*
 * Adds a group layer URI to the map series property page: it is loaded from the stored value on
 * init, reset to a default when the map frame changes, and written before the base commit; a
 * filter limits which map members can be chosen.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
  internal class ThematicSeriesViewModel : MapSeriesViewModelBase
  {
		private string _groupLayerURI;
		internal override async Task InitAsync()
		{
			await base.InitAsync();

			_groupLayerURI = InitialValue<string>(nameof(GroupLayerURI), null);

			NotifyPropertyChanged(nameof(GroupLayerFilter));
			NotifyPropertyChanged(nameof(GroupLayerURI));
		}

		internal override Task CommitAsync()
		{
			WriteValue(nameof(GroupLayerURI), GroupLayerURI);
			return base.CommitAsync();
		}

		protected override async Task SetMapFrameAsync(MapFrame mapFrame)
		{
			await base.SetMapFrameAsync(mapFrame);
			// With no map frame the URI is empty, not null; the setter flags a modification only
			// when the value changes.
			GroupLayerURI = MapFrame == null ? string.Empty : SpatialMapSeries.FindDefaultIndexLayer(mapFrame);
		}

		public string GroupLayerURI
		{
			get { return _groupLayerURI; }
			set
			{
				if (SetProperty(ref _groupLayerURI, value, () => GroupLayerURI))
				{
					SetModified();
				}
			}
		}

		public Func<MapMember, bool> GroupLayerFilter => GroupLayerFilterFunc;

		public bool GroupLayerFilterFunc(MapMember mapMember)
    {
			// A group layer passes if it or any group layer nested in it is Exclusive; any other
			// member fails.
			if (mapMember is GroupLayer gl)
			{
				//it is valid to assign an 'Exclusive' Group Layer
				if (gl.SublayerVisibilityMode == SublayerVisibilityMode.Exclusive)
					return true;

				//also check whether at least one sublayer is valid
				var subLayers = gl.GetLayersAsFlattenedList();
				if (subLayers != null && subLayers.Any())
				{
					foreach (var subLayer in subLayers)
					{
						if (GroupLayerFilterFunc(subLayer))
							return true;
					}
				}
			}
			return false;
		}
	}
}
