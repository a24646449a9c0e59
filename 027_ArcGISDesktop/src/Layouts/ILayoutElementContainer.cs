using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// Exposes layout elements for iteration.
  /// </summary>
  public interface ILayoutElementContainer
  {
    /// <summary>
    /// Returns items in the container.
    /// </summary>
    ReadOnlyObservableCollection<Element> Elements { get; }
  }
}
