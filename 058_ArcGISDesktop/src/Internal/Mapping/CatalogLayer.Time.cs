using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
    public sealed partial class CatalogLayer
    {
        /// <summary>
        /// The time extent of the layer's data in a date field: its earliest and latest date; null
        /// when no row has a date there. Must run on the MCT.
        /// </summary>
        public TimeExtent GetDataTimeExtent(string fieldName)
        {
            DateTime? start = null, end = null;
            using (CatalogDataset dataset = GetCatalogDataset())
            {
                if (dataset == null)
                    return null;
                using (RowCursor cursor = dataset.Search(null, false))
                {
                    while (cursor.MoveNext())
                    {
                        using (Row row = cursor.Current)
                        {
                            if (row[fieldName] is DateTime date)
                            {
                                if (start == null || date < start) start = date;
                                if (end == null || date > end) end = date;
                            }
                        }
                    }
                }
            }
            if (start == null)
                return null;
            return new TimeExtent { StartTime = start.Value, StartTimeSpecified = true, EndTime = end.Value, EndTimeSpecified = true };
        }

        /// <summary>Hands the engine a new CIM definition of the layer on the MCT.</summary>
        public Task ApplyCIMDefinitionAsync(CIMBaseLayer definition) => QueuedTask.Run(() => SetDefinition(definition));
    }
}
