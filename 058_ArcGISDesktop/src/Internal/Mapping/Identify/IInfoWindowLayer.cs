/*
 * An info window layer with a display name and its child tree view items.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  public interface IInfoWindowLayer
  {
    string DisplayName { get; }
    ObservableCollectionFast<InfoWindowTreeViewItemViewModel> Children { get; }
  }
}
