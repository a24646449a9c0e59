using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// One bar of a histogram category: the name its query results are merged by, its counts of all,
    /// selected and highlighted records, and the filter that selects its records.
    /// </summary>
    public class HistogramItem : PropertyChangedBase
    {
        private readonly string _name;
        private string _displayName;
        private string _displayTip;
        private TableViewMode _viewMode;
        private FilterParams _filterParams;
        private long _value;
        private long _selectedValue;
        private long _highlightedValue;
        private bool _isSelected;

        public HistogramItem(string name, TableViewMode viewMode, FilterParams filterParams = null)
        {
            _name = name;
            _displayName = name;
            _displayTip = name;
            _viewMode = viewMode;
            _filterParams = filterParams;
        }

        /// <summary>
        /// The key that merges repeated results for the same item.
        /// </summary>
        public string Name => _name;

        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value, () => DisplayName);
        }

        public string DisplayTip
        {
            get => _displayTip;
            set => SetProperty(ref _displayTip, value, () => DisplayTip);
        }

        public TableViewMode ViewMode
        {
            get => _viewMode;
            set => SetProperty(ref _viewMode, value, () => ViewMode);
        }

        public FilterParams FilterParams
        {
            get => _filterParams;
            set => SetProperty(ref _filterParams, value, () => FilterParams);
        }

        public long Value
        {
            get => _value;
            set => SetProperty(ref _value, value, () => Value);
        }

        public long SelectedValue
        {
            get => _selectedValue;
            set => SetProperty(ref _selectedValue, value, () => SelectedValue);
        }

        public long HighlightedValue
        {
            get => _highlightedValue;
            set => SetProperty(ref _highlightedValue, value, () => HighlightedValue);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value, () => IsSelected);
        }

        /// <summary>
        /// Adds another result for the same item to this one's counts.
        /// </summary>
        public void Merge(HistogramItem other)
        {
            if (other == null)
                return;
            Value += other.Value;
            SelectedValue += other.SelectedValue;
            HighlightedValue += other.HighlightedValue;
        }

        /// <summary>
        /// Sets the three counts back to zero.
        /// </summary>
        public void Clear()
        {
            Value = 0;
            SelectedValue = 0;
            HighlightedValue = 0;
        }
    }
}
