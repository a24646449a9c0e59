using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapTOC
  {
    private readonly ObservableCollection<Isosurface> _selectedIsosurfaces = new ObservableCollection<Isosurface>();

    /// <summary>The isosurfaces of voxel layers selected in the contents, the most recent last.</summary>
    internal ObservableCollection<Isosurface> SelectedIsosurfaces => _selectedIsosurfaces;

    /// <summary>
    /// Selects the isosurfaces; unless <paramref name="addToSelection"/> is set, what was selected
    /// before is unselected first.
    /// </summary>
    internal void SelectIsosurfaces(IEnumerable<Isosurface> isosurfaces, bool addToSelection = false)
    {
      if (!addToSelection)
        Clear();
      foreach (var isosurface in isosurfaces ?? Enumerable.Empty<Isosurface>())
      {
        if (isosurface == null)
          continue;
        _selectedIsosurfaces.Remove(isosurface);
        _selectedIsosurfaces.Add(isosurface);
      }
      OnSelectionChanged();
    }
  }
}
