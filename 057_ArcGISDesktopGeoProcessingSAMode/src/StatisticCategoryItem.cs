/*
 * Pairs one category's integer ID and count with a CIM color.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    public class StatisticCategoryItem
    {
        public int CategoryID { get; set; }
        public int CategoryCount { get; set; }
        public CIMColor CategoryColor { get; set; }
    }
}
