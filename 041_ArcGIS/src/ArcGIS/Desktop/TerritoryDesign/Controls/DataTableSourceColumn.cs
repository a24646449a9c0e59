/*
 * Describes one column of a table view: display name, template keys, data field, number format, an
 * index into row data and links to other columns by GUID. It also carries running statistics and
 * capacity constraints, from which it derives an average, a chart maximum and a balancing target.
 */
using ArcGIS.Core.CIM;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    public class DataTableSourceColumn
    {
        /// <summary>
        /// Keeps the source's ColumnGUID, so the copy names the same column. LinkedColumns gets its
        /// own list, while statistics and attribute constraints are not copied and keep their
        /// initial values until CopyStatistics or CopyAttributeConstraints is called.
        /// </summary>
        public DataTableSourceColumn(DataTableSourceColumn other)
        {
            Name = other.Name;
            CellTemplate = other.CellTemplate;
            ColumnHeaderTemplate = other.ColumnHeaderTemplate;
            ColumnHeaderTemplateBinding = other.ColumnHeaderTemplateBinding;
            DataFieldName = other.DataFieldName;
            IsTDVariable = other.IsTDVariable;
            NumberFormat = other.NumberFormat;
            FieldDescriptionIndex = other.FieldDescriptionIndex;
            ColumnGUID = other.ColumnGUID;
            SortInfo = other.SortInfo;
            CellTemplate = other.CellTemplate;
            IsInvalid = other.IsInvalid;
            if (other.LinkedColumns != null)
            {
                LinkedColumns = new List<Guid>(other.LinkedColumns);
            }
            else
            {
                LinkedColumns = null;
            }
            HeadColumn = other.HeadColumn;
            RowBinding = other.RowBinding;
        }
        /// <summary>
        /// A new column gets a fresh GUID and starts invalid, with RowBinding -1 and an empty
        /// HeadColumn, which makes it a head column.
        /// </summary>
        public DataTableSourceColumn()
        {
            ColumnGUID = Guid.NewGuid();
            IsInvalid = true;
            RowBinding = -1;
            LinkedColumns = null;
            HeadColumn = Guid.Empty;
            SortInfo = new ListViewSortColumInfo();
        }
        public string Name { get; set; }
        public string CellTemplate { get; set; }
        public string ColumnHeaderTemplate { get; set; }
        public string ColumnHeaderTemplateBinding { get; set; }
        public string DataFieldName { get; set; }
        public bool IsTDVariable { get; set; }
        public CIMNumberFormat NumberFormat { get; set; }
        public int FieldDescriptionIndex { get; set; }
        public Guid ColumnGUID { get; }
        public bool IsInvalid { get; set; }

        /// <summary>
        /// Binding index
        /// </summary>
        public int RowBinding { get; set; }
        public List<Guid> LinkedColumns { get; set; }
        public Guid HeadColumn { get; set; }
        /// <summary>
        /// Any non-empty HeadColumn marks this column as linked under that head.
        /// </summary>
        public bool IsHeadColumn => HeadColumn.Equals(Guid.Empty);
        public ListViewSortColumInfo SortInfo { get; set; }


        #region Statistic Values
        public int ValidValuesCount { get; set; }
        /// <summary>
        /// Starting at double.MinValue means any real value is larger, and ResetStatistics restores
        /// this start.
        /// </summary>
        public double MaxValue { get; set; } = double.MinValue;
        public double MinCapacityValue { get; set; } = double.NaN;
        public double MaxCapacityValue { get; set; } = double.NaN;
        public double IdealCapacityValue { get; set; } = double.NaN;
        public double SumValue { get; set; }
        /// <summary>
        /// SumValue 30 over a ValidValuesCount of 3 gives 10, while a count of 0 or 1 gives NaN.
        /// </summary>
        public double AverageValue => ValidValuesCount > 1 ? SumValue / ValidValuesCount : double.NaN;
        public double MaxChartValueStatic { get; set; } = double.MinValue;
        public double MaxForecastValue { get; set; } = double.MinValue;
        /// <summary>
        /// double.MaxNumber returns the larger value and prefers a number over NaN, so with both
        /// still at their MinValue start the result is MinValue.
        /// </summary>
        public double MaxChartValue => double.MaxNumber(MaxChartValueStatic, MaxForecastValue);
        /// <summary>
        /// The capacity values are left alone here, because ResetAttributeConstraints clears those.
        /// </summary>
        public void ResetStatistics()
        {
            ValidValuesCount = 0;
            SumValue = 0.0;
            MaxValue = double.MinValue;
            MaxChartValueStatic = double.MinValue;
            MaxForecastValue = double.MinValue;
        }
        public void CopyStatistics(DataTableSourceColumn src)
        {
            ValidValuesCount = src.ValidValuesCount;
            SumValue = src.SumValue;
            MaxValue = src.MaxValue;
            MaxChartValueStatic = src.MaxChartValueStatic;
            MaxForecastValue = src.MaxForecastValue;
        }
        #endregion

        #region Attribute Constraints
        public bool IsBalancingVariable { get; set; }
        /// <summary>
        /// The ideal capacity wins when it is set and the average is the target otherwise; for
        /// example, an ideal of NaN with a sum of 90 over 3 values gives 30. Non-balancing columns
        /// give NaN.
        /// </summary>
        public double BalancingValue => IsBalancingVariable ? (double.IsNaN(IdealCapacityValue) ? AverageValue : IdealCapacityValue) : double.NaN;
        public void ResetAttributeConstraints()
        {
            MinCapacityValue = double.NaN;
            MaxCapacityValue = double.NaN;
            IdealCapacityValue = double.NaN;
            IsBalancingVariable = false;
        }
        public void CopyAttributeConstraints(DataTableSourceColumn src)
        {
            MinCapacityValue = src.MinCapacityValue;
            MaxCapacityValue = src.MaxCapacityValue;
            IdealCapacityValue = src.IdealCapacityValue;
            IsBalancingVariable = src.IsBalancingVariable;
        }
        #endregion


        /// <summary>
        /// GridViewColumnEx uses this as the header text when the column has no header template.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

    }
}
