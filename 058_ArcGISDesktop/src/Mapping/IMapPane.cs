using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// This interface is implemented by MapPane.
  /// </summary>
  public interface IMapPane
  {
	 /// <summary>
	 /// Gets or sets the caption of the pane.
	 /// </summary>
	string Caption { get; set; }

    /// <summary>
    /// Gets the view of the map associated with this pane.
    /// </summary>
    MapView MapView { get; }

    /// <summary>
    /// Gets the state of the map view associated with this pane.
    /// </summary>
    CIMMapView ViewState { get; }
  }
}
