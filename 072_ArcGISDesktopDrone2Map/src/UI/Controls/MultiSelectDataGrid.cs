using System.Windows.Controls;

namespace ArcGIS.Desktop.Drone2Map.UI.Controls
{
    /// <summary>A data grid whose rows are selected several at a time (extended selection, full rows).</summary>
    public class MultiSelectDataGrid : DataGrid
    {
        public MultiSelectDataGrid()
        {
            SelectionMode = DataGridSelectionMode.Extended;
            SelectionUnit = DataGridSelectionUnit.FullRow;
        }
    }
}
