using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The Configure Event Replacement dialog: the editable event layers of the active map are sorted
  /// into three lists, those left alone, those whose events a replacement replaces and those whose
  /// events it retires; a layer moves between the lists one at a time, and Reset puts every layer
  /// back among those left alone.
  /// </summary>
  internal class ConfigureEventReplacementViewModel : ViewModelBase
  {
    private LrsLayerInfo _selectedLayer;
    private LrsLayerInfo _selectedReplaceLayer;
    private LrsLayerInfo _selectedRetireLayer;

    public ConfigureEventReplacementViewModel()
    {
      var extension = LocationReferencingModule.LocationReferencing?.LRExtension;
      if (extension != null)
      {
        foreach (var layer in extension.ActiveMapLrsLayerInfos.Where(info => info.LrsEntityType == LrsEntityType.eventTable && info.AllowEditing))
          EventLayers.Add(layer);
      }
    }

    public string Title => ConfigureEventReplacementRes.ConfigureEventReplacementTitle;

    public ObservableCollection<LrsLayerInfo> EventLayers { get; } = new ObservableCollection<LrsLayerInfo>();
    public ObservableCollection<LrsLayerInfo> ReplaceLayers { get; } = new ObservableCollection<LrsLayerInfo>();
    public ObservableCollection<LrsLayerInfo> RetireLayers { get; } = new ObservableCollection<LrsLayerInfo>();

    public LrsLayerInfo SelectedLayer { get => _selectedLayer; set => SetProperty(ref _selectedLayer, value, () => SelectedLayer); }
    public LrsLayerInfo SelectedReplaceLayer { get => _selectedReplaceLayer; set => SetProperty(ref _selectedReplaceLayer, value, () => SelectedReplaceLayer); }
    public LrsLayerInfo SelectedRetireLayer { get => _selectedRetireLayer; set => SetProperty(ref _selectedRetireLayer, value, () => SelectedRetireLayer); }

    public ICommand MoveLayerToReplaceCommand => new RelayCommand(() => Move(SelectedLayer, EventLayers, ReplaceLayers), () => SelectedLayer != null);
    public ICommand MoveLayerToRetireCommand => new RelayCommand(() => Move(SelectedLayer, EventLayers, RetireLayers), () => SelectedLayer != null);
    public ICommand MoveReplaceToLayerCommand => new RelayCommand(() => Move(SelectedReplaceLayer, ReplaceLayers, EventLayers), () => SelectedReplaceLayer != null);
    public ICommand MoveReplaceToRetireCommand => new RelayCommand(() => Move(SelectedReplaceLayer, ReplaceLayers, RetireLayers), () => SelectedReplaceLayer != null);
    public ICommand MoveRetireToLayerCommand => new RelayCommand(() => Move(SelectedRetireLayer, RetireLayers, EventLayers), () => SelectedRetireLayer != null);
    public ICommand MoveRetireToReplaceCommand => new RelayCommand(() => Move(SelectedRetireLayer, RetireLayers, ReplaceLayers), () => SelectedRetireLayer != null);
    public ICommand ResetCommand => new RelayCommand(Reset);

    /// <summary>Moves the layer from one list to the other (nothing when it is not in the first).</summary>
    internal static void Move(LrsLayerInfo layer, ObservableCollection<LrsLayerInfo> from, ObservableCollection<LrsLayerInfo> to)
    {
      if (layer != null && from.Remove(layer))
        to.Add(layer);
    }

    /// <summary>Puts every layer back among those the replacement leaves alone.</summary>
    internal void Reset()
    {
      foreach (var layer in ReplaceLayers.Concat(RetireLayers).ToList())
        EventLayers.Add(layer);
      ReplaceLayers.Clear();
      RetireLayers.Clear();
    }
  }
}
