using System;
using ArcGIS.Core.Data.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
    public sealed partial class CatalogLayer
    {
        /// <summary>The path of the catalog dataset the layer shows; null when it has none. Must run on the MCT.</summary>
        public Uri GetPath()
        {
            using (CatalogDataset dataset = GetCatalogDataset())
                return dataset?.GetPath();
        }
    }
}
