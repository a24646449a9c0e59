using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	/// <summary>
	/// Wraps a feature layer, giving its map, data source, visibility and queries.
	/// </summary>
	internal interface IFeatureLayer
	{
		Map Map { get; }

		MapMember MapMember { get; }
		string DefinitionQuery { get; }

		string Uri { get; }

		/// <summary>
		/// When defining layer visibility, this takes into account:
		///     layer visible
		///     min/max scale range
		///     visibility in group layers
		/// Note: the view on which the layer is shown should be the layer's map view.
		/// </summary>
		bool IsVisible { get; }

		ConnectionStatus ConnectionStatus { get; }

		void ClearSelection();

		FeatureClass GetFeatureClass();

		Table GetTable();

		bool CanEditData();

		/// <summary>
		/// The caller owns the returned cursor and should dispose of it.
		/// </summary>
		RowCursor Search(QueryFilter queryFilter);

		bool IsVisibleInView(MapView mapView);
	}

}
