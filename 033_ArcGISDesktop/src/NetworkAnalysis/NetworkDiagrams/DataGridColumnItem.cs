using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
    /// <summary>
    /// DataGridColumnItem is a wrapper class for serializing FindDiagram DataGrid column settings 
    /// into a string and saving in the user setting. It handles the direct data binding with 
    /// FindDiagram's DataGrid PropertiesGrid and WPF's Mvvm (model-view-viewmodel) architecture.
    /// </summary>
    internal class DataGridColumnItem : ViewModelBase
    {
        /// <summary>
        /// Holds one column's saved layout: its key, header, position, visibility and sort state,
        /// as persisted in the user setting.
        /// </summary>
        private string _columnIdentifier = string.Empty;
        private string _headerName = string.Empty;
        private int _displayIndex; 
        /// <summary>
        /// Columns are visible by default. SortDirection null means the column is unsorted.
        /// </summary>
        private bool _isVisible = true;
        private bool _sortByDate;
        private bool? _sortDirection = null;

        public DataGridColumnItem()
            :base()
        { }

        public DataGridColumnItem(string identifier, string headerName, int displayIndex, bool isVisible, bool? sortDirection)
        {
            ColumnIdentifier = identifier;
            HeaderName = headerName;
            IsVisible = isVisible;
            SortDirection = sortDirection;
            // DisplayIndex is assigned last in this constructor, after the other properties are
            // set.
            DisplayIndex = displayIndex;
        }

        public DataGridColumnItem(string identifier, string headerName, int displayIndex, bool isVisible, bool? sortDirection, bool sortByDate)
            :this(identifier, headerName, displayIndex, isVisible, sortDirection)
        {
            // SortByDate marks columns whose text holds a date, so their sort can use the DateTime
            // property instead of the string.
            SortByDate = sortByDate;
        }

        /// <summary>
        /// Used in FindDiagramViewModel to determins the column reorder when the DataGrid is refreshed.
        /// 'DisplayIndex' property is the only property to bind to FindDiagramDataGrid.
        /// </summary>
        public int DisplayIndex
        {
            get { return _displayIndex; }
            set
            {
                SetProperty(ref _displayIndex, value, () => DisplayIndex);
            }
        }

        /// <summary>
        /// ColumnIdentifier is the key to identify user setting string formed like: "1|true|true|diagramName"
        /// </summary>
        public string ColumnIdentifier
        {
            get { return _columnIdentifier; }
            set
            {
                SetProperty(ref _columnIdentifier, value, () => ColumnIdentifier);
            }
        }

        /// <summary>
        /// HeaderName property to avoid accessing DataGrid column by index because we can't tell which one is which: original/ saved
        /// </summary>
        public string HeaderName
        {
            get { return _headerName; }
            set
            {
                SetProperty(ref _headerName, value, () => HeaderName);
            }
        }

        /// <summary>
        /// Controls the visibility of the column on the FindDiagramDataGrid control.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                SetProperty(ref _isVisible, value, () => IsVisible);
            }
        }

        /// <summary>
        /// Defaults to false when the shorter constructor is used.
        /// </summary>
        public bool SortByDate
        {
            get { return _sortByDate; }
            set
            {
                SetProperty(ref _sortByDate, value, () => SortByDate);
            }
        }

        /// <summary>
        /// Determines the column sorting direction; null when the column is not sorted.
        /// </summary>
        public bool? SortDirection
        {
            get { return _sortDirection; }
            set
            {
                SetProperty(ref _sortDirection, value, () => SortDirection);
            }
        }
    }
}
