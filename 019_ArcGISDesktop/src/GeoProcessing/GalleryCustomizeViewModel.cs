using System.Collections.ObjectModel;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The geoprocessing gallery's customize dialog (Commands.CustomizeGallery): the gallery's tools in their order,
  /// the selected one deleted or moved up and down in the gallery itself.
  /// </summary>
  internal class GalleryCustomizeViewModel : ViewModelBase
  {
    private static GalleryItems _gallery;
    private object _selectedItem;

    /// <summary>The geoprocessing gallery's tools (its defaults until a project's list is read into it).</summary>
    internal static GalleryItems Gallery => _gallery ??= new GalleryItems();

    public GalleryCustomizeViewModel()
    {
      DeleteCommand = new RelayCommand(() => Gallery.removeItem(SelectedItem as IGPItemInfo), () => SelectedItem != null);
      MoveUpCommand = new RelayCommand(() => MoveSelected(-1), () => SelectedItem != null);
      MoveDownCommand = new RelayCommand(() => MoveSelected(1), () => SelectedItem != null);
    }

    public ObservableCollection<object> Items => Gallery.Items;

    public object SelectedItem { get => _selectedItem; set => SetProperty(ref _selectedItem, value); }

    public ICommand DeleteCommand { get; }
    public ICommand MoveUpCommand { get; }
    public ICommand MoveDownCommand { get; }

    /// <summary>Moves the selected tool by one place; at either end it stays.</summary>
    internal bool MoveSelected(int step)
    {
      int index = Items.IndexOf(SelectedItem);
      int target = index + step;
      if (index < 0 || target < 0 || target >= Items.Count)
        return false;
      return Gallery.Move(index, target);
    }
  }
}
