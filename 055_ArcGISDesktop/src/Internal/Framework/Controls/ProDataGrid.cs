using C1.WPF.DataGrid;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
    /// <summary>
    /// This class subclasses C1.WPF.DataGrid.C1DataGrid
    /// </summary>
    public class ProDataGrid : C1DataGrid
    {
        /// <summary>
        /// Adds no behavior; everything comes from C1DataGrid.
        /// </summary>
        public ProDataGrid()
            : base()
        {
        }
    }
}
