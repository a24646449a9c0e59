using System;
using C1.WPF.Grid;

//To mitigate the issue that "Comparer failed: Unable to sort because the IComparer.Compare() method returns inconsistent results"
//which causes GetMergedRange to fail
//Please see C1FlexGridMergeManager in the C1 Assembly for the original version.
//This does not abate the issue, the table is still sorted but preserves the UI.
namespace ArcGIS.Desktop.Internal.Framework.Controls
{
    internal class ProFlexGridMergeManager: GridMergeManager
    {
        /// <summary>
        /// If the base lookup throws, returns a single-cell range at the requested position, with
        /// negative row or column clamped to 0, so rendering continues.
        /// </summary>
        public override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            try 
            {
                return base.GetMergedRange(cellType, range);
            }
            catch (Exception) 
            {
                var row = range.Row >= 0 ? range.Row : 0;
                var column = range.Column >= 0 ? range.Column : 0;
                return new GridCellRange(row, column);
            }
        }
    }
}
