/*
 * A paged item source, where Count gives the total and Fetch asks for count items from start, plus
 * a three-state sync mode.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Utils
{
    public interface IItemProvider<T>
    {
        Task<IList<T>> Fetch(int start, int count);
        int Count();
    }

    public enum ONPSWSyncMode
    {
        None,
        Implicit,
        Explicit,
    }
}
