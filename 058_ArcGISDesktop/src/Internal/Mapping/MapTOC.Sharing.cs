using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  // What the sharing part reads and selects in the contents: the data source selected last, the selected elevation
  // surfaces and the selected layers of elevation surfaces (their sources), the map itself, and a layer's ancestors
  // opened so that it shows.
  public partial class MapTOC
  {
    /// <summary>The data source category selected last (the list by data source), or null.</summary>
    public DataSourceCategory SelectedDataSource => _selectedDataSourceCategories.LastOrDefault();

    /// <summary>The selected elevation surfaces, in the order they were selected.</summary>
    public IList<Layer> SelectedElevationSurfaceLayers => _selectedLayers.Where(l => l is ElevationSurfaceLayer).ToList();

    /// <summary>The selected layers that are sources of an elevation surface, in the order they were selected.</summary>
    public IList<Layer> SelectedElevationSourceLayers => _selectedLayers.Where(l => l.Parent is ElevationSurfaceLayer).ToList();

    /// <summary>Selects the elevation sources (layers of an elevation surface), as SelectLayers does.</summary>
    public void SelectElevationSourceLayers(IEnumerable<Layer> layers, bool addToSelection = false) =>
      SelectLayers(layers?.Where(l => l?.Parent is ElevationSurfaceLayer), addToSelection);

    /// <summary>Selects the map of the view (its node in the contents).</summary>
    public void SelectMap() => SelectMaps(new[] { MapView?.Map });

    private readonly ObservableCollection<LabelClass> _selectedLabelClasses = new ObservableCollection<LabelClass>();

    /// <summary>The label classes selected in the contents (the list by labeling).</summary>
    public ObservableCollection<LabelClass> SelectedLabelClasses => _selectedLabelClasses;

    /// <summary>Selects the label class (besides what is selected); the analyzer's solutions point at it so.</summary>
    public void SelectLabelClass(LabelClass labelClass)
    {
      if (labelClass == null)
        return;
      _selectedLabelClasses.Remove(labelClass);
      _selectedLabelClasses.Add(labelClass);
      OnSelectionChanged();
    }

    /// <summary>Selects the legend class (a layer's symbol class) in the view's contents.</summary>
    public void SelectLegendClass(LegendClass legendClass)
    {
      if (legendClass == null)
        return;
      MapView?.SelectLegendClasses(new[] { legendClass });
      OnSelectionChanged();
    }

    /// <summary>Opens every group above the layer, so that the layer shows in the contents.</summary>
    public Task ExpandAncestors(Layer layer)
    {
      for (var parent = layer?.Parent as Layer; parent != null; parent = parent.Parent as Layer)
        parent.IsExpanded = true;
      return Task.CompletedTask;
    }
  }
}
