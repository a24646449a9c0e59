/*
 * Tracks one selected group layer by project ID, map URI and layer URI, exposes its sublayers
 * read-only and their validity, raises layer property changes, syncs selection with the table of
 * contents, and can be cleared.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.ViewModels
{
  public interface ISelectedGroupLayerManager
  {
    int ProjectID { get; }
    string MapURI { get; }
    string LayerURI { get; }
    GroupLayer SelectedLayer { get; }
    string LayerName { get; set; }
    bool AllSublayersIsValid { get; }

    ReadOnlyObservableCollection<Layer> SubLayers { get; }
    bool IsColorCodedLayerSelected { get; }
    event PropertyChangedEventHandler LayerPropertyChanged;
    bool UpdateSelectedLayerFromTOC(MapViewEventArgs ea);
    void SelectCurrentLayerInTOC();
    void Clear();
  }
}
