using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  internal static partial class PageUtil
  {
    /// <summary>
    /// The index of the page's paper in a page gallery's own item list (the page size galleries hold theirs as an
    /// observable collection), read through a read-only view of the list; -1 when none matches.
    /// </summary>
    public static int FindDescriptorIndex(ObservableCollection<object> descriptions, CIMPage page)
      => descriptions == null ? -1 : FindDescriptorIndex(new ReadOnlyObservableCollection<object>(descriptions), page);
  }
}
