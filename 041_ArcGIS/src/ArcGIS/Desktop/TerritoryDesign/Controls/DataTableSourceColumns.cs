using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    /// <summary>
    /// The columns of a DataTableSource, head columns and the columns linked to them.
    /// </summary>
    public partial class DataTableSourceColumns : List<DataTableSourceColumn>
    {
        public DataTableSourceColumns() { }
        public DataTableSourceColumns(IEnumerable<DataTableSourceColumn> columns) : base(columns) { }

        /// <summary>
        /// The head columns, in order; each has one cell in every row.
        /// </summary>
        public DataTableSourceColumns HeadColumns => new DataTableSourceColumns(this.Where(c => c.IsHeadColumn));
    }

    /// <summary>
    /// One row of a DataTableSource: a cell per head column, found by the column's RowBinding.
    /// </summary>
    public partial class DataTableSourceRow : List<object>
    {
    }
}
