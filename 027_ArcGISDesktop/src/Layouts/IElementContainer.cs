using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// Exposes elements for iteration.
  /// </summary>
  public interface IElementContainer : ArcGIS.Desktop.Mapping.IElementContainer
  {
    /// <summary>
    /// Returns items in the container.
    /// </summary>
    ReadOnlyObservableCollection<Element> Elements { get; }
  }
}
