/*
 * Builds an overlay control for a TIN editing session. Its view model shows a title made from the
 * layer's name and the location of the layer's dataset, and offers a command that copies that
 * location to the clipboard. The location is looked up on QueuedTask after construction and
 * published through SetProperty, so bound views update once it arrives.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;
using ArcGIS.Desktop.Internal.Analyst3D.TinEditor;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using Microsoft.Xaml.Behaviors.Core;
using Clipboard = System.Windows.Clipboard;
using TinDatasetRes = ArcGIS.Desktop.Internal.Analyst3D.LocalResources.TinDatasetRes;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor {
  /// <summary>
  /// Interaction logic for TargetTinLayerOverlay.xaml
  /// </summary>
  // ReSharper disable once UnusedType.Global
  // ReSharper disable once PartialTypeWithSinglePart
  public partial class TargetTinLayerOverlay : UserControl {
    internal TargetTinLayerOverlay(TinLayer layer) {
      DataContext = new TargetTinLayerOverlayViewModel(layer);
      InitializeComponent();
    }
  }

  internal class TargetTinLayerOverlayViewModel : ViewModelBase {
    private readonly TinLayer? _tinLayer;
    private string _datasetLocation = string.Empty;

    public TargetTinLayerOverlayViewModel(TinLayer layer) {
      _tinLayer = layer;
      Title = string.Format(TinDatasetRes.EditingSessionTinLayer, _tinLayer.Name);
      Initialize();
    }

    private async Task Initialize() {
      // Initialize is started from the constructor without being awaited, so DatasetLocation stays
      // empty until this lookup completes; a dataset that cannot be resolved also leaves it empty.
      DatasetLocation = await QueuedTask.Run(() => {
        var tinDataset = Analyst3DModule.Analyst3DDatasetService
          .QueryTinLayerDataset(Project.Current.GetID(), _tinLayer.URI);
        return tinDataset?.GetLocation() ?? string.Empty;
      });
    }

    public string DatasetLocation {
      get => _datasetLocation;
      private set => SetProperty(ref _datasetLocation, value);
    }

    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string? Title { get; }

    /// <summary>
    /// Each read of this property builds a new command, which copies the current value; that value
    /// is empty before the lookup finishes.
    /// </summary>
    public ICommand CopyDatasetLocToClipboardCmd => new ActionCommand(() => Clipboard.SetText(DatasetLocation ?? ""));
  }
}
