using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The image collection a labeler steps through: the collection's layer, its items (catalog item IDs) and the
  /// current one; each move makes the new current item the labeler's operational item (IObjectLabelerSync).
  /// </summary>
  internal class ImageCollectionViewModel : PropertyChangedBase
  {
    private readonly IObjectLabelerSync _sync;
    private int _currentIndex = -1;
    private bool _labelInPixelSpace;
    private string _status;

    public ImageCollectionViewModel(IObjectLabelerSync sync)
    {
      _sync = sync;
    }

    public Layer Layer { get; set; }

    public ObservableCollection<int> RasterItems { get; } = new ObservableCollection<int>();

    public int CurrentIndex
    {
      get => _currentIndex;
      private set => SetProperty(ref _currentIndex, value, () => CurrentIndex);
    }

    /// <summary>Labels in the image's pixel space rather than in map space; the labeler is told of each change.</summary>
    public bool LabelInPixelSpace
    {
      get => _labelInPixelSpace;
      set
      {
        SetProperty(ref _labelInPixelSpace, value, () => LabelInPixelSpace);
        _sync?.OnLabelInPixelSpace(value);
      }
    }

    /// <summary>Where a move that shows its status has got to ("3 / 10"); empty after a move that does not.</summary>
    public string Status
    {
      get => _status;
      private set => SetProperty(ref _status, value, () => Status);
    }

    /// <summary>
    /// Moves to the item: "__FIRST__", "__PREVIOUS__", "__NEXT__" (no further than the ends), or an item's ID. A move
    /// to the current item or to no item does nothing.
    /// </summary>
    public async Task OnNavigateToItem(string item, bool showStatus = false)
    {
      if (RasterItems.Count == 0)
        return;
      int index = item switch
      {
        "__FIRST__" => 0,
        "__PREVIOUS__" => Math.Max(CurrentIndex - 1, 0),
        "__NEXT__" => Math.Min(CurrentIndex + 1, RasterItems.Count - 1),
        _ => int.TryParse(item, out var iid) ? RasterItems.IndexOf(iid) : -1
      };
      if (index < 0 || index == CurrentIndex)
        return;

      CurrentIndex = index;
      Status = showStatus ? $"{index + 1} / {RasterItems.Count}" : string.Empty;
      if (_sync != null)
        await _sync.OnSetOperationalItemOfImageCollectionAsync(Layer, RasterItems[index], LabelInPixelSpace);
    }
  }
}
