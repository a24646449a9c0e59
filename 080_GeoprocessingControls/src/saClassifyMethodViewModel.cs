using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// Backs the reclassification control's classify dialog (saClassifyMethodView beside it, which the dialog manager
  /// finds from this name): the temporary classified layer whose classification the user sets, and whether the
  /// classification was accepted.
  /// </summary>
  internal class saClassifyMethodViewModel : ViewModelBase, IDisposable
  {
    private readonly string _mapPath;
    private readonly string _layerUri;
    private bool? _classifyAccepted;

    public saClassifyMethodViewModel(string mapPath, string layerUri)
    {
      _mapPath = mapPath;
      _layerUri = layerUri;
    }

    /// <summary>The dialog's title.</summary>
    public string Title => Properties.Resources.saClassifyMethodViewTitle;

    /// <summary>The temporary classified layer (found by <see cref="InitializeAsync"/>).</summary>
    public Layer ClassifyLayer { get; private set; }

    /// <summary>Null while the dialog is open or when it was closed; true when the classification was accepted.</summary>
    public bool? ClassifyAccepted
    {
      get => _classifyAccepted;
      set => SetProperty(ref _classifyAccepted, value, () => ClassifyAccepted);
    }

    /// <summary>Finds the temporary layer in its map.</summary>
    public async Task InitializeAsync()
    {
      ClassifyLayer = await QueuedTask.Run(() => ControlUtilities.MappingInternal.FindMap(_mapPath)?.FindLayer(_layerUri, true));
      NotifyPropertyChanged(nameof(ClassifyLayer));
    }

    public void Dispose()
    {
      ClassifyLayer = null;
    }
  }
}
