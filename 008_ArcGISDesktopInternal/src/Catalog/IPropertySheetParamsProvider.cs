using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Provides a <see cref="PropertySheetParams"/> for an item.
  /// </summary>
  public interface IPropertySheetParamsProvider
  {
    /// <summary>
    /// Builds property sheet parameters for the given item.
    /// </summary>
    PropertySheetParams GetParams(Item item);
  }
}
