using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.MaskingAndModification
{
  /// <summary>
  /// The dialog that, after the basemap changed, asks which of the masks (and modifications) the old
  /// basemap's layers had goes to each layer of the new basemap. Each transfer offers no mask (an
  /// empty path) and each of the layers that were in use.
  /// </summary>
  internal class TransferMaskingAndModificationViewModel : ViewModelBase, IDisposable
  {
    private bool? _dialogResult;

    public bool? DialogResult { get { return _dialogResult; } set { SetProperty(ref _dialogResult, value, () => DialogResult); } }

    public ObservableCollection<TransferItem> Transfers { get; } = new ObservableCollection<TransferItem>();

    /// <summary>One transfer per candidate layer; each starts on no mask.</summary>
    public Task InitializeAsync(List<Layer> candidateLayers, List<Layer> maskingLayers, List<Layer> modificationLayers)
    {
      var options = new List<TransferOption> { new TransferOption(SceneServiceLayerRes.ExcludeMask, string.Empty) };
      foreach (var layer in (maskingLayers ?? new List<Layer>()).Concat(modificationLayers ?? new List<Layer>()))
      {
        if (!options.Any(p => p.Path == layer.URI))
          options.Add(new TransferOption(layer.Name, layer.URI));
      }
      Transfers.Clear();
      foreach (var candidate in candidateLayers)
        Transfers.Add(new TransferItem(candidate, options));
      return Task.CompletedTask;
    }

    public void Dispose() => Transfers.Clear();

    /// <summary>A layer of the new basemap and the mask chosen for it.</summary>
    internal class TransferItem : PropertyChangedBase
    {
      private TransferOption _selectedOption;

      public TransferItem(Layer basemap, List<TransferOption> options)
      {
        Basemap = basemap;
        Options = options;
        _selectedOption = options.FirstOrDefault();
      }

      public Layer Basemap { get; }

      public List<TransferOption> Options { get; }

      public TransferOption SelectedOption { get { return _selectedOption; } set { SetProperty(ref _selectedOption, value, () => SelectedOption); } }
    }

    /// <summary>A mask to choose: its name and the layer path it is set by (empty for none).</summary>
    internal class TransferOption
    {
      public TransferOption(string name, string path)
      {
        Name = name;
        Path = path;
      }

      public string Name { get; }

      public string Path { get; }

      public override string ToString() => Name;
    }
  }
}
