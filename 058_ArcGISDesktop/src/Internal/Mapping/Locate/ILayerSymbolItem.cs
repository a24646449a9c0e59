/*
 * Asynchronously initializes a layer symbol item from default symbol item info.
 */
using ArcGIS.Desktop.Framework;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
  public interface ILayerSymbolItem
  {
    Task InitAsync(DefaultSymbolItemInfo defaultSymbolItemInfo);
  }
}
