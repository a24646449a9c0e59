using ArcGIS.Desktop.Internal.Catalog.PropertyPages.OrientedImageryDataset;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
  /// <summary>
  /// The name and value rows that a property page shows of a property set (a data source's, a
  /// relationship class's ...): the rows the oriented imagery dataset's properties view model makes,
  /// whose class holds them for every page.
  /// </summary>
  internal class PropertiesViewModel : OrientedImageryPropertiesViewModel
  {
  }
}
