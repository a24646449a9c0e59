using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// A page's layer picker: the active map's layers that pass its filters, the one picked (told to the
  /// page's handler with its URI), and a browse command for data outside the map.
  /// </summary>
  internal partial class LayerListViewModel : PropertyChangedBase, IDisposable
  {
    private readonly Action<object, string> _onSelected;
    private readonly List<Predicate<Layer>> _filters;
    private object _selectedItem;

    public LayerListViewModel(Action<object, string> onSelected, List<Predicate<Layer>> filters, ICommand browseCommand)
    {
      _onSelected = onSelected;
      _filters = filters ?? new List<Predicate<Layer>>();
      BrowseCommand = browseCommand;
    }

    public ObservableCollection<Layer> Layers { get; } = new ObservableCollection<Layer>();

    public ICommand BrowseCommand { get; }

    /// <summary>The text the picker shows (a layer's name or a browsed path).</summary>
    public string TextInput { get; set; } = string.Empty;

    public string SelectedURI { get; set; } = string.Empty;

    public object SelectedItem
    {
      get => _selectedItem;
      set
      {
        if (!SetProperty(ref _selectedItem, value, () => SelectedItem))
          return;
        SelectedURI = (value as Layer)?.URI ?? value as string ?? string.Empty;
        TextInput = (value as Layer)?.Name ?? SelectedURI;
        _onSelected?.Invoke(value, SelectedURI);
      }
    }

    /// <summary>Fills the list from the active map: the layers of any kind the filters name (all layers when none).</summary>
    public Task InitializeAsync()
    {
      Layers.Clear();
      var map = MapView.Active?.Map;
      if (map != null)
        foreach (var layer in map.GetLayersAsFlattenedList().Where(l => _filters.Count == 0 || _filters.Any(f => f(l))))
          Layers.Add(layer);
      return Task.CompletedTask;
    }

    public void Dispose()
    {
      Layers.Clear();
      _selectedItem = null;
    }
  }
}
