using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A project item made from the record the catalog's crawl of a file or connection gives
  /// (its name, catalog path, type and type id).
  /// </summary>
  public class ProjectItemInfoCrawl : ProjectItem
  {
    protected ProjectItemInfoCrawl(ItemInfoValue iiv)
      : base(iiv)
    {
    }
  }
}
