/*
 * Lets the details-view grid edit only column index 1 of rows whose data item is a
 * PropertyDataHolder; a null range, any other column and other row types stay read-only.
 */
using System.Linq;
using C1.WPF.Grid;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class PropertiesDataHolderCellFactory : BaseDetailsViewGridCellFactory
    {
        public override bool AllowEditing(GridCellRange range)
        {
            if (null != range && 1 == range.Column)
            {
                var rowDataItem = Grid.Rows.ElementAt(range.Row)?.DataItem;
                if (rowDataItem is PropertyDataHolder)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
