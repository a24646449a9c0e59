using QuaneniaSoftware.Windows.Controls.Grids;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary
{
  /// <summary>
  /// The spectral library trees' item adapter: the children come sorted by the property its
  /// <see cref="SortDescription"/> names, in the order it gives (unsorted when it is null).
  /// </summary>
  internal class DefaultSpecLibTreeViewItemAdapter : TreeListBoxItemAdapter
  {
    /// <summary>The property and direction the children are sorted by, or null to keep their order.</summary>
    public SortDescription? SortDescription { get; set; }

    public override IEnumerable GetChildren(TreeListBox ownerControl, object item)
    {
      IEnumerable children = base.GetChildren(ownerControl, item);
      if (children == null || SortDescription is not { } sort || string.IsNullOrEmpty(sort.PropertyName))
        return children;

      object Key(object child) => child?.GetType().GetProperty(sort.PropertyName)?.GetValue(child);
      IEnumerable<object> items = children.Cast<object>();
      return sort.Direction == ListSortDirection.Descending
        ? items.OrderByDescending(Key, Comparer<object>.Default).ToList()
        : items.OrderBy(Key, Comparer<object>.Default).ToList();
    }
  }
}
