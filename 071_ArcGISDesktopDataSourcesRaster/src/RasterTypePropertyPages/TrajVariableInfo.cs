using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    /// <summary>
    /// Variable information for multidimension raster product.
    /// </summary>
    internal class TrajVariableInfo : ViewModelBase
    {
        /// <summary>
        /// Bound two-way to the checkbox in the variable grids, so a click updates this at once and
        /// raises a change notice.
        /// </summary>
        private bool _isSelected = false;
        private string _variableName = string.Empty;

        /// <summary>
        /// Gets or sets whether the variable is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value, () => IsSelected); }
        }

        /// <summary>
        /// Gets or sets variable name.
        /// </summary>
        public string VariableName
        {
            // Shown read-only in the grid, so the name is set only in code.
            get { return _variableName; }
            set { SetProperty(ref _variableName, value, () => VariableName); }
        }
    }
}
