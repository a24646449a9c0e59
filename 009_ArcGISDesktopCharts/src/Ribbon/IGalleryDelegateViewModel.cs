/*
 * An asynchronous refresh, query and apply contract for one chart format gallery item type.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Charts.Ribbon
{
  internal interface IGalleryDelegateViewModel<T, U> where T : ChartFormatGalleryItem<U>, new()
  {
    Task RefreshAsync();
    Task<T> QueryAsync();
    Task ApplyAsync(T item);
  }
}
