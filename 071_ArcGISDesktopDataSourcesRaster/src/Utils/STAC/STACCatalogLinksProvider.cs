/*
 * Serves CatalogLink entries in pages from the list given at construction. Count reports the list
 * size, and Fetch returns the requested slice while starting each entry's FinishLoading without
 * awaiting it, so entries appear at once and fill in their names and icons later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    class STACCatalogLinksProvider : IItemProvider<CatalogLink>
    {
        private List<CatalogLink> _catalogLinks;

        public STACCatalogLinksProvider(List<CatalogLink> catalogLinks)
        {
            _catalogLinks = catalogLinks;
        }

        public int Count()
        {
            // A null list is treated as empty, here and in Fetch.
            if (_catalogLinks == null)
            {
                return 0;
            }

            return _catalogLinks.Count;
        }

        public Task<IList<CatalogLink>> Fetch(int start, int count)
        {
            var result = new List<CatalogLink>();
            if (_catalogLinks != null)
            {
                // With 5 links, Fetch(3, 10) returns indices 3 and 4, and a start past the end
                // returns an empty list.
                for (int i = start; i < start + count; i++)
                {
                    if (i >= _catalogLinks.Count)
                        break;
                    // Every Fetch starts loading again for each entry it returns, including
                    // entries that an earlier call already returned.
                    Util.NonAwaitCall(_catalogLinks[i].FinishLoading);
                    result.Add(_catalogLinks[i]);
                }
            }
            return Task.FromResult((IList<CatalogLink>)result);
        }
    }
}
