using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    /// <summary>
    /// The territory list's reading of its columns: the static columns (territory, locks, parent: no
    /// data field) come first, the data columns (a layer field each) after them.
    /// </summary>
    public partial class DataTableSourceColumns
    {
        public int StaticColumnsCnt => this.Count(c => c.DataFieldName == null);
        public int DataColumnsCnt => this.Count(c => c.DataFieldName != null);
        /// <summary>The data columns of the territory design variables.</summary>
        public List<DataTableSourceColumn> TDVarColumns => this.Where(c => c.DataFieldName != null && c.IsTDVariable).ToList();
        public int TDVarColumnsCnt => this.Count(c => c.DataFieldName != null && c.IsTDVariable);
        /// <summary>The data columns of fields that are no territory design variable.</summary>
        public List<DataTableSourceColumn> DataNotVarColumns => this.Where(c => c.DataFieldName != null && !c.IsTDVariable).ToList();

        public DataTableSourceColumn GetColumn(Guid columnGUID) => this.FirstOrDefault(c => c.ColumnGUID == columnGUID);

        /// <summary>Clears the sort direction of every column but the one given.</summary>
        public void ResetSorting(DataTableSourceColumn except)
        {
            foreach (var column in this)
            {
                if (column != except && column.SortInfo != null)
                    column.SortInfo.Direction = null;
            }
        }

        /// <summary>
        /// Sorts this table as the column of another table sorts: the column of the same id here, or
        /// else the one over the same field and property, takes its direction; the others are reset.
        /// </summary>
        public void SetupSimilarSortColumn(DataTableSourceColumn column)
        {
            var similar = GetColumn(column.ColumnGUID) ?? this.FirstOrDefault(c => c.DataFieldName == column.DataFieldName
                && c.SortInfo?.DataPropertyName == column.SortInfo?.DataPropertyName);
            ResetSorting(similar);
            if (similar != null && similar != column)
                similar.SortInfo.Direction = column.SortInfo.Direction;
        }
    }
}
