using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Interfaces
{
	/**
	 * When additional functionality to <see cref="ArcGIS.Desktop.Mapping.FeatureLayer"/> is needed
	 * this should be used.
	 *
	 * <example>
	 * Use of <see cref="ArcGIS.Desktop.Mapping.FeatureLayer.GetFeatureClass" /> needs to be wrapped in
	 * <see cref="ArcGIS.Core.Data.Geodatabase.QueuedTask.Run" />
	 *
	 * This is more friendly to the developer because they do not have to remember to especially when in a
	 * large legacy codebase.
	 * </example>
	 */
	internal interface IFeatureLayer
	{
		/// <summary>
		/// Members that read or change layer data belong on the worker thread; the proxy checks the
		/// thread before calling the layer.
		/// </summary>
		void ClearSelection();
		FeatureClass GetFeatureClass();
		Table GetTable();
		bool CanEditData();
		MapMember MapMember { get; }
		RowCursor Search(QueryFilter queryFilter);

		/// <summary>
		/// To check if layer is visible in current Model, also need to respect visible flag properties in layer hierirachy.
		/// </summary>
		bool IsVisible { get; }
		bool IsVisibleInView(MapView mapView);

		string Uri { get; }
		string DefinitionQuery { get; }
		ArcGIS.Desktop.Mapping.ConnectionStatus ConnectionStatus { get; }
	}
}
